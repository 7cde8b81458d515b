/*
 * Adds a localized description to the named request shape.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class DescribedRequestBase : NamedRequestBase
    {
        public LocalizedString Description { get; set; }
    }
}
