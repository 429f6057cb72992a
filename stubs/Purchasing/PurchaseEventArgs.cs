// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): a purchase's event
// arguments with the bought product's receipt, id and listed price.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public string receipt { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();

        public Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
