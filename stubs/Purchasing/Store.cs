// Stand-in for the engine's in-app purchasing store (UnityEngine.Purchasing): it initialises with
// the products the game configures, at the price given (as the store's console would list them),
// and answers every purchase as failed, since nothing is paid here. Only a test's own call to Pay
// completes one, with a Google Play receipt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id) => byId.GetValueOrDefault(id);
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public ConfigurationBuilder AddProduct(string id, ProductType type, decimal price)
        {
            (products.byId[id] = new Product(new ProductDefinition(id), null)).metadata.localizedPriceString = price.ToString("C", CultureInfo.GetCultureInfo("en-US"));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(store = new Store { listener = listener, products = builder.products }, store);

        /// <summary>A test's own call: the user pays for the product, and the listener gets the purchase.</summary>
        public static PurchaseProcessingResult Pay(string productId)
        {
            var order = Guid.NewGuid().ToString("N");
            var payload = JsonSerializer.Serialize(new { json = JsonSerializer.Serialize(new { orderId = order, productId, purchaseToken = order }), signature = order });
            var receipt = JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = order, Payload = payload });
            return store.listener.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId), receipt)));
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(string productId) => listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
