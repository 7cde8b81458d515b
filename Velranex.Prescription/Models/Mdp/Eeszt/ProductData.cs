namespace Velranex.Prescription.Models.Mdp.Eeszt
{
    /// <summary>
    /// A product of an EESZT prescription list line, by name.
    /// </summary>
    public class ProductData
    {
        public string ProductName { get; set; }
    }
}
