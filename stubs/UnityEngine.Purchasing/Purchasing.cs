// Stand-in for Unity IAP's codeless button: a Button's click asks the store to buy productId and
// reports the answer through onPurchaseComplete or onPurchaseFailed. There is no store here: the
// stand-in store answers every purchase unpaid (PaymentDeclined). StandInStore is the stand-in's own.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool hasReceipt { get; internal set; }

        internal Product(string id) { definition = new ProductDefinition(id); }
    }

    /// <summary>Stand-in only: decides whether a purchase is paid.</summary>
    public interface IStandInStore
    {
        bool Pay(Product product);
    }

    /// <summary>Stand-in only: the store that answers purchases; unpaid unless replaced.</summary>
    public static class StandInStore
    {
        class Unpaid : IStandInStore
        {
            public bool Pay(Product product) => false;
        }

        public static IStandInStore Current = new Unpaid();

        public static void Reset() => Current = new Unpaid();
    }

    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete;
        public OnPurchaseFailedEvent onPurchaseFailed;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        void PurchaseProduct()
        {
            var product = new Product(productId);
            Debug.Log("[Store] purchase " + productId);
            if (StandInStore.Current.Pay(product))
            {
                product.hasReceipt = true;
                onPurchaseComplete.Invoke(product);
            }
            else
            {
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
