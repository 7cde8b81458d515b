/*
 * A prescription type code, starting empty, with a localized name, a required ValidFrom, and
 * ValidTo and PublishedAt that may be null.
 */
using System;

using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztPrescriptionType")]
    public class EesztPrescriptionTypeResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public LocalizedString Name { get; set; }

        public DateTimeOffset? PublishedAt { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }
    }
}
