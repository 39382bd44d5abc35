// The four scenes as the Unity editor would hold them: the objects, their scripts and the
// references the Inspector sets. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SocketIO;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, then uses reflection over serialized fields to give every script the
/// objects it still lacks.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first lets Register run again without duplicate entries; the order sets the
        // build index: 0 splash, 1 login, 2 home, 3 gameplay.
        SceneManager.builders.Clear();
        SceneManager.builders.Add(("SplashScene", Splash));
        SceneManager.builders.Add(("LoginScene", Login));
        SceneManager.builders.Add(("HomeScene", Home));
        SceneManager.builders.Add(("GameplayScene", Gameplay));
    }

    private static void Splash()
    {
        // Fill gives AudioSceneManager its sound and music sources and named clips; the login
        // scene reads AudioSceneManager.Instance, so the splash scene must have been loaded before
        // it in the same run.
        var music = new GameObject("Music") { tag = "Music" };
        Add<AudioSceneManager>(music);
        Add<DonNotDestroyOnLoad>(music);
        var loading = Add<LoadingScript>(new GameObject("LoadingScript"));
        // The playButton child created by Fill starts hidden; clicking it loads build index 1, the
        // login scene.
        var play = Get<Button>(Add<EnableObject>(new GameObject("EnableObject")), "playButton");
        play.gameObject.SetActive(false);
        play.onClick.AddListener(() => loading.LoadScene(1));
    }

    private static void Login()
    {
        var socketObject = new GameObject("SocketIO");
        var socket = socketObject.AddComponent<SocketIOComponent>();
        if (Environment.GetEnvironmentVariable("GAME_SERVER") is string server)
            socket.url = server.Replace("http", "ws") + "/socket.io/?EIO=4&transport=websocket";
        socketObject.AddComponent<SocketService>();
        socketObject.AddComponent<ApiService>();
        var login = Add<LoginSceneController>(new GameObject("LoginSceneController"));
        Get<Button>(login, "loginButton").onClick.AddListener(login.doLogin);
        // Setup runs before Fill, so the fields set here are non-null and Fill leaves them alone
        // rather than creating children for them.
        var settings = Add<SettingController>(new GameObject("SettingController"), s =>
        {
            Set(s, "soundControl", AudioSceneManager.Instance.sound);
            Set(s, "musicControl", AudioSceneManager.Instance.music);
            Set(s, "switchShakeImage", Sprites("shakeOn", "shakeOff").ToArray());
            Set(s, "switchNotiImage", Sprites("notiOn", "notiOff").ToArray());
        });
        // Each toggle and slider calls its handler with no argument; the handler reads the
        // control's state itself.
        Get<Toggle>(settings, "soundBtn").onValueChanged.AddListener(_ => settings.OnSoundValueChanged());
        Get<Slider>(settings, "soundSlider").onValueChanged.AddListener(_ => settings.OnSoundValueChanged());
        Get<Toggle>(settings, "musicBtn").onValueChanged.AddListener(_ => settings.OnMusicValueChanged());
        Get<Slider>(settings, "musicSlider").onValueChanged.AddListener(_ => settings.OnMusicValueChanged());
        // The TextMesh Pro samples: two dropdowns, and input fields that format what is typed.
        Get<TMP_Dropdown>(Add<DropdownSample>(new GameObject("DropdownSample")), "dropdownWithPlaceholder").value = -1;
        // These fields have no script; with their validators attached, the type command shows how
        // each one filters characters.
        new GameObject("DigitInput").AddComponent<TMP_InputField>().inputValidator = new TMP_DigitValidator();
        new GameObject("PhoneInput").AddComponent<TMP_InputField>().inputValidator = new TMP_PhoneNumberValidator();
    }

    private static void Home()
    {
        var root = new GameObject("HomeController");
        // One mission prefab is shared by the mission panel's controller and by HomeController.
        var missionPrefab = RowPrefab<MissionPrefab>("MissionPrefab");
        var shopPanel = Child(root.transform, "shopPanel", false);
        var potionList = Child(shopPanel.transform, "potionShopList");
        var itemList = Child(shopPanel.transform, "itemShopList", false);
        var shop = Add<ShopController>(shopPanel, s =>
        {
            Set(s, "shopPotionContent", Child(potionList.transform, "shopPotionContent").transform);
            Set(s, "shopPotionPrefab", RowPrefab<PotionShopPrefab>("PotionShopPrefab"));
        });
        var profileScreen = Child(root.transform, "profileScreen", false);
        var profile = Add<ProfileController>(profileScreen, p =>
        {
            Set(p, "AvatarPrefab", RowPrefab<AvatarPrefab>("AvatarPrefab"));
            Set(p, "avatarList", Avatars());
        });
        // HomeController is given the same objects built above, so it and ShopController work on
        // one shop panel and its lists.
        var home = Add<HomeController>(root, h =>
        {
            Set(h, "missionPanel", MissionPanel(root.transform, missionPrefab));
            Set(h, "missionPrefab", missionPrefab);
            Set(h, "shopPanel", shopPanel);
            Set(h, "potionShopList", potionList);
            Set(h, "itemShopList", itemList);
            // Read back from the shop, so both controllers point at one content transform and one
            // potion prefab.
            Set(h, "shopPotionContent", Get<Transform>(shop, "shopPotionContent"));
            Set(h, "shopPotionPrefab", Get<GameObject>(shop, "shopPotionPrefab"));
            Set(h, "shopItemContent", Child(itemList.transform, "shopItemContent").transform);
            Set(h, "shopItemPrefab", RowPrefab<ItemShopPrefab>("ItemShopPrefab"));
            Set(h, "rankPrefab", RowPrefab<RankPrefab>("RankPrefab", r =>
            {
                r.medalList = Sprites("medalGold", "medalSilver", "medalBronze");
                // One color for each medal, in the same order: gold, silver, bronze.
                r.textTopColor = new List<Color> { new Color(1f, 0.84f, 0f), new Color(0.75f, 0.75f, 0.75f), new Color(0.8f, 0.5f, 0.2f) };
            }));
            Set(h, "profileScreen", profileScreen);
            // The setting panel starts hidden; SoundControls wires its sliders and toggles and
            // returns the panel object.
            Set(h, "settingPanel", SoundControls(Add<SoundController>(Child(root.transform, "settingPanel", false))));
            var rankPanel = Child(root.transform, "rankPanel", false);
            Set(h, "rankPanel", rankPanel);
            Set(h, "RankingContent", Child(rankPanel.transform, "RankingContent").transform);
            var contentPopUp = Child(root.transform, "contentPopUp", false);
            Set(h, "contentPopUp", contentPopUp);
            // The text child stays active; only the popup above it starts hidden.
            Set(h, "notiContent", Child(contentPopUp.transform, "notiContent").AddComponent<TextMeshProUGUI>());
            var introPopUp = Child(root.transform, "introContentPopUp", false);
            Set(h, "introContentPopUp", introPopUp);
            Set(h, "introContent", Child(introPopUp.transform, "introContent").AddComponent<TextMeshProUGUI>());
            Set(h, "logoutPopUp", Popup(Child(root.transform, "logoutPopUp", false)));
            Set(h, "connectPopUp", Popup(Child(root.transform, "connectPopUp", false)));
        });
        // YesBtn and NoBtn were created by Fill when Popup added NotificationPrefab.
        var logout = Get<GameObject>(home, "logoutPopUp").GetComponent<NotificationPrefab>();
        logout.YesBtn.onClick.AddListener(home.Logout);
        logout.NoBtn.onClick.AddListener(home.DisablePopUpLogout);
        Get<Button>(home, "playBtn").onClick.AddListener(home.PlayGame);
        Get<Button>(home, "closeNotiBtn").onClick.AddListener(home.OnCloseButtonClick);
        Get<Button>(profile, "logoutBtn").onClick.AddListener(home.PopUpLogout);
        // Fill created EditAvatarPopUp as a hidden child of the profile screen; EditAvatar goes
        // onto that object, and its avatarPanel points back at it.
        var editAvatar = Get<GameObject>(profile, "EditAvatarPopUp");
        Add<EditAvatar>(editAvatar, e =>
        {
            Set(e, "avatarItemPrefab", Get<GameObject>(profile, "AvatarPrefab"));
            Set(e, "avatarPanel", editAvatar);
            Set(e, "userAvatar", Get<Image>(profile, "profileAvatar"));
            Set(e, "playerAvatar", Get<Image>(home, "playerAvatar"));
            // A second load gives EditAvatar its own list of the same four sprites.
            Set(e, "avatarSprite", Avatars());
        });
        Add<MenuManagement>(new GameObject("MenuManagement"), m => Set(m, "myProfile", profileScreen));
    }

    private static void Gameplay()
    {
        var controllers = new GameObject("GameplayControllerContainer");
        // The controllers are added to the container's own object during setup, so Fill finds the
        // fields set and makes no separate children for them.
        Add<GameplayControllerContainer>(controllers, c =>
        {
            c.tapAreaController = controllers.AddComponent<TapAreaController>();
            c.skillController = controllers.AddComponent<SkillController>();
            c.tableController = controllers.AddComponent<TableController>();
        });
        var views = new GameObject("GameplayViewContainer");
        var vfx = Prefab(new GameObject("CoinVFX"));
        var table = Add<TableObjectView>(Child(views.transform, "TableObjectView"), t =>
        {
            // CoinType has ten members with NONE last, so Take(9) gives a prefab for every kind
            // except NONE; all of them share one VFX prefab.
            t.tableObjectList = Enum.GetNames(typeof(CoinType)).Take(9).Select(name => Prefab(CoinPrefab(name, vfx))).ToList();
            t.VFXCoinQuake = Prefab(new GameObject("VFXCoinQuake"));
            t.VFXLevelUp = Prefab(new GameObject("VFXLevelUp"));
        });
        // The pirate wall parts created by Fill start switched off; SkillController turns them on
        // for the length of the wall.
        foreach (var wall in new[] { table.pirateWallLeft, table.pirateWallLeft2, table.pirateWallRight, table.pirateWallRight2 }) wall.enabled = false;
        var ui = Add<UIView>(Child(views.transform, "UIView"), u =>
        {
            // The setting panel hangs under the view container rather than under UIView, and
            // starts hidden.
            u.settingPanel = SoundControls(Add<SettingControllerPrefab>(Child(views.transform, "settingPanel", false)));
            u.missionPanel = MissionPanel(views.transform, RowPrefab<MissionPrefab>("MissionPrefab"));
        });
        // TableController parents new coins to coinHolder, and the quake effect is spawned at its
        // position.
        ui.coinHolder.position = new Vector3(5f, 2f, 5f);
        // Added last so that it can receive the table and UI views already built.
        Add<GameplayViewContainer>(views, v => { v.tableObjectView = table; v.uiView = ui; });
        Add<CoinsPlayFieldView>(new GameObject("CoinsPlayFieldView"));
        Add<TapAreaView>(new GameObject("TapAreaView"));
        var pusher = new GameObject("Pusher");
        pusher.transform.position = new Vector3(5f, 1f, 8f);
        pusher.AddComponent<Rigidbody>();
        // The pusher starts at z = 8 and its default position is at z = 6.
        Get<Transform>(Add<PusherView>(pusher), "defaultPosition").position = new Vector3(5f, 1f, 6f);
        Add<FallSuccessView>(new GameObject("FallSuccessView"), f => Set(f, "coinNeedToNextLevel", 10f));
        Add<FallFailView>(new GameObject("FallFailView"));
        Add<UIManager>(new GameObject("UIManager"), m => Set(m, "powerUpPanel", ui.powerUpPanel));
        Add<GameManager>(new GameObject("GameManager"));
        Add<SpineAnimations>(new GameObject("SpineAnimations"), s => { Set(s, "animationName", "idle"); Set(s, "isLoop", true); });
    }

    /// <summary>
    /// Gives a hidden missionPanel object under the parent, with a MissionController using the
    /// given prefab and an icon.
    /// </summary>
    private static GameObject MissionPanel(Transform parent, GameObject missionPrefab) =>
        Add<MissionController>(Child(parent, "missionPanel", false), m =>
        {
            m.missionPrefab = missionPrefab;
            Set(m, "missionIcon", Sprites("missionIcon"));
        }).gameObject;

    private static GameObject SoundControls(MonoBehaviour panel)
    {
        foreach (var name in new[] { "music", "sound" })
        {
            // "music" gives ChangeMusicVolume and "sound" gives ChangeSoundVolume; reflection lets
            // SoundController and SettingControllerPrefab share this wiring.
            var handler = panel.GetType().GetMethod($"Change{char.ToUpper(name[0])}{name.Substring(1)}Volume");
            // The handler is invoked with no arguments; the slider's new value is not passed.
            Get<Slider>(panel, name + "Slider").onValueChanged.AddListener(_ => handler.Invoke(panel, null));
        }
        Get<Toggle>(panel, "vibrate_Toggle").onValueChanged.AddListener(_ => panel.GetType().GetMethod("Vibaration").Invoke(panel, null));
        Get<Toggle>(panel, "noti_Toggle").onValueChanged.AddListener(_ => panel.GetType().GetMethod("Notification").Invoke(panel, null));
        return panel.gameObject;
    }

    private static GameObject Popup(GameObject popup)
    {
        // Fill makes GameObject fields inactive, so the message panel is switched on here while
        // the popup itself stays hidden.
        Get<GameObject>(Add<NotificationPrefab>(popup), "messagePanel").SetActive(true);
        return popup;
    }

    private static GameObject CoinPrefab(string name, GameObject vfx)
    {
        var coin = new GameObject(name);
        coin.AddComponent<Rigidbody>();
        coin.AddComponent<Collider>();
        // Every coin prefab points at the one VFX object passed in.
        Add<CoinComponent>(coin, c => Set(c, "coinVFX", vfx));
        return coin;
    }

    /// <summary>
    /// Adds T, runs its setup and Fill, and then hands the object to PlayerLoop.Prefab.
    /// </summary>
    private static GameObject RowPrefab<T>(string name, Action<T> setup = null) where T : Component, new() =>
        Prefab(Add(new GameObject(name), setup).gameObject);

    private static GameObject Prefab(GameObject go) => PlayerLoop.Prefab(go);

    /// <summary>
    /// Loads Sprite/Avatars/0 through Sprite/Avatars/3 from Resources.
    /// </summary>
    private static List<Sprite> Avatars() => Enumerable.Range(0, 4).Select(i => Resources.Load<Sprite>("Sprite/Avatars/" + i)).ToList();

    /// <summary>
    /// Each sprite carries only its name, which show then prints.
    /// </summary>
    private static List<Sprite> Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToList();

    private static GameObject Child(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a script and, like a saved scene, gives every serialized reference it still lacks an
    /// object of its own under it, named after the field: panels and popups start hidden.
    /// </summary>
    private static T Add<T>(GameObject go, Action<T> setup = null) where T : Component, new()
    {
        // Setup runs after AddComponent and before Fill; only references it leaves null are
        // filled.
        var component = go.AddComponent<T>();
        setup?.Invoke(component);
        Fill(component);
        return component;
    }

    private static void Fill(Component component)
    {
        // Engine components such as Rigidbody or Button are not filled; only the game's own
        // scripts are.
        if (component.GetType().Assembly == typeof(GameObject).Assembly) return;
        // Only fields whose value is null are filled; a field with an initializer, or a value
        // type, is left as it is.
        foreach (var field in Fields(component.GetType()).Where(f => f.GetValue(component) == null))
        {
            var type = field.FieldType;
            // A GameObject field becomes a hidden child, a Transform field an active child, and a
            // Component field an active child carrying that component; Sprite and AudioClip fields
            // get a new asset named after the field, and any other type stays null.
            object value = type == typeof(GameObject) ? Child(component.transform, field.Name, false)
                : type == typeof(Transform) ? Child(component.transform, field.Name).transform
                : typeof(Component).IsAssignableFrom(type) ? Filled(Child(component.transform, field.Name).AddComponent(type))
                : type == typeof(Sprite) ? new Sprite { name = field.Name }
                : type == typeof(AudioClip) ? new AudioClip { name = field.Name }
                : null;
            if (value != null) field.SetValue(component, value);
        }
    }

    private static Component Filled(Component component)
    {
        Fill(component);
        return component;
    }

    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        // Walks from the script's type up through its bases, stopping before MonoBehaviour,
        // Behaviour or Component; DeclaredOnly yields each field once, private fields of base
        // classes included.
        for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
    }

    /// <summary>
    /// First throws when no field has that name, so a misspelt name in Set or Get fails while the
    /// scene is being built.
    /// </summary>
    private static FieldInfo Field(object target, string name) =>
        Fields(target.GetType()).First(f => f.Name == name);

    private static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    private static T Get<T>(object target, string name) => (T)Field(target, name).GetValue(target);
}
