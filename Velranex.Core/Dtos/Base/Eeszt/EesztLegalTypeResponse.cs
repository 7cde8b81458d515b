/*
 * A legal type code, starting empty, with a localized name and a validity window; ValidFrom is
 * required while ValidTo and PublishedAt may be null.
 */
using System;

using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztLegalType")]
    public class EesztLegalTypeResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public LocalizedString Name { get; set; }

        public DateTimeOffset? PublishedAt { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }
    }
}
