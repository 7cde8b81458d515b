/*
 * Renders the impressum through a DynamicComponent whose type is taken from the cascaded
 * ApplicationData, so the content shown is set by the application rather than by this page. When
 * RenderInCurrentScope is false it navigates to ./index instead.
 */
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Views.Pages
{
    [Route("/impressum")]
    [Authorize]
    [Layout(typeof(Layouts.AuthorizedLayout))]
    public partial class Impressum :  UiElement
    {
        #region Properties

        /// <summary>
        /// Supplied by an ancestor as a cascading value. BuildRenderTree reads
        /// ImpressumComponentType from it without a null check, so an ancestor must provide it.
        /// </summary>
        [CascadingParameter]
        public Application.ApplicationData AppData { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }

        #endregion


        #region Overrides

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Impressum);

        #endregion


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (RenderInCurrentScope)
            {
                builder.OpenComponent<DynamicComponent>(0);
                builder.AddAttribute(1, "Type", AppData.ImpressumComponentType);
                builder.CloseComponent();
            }
            else
            {
                navigationManager.NavigateTo("./index");
            }
        }
    }
}
