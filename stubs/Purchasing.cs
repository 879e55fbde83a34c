// Stand-in for Unity IAP (UnityEngine.Purchasing): a store over the configured products that
// declines every payment, unless a test's own call makes it answer paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }

	public class ProductDefinition {
		public string id;
		public ProductType type;
	}

	public class Product {
		public ProductDefinition definition;
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public interface IStoreController {
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing {
		static bool paid;

		// For tests only: nothing in the game calls it.
		public static void SetStoreAnswersPaid(bool answersPaid) { paid = answersPaid; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			Store store = new Store { listener = listener, products = new List<Product>(builder.products) };
			// Answers at once and never fails to initialise, while Unity IAP connects to the store
			// and calls back later.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider {
			internal IStoreListener listener;
			internal List<Product> products;

			public void InitiatePurchase(string productId) {
				Product p = products.Find(x => x.definition.id == productId);
				if (!paid) {
					Debug.Log("purchase failed: payment declined for " + productId);
					listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
				} else {
					Debug.Log("purchase paid: " + productId);
					// The returned result is ignored; in Unity IAP, Pending keeps the transaction
					// open until it is confirmed.
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
				}
			}
		}
	}
}
