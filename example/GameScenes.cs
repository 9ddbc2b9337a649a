using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, built as their scene files would hold them: the objects the scripts use,
/// named as the code looks them up, with their serialized fields set. Engine-type fields left empty
/// are filled with a new child named after the field (GameObjects inactive); prefabs are kept out
/// of the scene.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// menu.Menues is built in this order, and the local Menu(name) lookup depends on these names.
    /// </summary>
    public static readonly string[] Menus = { "MainMenu", "MapSelection", "MissionSelection", "CharacterSelection", "SkinPage", "GunStore", "Settings", "Tasks", "MoreGames", "GameStore", "SeasonSelection" };
    public static readonly string[] Players = { "John Tayler", "Jacob", "Dylan Stone", "Mark Steel" };
    public static readonly string[] Rifles = { "Rifle M20", "Rifle SVD", "Rifle AWM", "Rifle AS50B" };
    /// <summary>
    /// Also the length of every Messages array, so entry n-1 belongs to level n.
    /// </summary>
    public const int Levels = 25;

    /// <summary>
    /// Runs at most once. Both mission scenes share one builder.
    /// </summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        Host.AddScene(0, "Startup", Startup);
        Host.AddScene(1, "MainMenu", MainMenu);
        Host.AddScene(2, "Glasgow_Scene", Mission);
        Host.AddScene(3, "Favela_Scene", Mission);
    }

    static bool registered;

    // ---- helpers ----

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Every object made here carries an AudioSource, added before T so it is already present when
    /// T is added.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        GameObject g = Go(name, parent, active);
        g.AddComponent<AudioSource>();
        return g.AddComponent<T>();
    }

    static GameObject Prefab(GameObject g) { return Host.Prefab(g); }

    static Transform Point(string name, GameObject parent, float x, float z)
    {
        GameObject g = Go(name, parent);
        g.transform.position = new Vector3(x, 0, z);
        return g.transform;
    }

    static T[] Children<T>(GameObject parent, IEnumerable<string> names, bool active = true) where T : Component
    {
        return names.Select(n => Fill(Add<T>(n, parent, active))).ToArray();
    }

    /// <summary>
    /// Unlike Go, these objects start inactive unless told otherwise.
    /// </summary>
    static GameObject[] Objects(GameObject parent, IEnumerable<string> names, bool active = false)
    {
        return names.Select(n => Go(n, parent, active)).ToArray();
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// Gives each still-empty public field what the inspector would hold: strings, arrays and lists
    /// empty, and engine-type fields a new child named after the field.
    /// </summary>
    static T Fill<T>(T target, GameObject holder = null)
    {
        // A non-component target has no object of its own. Without a holder, its filled children
        // become root objects.
        holder = holder ?? (target as Component)?.gameObject;
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(target);
            Type type = f.FieldType;
            // Fields already set are kept, so callers assign the values they want before calling
            // Fill. A destroyed engine object counts as empty. Value-type fields are never null
            // and are never touched.
            if (value != null && !(value is UnityEngine.Object o && !o)) continue;
            if (type == typeof(string)) f.SetValue(target, "");
            else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
            else if (type == typeof(GameObject)) f.SetValue(target, Go(f.Name, holder, false));
            else if (type == typeof(Transform) || type == typeof(RectTransform)) f.SetValue(target, Go(f.Name, holder).transform);
            else if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            {
                GameObject child = Go(f.Name, holder);
                // A Button child also gets an Image.
                if (type == typeof(Button)) child.AddComponent<Image>();
                f.SetValue(target, child.AddComponent(type));
            }
            else if (type == typeof(Sprite)) f.SetValue(target, new Sprite { name = f.Name });
            else if (type == typeof(AudioClip)) f.SetValue(target, Clip(f.Name));
        }
        return target;
    }

    // ---- scene 0: the start-up loading screen ----

    static void Startup()
    {
        GameObject canvas = Go("Canvas");
        Loading loading = Add<Loading>("Loading", canvas);
        loading.isStartUpLoading = true;
        Fill(loading);
        Add<AdsManager>("AdsManager");
        Add<NotificationManager>("NotificationManager");
        Add<PlayServiceStartup>("PlayServiceStartup");
        Add<GameControllerSingleton>("GameControllerSingleton");
    }

    static GameObject LoadingPrefab()
    {
        return Prefab(Fill(Add<Loading>("LoadingObj")).gameObject);
    }

    static GameObject PopUpPrefab()
    {
        return Prefab(Fill(Add<PopUp>("popup")).gameObject);
    }

    // ---- scene 1: the main menu ----

    static void MainMenu()
    {
        // The tag lets Camera.main find this camera.
        Go("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Add<GameDataReader>("GameDataReader");
        Add<GunStoreController>("GunStoreController");
        Add<ah_CharacterSelection>("CharacterSelection Data");
        Add<UIEffects>("UIEffects");
        GameObject canvas = Go("Canvas");

        MenuController menu = Add<MenuController>("MenuController", canvas);
        // Fields set here survive the Fill(menu) below, which only fills what is still empty.
        menu.popup = PopUpPrefab();
        menu.FreeCash = Prefab(Go("FreeCash"));
        menu.GameUp = ResultPrefab("GameUp", false);
        menu.GameOver = ResultPrefab("GameOver", true);
        menu.Menues = Menus.Select(n => Go(n, canvas)).ToArray();
        // Every menu starts hidden: alpha 0, not interactable and not blocking raycasts.
        foreach (GameObject m in menu.Menues)
        {
            CanvasGroup group = m.AddComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = group.blocksRaycasts = false;
        }
        // First throws for a name missing from Menus.
        GameObject Menu(string name) { return menu.Menues.First(m => m.name == name); }
        menu.Tasks = Objects(Menu("Tasks"), new[] { "DailyTasks", "GameAch" }, true);
        menu.ObjectsOnCanvas = Objects(canvas, new[] { "Girl", "AllPlayers", "GunSkined", "F_k" });
        menu.mapDetails = new[] { "Glasgow: clear the old docks of armed gangs", "Favela: take back the hillside streets" };
        Fill(menu);

        Add<PlayerLevels>("PlayerLevels");
        CheckDailyBonuns bonus = menu.gameObject.AddComponent<CheckDailyBonuns>();
        DailyBonusUiController daily = Add<DailyBonusUiController>("DailyBonus", canvas, false);
        bonus.DailyBonus = daily.gameObject;
        // Seven day buttons, each with an inactive Mark and an Amount text. RewardAmount lines up
        // with them by index, day d paying 200 × d, so Day3 pays 600.
        daily.RewardImages = Enumerable.Range(1, 7).Select(day =>
        {
            Button button = Go("Day" + day, daily.gameObject).AddComponent<Button>();
            button.gameObject.AddComponent<Image>();
            Go("Mark", button.gameObject, false);
            Go("Amount", button.gameObject).AddComponent<Text>();
            return button;
        }).ToList();
        daily.RewardAmount = new List<int> { 200, 400, 600, 800, 1000, 1200, 1400 };
        daily.CoinsEffect = Prefab(Go("CoinsEffect"));
        daily.CoinsEffect.AddComponent<ParticleSystem>();
        Fill(daily);

        ButtonClickActions actions = Add<ButtonClickActions>("ButtonClickActions", canvas);
        // Index 0 is the Off object, index 1 the On object, both inactive.
        actions.MusicOn = Objects(Menu("Settings"), new[] { "MusicOff", "MusicOn" });
        actions.SoundOn = Objects(Menu("Settings"), new[] { "SoundOff", "SoundOn" });
        Fill(actions);

        UIManager ui = Add<UIManager>("UIManager", Menu("MissionSelection"));
        ui.LoadingObj = LoadingPrefab();
        ui.maintarget = "Soldiers";
        ui.Soldiers = 4;
        ui.GameTime = 120;
        ui.GunTypeNeed = "Sniper";
        ui.recommendedGun = "Rifle SVD";
        Fill(ui);

        PlayModes modes = Add<PlayModes>("PlayModes", Menu("SeasonSelection"));
        // Both share the one loading prefab.
        modes.LoadingObj = ui.LoadingObj;
        modes.GameSeries = new[] { Series(modes, "Sniper", "Rifle M20", "Rifle SVD", "Rifle AWM"), Series(modes, "Assault", "Shotgun", "M4", "MP5") };
        Fill(modes);

        GunStoreUICnotroller store = Add<GunStoreUICnotroller>("GunStorePanel", Menu("GunStore"));
        GunSkinUI skins = Add<GunSkinUI>("SkinPanel", Menu("GunStore"), false);
        // Five entries (the four rifles, then Grenade) against the skin panel's four.
        // DefaultSprite and PurchaseSprite follow skins.WeaponArray index for index.
        store.WeaponArray = Objects(store.gameObject, Rifles.Append("Grenade"));
        store.SkinPanel = skins.gameObject;
        store.leftArrow = Go("leftArrow", store.gameObject, false);
        store.rightArrow = Go("rightArrow", store.gameObject);
        store.HideBuyButton = Go("HideBuyButton", store.gameObject);
        Fill(store);
        // Set after Fill(store), which needed only store.SkinPanel already assigned.
        skins.StorePanel = store.gameObject;
        skins.ref_GunStoreUIController = store;
        skins.WeaponArray = Objects(skins.gameObject, Rifles);
        skins.DefaultSprite = Rifles.Select(r => new Sprite { name = r + " default" }).ToArray();
        skins.PurchaseSprite = Rifles.Select(r => new Sprite { name = r + " skin" }).ToArray();
        skins.leftArrow = Go("leftArrow", skins.gameObject, false);
        skins.rightArrow = Go("rightArrow", skins.gameObject);
        Fill(skins);

        ah_CharacterSelectionUI characters = Add<ah_CharacterSelectionUI>("CharacterSelectionUI", Menu("CharacterSelection"));
        characters.AllPlayers = Objects(characters.gameObject, Players);
        Fill(characters);

        InappStore inapp = Add<InappStore>("InappStore", Menu("GameStore"));
        inapp.Packs = Objects(inapp.gameObject, new[] { "GoldPacks", "CashPacks" });

        LoadAssets more = Add<LoadAssets>("LoadAssets", Menu("MoreGames"));
        more.ItemPrefeb = Prefab(Go("MoreGameItem"));
        more.ItemPrefeb.AddComponent<Image>();
        more.ItemPrefeb.AddComponent<Button>();
        Fill(more);

        LoadingBar bar = Add<LoadingBar>("LoadingBar", canvas);
        bar.SceneName = "MainMenu";
        Fill(bar);
        Fill(Add<MenuButtonSwitcher>("MenuButtonSwitcher", Menu("MainMenu")));
        MainMenuDeerShowHide deer = Add<MainMenuDeerShowHide>("Deer", canvas);
        Go("DeerModel", deer.gameObject).AddComponent<SkinnedMeshRenderer>();
        MessageBoxZalrotro box = Add<MessageBoxZalrotro>("MessageBox", canvas);
        box.message = "Welcome back, soldier!";
        box.characterDelay = 0.05f;
        Fill(box);
    }

    /// <summary>
    /// A series is not a component, so Fill gets a holder named after it, such as "SniperSeries"
    /// under the PlayModes object.
    /// </summary>
    static PlayModes.series Series(PlayModes modes, string name, params string[] guns)
    {
        var series = new PlayModes.series { myGuns = guns.Select(g => new Sprite { name = g }).ToArray() };
        Fill(series, Go(name + "Series", modes.gameObject));
        return series;
    }

    /// <summary>The results screen: GameUp on both, GameOver too on the failure screen.</summary>
    static GameObject ResultPrefab(string name, bool failed)
    {
        GameUp up = Add<GameUp>(name);
        MessageBoxZalrotro box = Add<MessageBoxZalrotro>("messageBox", up.gameObject, false);
        box.messageBox = Go("Box", box.gameObject);
        box.characterDelay = 0.02f;
        // The box's filled children go under "Box" rather than the box's own object.
        Fill(box, box.messageBox);
        up.messageBox = box.gameObject;
        Fill(up);
        // GameOver is added after Fill(up), so none of its fields are filled.
        if (failed) up.gameObject.AddComponent<GameOver>();
        return Prefab(up.gameObject);
    }

    // ---- scenes 2 and 3: a mission ----

    static void Mission()
    {
        GameObject canvas = Go("Canvas");
        canvas.tag = "MainCanvas";
        GameObject world = Go("World");

        GameObject player = Go("Player", world);
        player.tag = "Player";
        player.AddComponent<FPSPlayer>();
        // With the canvas as holder, the engine-type children of PlayerDamage are created under
        // the canvas.
        Fill(player.AddComponent<PlayerDamage>(), canvas);
        player.AddComponent<NavMeshAgent>().enabled = false;
        player.AddComponent<ah_PlayerMover>().PlayerDestPoint = Point("PlayerDestPoint", world, 0, 20).gameObject;
        player.AddComponent<ah_PlayerWeaponController>();
        GameObject eyes = Go("PlayerCamera", player);
        // The only MainCamera-tagged object in a mission scene.
        eyes.tag = "MainCamera";
        eyes.AddComponent<Camera>();
        eyes.AddComponent<MouseLooking>();

        PlayerPositionSwitcher companion = Add<PlayerPositionSwitcher>("Companion", world);
        companion.randomPoints = new[] { Point("CompanionPoint1", world, -5, 0), Point("CompanionPoint2", world, 5, 0) };

        PlayerWeapons weapons = Add<PlayerWeapons>("PlayerWeapons", player);
        weapons.weaponOrder = Children<WeaponBehavior>(weapons.gameObject, new[] { "Rifle M20", "Rifle SVD" });

        GunSelectionScript gunSelection = Add<GunSelectionScript>("GunSelection", canvas);
        GameController controller = Add<GameController>("GameController");
        controller.input = Add<PlayerInput>("PlayerInput", controller.gameObject);
        controller.input.input = Add<WeaponInput>("WeaponInput", controller.gameObject);
        Add<MapCanvasController>("MapCanvas", canvas);
        Fill(Add<UIController>("UIController", canvas));

        ah_InGameController game = Add<ah_InGameController>("InGameController");
        game.CanvasObject = canvas;
        game.Player = player;
        game.PlayerTransform = player.transform;
        game.RewardPrefab = Prefab(Go("Reward"));
        game.RewardPrefab.AddComponent<ah_MoneyCollect>();
        game.pauseMenu = Prefab(Fill(Add<PauseMenu>("PauseMenu")).gameObject);
        game.LoadingObj = LoadingPrefab();
        // 25 strings, entry n-1 for level n, so entry 0 reads "Mission 1: …".
        game.MissionStatus = Messages("Mission {0}: reach your position and wait for the targets");
        game.MissionCompleteMsg = Messages("Mission {0} complete. Good shooting!");
        game.MissionFailedMsg = Messages("Mission {0} failed. Try again!");
        game.StarsActive = Objects(canvas, new[] { "Star1", "Star2", "Star3" });
        game.LevelStatusAudios = new[] { Clip("Won"), Clip("Lost") };
        Fill(game, canvas);

        GamePlayController play = Add<GamePlayController>("GamePlayController");
        // Same instances as the in-game controller's, not copies.
        play.pauseMenu = game.pauseMenu;
        play.LoadingObj = game.LoadingObj;
        play.CanvasObj = canvas;
        play.ref_GunSelectionScript = gunSelection;
        play.MissionCompleteMsg = game.MissionCompleteMsg;
        play.MissionFailedMsg = game.MissionFailedMsg;
        play.StarsActive = game.StarsActive;
        play.LevelStatusAudios = game.LevelStatusAudios;
        Fill(play, canvas);

        ah_LevelManager levels = Add<ah_LevelManager>("LevelManager");
        levels.Player = player;
        levels.Shield = Go("Shield", world).AddComponent<ParticleSystem>();
        // The same array as weaponOrder.
        levels.playerWeapons = weapons.weaponOrder;
        levels.tutorialObjects = Objects(canvas, new[] { "TutorialArrow", "TutorialText" });
        levels.tutorialIndicators = new[] { "FireIndicator", "ZoomIndicator" }.Select(n =>
        {
            Image indicator = Go(n, canvas).AddComponent<Image>();
            Go("Hand", indicator.gameObject, false);
            return indicator;
        }).ToArray();
        GameObject nextWeapon = Prefab(Go("NextWeapon"));
        ParticleSystem gems = Prefab(Go("Gems")).AddComponent<ParticleSystem>();
        // All 25 levels share one nextWeapon prefab and one gems prefab.
        levels.TotalLevel = Enumerable.Range(1, Levels).Select(n => Level(n, world, nextWeapon, gems)).ToArray();
        Fill(levels, canvas);

        ah_UserDataController userData = Add<ah_UserDataController>("UserData", player);
        userData.Weapons = Objects(userData.gameObject, new[] { "Knife", "SVD", "AWM" });

        ah_PeopleSpawnManager people = Add<ah_PeopleSpawnManager>("PeopleSpawnManager", world);
        GameObject civilian = Prefab(Go("Civilian"));
        civilian.AddComponent<MapMarker>().enabled = false;
        for (int i = 1; i <= 2; i++)
        {
            ah_PeopleSpawner spawner = Add<ah_PeopleSpawner>("PeopleSpawner" + i, people.gameObject);
            // Spawners 1 and 2 use streets at x = 10 and x = 20.
            spawner.firstSpawn = i;
            spawner.SpawnDelay = 3;
            spawner.ItemToSpawn = new ah_PeopleSpawner.Spawner
            {
                SpawnObject = new[] { civilian },
                SpwanPosition = new[] { Point("Street" + i + "A", world, 10 * i, 0), Point("Street" + i + "B", world, 10 * i, 10) }
            };
        }

        // Adds a third target under Level1/Wave1, next to Enemy1_1 and Enemy1_2.
        HeliController heli = Add<HeliController>("Helicopter", levels.TotalLevel[0].EnemyWave[0]);
        heli.VahicleStartTime = 5;
        heli.VahicleRagdollType = Prefab(Go("HeliWreck"));
        heli.gameObject.AddComponent<SWS.splineMove>().waypoints = new[] { Point("HeliPoint1", world, 0, 50), Point("HeliPoint2", world, 50, 50) };

        Add<ah_ItemPickable>("AWM", world).gameObject.AddComponent<BoxCollider>();
        Add<ah_MoneyCollect>("Money", world);
        RemoveBody body = Add<RemoveBody>("Body", world);
        body.GunPickup = Go("GunPickup", body.gameObject);
        Fill(Add<ArrowObject>("Arrow", body.gameObject));
        Add<ah_LookAtPlayer>("Sniper", world);
    }

    static string[] Messages(string format)
    {
        return Enumerable.Range(1, Levels).Select(n => string.Format(format, n)).ToArray();
    }

    /// <summary>
    /// Level n: two waves of two enemies (the second alerted), a hostage on levels 1 and 2, wave
    /// objects on level 3, a sniper level 4 and an innocent-kill level 5. The helicopter is one
    /// more target in level 1's first wave.
    /// </summary>
    static ah_LevelManager.LevelData Level(int n, GameObject world, GameObject nextWeapon, ParticleSystem gems)
    {
        GameObject level = Go("Level" + n, world);
        // Odd levels get default gun index 1 and even levels 0. Every point sits at x = n.
        var data = new ah_LevelManager.LevelData
        {
            LevelName = "Level " + n,
            Level = level,
            defaultGunsIndex = new[] { n % 2 },
            isTargetToKill = true,
            isSniperLevel = n == 4,
            isInnocentToKill = n == 5,
            RequiredInnocentKill = n == 5 ? 2 : 0,
            MaxInnocentOnScreen = 3,
            nextWeapon = nextWeapon,
            gems = gems,
            PlayerPos = Point("PlayerPos", level, n, 0),
            HealthPoint = Point("HealthPoint", level, n, 2),
            shieldPos = Point("ShieldPos", level, n, 1),
            nextWeaponPos = Point("NextWeaponPos", level, n, 3),
            gemsPos = Point("GemsPos", level, n, 4),
            EnemyAlertInWaveNo = new[] { 0, 1 },
            isObjectsToEnable = n == 3,
            HostagesToRescue = n <= 2 ? new[] { Add<HostageController>("Hostage", level).gameObject } : new GameObject[0]
        };
        // Each wave holds two enemies named "Enemy<wave>_<n>", each with a Trigger child whose
        // collider starts disabled.
        data.EnemyWave = Enumerable.Range(1, 2).Select(w =>
        {
            GameObject wave = Go("Wave" + w, level);
            for (int e = 1; e <= 2; e++)
            {
                GameObject enemy = Go("Enemy" + w + "_" + e, wave);
                enemy.AddComponent<TerroristController>();
                GameObject trigger = Go("Trigger", enemy);
                trigger.AddComponent<SphereCollider>().enabled = false;
                trigger.AddComponent<EnemyTrigger>();
            }
            return wave;
        }).ToArray();
        // Two inactive wave objects (waveNo 0 and 1) are made on every level, though
        // isObjectsToEnable is set only on level 3.
        data.Objects = Enumerable.Range(0, 2).Select(w =>
        {
            EnableWeapon weapon = Add<EnableWeapon>("WaveObject" + w, level, false);
            weapon.waveNo = w;
            return weapon.gameObject;
        }).ToArray();
        return data;
    }
}
