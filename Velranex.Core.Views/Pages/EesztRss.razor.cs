/*
 * Shows a localized header above an RssReader component pointed at a fixed feed address. The page
 * renders only when RenderInCurrentScope is true and otherwise navigates to ./index. Its UI
 * settings come from the EesztRssFeed entry of CoreUiSettingsModel.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System;


namespace Velranex.Core.Views.Pages
{
    [Route("/eesztrss")]
    [Authorize]
    [Layout(typeof(Layouts.AuthorizedLayout))]
    public partial class EesztRss : UiElement
    {

        #region Properties

        [Inject]
        private ILocalizationService localization { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
        #endregion


        #region Overrides

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.EesztRssFeed);

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (RenderInCurrentScope)
            {
                builder.OpenComponent<Components.General.ContentHeader>(0);
                builder.AddAttribute(1, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Menu.EesztRss));
                builder.CloseComponent();
                builder.OpenComponent<Components.General.RssReader>(2);
                // The feed address is a literal, so using a different feed means changing this
                // attribute.
                builder.AddAttribute(3, "RssUrl", "https://rss.office.eeszt.gov.hu/rss/eeszt");
                builder.CloseComponent();
            }
            else
            {
                // The redirect is triggered during rendering, and the page itself renders no
                // content in this case.
                navigationManager.NavigateTo("./index");
            }
        }
    }
}
