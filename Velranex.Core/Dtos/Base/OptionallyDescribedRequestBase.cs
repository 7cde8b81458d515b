/*
 * Adds a localized description to a named request, with the same members as DescribedRequestBase.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class OptionallyDescribedRequestBase : NamedRequestBase
    {
        public LocalizedString Description { get; set; }
    }
}
