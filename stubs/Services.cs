// Stand-ins for the ad, billing, phone and analytics SDKs: Unity Ads (UnityEngine.Advertisements),
// Tapdaq, Unity IAP (UnityEngine.Purchasing), Prime31's EtceteraAndroid, GameAnalytics and
// Leanplum. Each prints what the service would do; the store answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>What the next ad reports; a test may make the viewer skip it.</summary>
        public static ShowResult result = ShowResult.Finished;
        /// <summary>
        /// Always false here, where Unity Ads reports true while an ad is on screen.
        /// </summary>
        public static bool isShowing => false;

        internal static void Forget() { initialized = false; result = ShowResult.Finished; }
        /// <summary>
        /// Ignores the game ID and test mode and makes IsReady true at once for every placement,
        /// where Unity Ads becomes ready only after it has loaded ads.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId = null) => initialized;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Console.WriteLine("Unity Ads: showing " + (placementId ?? "video") + " ad: " + result);
            // The callback runs before Show returns, where Unity Ads calls it only after the
            // viewer closes the ad.
            options?.resultCallback?.Invoke(result);
        }
    }
}

public static class Tapdaq
{
    public static void ShowInterstitial() => Console.WriteLine("Tapdaq: showing interstitial ad");
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public Product(string id) => definition = new ProductDefinition { id = id, storeSpecificId = id };
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product product) => purchasedProduct = product;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers unpaid; only a test's own call sets this.</summary>
        public static bool answerPaid;

        /// <summary>The store is ready a frame later, as the real one answers asynchronously.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            Engine.Later(() =>
            {
                Console.WriteLine("Store: ready with " + string.Join(", ", builder.products.all.Select(p => p.definition.id)));
                listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine($"Store: purchase of {product.definition.id} answered {(answerPaid ? "paid" : "unpaid")}");
                // The result that ProcessPurchase returns is dropped, while Unity IAP keeps a
                // Pending purchase until it is confirmed.
                if (answerPaid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }

            // Apple's extensions exist only on Apple devices.
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}

namespace Prime31
{
    public static class EtceteraAndroid
    {
        static void Phone(string shows) => Console.WriteLine("Phone: " + shows);
        public static void shareImageWithNativeShareIntent(string pathToImage, string text) => Phone($"share sheet with image {pathToImage}: {text}");
        public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string fileUri) => Phone($"share sheet \"{subject}\": {text}");
        public static void resetAskForReview() => Phone("review prompt reset");
        public static void askForReviewNow(string title, string message, bool isCustomDesign) => Phone($"review prompt \"{title}\": {message}");
        public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) => Phone($"e-mail to {toAddress}, \"{subject}\": {text}");
        public static void showSMSComposer(string body) => Phone("SMS: " + body);
        public static void showWebView(string url) => Phone("web view " + url);
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Console.WriteLine("GameAnalytics: design event " + eventName);
    }
}

namespace LeanplumSDK
{
    public static class Leanplum
    {
        public const string LeanplumGcmSenderId = "leanplum";
        // Push registration: nothing to do without a phone.
        public static void SetGcmSenderId(string senderId) { }
        public static void RegisterForIOSRemoteNotifications() { }
        public static void TrackIOSInAppPurchases() { }
    }

    public static class Var
    {
        /// <summary>A remote variable: with no server it keeps its default.</summary>
        public static Var<T> Define<T>(string name, T defaultValue) => new() { Value = defaultValue };
    }

    public class Var<T>
    {
        public T Value { get; internal set; }
        public event Action ValueChanged;
    }
}
