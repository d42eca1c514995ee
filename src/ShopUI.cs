/*
 * Shows the shop window and rebuilds its item list. Instance finds an existing ShopUI in the scene
 * or instantiates the "ShopUI" prefab from Resources. Show brings the canvas to the front and
 * enters MAIN, and entering MAIN clears and recreates the item buttons. A buy goes through
 * Shop.BuyItem. On success it plays a sound, rebuilds the list so maxed items lose their button,
 * and shows a notification. On failure it plays the error sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    #region Fields

    public enum ShopUIState
    {
        NOVIS,
        MAIN
    }

    private const string PREFAB_NAME = "ShopUI";

    public RectTransform mainWindow;
    public RectTransform itemsContainer;

    public Text currentGold;

    private static ShopUI instance;
    public ShopItemButton shopItemButtonPrefab;

    public AudioClip success;
    public AudioClip error;

    #endregion

    /// <summary>
    /// Unlike SharingUI, the instantiated prefab is left active, so its visibility depends on the
    /// prefab's own state.
    /// </summary>
    public static ShopUI Instance
    {
        get
        {
            if (instance == null)
            {
                var found = FindObjectOfType<ShopUI>();

                if (found != null)
                {
                    instance = found;
                }
                else
                {
                    var prefab = Resources.Load<ShopUI>(PREFAB_NAME);
                    instance = Instantiate(prefab);
                }
            }

            return instance;
        }
    }

    #region Properties

    public ShopUIState state;

    private Canvas canvas;

    #endregion

    #region Methods

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    private void Start()
    {
    }

    public void Show()
    {
        // With the shop disabled in the Shop asset, nothing is shown and the game is not paused.
        if (!Shop.Instance.useShop)
        {
            return;
        }

        UIManager.SetToFront(canvas);

        ChangeState(ShopUIState.MAIN);

        AppInfo.Instance.Pause = true;
    }

    public void Close()
    {
        UIManager.Remove(canvas);

        ChangeState(ShopUIState.NOVIS);
    }

    /// <summary>
    /// Uses _item from the callback for the notification name and the item from the outer call for
    /// its icon. Both refer to the same item on every success path.
    /// </summary>
    public void BuyItem(ShopItem item)
    {
        Shop.Instance.BuyItem(item, 
            _item => //OnSuccess
            {
                SoundPlayer.Instance.Play(success);

                UpdateShopUI();
                UINotificationParameters param = new UINotificationParameters(new Vector2(400, 100), UINotificationParameters.NotificationAchor.TOP, UINotificationParameters.AnimationType.FROMTOP);
                UINotification.ShowNotification(item.icon, XLocalization.Get("The item was bought") + "\n" + XLocalization.Get(_item.name), 0, true, null, param);
            },
            () => //OnError
            {
                SoundPlayer.Instance.Play(error);
            });
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the old buttons still exist while the
    /// new ones are added.
    /// </summary>
    private void UpdateShopUI()
    {
        currentGold.text = AchievementsManager.CurrentGold.ToString();

        // Cleanup
        var children = itemsContainer.GetComponentsInChildren<ShopItemButton>();

        if (children.Length > 0)
        {
            for (int i = 0; i < children.Length; i++)
            {
                Destroy(children[i].gameObject);
            }
        }

        if (Shop.Instance.items.Count > 0)
        {
            for (int i = 0; i < Shop.Instance.items.Count; i++)
            {
                var item = Shop.Instance.items[i];

                if (CheckUseItem(item))
                {
                    // Only items whose payment type is enabled get a button. Each button is
                    // parented to the container and its scale reset to 1 so the layout does not
                    // rescale it.
                    var button = Instantiate(shopItemButtonPrefab);
                    button.transform.SetParent(itemsContainer);
                    button.transform.localScale = Vector3.one;

                    button.Setup(item);
                }
            }
        }
    }

    private void Update()
    {
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    private void ChangeState(ShopUIState state)
    {
        this.state = state;

        mainWindow.gameObject.SetActive(state == ShopUIState.MAIN);

        switch (state)
        {
            case ShopUIState.NOVIS:
                break;
            case ShopUIState.MAIN:
                UpdateShopUI();
                break;
        }
    }

    /// <summary>
    /// Maps each payment type to its switch in the Shop asset. NONE and any unknown type are always
    /// hidden.
    /// </summary>
    private bool CheckUseItem(ShopItem item)
    {
        switch (item.paymentType)
        {
            case ShopItemPaymentType.NONE:
                return false;
            case ShopItemPaymentType.GOLD:
                return Shop.Instance.useGold;
            case ShopItemPaymentType.INAPP:
                return Shop.Instance.useInApps;
            case ShopItemPaymentType.SHARING:
                return Shop.Instance.useSharing;
            case ShopItemPaymentType.VIDEOADS:
                return Shop.Instance.useAds;
        }

        return false;
    }

    #endregion
}
