/*
 * A doctor entry with stamp number, ExamId, EesztId and an optional PublishedToId.
 */
using System;

using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztPuphaxDoctor")]
    public class EesztPuphaxDoctorResponse : BaseResponse
    {
        public string StampNumber { get; set; }

        public string ExamId { get; set; }

        /// <summary>
        /// Uses DateTime, not DateTimeOffset as other entries do, and starts at DateTime.MinValue,
        /// so an unset start reads as the earliest date.
        /// </summary>
        public DateTime ValidFrom { get; set; } = DateTime.MinValue;

        public DateTime? ValidTo { get; set; }

        public int? PublishedToId { get; set; }

        public string EesztId { get; set; }
    }
}
