using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Opens the store with the inspector's product ids and tells which products can be bought.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreListener {
    public static StoreManager Instance;
    public string[] _productIds;

    private IStoreController _controller;

    void Awake() {
        Instance = this;
        ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string _productId in _productIds) {
            _builder.AddProduct(_productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, _builder);
    }

    public bool IsReady() {
        return _controller != null;
    }

    public bool IsProductReady(string id) {
        Product _product = GetProduct(id);
        return _product != null && _product.availableToPurchase;
    }

    public Product GetProduct(string id) {
        return _controller.products.WithID(id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        _controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("store unavailable: " + error);
    }
}
