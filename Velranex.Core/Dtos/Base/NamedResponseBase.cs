/*
 * Adds a localized name to the ResponseBase fields.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class NamedResponseBase : ResponseBase
    {
        public LocalizedString Name { get; set; }
    }
}
