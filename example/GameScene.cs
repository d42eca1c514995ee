/*
 * Creates every object the game's scripts expect at startup, and the assets they load by name,
 * then wires buttons, fields and audio between them. Build calls MakeAssets first. MakeAssets
 * stores its results in static fields that MakeShopUI, MakeAchievementsUI and the palette buttons
 * read, so that call must stay first. Most objects come from the small helpers Block, Ui, TextObj,
 * ButtonObj and Clip. The casts to RectTransform throughout depend on Ui always adding one. A
 * window or panel that starts hidden is deactivated only after its children are made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene and registers what the scripts load from Resources, as Unity's editor
/// would have them. Sprites and clips are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Guards MakeAssets, so a second Build reuses the first run's assets instead of registering
    /// them again; the fields below keep that first run's objects.
    /// </summary>
    static bool assetsMade;
    static Sprite blank;
    /// <summary>
    /// Kept for the palette buttons, whose TakeBlockBtn points at these objects' transforms.
    /// </summary>
    static GameObject blockPrefab, valBlockPrefab;
    /// <summary>
    /// Set in MakeAssets and handed to ShopUI in MakeShopUI.
    /// </summary>
    static ShopItemButton shopItemButtonPrefab;
    /// <summary>
    /// Handed to ProfileWindow, whose Setup instantiates one copy per achievement.
    /// </summary>
    static AchievementPanel achievementPanelPrefab;

    public static void Build()
    {
        MakeAssets();
        var camera = new GameObject("Main Camera");
        // The camera sits six units back on -Z and faces +Z, toward the car built at the origin.
        camera.transform.position = new Vector3(0, 0, -6);
        camera.AddComponent<Camera>();
        // SelectMark is an empty child of the camera, so it moves with the camera.
        new GameObject("SelectMark").transform.SetParent(camera.transform);
        camera.AddComponent<CameraMove>();
        camera.AddComponent<AdsManager>();

        // The car is a DriverBlock root with three children. GetChild(i) below follows the order
        // of the SetParent calls, so each localPosition goes to the block just attached.
        GameObject car = Block<DriverBlock>("DriverBlock");
        Block<BlockObject>("Block").transform.SetParent(car.transform);
        car.transform.GetChild(0).localPosition = new Vector3(1, 0, 0);
        Block<ValBlock>("ValBlock").transform.SetParent(car.transform);
        car.transform.GetChild(1).localPosition = new Vector3(0, 0, 1);
        Block<BlockObject>("Block").transform.SetParent(car.transform);
        // With the root at the origin, BlockObject.Start joins only pairs one unit apart (within
        // 0.1): root to (1,0,0), root to (0,0,1), and (0,0,1) to (0,0,2). The blocks at (1,0,0)
        // and (0,0,1) are about 1.41 apart and stay unjoined.
        car.transform.GetChild(2).localPosition = new Vector3(0, 0, 2);

        // The menu and workshop panels are children of the root canvas. The workshop starts
        // inactive, so only the menu shows at first.
        Transform canvas = Ui("Canvas", null).transform;
        Transform menu = Ui("MenuPanel", canvas).transform;
        Transform workshop = Ui("WorkshopPanel", canvas).transform;
        workshop.gameObject.SetActive(false);
        // The two Cech calls pass the same two panels in swapped roles, and only the first sets
        // its last argument true.
        Cech(ButtonObj("ToWorkshop", menu, null), workshop, menu, true);
        Cech(ButtonObj("ToMenu", workshop, null), menu, workshop, false);
        ButtonObj("Leaderboard", menu, MultiplayerPanel.ShowLeaderboard);
        // Palette needs blockPrefab and valBlockPrefab, which MakeAssets set above.
        Palette(ButtonObj("TakeBlock", workshop, null), blockPrefab);
        Palette(ButtonObj("TakeValBlock", workshop, null), valBlockPrefab);
        // A button made with a null action gets its behaviour from the component added to it
        // instead.
        ButtonObj("Delete", workshop, null).AddComponent<DeleteBlockBtn>();
        // Each turn button's axis is a unit vector along X, Y or Z.
        ButtonObj("TurnX", workshop, null).AddComponent<TurnBlockXYZ>().axis = Vector3.right;
        ButtonObj("TurnY", workshop, null).AddComponent<TurnBlockXYZ>().axis = Vector3.up;
        ButtonObj("TurnZ", workshop, null).AddComponent<TurnBlockXYZ>().axis = Vector3.forward;

        // Audio gives each source a silent mono clip of the given length, so the music clip lasts
        // 120 seconds.
        Audio("Music", 120).AddComponent<MMusic>();
        VoiceController voice = Audio("Voice", 2).AddComponent<VoiceController>();
        // VoiceController's clips are separate from the source's own clip made by Audio.
        voice.start = Clip("start", 2);
        voice.clear = Clip("clear", 1);
        voice.enemy = Clip("enemy", 1);

        // AddComponent runs AppInfo's Awake at once, so AppInfo.Instance is set before any later
        // object here is made.
        new GameObject("AppInfo").AddComponent<AppInfo>().notifications = new[] { "Your car misses you!", "New blocks are waiting", "Come back and race" };
        Notifications reminders = new GameObject("Notifications").AddComponent<Notifications>();
        reminders.delay = 3600;
        reminders.title = "Car Workshop";
        new GameObject("Purchaser").AddComponent<Purchaser>();
        new GameObject("ShopListener").AddComponent<ShopListener>();

        // These builders read shopItemButtonPrefab and achievementPanelPrefab, so they must run
        // after MakeAssets.
        MakeShopUI();
        MakeSharingUI();
        MakeAchievementsUI();

        NotificationDebug debug = Ui("NotificationDebug", canvas).AddComponent<NotificationDebug>();
        debug.icon = blank;
        // Each preset name is both the button's label and the name of a NotificationDebug method.
        // CreateDelegate binds that method on debug and throws ArgumentException if no method of
        // that name matches UnityAction.
        foreach (string preset in new[] { "TopSmall", "TopBig", "MiddleSmall", "MiddleBig", "BottomSmall", "BottomBig", "OpenShop" })
        {
            ButtonObj(preset, debug.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), debug, preset));
        }
        new GameObject("AutoDestruction").AddComponent<AutoDestruction>().time = 5;
    }

    static void MakeAssets()
    {
        // Every call after the first returns here, so the Prefab registrations and the Shop are
        // made once.
        if (assetsMade) return;
        assetsMade = true;
        blank = new Sprite { name = "blank" };
        // Where later code needs a direct reference, the value returned by EngineHost.Prefab is
        // kept; the DriverBlock one is not.
        blockPrefab = EngineHost.Prefab("Block", () => Block<BlockObject>("Block"));
        valBlockPrefab = EngineHost.Prefab("ValBlock", () => Block<ValBlock>("ValBlock"));
        EngineHost.Prefab("DriverBlock", () => Block<DriverBlock>("DriverBlock"));

        // Each prefab is a root object (Ui with a null parent); its factory builds the children
        // and wires their fields and listeners.
        EngineHost.Prefab("MultiplayerPanel", () =>
        {
            GameObject go = Ui("MultiplayerPanel", null);
            go.AddComponent<Canvas>();
            MultiplayerPanel panel = go.AddComponent<MultiplayerPanel>();
            // textTable is the Table child, not the panel itself.
            go.AddComponent<MultiplayerLeaderboard>().textTable = Ui("Table", go.transform);
            ButtonObj("Share", go.transform, panel.Sharing);
            ButtonObj("Achievements", go.transform, panel.AchievementsButton);
            ButtonObj("Close", go.transform, panel.Close);
            return go;
        });
        EngineHost.Prefab("LineLeaderBoard", () =>
        {
            GameObject line = Ui("LineLeaderBoard", null);
            TextObj("Nick", line.transform);
            // The level icon is a child of the Levels text rather than of the line.
            Image icon = Ui("LevelIcon", TextObj("Levels", line.transform).transform).AddComponent<Image>();
            icon.sprite = blank;
            TextObj("Score", line.transform);
            return line;
        });

        // The factory's return type sets what is stored, so the field holds the ShopItemButton
        // component, not its GameObject.
        shopItemButtonPrefab = EngineHost.Prefab("ShopItemButton", () =>
        {
            ShopItemButton b = Ui("ShopItemButton", null).AddComponent<ShopItemButton>();
            b.icon = Ui("Icon", b.transform).AddComponent<Image>();
            b.itemName = TextObj("Name", b.transform);
            b.costText = TextObj("Cost", b.transform);
            b.payTypeImage = Ui("PayType", b.transform).AddComponent<Image>();
            // The button object has no Text of its own, so GetComponentInChildren finds the label
            // child that ButtonObj adds.
            b.buyButton = ButtonObj("Buy", b.transform, b.BuyItem).GetComponent<Button>();
            b.buyText = b.buyButton.GetComponentInChildren<Text>();
            b.gold = new Sprite { name = "gold" };
            b.ads = new Sprite { name = "ads" };
            b.inapp = new Sprite { name = "inapp" };
            b.share = new Sprite { name = "share" };
            return b;
        });
        achievementPanelPrefab = EngineHost.Prefab("AchievementPanel", () =>
        {
            GameObject go = Ui("AchievementPanel", null);
            go.AddComponent<Image>();
            AchievementPanel p = go.AddComponent<AchievementPanel>();
            p.nameField = TextObj("Name", go.transform);
            p.descriptionField = TextObj("Description", go.transform);
            // Locked panels are tinted mid grey (0.5 on each channel) and unlocked ones yellow (1,
            // 0.85, 0.2).
            p.lockedColor = new Color(0.5f, 0.5f, 0.5f);
            p.unlockedColor = new Color(1, 0.85f, 0.2f);
            p.rewardButton = ButtonObj("RewardButton", go.transform, null).GetComponent<Button>();
            p.progressImage = Ui("Progress", go.transform).AddComponent<Image>();
            return p;
        });
        EngineHost.Prefab("UINotification", () =>
        {
            GameObject go = Ui("UINotification", null);
            // Sorting order 100 draws this canvas above any canvas with a lower order, so a
            // notification covers the other windows.
            go.AddComponent<Canvas>().sortingOrder = 100;
            UINotification n = go.AddComponent<UINotification>();
            n.button = ButtonObj("Panel", go.transform, null).GetComponent<Button>();
            // The panel is the button's own RectTransform; the icon and the label sit inside it.
            n.panel = (RectTransform)n.button.transform;
            n.icon = Ui("Icon", n.panel).AddComponent<Image>();
            n.text = n.button.GetComponentInChildren<Text>();
            return n;
        });

        // Every feature flag is turned on, and the six items below are listed in a fixed order.
        Shop shop = ScriptableObject.CreateInstance<Shop>();
        shop.useShop = shop.useAds = shop.useInApps = shop.useGold = shop.useSharing = true;
        shop.items = new List<ShopItem>
        {
            Item("Gold1", "10 gold", ShopItemPaymentType.VIDEOADS, 0, 10),
            Item("Gold2", "25 gold", ShopItemPaymentType.SHARING, 0, 25),
            Item("Gold3", "100 gold", ShopItemPaymentType.INAPP, 0.99f, 100),
            Item("Gold4", "500 gold", ShopItemPaymentType.INAPP, 2.99f, 500),
            Item("Gold5", "1000 gold", ShopItemPaymentType.INAPP, 4.99f, 1000),
            Item("RemoveADS", "No ads", ShopItemPaymentType.GOLD, 300, 1),
        };
        // The limit is set by index, so inserting or reordering entries above moves it to a
        // different item; here it limits RemoveADS to one purchase.
        shop.items[5].maxCount = 1;
        EngineHost.Register("Shop", shop);
    }

    static ShopItem Item(string id, string name, ShopItemPaymentType type, float cost, int count)
    {
        // Every item gets the blank icon and a Consumable product type, RemoveADS included. Cost
        // is a float, so it holds prices like 0.99 and gold amounts like 300 alike.
        return new ShopItem { id = id, name = name, paymentType = type, cost = cost, buyCount = count, icon = blank, inappIDs = new InAppIDs { type = ProductType.Consumable } };
    }

    static void MakeShopUI()
    {
        // The shop is a root Canvas whose main window starts inactive.
        GameObject go = Ui("ShopUI", null);
        go.AddComponent<Canvas>();
        ShopUI shop = go.AddComponent<ShopUI>();
        shop.mainWindow = (RectTransform)Ui("MainWindow", go.transform).transform;
        shop.mainWindow.gameObject.SetActive(false);
        shop.currentGold = TextObj("Gold", shop.mainWindow);
        shop.itemsContainer = (RectTransform)Ui("Items", shop.mainWindow).transform;
        ButtonObj("Close", shop.mainWindow, shop.Close);
        // Takes the prefab stored by MakeAssets; without that earlier call this field would be
        // null.
        shop.shopItemButtonPrefab = shopItemButtonPrefab;
        // Clip makes one-second silent clips for the success and error sounds.
        shop.success = Clip("success", 1);
        shop.error = Clip("error", 1);
    }

    static void MakeSharingUI()
    {
        GameObject go = Ui("SharingUI", null);
        go.AddComponent<Canvas>();
        Sharing sharing = go.AddComponent<Sharing>();
        sharing.twitterConsumerKey = "TWITTER_CONSUMER_KEY";
        sharing.twitterConsumerSecret = "TWITTER_CONSUMER_SECRET";
        SharingUI ui = go.AddComponent<SharingUI>();
        ui.sharingPanel = (RectTransform)Ui("SharingPanel", go.transform).transform;
        // The main and Twitter panels are both children of sharingPanel, so deactivating
        // sharingPanel at the end hides them and the Login button together.
        ui.mainPanel = (RectTransform)Ui("MainPanel", ui.sharingPanel).transform;
        ui.twitterPanel = (RectTransform)Ui("TwitterPanel", ui.sharingPanel).transform;
        ui.messageText = TextObj("Message", ui.mainPanel);
        ui.FBButton = ButtonObj("FB", ui.mainPanel, ui.FBButton_OnClick).GetComponent<Button>();
        ui.fbText = ui.FBButton.GetComponentInChildren<Text>();
        // Each complete image is a child of its button, separate from the button's own Image.
        ui.FBCompleteImage = Ui("FBComplete", ui.FBButton.transform).AddComponent<Image>();
        ui.TwitterButton = ButtonObj("Twitter", ui.mainPanel, ui.ShowTwitterPanel).GetComponent<Button>();
        ui.twitterText = ui.TwitterButton.GetComponentInChildren<Text>();
        ui.TwitterCompleteImage = Ui("TwitterComplete", ui.TwitterButton.transform).AddComponent<Image>();
        ButtonObj("Close", ui.mainPanel, ui.Close);
        ui.loginButton = ButtonObj("Login", ui.sharingPanel, ui.TwitterLoginButton_OnClick).GetComponent<Button>();
        ui.twitterPinField = Ui("Pin", ui.twitterPanel).AddComponent<InputField>();
        // Back uses the same Close handler as the main panel's Close button.
        ButtonObj("PinOK", ui.twitterPanel, ui.TwitterPinButton);
        ButtonObj("Post", ui.twitterPanel, ui.TwitterPostButton);
        ButtonObj("Back", ui.twitterPanel, ui.Close);
        // Deactivated only after every child exists, so the whole window starts hidden.
        ui.sharingPanel.gameObject.SetActive(false);
    }

    static void MakeAchievementsUI()
    {
        GameObject go = Ui("AchievementsUI", null);
        // The Canvas goes on before AchievementsUI, because AchievementsUI's Awake reads it and
        // Awake runs as soon as the component is added.
        go.AddComponent<Canvas>();
        AchievementsUI ui = go.AddComponent<AchievementsUI>();
        ui.profileWindow = Ui("ProfileWindow", go.transform).AddComponent<ProfileWindow>();
        ui.profileWindow.goldText = TextObj("Gold", ui.profileWindow.transform);
        ui.profileWindow.achievementsContainer = (RectTransform)Ui("Achievements", ui.profileWindow.transform).transform;
        ui.profileWindow.achievementPanelPrefab = achievementPanelPrefab;
        ButtonObj("Close", ui.profileWindow.transform, ui.Close);
        // Stays inactive until AchievementsUI.ShowProfileWindow activates it and calls Setup.
        ui.profileWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// The collider and Rigidbody are added before T, so both exist when T's Awake runs.
    /// BlockObject later connects its joints to neighbours' Rigidbody components.
    /// </summary>
    static GameObject Block<T>(string name) where T : BlockObject
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<T>();
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name);
        // Adding a RectTransform replaces the plain Transform, which the RectTransform casts
        // elsewhere rely on. A null parent leaves the object at the scene root.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        return go;
    }

    static Text TextObj(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static GameObject ButtonObj(string name, Transform parent, UnityAction onClick)
    {
        // A button is an Image and a Button with a child named "Text" that shows the button's
        // name. A null onClick adds no listener.
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        TextObj("Text", go.transform).text = name;
        return go;
    }

    static void Cech(GameObject button, Transform show, Transform hide, bool toWorkshop)
    {
        CechBtn cech = button.AddComponent<CechBtn>();
        cech.cechPanel = show;
        cech.hidePanel = hide;
        cech.isToCech = toWorkshop;
    }

    static void Palette(GameObject button, GameObject prefab)
    {
        button.AddComponent<Outline>();
        button.AddComponent<TakeBlockBtn>().blockPref = prefab.transform;
    }

    static GameObject Audio(string name, float seconds)
    {
        var go = new GameObject(name);
        // The clip takes the source's own name, so the Music source plays a clip named "Music".
        go.AddComponent<AudioSource>().clip = Clip(name, seconds);
        return go;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The sample count is seconds × 44100, for mono at 44.1 kHz, so Clip("start", 2) holds
        // 88200 samples. The product is truncated, so 0.5 seconds gives 22050.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
