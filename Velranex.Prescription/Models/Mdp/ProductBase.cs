using Velranex.Prescription.Shared.Common;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A product line of a form together with the change still to be sent for it.
    /// </summary>
    public class ProductBase<T>
    {
        public ProductBase(T product, ProductOperation operation)
        {
            Product = product;
            Operation = operation;
        }

        public T Product { get; }

        public ProductOperation Operation { get; set; }
    }
}
