/*
 * A medical device entry: a localized name, codes and packaging data, optional manufacturer and
 * distributor ids, a validity window and publication times.
 */
using System;

using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztMedicalDevice")]
    public class EesztMedicalDeviceResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        /// <summary>
        /// Nullable, so a device may have no parent.
        /// </summary>
        public int? ParentId { get; set; }

        public string TypeCategory { get; set; }

        public string EanCode { get; set; }

        public string Code { get; set; } = string.Empty;

        public string PackagingName { get; set; }

        public string IsoCode { get; set; }

        /// <summary>
        /// Like Code, starts empty rather than null.
        /// </summary>
        public string Ttt { get; set; } = string.Empty;

        /// <summary>
        /// Substitutable, Unique, Side, ExtraWarranty, PackageIdentifierRequired and OnMarket are
        /// nullable integers, not booleans, so null and any number are possible.
        /// </summary>
        public int? Substitutable { get; set; }

        public int? QuantityPerPortion { get; set; }

        public string PortionUnit { get; set; }

        public int? Unique { get; set; }

        public int? Side { get; set; }

        public int? ExtraWarranty { get; set; }

        public string AvailabilityType { get; set; }

        public int? PackageIdentifierRequired { get; set; }

        public int? ManufacturerId { get; set; }

        public int? DistributorId { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        public int? OnMarket { get; set; }

        public int? PublishedToId { get; set; }

        public DateTimeOffset? PublishedAt { get; set; }

        /// <summary>
        /// Separate from the inherited CreatedAt; both may be null.
        /// </summary>
        public DateTimeOffset? EntryCreatedAt { get; set; }

        public DateTimeOffset? EntryDeletedAt { get; set; }

        public string OperationalCode { get; set; }

        /// <summary>
        /// The only non-nullable flag, so an unset value reads as false.
        /// </summary>
        public bool CustomMade { get; set; }
    }
}
