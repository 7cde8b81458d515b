/*
 * Holds one medical device entry of the national e-health service as plain settable properties on
 * the named-entity base, with no behaviour of its own.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Medical device entry of the national e-health service.
    /// </summary>
    public class EesztMedicalDevice : NamedEntity
    {
        /// <summary>
        /// Nullable, so an entry can have no parent.
        /// </summary>
        public int? ParentId { get; set; }

        public string TypeCategory { get; set; }

        public string EanCode { get; set; }

        public string Code { get; set; }

        public string PackagingName { get; set; }

        public string IsoCode { get; set; }

        public string Ttt { get; set; }

        /// <summary>
        /// This and the other int? fields stay null when no value is given.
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

        /// <summary>
        /// Unlike ValidFrom, this can be null.
        /// </summary>
        public DateTimeOffset? ValidTo { get; set; }

        public int? OnMarket { get; set; }

        public int? PublishedToId { get; set; }

        public DateTimeOffset? PublishedAt { get; set; }

        public DateTimeOffset? EntryCreatedAt { get; set; }

        /// <summary>
        /// Nullable, like the other timestamps except ValidFrom.
        /// </summary>
        public DateTimeOffset? EntryDeletedAt { get; set; }

        public string OperationalCode { get; set; }

        /// <summary>
        /// Unlike the nullable int fields above, this is a plain bool and defaults to false.
        /// </summary>
        public bool CustomMade { get; set; }
    }
}
