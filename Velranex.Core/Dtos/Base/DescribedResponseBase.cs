/*
 * Adds a localized description to the named response shape.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class DescribedResponseBase : NamedResponseBase
    {
        public LocalizedString Description { get; set; }
    }
}
