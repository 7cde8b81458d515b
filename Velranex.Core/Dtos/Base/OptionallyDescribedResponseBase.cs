/*
 * Adds a localized description to a named response, with the same members as
 * DescribedResponseBase.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class OptionallyDescribedResponseBase : NamedResponseBase
    {
        public LocalizedString Description { get; set; }
    }
}
