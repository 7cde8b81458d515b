/*
 * Shows a welcome header and the widget container for the signed-in user. OnInitializedAsync
 * fetches the user's own record and then the first UserBaseData whose Username matches. Until that
 * finishes, or if either lookup finds nothing, loggedInUserBaseData stays null and the page
 * renders nothing.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Pages
{
    [Route("/index")]
    [Authorize]
    [Layout(typeof(Layouts.AuthorizedLayout))]
    public partial class Index : ComponentBase
    {
        #region Properties

        [Inject]
        private IUserService userService { get; set; }
        [Inject]
        private ILocalizationService localization { get; set; }

        private UserBaseData loggedInUserBaseData;

        #endregion
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Both the header and WidgetContainer sit behind this check, so a user without
            // matching base data sees an empty page.
            if (loggedInUserBaseData != null)
            {
                // When a PersonName exists it is passed to the Welcome string as an argument;
                // otherwise the Welcome string is used without one. Both results are upper-cased.
                if (loggedInUserBaseData.PersonName != null)
                {
                    builder.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(0);
                    builder.AddAttribute(1, "Class", "mb-3");
                    builder.AddAttribute(2, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Menu.Welcome, loggedInUserBaseData.PersonName).ToUpper());
                    builder.CloseComponent();
                }
                else
                {
                    // Sequence numbers different from the branch above keep the two headers as
                    // separate frames in Blazor's diff.
                    builder.OpenComponent<Velranex.Core.Views.Components.General.ContentHeader>(3);
                    builder.AddAttribute(4, "Class", "mb-3");
                    builder.AddAttribute(5, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Menu.Welcome).ToUpper());
                    builder.CloseComponent();
                }

                builder.OpenComponent<Velranex.Core.Views.Widgets.WidgetContainer>(6);
                builder.CloseComponent();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            Models.User.User user = await userService.GetOwnUser();
            if (user == null)
            {
                return;
            }
            else
            {
                // Filters on Username and keeps only the first match, so any further matches are
                // ignored.
                var list = await userService.GetUserBaseData(new QueryObject().AddFilter("Username", user.Username));
                loggedInUserBaseData = list.FirstOrDefault();
            }        
        }
    }
}
