using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.Menu;
using System;

namespace Velranex.Core.Views.Helpers.Menu
{
    /// <summary>
    /// Contains fields for navigation menu element.
    /// </summary>
    public abstract class MenuElement
    {
        /// <summary>
        /// Type of language model.
        /// Type of generic parameter of MenuItem or MenuGroup class.
        /// </summary>
        public abstract Type LanguageModelType { get; }

        /// <summary>
        /// Id of MenuGroup element. MenuElement will be contained in MenuGroup that has matching Identifier.
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// Name selector for current CultureInfo's LanguageModel.
        /// </summary>
        public Func<LanguageModelBase, string> NameSelector { get; set; }

        /// <summary>
        /// A string what is showed in UI.
        /// </summary>
        public LocalizedString Name { get; set; }

        /// <summary>
        /// Path of Icon.
        /// </summary>
        public string Icon  { get; set; }

        /// <summary>
        /// The lower the group is in order the lower it is placed in navigation menu.
        /// </summary>
        public int OrderNumber { get; set; }
    }
}
