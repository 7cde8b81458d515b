/*
 * Adds a localized name to the base request type.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class NamedRequestBase : RequestBase
    {
        public LocalizedString Name { get; set; }
    }
}
