namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// A postal address; SubBuilding holds floor, door and other extensions.
    /// </summary>
    public class Address
    {
        public string? Country { get; set; }

        public string? ZipCode { get; set; }

        public string? City { get; set; }

        public string? Street { get; set; }

        public string? Building { get; set; }

        public string? SubBuilding { get; set; }
    }
}
