/*
 * A subsidization category with a required validity start and optional end.
 */
using System;

using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztMedicalDeviceSubsidizationCategory")]
    public class EesztMedicalDeviceSubsidizationCategoryResponse : BaseResponse
    {
        /// <summary>
        /// CategoryId is its own value, separate from the inherited EntryId.
        /// </summary>
        public int CategoryId { get; set; }

        public string TextCode { get; set; } = string.Empty;

        public string NumberCode { get; set; } = string.Empty;

        public string Category { get; set; }

        /// <summary>
        /// A plain string that starts empty, not a localized text.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        public string MainType { get; set; }

        public string SubType { get; set; }

        /// <summary>
        /// Ndx is a required int and DefValue a nullable one.
        /// </summary>
        public int Ndx { get; set; }

        public int? DefValue { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }
    }
}
