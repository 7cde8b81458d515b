/*
 * Takes id_token and state from the query string. Only when the token is non-empty, it renders the
 * token as the text of a div whose id is TOKEN_INPUT_ID. Without a token the page renders nothing.
 * State is bound but is not used in rendering.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Velranex.Core.Views.Pages
{
    [Route("/eSzigRedirect")]
    [Authorize]
    public partial class ESzigRedirect : ComponentBase
    {
        public const string TOKEN_INPUT_ID = "eeszt_eszig_token_value";

        [Parameter, SupplyParameterFromQuery(Name = "id_token")]
        public string Token { get; set; } = string.Empty;
        [Parameter, SupplyParameterFromQuery(Name = "state")]
        public string State { get; set; } = string.Empty;


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!string.IsNullOrEmpty(Token))
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "id", TOKEN_INPUT_ID);
                builder.AddContent(2, Token);
                builder.CloseElement();
            }
        }


    }
}
