using System.Collections.Generic;
using Velranex.Core.Shared.General;

namespace Velranex.Communication.Shared
{
    /// <summary>
    /// A manual parameter of a template, filled in by the sender and put into the text in place of
    /// {{ManualParameters.key}}. Options holds the choices of a drop-down parameter (value to
    /// localized text).
    /// </summary>
    public class TemplateVariable
    {
        public InputType Type { get; set; }
        public InputVariableType VariableType { get; set; }
        public LocalizedString Name { get; set; }
        public LocalizedString Description { get; set; }
        public Dictionary<object, LocalizedString> Options { get; set; }
    }
}
