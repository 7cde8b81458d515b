using Velranex.Core.Models.Language;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Views.Helpers.Menu
{
    /// <summary>
    /// Group of MenuElements in NavMenu.
    /// </summary>
    public abstract class MenuGroup : MenuElement
    {
        /// <summary>
        /// If anyone would like to add a group in modular way, it might need identifier
        /// for subMenuGroups to be able add to it's group.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Groups compare by Identifier only. This lets separate modules name the same group, so
        /// two instances with the same Identifier are treated as one.
        /// </summary>
        public override bool Equals(object obj) => (obj as MenuGroup)?.Identifier == Identifier;
        /// <summary>
        /// Throws NullReferenceException when Identifier is null, so any group used in a hashed
        /// collection needs an Identifier.
        /// </summary>
        public override int GetHashCode() => Identifier.GetHashCode();
        
        /// <summary>
        /// SubMenuItems of current group in NavMenu.
        /// </summary>
        public List<MenuElement> Elements { get; set; } = new();
    }

    /// <inheritdoc />
    public class MenuGroup<TLanguageModel> : MenuGroup
        where TLanguageModel : LanguageModelBase
    {
        /// <inheritdoc />
        public new Func<TLanguageModel, string> NameSelector
        {
            get => base.NameSelector;
            // Wraps the typed selector so the base class can call it with LanguageModelBase.
            // Passing the wrong model type throws InvalidCastException, and a null selector yields
            // a null name.
            set => base.NameSelector = x => value?.Invoke((TLanguageModel)x);
        }

        public override Type LanguageModelType => typeof(TLanguageModel);
    }
}
