using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Microsoft.AspNetCore.Components.Routing;
using System;

namespace Velranex.Core.Views.Helpers.Menu
{
    /// <summary>
    /// Represents typed MenuItem in navigation menu.
    /// </summary>
    /// <typeparam name="TLanguageModel">Language model that needed to display name of menu element.</typeparam>
    public abstract class MenuItem<TLanguageModel> : MenuItem
        where TLanguageModel : LanguageModelBase
    {
        /// <inheritdoc />
        public new Func<TLanguageModel, string> NameSelector
        {
            get => base.NameSelector;
            // Same as in MenuGroup: the typed selector is wrapped for the untyped base. A null
            // value makes the name null, while a model of the wrong type throws
            // InvalidCastException.
            set => base.NameSelector = x => value?.Invoke((TLanguageModel) x);
        }

        public override Type LanguageModelType => typeof(TLanguageModel);
    }

    /// <summary>
    /// Represents generic MenuItem that has generic LanguageModel and UiModel.
    /// </summary>
    /// <typeparam name="TUiModel">Ui model of current element. The model should contain enabled property for MenuItem.</typeparam>
    /// <typeparam name="TLanguageModel">Language model that needed to display name of menu element.</typeparam>
    public class MenuItem<TUiModel, TLanguageModel> : MenuItem<TLanguageModel>
        where TUiModel : UiSettingsModel
        where TLanguageModel : LanguageModelBase
    {
        /// <inheritdoc />
        public new Func<TUiModel, object> UiSettingsSelector
        {
            get => base.UiSettingsSelector;
            // Unlike NameSelector, value is invoked without a null check. Setting null causes a
            // NullReferenceException later, when the selector runs. A UI model of the wrong type
            // throws InvalidCastException.
            set => base.UiSettingsSelector = x => value(((TUiModel) x));
        }

        /// <summary>
        /// Tells the menu which registered UI settings model to pass to UiSettingsSelector.
        /// </summary>
        public override Type UiModelType => typeof(TUiModel);
    }

    /// <summary>
    /// Represents MenuItem in navigation menu.
    /// </summary>
    public abstract class MenuItem : MenuElement
    {
        /// <summary>
        /// Type of UiModel
        /// </summary>
        public abstract Type UiModelType { get; }

        /// <summary>
        /// Link href of menu item. The MenuItem behaves as a link if its href is defined.
        /// </summary>
        public string Href { get; set; }


        /// <summary>
        /// A selector that selects corresponding UiSettingsModel. MenuItem states enabled if this selects an enabled ViewModel.
        /// </summary>
        public Func<UiSettingsModel, object> UiSettingsSelector { get; set; }

        /// <summary>
        /// Determines whether or not internal routing is bypassed and the client will allow the browser to force a server-side page load.
        /// </summary>
        public bool ForceLoad { get; set; }

        /// <summary>
        /// Determines if element will render as disabled to hide functionality.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// Target html attribute. e.g.: _blank.
        /// </summary>
        public string TargetType { get; set; }

        /// <summary>
        /// Sets match mode when determining if href prefix matches current path.
        /// </summary>
        public NavLinkMatch Match { get; set; }
    }
}
