using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Velranex.Core.Views.Components.General.EnumSelect
{
    /// <summary>
    /// The enum selection component.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    public class EnumSelectBase<T> : FendaRaComponentBase
    {
        /// <summary>
        /// Property <see cref="Label"/>.
        /// </summary>
        [Parameter]
        public string Label { get; set; }
        /// <summary>
        /// Property <see cref="HelperText"/>.
        /// </summary>
        [Parameter]
        public string HelperText { get; set; }
        /// <summary>
        /// Property <see cref="Placeholder"/>.
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; }
        /// <summary>
        /// Property <see cref="Disabled"/>.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }
        /// <summary>
        /// Property <see cref="MultiSelection"/>.
        /// </summary>
        [Parameter]
        public bool MultiSelection { get; set; }
        /// <summary>
        /// Property <see cref="SelectAll"/>.
        /// </summary>
        [Parameter]
        public bool SelectAll { get; set; }
        /// <summary>
        /// Property <see cref="Class"/>.
        /// </summary>
        [Parameter]
        public string Class { get; set; }
        /// <summary>
        /// Property <see cref="Style"/>.
        /// </summary>
        [Parameter]
        public string Style { get; set; }
        /// <summary>
        /// Property <see cref="Variant"/>.
        /// </summary>
        [Parameter]
        public Variant Variant { get; set; } = Variant.Filled;
        /// <summary>
        /// Property <see cref="Margin"/>.
        /// </summary>
        [Parameter]
        public Margin Margin { get; set; } = Margin.Dense;
        /// <summary>
        /// Property <see cref="SelectedValuesList"/>.
        /// </summary>
        [Parameter]
        public IEnumerable<T> SelectedValuesList { get; set; }
        /// <summary>
        /// Property <see cref="SelectedValuesListChanged"/>.
        /// </summary>
        [Parameter]
        public EventCallback<IEnumerable<T>> SelectedValuesListChanged { get; set; }
    }
}
