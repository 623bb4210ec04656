// The game's three scenes, built as a designer would lay them out in the editor: each serialized
// field wired, placeholders for art and sound, the Resources data where a field holds data, and the
// buttons wired to the public methods the scripts leave for them. Built when the engine stand-in
// raises sceneLoaded.
using System;
using System.Linq;
using BRITEVEX.Battle;
using BRITEVEX.BoosterItem;
using BRITEVEX.Contans;
using BRITEVEX.DB;
using BRITEVEX.UI;
using BRITEVEX.UI.IAP;
using BRITEVEX.UI.InGame;
using BRITEVEX.UI.Main;
using BRITEVEX.UI.Map;
using BRITEVEX.UI.Shop;
using BRITEVEX.UI.Tourament;
using BRITEVEX.UI.TouramentDiaLog;
using BRITEVEX.UI.Upgrade;
using BRITEVEX.UISystem;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// OnSceneLoaded builds each scene's objects when it loads, and Start drives loading from the
    /// first scene to the requested one.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Starts the game at "Loading". Another scene starts after the objects "Loading" keeps
        /// across scenes exist and have taken the player's tap, as a player would reach it.
        /// </summary>
        public static void Start(string scene)
        {
            // Removing the handler before adding it leaves exactly one subscription, even when
            // Start runs more than once.
            PlayerLoop.Reset();
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            // Every start goes through Loading first, whatever scene is asked for.
            SceneManager.LoadSceneAsync("Loading");
            PlayerLoop.Step();
            if (scene == "Loading") return;
            // The tap and two frames are all Start does to reach Menu; it issues no further load
            // for Menu.
            Input.Tap();
            PlayerLoop.Step(2);
            if (scene == "Menu") return;
            // Any other scene is loaded directly after Menu has been reached, followed by one
            // frame.
            SceneManager.LoadSceneAsync(scene);
            PlayerLoop.Step();
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Names other than the three log an error and build nothing.
            if (scene.name == "Loading") Loading();
            else if (scene.name == "Menu") Menu();
            else if (scene.name == "Battle") Battle();
            else Debug.LogError("Scene '" + scene.name + "' is not in the build");
        }

        // ---- building blocks ----

        static GameObject Go(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // Passing false to SetParent keeps the local transform values, so a child sits at its
            // parent's position unless moved.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            // Activation is set after parenting, so an object can be built inactive under an
            // active parent.
            go.SetActive(active);
            return go;
        }

        /// <summary>Adds a component and sets its fields by name, as the inspector does.</summary>
        static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            var c = go.AddComponent<T>();
            Wire(c, fields);
            return c;
        }

        static void Wire(object target, params object[] fields)
        {
            const System.Reflection.BindingFlags members = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            // fields alternate name and value: an even index holds the name and the next index its
            // value.
            for (int i = 0; i < fields.Length; i += 2)
            {
                var name = (string)fields[i];
                var value = fields[i + 1];
                // The type's own members come first, then each base type. This is needed because
                // DeclaredOnly limits every lookup to one type, and private fields of base classes
                // are reached only this way.
                var types = new[] { target.GetType() }.Concat(Bases(target.GetType()));
                var field = types.Select(t => t.GetField(name, members)).FirstOrDefault(f => f != null);
                // With no field of that name, a property of that name is set instead; First throws
                // when neither exists.
                if (field == null) { types.Select(t => t.GetProperty(name, members)).First(p => p != null).SetValue(target, value); continue; }
                // An int boxed into the pairs is turned into the enum when the field's type is an
                // enum.
                if (field.FieldType.IsEnum && value is int n) value = Enum.ToObject(field.FieldType, n);
                field.SetValue(target, value);
            }
        }

        /// <summary>
        /// Yields base types only, from the direct base up to the root; t itself is not included.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Type> Bases(Type t) { for (t = t.BaseType; t != null; t = t.BaseType) yield return t; }

        static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "") => Add<TextMeshProUGUI>(Go(name, parent), "text", text);
        static Text Txt(string name, GameObject parent) => Add<Text>(Go(name, parent));
        static Image Img(string name, GameObject parent, bool active = true) => Add<Image>(Go(name, parent, active));
        static Slider Sld(string name, GameObject parent) => Add<Slider>(Go(name, parent));
        /// <summary>
        /// Placeholder art carries only a name: Arts("weapon", 2) gives sprites named weapon0 and
        /// weapon1.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };
        static Sprite[] Arts(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
        static AudioClip Sound(string name) => new AudioClip { name = name };

        /// <summary>
        /// Every button also gets an Image; the click listener is optional.
        /// </summary>
        static Button Btn(string name, GameObject parent, UnityAction onClick = null)
        {
            var go = Go(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// A button, named Back by default, whose UINavigator gets the given action.
        /// </summary>
        static void Nav(GameObject parent, Actions action = Actions.Back, string name = "Back") =>
            Add<UINavigator>(Btn(name, parent).gameObject, "actions", action);

        static T[] Data<T>(string file) => JsonUtility.FromJson<T[]>(Resources.Load<TextAsset>("Data/" + file).text);
        static Weapon LoadWeapon(string name) => Resources.Load<Weapon>("Weapon/" + name);

        // ---- Loading ----

        static void Loading()
        {
            // The skill information list is read from Data/SkillInfomations and stored as a List.
            var perloader = Go("Perloader");
            Add<Perloader>(perloader, "skillInfomations", Data<SkillInfomation>("SkillInfomations").ToList());
            var loading = Go("LoadingPanel", perloader);
            // The panel starts inactive and holds the tip text; the tips themselves come from the
            // Tips text asset.
            var panel = Go("Panel", loading, false);
            Add<LoadingPanel>(loading, "panel", panel, "tipsText", Tmp("Tip", panel), "assetTips", Resources.Load<TextAsset>("Tips"));
            Add<LevelManager>(Go("LevelManager"));
            Add<FireBaseManager>(Go("FireBaseManager"));
            Add<IAPManager>(Go("IAPManager"));
            var canvas = Go("Canvas");
            // TouchContinue sits on an image under the canvas, and the frog scroller runs at speed
            // 2.
            Add<TouchContinue>(Img("TouchContinue", canvas).gameObject);
            Add<FrogScroller>(Go("Frog", canvas), "speed", 2f);
        }

        // ---- Menu ----

        static void Menu()
        {
            var canvas = Go("Canvas");
            // Cell templates live under an inactive root, so they exist but never show.
            var prefabs = Go("Prefabs", null, false);
            var game = Go("GameManager");
            var gameManager = Add<GameManager>(game);
            var idle = Go("HeroIdle", canvas);
            // The idle hero is later moved under PanelHero; FrameWeapon and FrameListWeapon get
            // references to it first.
            var hero1Idle = Add<CheckWeaponIdle>(idle, "skeletonAnimation", idle.AddComponent<SkeletonAnimation>());

            // One weapon cell template is shared by the weapon frame and the upgrade-weapon frame.
            var weaponCell = WeaponCell(prefabs);

            // Dialogs
            var notification = Go("NotificationDialog", canvas, false);
            // Both dialogs start inactive, and each has a Back navigator.
            var notificationDialog = Add<NotificationDialog>(notification, "contentText", Tmp("Text", notification));
            Nav(notification);
            var setting = Go("SettingDialog", canvas, false);
            var settingDialog = setting.AddComponent<UISystemScreen>();
            Nav(setting);

            // Upgrade screen
            var upgrade = Go("UpgradeScreen", canvas, false);
            // Only FrameCharacter starts active, matching TabCharacter being the only tab on.
            var upgradeScreen = upgrade.AddComponent<UpgradeScreen>();
            Nav(upgrade);
            var frameCharacter = Go("FrameCharacter", upgrade);
            var frameSkill = Go("FrameSkill", upgrade, false);
            var frameWeapon = Go("FrameWeapon", upgrade, false);
            var frameUpgradeWeapon = Go("FrameUpgradeWeapon", upgrade, false);
            var frameListWeapon = Go("FrameListWeapon", upgrade, false);
            // Builds a CharacterUpgrade row under FrameCharacter with its level, value and gain
            // texts.
            CharacterUpgrade Row(string name)
            {
                var row = Go(name, frameCharacter);
                return Add<CharacterUpgrade>(row, "levelText", Tmp("Level", row), "valueText", Tmp("Value", row), "gainText", Tmp("Gain", row));
            }
            // All five tabs share this group, so at most one of them is on at a time.
            var tabs = upgrade.AddComponent<ToggleGroup>();
            Toggle Tab(string name, bool on)
            {
                // isOn is set after the group is wired, so the group sees the change.
                var toggle = Add<Toggle>(Go(name, upgrade), "group", tabs);
                toggle.isOn = on;
                return toggle;
            }

            var tutorialObj = Go("TutorialUpgrade", upgrade, false);
            // Both tutorial steps start inactive under an inactive parent.
            var tutorial1 = Go("Tutorial1", tutorialObj, false);
            var tutorial2 = Go("Tutorial2", tutorialObj, false);
            Add<TutorialWeapon>(tutorial2, "weaponImg", Img("Weapon", tutorial2), "levelText", Tmp("Level", tutorial2), "weapons", Arts("weapon", 2));
            var tutorial = Add<TutorialUpgrade>(tutorialObj, "btnSkip", Btn("BtnSkip", tutorialObj), "tutorial1", tutorial1, "tutorial2", tutorial2);

            var frameWeaponScroller = Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(Go("Scroller", frameWeapon));
            // Art counts match the shared cell template: 4 backgrounds and 7 weapons.
            var frameWeaponScript = Add<FrameWeapon>(frameWeapon,
                "spriteWeaponUse", Img("WeaponUse", frameWeapon), "nameText", Tmp("Name", frameWeapon), "line1Text", Tmp("Description", frameWeapon),
                "levelText", Tmp("Level", frameWeapon), "needToBe", Tmp("NeedToBe", frameWeapon), "imgBackGround", Img("Background", frameWeapon),
                "spriteBackGround", Arts("background", 4), "myScroller", frameWeaponScroller, "weaponCellViewPrefabs", weaponCell,
                "weapons", Arts("weapon", 7), "hero1Idle", hero1Idle, "tutorial", tutorial);
            // This button lies inside Tutorial2 and calls the weapon frame's tutorial choice.
            Btn("BtnChooseTutorial", tutorial2, frameWeaponScript.SetWeaponTutorials);

            var gold = Btn("BtnGold", frameUpgradeWeapon);
            var gem = Btn("BtnGem", frameUpgradeWeapon);
            var gemAlone = Btn("BtnGemAlone", frameUpgradeWeapon);
            // The three price buttons start non-interactable, so "click" reports them as not
            // clickable until a script enables them.
            gold.interactable = gem.interactable = gemAlone.interactable = false;
            // Four cell images and four level texts, one per clear button made below.
            var frameUpgrade = Add<FrameUpgradeWeapon>(frameUpgradeWeapon,
                "frameWeapon", frameWeaponScript, "myScroller", Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(Go("Scroller", frameUpgradeWeapon)),
                "weaponCellViewPrefabs", weaponCell, "cellUpgrade", Enumerable.Range(0, 4).Select(i => Img("Cell" + i, frameUpgradeWeapon)).ToArray(),
                "textLvCellUpgrade", Enumerable.Range(0, 4).Select(i => Tmp("CellLevel" + i, frameUpgradeWeapon)).ToArray(), "weapons", Arts("weapon", 7),
                "btnGold", gold, "goldText", Tmp("Price", gold.gameObject), "btnGem", gem, "gemText", Tmp("Price", gem.gameObject),
                "btnGemAlone", gemAlone, "gemAloneText", Tmp("Price", gemAlone.gameObject), "percentText", Tmp("Percent", frameUpgradeWeapon),
                "vfxGrazt", Go("Vfx", frameUpgradeWeapon).AddComponent<SkeletonAnimation>());
            // The copy into slot gives each lambda its own index 0 to 3. A for loop's variable is
            // shared, so without the copy every button would pass 4.
            for (int i = 0; i < 4; i++) { int slot = i; Btn("BtnClear" + i, frameUpgradeWeapon, () => frameUpgrade.Clear(slot)); }
            Btn("BtnClose", frameUpgradeWeapon, frameUpgrade.Close);

            InfoWeapon Info(string name)
            {
                // Info boxes start hidden in the list frame.
                var box = Go(name, frameListWeapon, false);
                return Add<InfoWeapon>(box, "nameText", Tmp("Name", box), "desText", Tmp("Description", box), "levelText", Tmp("Level", box));
            }
            // Six preview weapons are loaded from Resources "Weapon/<name>" and wired in order to
            // weapon1..weapon6.
            string[] preview = { "WP1.1Lv1", "WP1.2Lv1", "WP2Lv1", "WP3.1Lv1", "WP3.2Lv1", "WP4Lv1" };
            var frameList = Add<FrameListWeapon>(frameListWeapon,
                "weapon1", LoadWeapon(preview[0]), "weapon2", LoadWeapon(preview[1]), "weapon3", LoadWeapon(preview[2]),
                "weapon4", LoadWeapon(preview[3]), "weapon5", LoadWeapon(preview[4]), "weapon6", LoadWeapon(preview[5]),
                "inforWeapon1", Info("Info1"), "inforWeapon2", Info("Info2"), "inforWeapon3", Info("Info3"),
                "chooseObj", Enumerable.Range(1, 6).Select(i => Go("Choose" + i, frameListWeapon, false)).ToArray(), "hero1Idle", hero1Idle);
            // Same per-iteration copy as above. BtnWeapon1 calls Show(1), so indices here are
            // 1-based.
            for (int i = 1; i <= 6; i++) { int index = i; Btn("BtnWeapon" + i, frameListWeapon, () => frameList.Show(index)); }

            var skillUpgrade = Go("SkillUpgrade", frameSkill);
            var detail = Go("Detail", skillUpgrade, false);
            // skills starts null because the buttons' lambdas are made before SkillUpgrade exists.
            // Each lambda reads the variable when clicked, by which time it has been set.
            SkillUpgrade skills = null;
            // 21 skill buttons, each with a text on its own object used as its level text.
            // BtnSkill1 calls ShowDetail(0).
            var skillRows = Enumerable.Range(1, 21).Select(i => Btn("BtnSkill" + i, skillUpgrade, () => skills.ShowDetail(i - 1)).gameObject.AddComponent<TextMeshProUGUI>()).ToArray();
            skills = Add<SkillUpgrade>(skillUpgrade, "levelTexts", skillRows, "detail", detail, "detailText", Tmp("Text", detail));
            Btn("BtnCloseCheck", frameSkill, upgradeScreen.OnCloseCheck);

            var panelHero = Go("PanelHero", upgrade, false);
            // Moved after the frames were wired; passing false keeps its local position under
            // PanelHero.
            idle.transform.SetParent(panelHero.transform, false);
            Btn("BtnHero", upgrade, upgradeScreen.OnShowedHero);
            Btn("BtnCloseHero", panelHero, upgradeScreen.OnClosingHero);
            var buyHealthTutorial = Btn("BtnBuyHealthTutorial", tutorial1);
            // The rest of UpgradeScreen is wired here because most of what it references is built
            // after the component was added. Note that "frameWeapon" receives the GameObject and
            // "FrameWeapon" receives the script, as two separate fields. Both hero tables come
            // from Data JSON, and Hero2Image starts inactive.
            Wire(upgradeScreen,
                "settingbtn", Btn("BtnSetting", upgrade), "hero1DB", Data<HeroDB>("Hero1DB"), "hero2DB", Data<HeroDB>("Hero2DB"),
                "sliderExp", Sld("Exp", upgrade), "sliderAttack", Sld("Attack", frameCharacter), "sliderHealth", Sld("Health", frameCharacter),
                "sliderShield", Sld("Shield", frameCharacter), "sliderMove", Sld("Move", frameCharacter),
                "levelTxt", Tmp("Rank", upgrade), "attackTxt", Tmp("AttackText", frameCharacter), "healthTxt", Tmp("HealthText", frameCharacter),
                "shieldTxt", Tmp("ShieldText", frameCharacter), "moveTxt", Tmp("MoveText", frameCharacter),
                "frameCharacter", frameCharacter, "frameSkill", frameSkill, "frameWeapon", frameWeapon, "frameUpgradeWeapon", frameUpgradeWeapon, "frameListWeapon", frameListWeapon,
                "isCharacter", Tab("TabCharacter", true), "isSkill", Tab("TabSkill", false), "isWeapon", Tab("TabWeapon", false),
                "isUpgradeWeapon", Tab("TabUpgradeWeapon", false), "isListWeapon", Tab("TabListWeapon", false),
                "healthUpgrade", Row("RowHealth"), "weapon1Upgrade", Row("RowWeapon1"), "weapon2Upgrade", Row("RowWeapon2"), "armorUpgrade", Row("RowArmor"), "speedUpgrade", Row("RowSpeed"),
                "btnBuyHealth", Btn("BtnBuyHealth", frameCharacter), "btnBuyWeapon1", Btn("BtnBuyWeapon1", frameCharacter), "btnBuyWeapon2", Btn("BtnBuyWeapon2", frameCharacter),
                "btnBuyArmor", Btn("BtnBuyArmor", frameCharacter), "btnBuySpeed", Btn("BtnBuySpeed", frameCharacter), "btnBuyHealthTutorial", buyHealthTutorial,
                "imgHero", new[] { Go("Hero1Image", upgrade), Go("Hero2Image", upgrade, false) }, "skillUprade", skills, "tutorial", tutorial,
                "FrameUpgrade", frameUpgrade, "FrameWeapon", frameWeaponScript, "partiUpgradeCharacter", Go("UpgradeEffect", upgrade).AddComponent<ParticleSystem>(),
                "hero1Idle", hero1Idle, "panelHero", panelHero);

            // Map
            var map = Go("MapScreen", canvas, false);
            // One object per world and difficulty name, in world-major order, such as
            // World1Normal. Only World1Normal starts active.
            var maps = new[] { 1, 2, 3, 4 }.SelectMany(w => Enum.GetNames(typeof(CONSTANTS.Difficulty)).Select(d => Go("World" + w + d, map, w == 1 && d == "Normal"))).ToArray();
            var mapScreen = Add<MapScreen>(map, "maps", maps);
            var diffGroup = map.AddComponent<ToggleGroup>();
            // One toggle per difficulty name in one group; the first starts on.
            var diffToggles = Enum.GetNames(typeof(CONSTANTS.Difficulty)).Select(d => Add<Toggle>(Go(d, map), "group", diffGroup)).ToArray();
            diffToggles[0].isOn = true;
            for (int i = 0; i < diffToggles.Length; i++)
                Add<ButtonChooseDiffMap>(diffToggles[i].gameObject, "mapScreen", mapScreen, "diff", (CONSTANTS.Difficulty)i, "toogleAll", diffToggles);
            Nav(map);

            // Tournament
            var tour = Go("TouramentScreen", canvas, false);
            var board = Go("LeaderBoard", tour);
            // The leaderboard's loading panel starts hidden, and its need-internet text starts as
            // "Need internet".
            var tourScreen = Add<TouramentScreen>(tour,
                "tourLeaderBoard", Add<TouramentLeaderBoard>(board, "myScroller", Add<EnhancedUI.EnhancedScroller.EnhancedScroller>(Go("Scroller", board)),
                    "touramentLeaderBoardCellViewPrefabs", LeaderCell(prefabs), "panelLoading", Go("Loading", board, false), "textNeedInternet", Tmp("NeedInternet", board, "Need internet").gameObject),
                "btnPlay", Btn("BtnPlay", tour), "settingbtn", Btn("BtnSetting", tour), "tickerText", Tmp("Ticket", tour), "turnText", Tmp("Turn", tour),
                "watchVideoBtn", Btn("BtnWatchVideo", tour));
            Nav(tour);
            var playTour = Go("PlayTourDialog", canvas, false);
            // The play dialog holds a reference to the tournament screen.
            var playTourDialog = Add<PlayTourDialog>(playTour, "btnPlay", Btn("BtnPlay", playTour), "touramentScreen", tourScreen);
            Nav(playTour);

            // Shop
            var shop = Go("ShopScreen", canvas, false);
            var shopScreen = shop.AddComponent<UISystemScreen>();
            var tours = Go("TourShop", shop);
            var tourShop = tours.AddComponent<TourShop>();
            // Wires btnTour1..btnTour6 from name/value pairs. Each button calls OnBuy with its own
            // number from 1 to 6; tourShop is already assigned before any click.
            Wire(tourShop, Enumerable.Range(1, 6).SelectMany(i => new object[] { "btnTour" + i, Btn("BtnTour" + i, tours, () => tourShop.OnBuy(i)) }).ToArray());
            var invest = Go("InvestmentShop", shop);
            // The buy button is an ordinary button, while Commands.Send refuses DoneBuyInvestment
            // calls on this shop.
            Add<InvestmentShop>(invest, "btnNext", Btn("BtnNext", invest), "btnBack", Btn("BtnPrevious", invest), "sprites", Arts("investment", 2),
                "imgInvestment", Img("Investment", invest), "btnbuy", Btn("BtnBuy", invest), "moneyText", Tmp("Money", invest, "1.99$"));
            Nav(shop);

            // Tutorials of the menu
            var fight = Go("TutorialFightGame", canvas, false);
            // Both menu tutorials start inactive, each with its own action and skip buttons.
            var fightTutorial = Add<TutorialFightGame>(fight, "fightBtn", Btn("BtnFight", fight), "skipBtn", Btn("BtnSkip", fight));
            var click = Go("TutorialClickUpgrade", canvas, false);
            var clickTutorial = Add<TutorialClickUpgrade>(click, "btnUpgrade", Btn("BtnUpgrade", click), "skipBtn", Btn("BtnSkip", click));

            // Menu bar
            var bar = Go("MenuBar", canvas);
            // The bar is active from the start, and each button opens its screen through Show.
            Btn("BtnUpgrade", bar, upgradeScreen.Show);
            Btn("BtnMap", bar, mapScreen.Show);
            Btn("BtnTour", bar, tourScreen.Show);
            Btn("BtnShop", bar, shopScreen.Show);
            Btn("BtnSetting", bar, settingDialog.Show);
            Nav(bar, Actions.Exit, "BtnExit");

            // GameManager is wired last, once every screen and dialog it refers to exists.
            Wire(gameManager, "upgradeScreen", upgradeScreen, "mapScreen", mapScreen, "notificationDialog", notificationDialog,
                "settingDialog", settingDialog, "playTourDialog", playTourDialog, "touramentScreen", tourScreen,
                "tutorialFightGame", fightTutorial, "tutorialClickUpgrade", clickTutorial);
        }

        static WeaponCellView WeaponCell(GameObject prefabs)
        {
            var cell = Go("WeaponCell", prefabs);
            var slot1 = Img("Slot1", cell);
            var slot2 = Img("Slot2", cell);
            // Two slots, each with its own weapon image, level text and button, sharing
            // placeholder art of 4 backgrounds and 7 weapons.
            return Add<WeaponCellView>(cell, "background1", slot1, "weapon1", Img("Weapon", slot1.gameObject), "background2", slot2,
                "weapon2", Img("Weapon", slot2.gameObject), "lv1Text", Tmp("Level", slot1.gameObject), "lv2Text", Tmp("Level", slot2.gameObject),
                "btnData1", Btn("Btn", slot1.gameObject), "btnData2", Btn("Btn", slot2.gameObject), "backgrounds", Arts("background", 4), "weapons", Arts("weapon", 7));
        }

        static TouramentLeaderBoardCellView LeaderCell(GameObject prefabs)
        {
            var cell = Go("LeaderCell", prefabs);
            // Placeholder art counts are 8 rewards, 4 ranks and 4 panels.
            return Add<TouramentLeaderBoardCellView>(cell, "scoreText", Tmp("Score", cell), "rankImg", Img("Rank", cell), "rewardsImg", Img("Reward", cell),
                "nameText", Tmp("Name", cell), "panelImg", Img("Panel", cell), "spritesRewards", Arts("reward", 8), "spritesRank", Arts("rank", 4), "spritesPanel", Arts("panel", 4));
        }

        // ---- Battle ----

        static void Battle()
        {
            // Layer indices are looked up by name. Masks below use bit 1 << index.
            int ground = LayerMask.NameToLayer("Ground"), enemyLayer = LayerMask.NameToLayer("Enemy"), ads = LayerMask.NameToLayer("AdsNative");
            // Runtime templates live under an inactive root.
            var prefabs = Go("Prefabs", null, false);
            var shot = Go("ShotGun", prefabs);
            // The shot has no gravity.
            Add<Rigidbody2D>(shot, "gravityScale", 0f);
            shot.AddComponent<ShotProjectileObject>();
            var effectGun = Go("EffectGun", prefabs);
            Add<EffectHitScripts>(effectGun, "skeletonAnimation", effectGun.AddComponent<SkeletonAnimation>());
            GameObject Item<T>(string name) where T : Component
            {
                var item = Go(name, prefabs);
                item.AddComponent<Rigidbody2D>();
                // Each pickup has a body, a 0.2-radius collider, an audio source and its own
                // script.
                Add<CircleCollider2D>(item, "radius", 0.2f);
                item.AddComponent<AudioSource>();
                item.AddComponent<T>();
                return item;
            }
            var coin = Item<CoinScripts>("Coin");
            var health = Item<HealthScripts>("Health");
            var floatText = Go("FloatText", prefabs);
            floatText.AddComponent<TextMeshProUGUI>();
            floatText.AddComponent<Image>();

            var floor = Go("Ground");
            floor.layer = ground;
            floor.transform.position = new Vector3(0, -0.5f, 0);
            // A 200 by 1 box centered at y -0.5 spans y from -1 to 0, so its top is at y 0.
            Add<BoxCollider2D>(floor, "size", new Vector2(200, 1));

            var cameraObj = Go("MainCamera");
            // The tag makes this the camera found as the main camera.
            cameraObj.tag = "MainCamera";
            cameraObj.transform.position = new Vector3(0, 0, -10);
            cameraObj.AddComponent<Camera>();
            Add<CameraManager>(cameraObj, "smoothing", 5f, "xFrame", cameraObj.AddComponent<XFrameEffect.XFrameManager>());
            cameraObj.AddComponent<CameraShake>();
            Add<BackgroundScripts>(Go("Background"));
            var bomb = Go("Bomb");
            bomb.transform.position = new Vector3(5, 3, 0);
            bomb.AddComponent<Rigidbody2D>();
            bomb.AddComponent<CircleCollider2D>();
            var bombGround = Go("GroundCheck", bomb);
            bombGround.transform.localPosition = new Vector3(0, -0.5f, 0);
            // The bomb starts at (5, 3) with its ground check half a unit below it, testing only
            // the Ground layer.
            Add<BombObject>(bomb, "groundCheck", bombGround.transform, "grLayerMask", (LayerMask)(1 << ground));

            Add<CombatTextManager>(Go("CombatTextManager"), "textPrefab", floatText, "goldSprite", Art("gold"), "healthSprite", Art("health"), "rankUpSprite", Art("rankUp"));

            // Tuples are (name, x, dropHealth): Enemy2 stands at x 5 and drops health.
            var enemies = new[] { ("Enemy1", 3f, false), ("Enemy2", 5f, true), ("Enemy3", 8f, false) }.Select(e =>
            {
                var go = Go(e.Item1);
                go.layer = enemyLayer;
                go.transform.position = new Vector3(e.Item2, 0, 0);
                // A 1 by 2 trigger offset by (0, 1) spans y from 0 to 2, standing on the ground's
                // top.
                Add<BoxCollider2D>(go, "size", new Vector2(1, 2), "offset", new Vector2(0, 1), "isTrigger", true);
                return Add<UnitEnemyObject>(go, "dropHealth", e.Item3);
            }).ToList();
            Add<SpawnEnemyManager>(Go("SpawnEnemyManager"), "enemies", enemies);
            var crate = Go("NativeAds");
            crate.layer = ads;
            crate.transform.position = new Vector3(-1, 0, 0);
            // The crate sits on the AdsNative layer at x -1 with a trigger collider, and is wired
            // to the health pickup template.
            Add<BoxCollider2D>(crate, "offset", new Vector2(0, 0.5f), "isTrigger", true);
            Add<NativeAdsScript>(crate, "healthPrefab", health);

            var hero = Hero(ground);
            var appear = Go("AppearEffect");
            Add<EffectShoot>(appear, "skeletonAnimation", appear.AddComponent<SkeletonAnimation>());

            // HUD
            var canvas = Go("Canvas");
            Go("Joystick", canvas).AddComponent<VirtualJoystick>();
            // One HUD button per ButtonType value, named "Btn" plus the value's name.
            foreach (CONSTANTS.ButtonType type in Enum.GetValues(typeof(CONSTANTS.ButtonType)))
                Add<ButtonScripts>(Img("Btn" + type, canvas).gameObject, "type", type);
            BarHealthExp Bar(string name, int type)
            {
                var bar = Go(name, canvas);
                var point = Go("Point", bar);
                // The bar type is passed as an int: the health bar gets 0 and the exp bar gets 1.
                return Add<BarHealthExp>(bar, "typeBar", type, "bar", bar.AddComponent<Image>(), "imgPoint", point.AddComponent<RectTransform>(), "text", Txt("Text", bar));
            }
            UISpellSlotController Slot(string name)
            {
                var slot = Go(name, canvas);
                var fill = Img("Fill", slot);
                // Spell slot fills start empty.
                fill.fillAmount = 0;
                return Add<UISpellSlotController>(slot, "skillSprite", slot.AddComponent<Image>(), "skillFill", fill);
            }
            var combo = Go("PanelCombo", canvas, false);
            var tutorialObj = Go("TutorialInGame", canvas);
            // Eight in-game tutorial steps, all starting inactive.
            var steps = Enumerable.Range(0, 8).Select(i => Go("Step" + i, tutorialObj, false)).ToArray();
            var revive = Go("RevivePanel", canvas, false);
            var end = Go("PanelEnd", canvas, false);
            var panelEnd = Add<PanelEnd>(end, "enemyKilledText", Tmp("Killed", end), "timeText", Tmp("Time", end), "totalScoreText", Tmp("Score", end),
                "goldText", Tmp("Gold", end), "expText", Tmp("Exp", end), "btnContinue", Btn("BtnContinue", end), "btnMenu", Btn("BtnMenu", end));
            var chest = Go("Chest", canvas);
            var chestWeapon = Go("Weapon", chest, false);
            var chestWeaponScript = Add<ChestWeaponScript>(chest, "audioSource", chest.AddComponent<AudioSource>(), "anim", chest.AddComponent<Animator>(), "skeWeapon", chestWeapon.AddComponent<SkeletonAnimation>());
            var win = Go("TutorialPanelWin", canvas, false);
            // Three win steps, with only Step0 active.
            var winSteps = Enumerable.Range(0, 3).Select(i => Go("Step" + i, win, i == 0)).ToArray();
            var tutorialPanelWin = Add<TutorialPanelWin>(win, "skipBtn", Btn("BtnSkip", win), "steps", winSteps);
            // Arguments are evaluated left to right, so the RageBar object exists before Find
            // looks it up for the bar image.
            Add<RageBar>(Go("RageBar", canvas), "bar", Img("Bar", canvas.transform.Find("RageBar").gameObject));
            var boss = Go("BarHealthBoss", canvas);
            Add<BarHealthBoss>(boss, "healthTxt", Txt("Text", boss), "sliderHealth", Sld("Slider", boss));
            var whenBoss = Go("WhenBoss", canvas);
            whenBoss.AddComponent<CanvasGroup>();
            whenBoss.AddComponent<WhenBossScripts>();

            // BattleManager is added last; its prefab array order is shot, hit effect, coin, then
            // health.
            Add<BattleManager>(Go("BattleManager"), "heroPlayer", hero, "prefabs", new[] { shot, effectGun, coin, health },
                "healthBar", Bar("HealthBar", 0), "expBar", Bar("ExpBar", 1), "bulletText", Tmp("BulletText", canvas), "goldText", Tmp("GoldText", canvas, "0"),
                "skillSlots", new[] { Slot("SlotSkill1"), Slot("SlotSkill2"), Slot("SlotSkill3"), Slot("SlotSkill4") }, "flashSlot", Slot("SlotFlash"),
                "panelCombo", Add<PanelComboText>(combo, "img1", Img("Tens", combo), "img2", Img("Ones", combo), "comboTextSprires", Arts("digit", 10)),
                "tutorialInGame", Add<TutorialInGame>(tutorialObj, "skipBtn", Btn("BtnSkip", tutorialObj), "steps", steps),
                "effectSkill", Go("EffectSkill", canvas, false), "demonObj", Go("Demon", canvas, false), "revivePanel", revive,
                "btnReviveGold", Btn("BtnReviveGold", revive), "btnReviveVideo", Btn("BtnReviveVideo", revive), "btnGiveUp", Btn("BtnGiveUp", revive),
                "panelEnd", panelEnd, "chest", chestWeaponScript, "tutorialPanelWin", tutorialPanelWin);
        }

        static UnitHeroObject Hero(int ground)
        {
            var hero = Go("Hero");
            hero.AddComponent<Rigidbody2D>();
            var body = Go("Body", hero);
            var animator = body.AddComponent<Animator>();
            // Animator state names map to tags: Idle and Run get "Idel", the seven attacks get
            // "Attack", and the four skills get "Skill".
            foreach (var state in new[] { "Idle", "Run" }) animator.stateTags[state] = "Idel";
            foreach (var state in new[] { "Attack1", "Attack2", "Attack3", "Attack4", "Attack5", "Attack6", "Attack7" }) animator.stateTags[state] = "Attack";
            foreach (var state in new[] { "Skill1", "Skill2", "Skill3", "Skill4" }) animator.stateTags[state] = "Skill";
            // The body starts in Idle.
            animator.Play("Idle");
            body.AddComponent<SkeletonAnimator>();
            body.AddComponent<UnitAnimation>();
            SkeletonAnimation Spine(string name, GameObject parent, bool active = true) => Go(name, parent, active).AddComponent<SkeletonAnimation>();
            var skill2 = Go("Skill2", hero);
            var fire = Go("FireShoot", hero);
            // The fire point sits at local (1, 1) on the hero.
            fire.transform.localPosition = new Vector3(1, 1, 0);
            var freeze = Go("Freeze", hero, false).AddComponent<SpriteRenderer>();
            // These names are both field names and sound names; they are wired at the end.
            var clips = new[] { "hitClip", "appear", "dieClip", "attackRange", "jumpAttackClip", "endJumpAttackClip", "flashClip", "shootClip", "jumpShootClip", "jumpClip", "reviveClip", "rankUpClip" };
            var fields = new object[]
            {
                "groundCheck", Go("GroundCheck", hero).transform, "audioSourceAttack", Go("AudioAttack", hero).AddComponent<AudioSource>(),
                "audioSourceHit", Go("AudioHit", hero).AddComponent<AudioSource>(), "attackClip", Enumerable.Range(1, 5).Select(i => Sound("attack" + i)).ToArray(),
                "skillClips", Enumerable.Range(1, 4).Select(i => Sound("skill" + i)).ToArray(), "herodblv", Data<HeroDB>("Hero1DB"), "AnimationName", "hit",
                "animLight", Spine("Light", hero), "effectShoot1", Spine("Effect", Go("Shoot1", hero)), "effectShoot2", Spine("Effect", Go("Shoot2", hero)),
                "skill2", Add<Skill2Scripts>(skill2, "skeletonAnimation", skill2.AddComponent<SkeletonAnimation>()), "skill3", Spine("Skill3", hero),
                "posFireShoot", fire.transform, "rageObj", Go("Rage", hero, false), "postionObj", Go("Poison", hero, false), "freezeObj", freeze,
                "groundLayer", (LayerMask)(1 << ground), "jumForce", 7f, "timePerFlash", 1.5f, "timetoSkill1", 10f
            };
            // The hero's fields are set from name/value pairs.
            var unit = Add<UnitHeroObject>(hero, fields);
            // Every clip field gets a placeholder sound named after that field.
            Wire(unit, clips.SelectMany(clip => new object[] { clip, Sound(clip) }).ToArray());
            return unit;
        }
    }
}
