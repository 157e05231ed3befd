/*
 * Builds the menu scene and the two game scenes in code and registers them under build indexes 0,
 * 1 and 2. Each builder creates the objects that the scripts reach through fields, sets those
 * fields, and adds persistent listeners for buttons, triggers and keys. Templates hang under an
 * inactive "Prefabs" root, so they never show or take input. Menu and Game each start with Common,
 * which gives every scene an EventSystem, a GameController and a SoundEngine. Small helpers add a
 * RectTransform to every object they make and can create objects already inactive.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The game's scenes and prefabs, built in code as the engine would load them from the scene
/// files: each object holds the components, children, names and fields that the scripts look up,
/// and the onClick listeners that a scene file holds. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These strings serve as the picker's button names, the language icon sprite names and the
    /// argument to setLanguage. LanguageOutline lights the button whose name equals the current
    /// language, so each name has to match exactly.
    /// </summary>
    public static readonly string[] Languages = { "Azerbaijani", "Turkish", "English", "Russian", "Spanish", "French", "German" };

    public static void Register()
    {
        // Indexes 1 and 2 agree with GameController.SwitchScene, which loads 1 for Sequence and 2
        // for Influence.
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, () => Game(GameController.GameModes.Sequence));
        Engine.RegisterScene(2, () => Game(GameController.GameModes.Influence));
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        // Every object made here gets a RectTransform. SetParent with false keeps the child's
        // local values instead of its world position.
        var g = new GameObject(name, types.Append(typeof(RectTransform)).ToArray());
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject Hidden(string name, Transform parent, params Type[] types)
    {
        var g = Obj(name, parent, types);
        // The object is deactivated right after creation, so show leaves it out until a listener
        // activates it.
        g.SetActive(false);
        return g;
    }

    static Text Label(string name, Transform parent)
    {
        return Obj(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
    {
        var b = Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A listener is added only when a target is given; the argument is optional.
        if (target != null) b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    static T[] Blank<T>(params string[] names) where T : UnityEngine.Object, new()
    {
        // Only the name of each asset is set.
        return names.Select(n => new T { name = n }).ToArray();
    }

    static void Common(out GameObject eventSystem, out GameController controller, out SoundEngine sound)
    {
        eventSystem = new GameObject("EventSystem", typeof(EventSystem));
        controller = new GameObject("GameController").AddComponent<GameController>();
        // A daily collect adds 25 coins and a rewarded video pays 10.
        controller.DailyRewardAmount = 25;
        controller.coinsForRewarded = 10;
        sound = new GameObject("SoundEngine", typeof(AudioSource)).AddComponent<SoundEngine>();
        // One clip is made per SoundEngine.Sound member and named after it, in the order of the
        // members' values.
        sound.audios = Blank<AudioClip>(Enum.GetNames(typeof(SoundEngine.Sound)));
    }

    static void Menu()
    {
        Common(out _, out var controller, out var sound);
        new GameObject("Main Camera", typeof(Camera));
        // The slots follow GameController.UIElements: 0 splash, 1 more games, 2 Yes, 3 No, 4 Back.
        // They are filled out of order below, and ChangeLanguage reads a Text from each, so every
        // slot must hold one.
        var texts = new GameObject[5];

        var canvas = Obj("Canvas", null).transform;
        controller.coinsText = Label("Coins", canvas);
        var langButton = Btn("LanguageButton", canvas);
        var sToggle = Obj("Sound", canvas, typeof(Toggle));
        sound.soundToggle = sToggle.GetComponent<Toggle>();
        // The S key toggles sound.
        MapKey(sToggle, KeyCode.S, ToggleKey.Mode.Toggle);
        var daily = Obj("DailyReward", canvas, typeof(Text), typeof(Button), typeof(TimerScript));
        controller.dailyTimer = daily.GetComponent<TimerScript>();
        daily.GetComponent<Button>().onClick.AddPersistentListener(controller.dailyTimer, "Collect");

        var lang = new GameObject("LangManager").AddComponent<LangManager>();
        lang.langIcons = Blank<Sprite>(Languages);
        lang.langToggle = langButton.gameObject;
        var picker = Hidden("LanguagePicker", canvas, typeof(LanguageOutline));
        // The language button only opens the picker. Each language button calls setLanguage with
        // its own name and then closes the picker, in that listener order.
        langButton.onClick.AddPersistentListener(picker, "SetActive", true);
        foreach (var language in Languages)
        {
            var b = Btn(language, picker.transform, lang, "setLanguage", language);
            // Each outline starts off; LanguageOutline turns on only the one for the chosen
            // language.
            b.gameObject.AddComponent<Outline>().enabled = false;
            b.onClick.AddPersistentListener(picker, "SetActive", false);
        }

        var ui = Obj("UI", null, typeof(Animator), typeof(MainUIContoller));
        var worlds = Obj("Worlds", ui.transform, typeof(ScrollRect), typeof(ScrollSnap));
        ui.GetComponent<MainUIContoller>().touchPanel = Obj("TouchPanel", ui.transform);
        // Each mode panel, named "Sequence" or "Influence", holds "World 1" to "World 3", priced
        // 5, 10 and 15 coins. The name "World 1" matches the key that GameController always opens
        // for level 1.
        foreach (GameController.GameModes mode in Enum.GetValues(typeof(GameController.GameModes)))
        {
            var modePanel = Obj(mode.ToString(), worlds.transform);
            for (int w = 1; w <= 3; w++)
            {
                var panel = Obj("World " + w, modePanel.transform, typeof(LevelsContainerScript));
                panel.GetComponent<LevelsContainerScript>().mode = mode;
                panel.GetComponent<LevelsContainerScript>().price = 5 * w;
                Label("Text", Btn("UnlockAll", panel.transform).transform);
                var levels = Obj("Levels", panel.transform);
                for (int l = 1; l <= 15; l++)
                {
                    // Level buttons are named "1" to "15", so a path such as
                    // "UI/Worlds/Influence/World 2/Levels/7" reaches one by name.
                    var level = Btn(l.ToString(), levels.transform);
                    Label("Text", level.transform);
                    Obj("Passed", level.transform, typeof(Toggle));
                    Btn("Lock", level.transform);
                }
            }
        }

        // The dialog has no persistent listener on Yes, because GameController.Ask replaces Yes's
        // listeners on every question. No simply hides the dialog.
        var dialog = Hidden("UnlockDialog", null);
        controller.dialog = dialog;
        controller.dialogText = Label("Text", dialog.transform);
        controller.dialogYes = Btn("Yes", dialog.transform);
        texts[2] = Label("Text", controller.dialogYes.transform).gameObject;
        texts[3] = Label("Text", Btn("No", dialog.transform, dialog, "SetActive", false).transform).gameObject;

        var moreGames = Hidden("MoreGames", null);
        texts[1] = Label("Text", Btn("MoreGamesButton", canvas, moreGames, "SetActive", true).transform).gameObject;
        var viewport = Obj("Viewport", Obj("Frame", moreGames.transform).transform);
        // The parser's item template is set at the end, once the Prefabs root exists.
        var parser = Obj("Content", viewport.transform, typeof(MoreGamesParser)).GetComponent<MoreGamesParser>();
        texts[4] = Label("Text", Btn("Back", moreGames.transform, moreGames, "SetActive", false).transform).gameObject;

        texts[0] = Obj("Splash", null, typeof(Text), typeof(SplashScreenCTRL), typeof(Button));
        // Tapping the splash calls GONASEEIT on its own SplashScreenCTRL.
        texts[0].GetComponent<Button>().onClick.AddPersistentListener(texts[0].GetComponent<SplashScreenCTRL>(), "GONASEEIT");
        controller.UIElements = texts;
        Transition("TransitionOut", TransitionAnim.TransitionType.Out);
        controller.transitionIn = Transition("TransitionIn", TransitionAnim.TransitionType.In);
        // The In transition stays hidden until GameController.LoadLevel activates it; the Out
        // transition starts active.
        controller.transitionIn.SetActive(false);

        var prefabs = Hidden("Prefabs", null);
        var item = Obj("GameItem", prefabs.transform, typeof(Button), typeof(GameItem)).GetComponent<GameItem>();
        item.nameText = Label("Name", item.transform);
        item.image = Obj("Icon", item.transform, typeof(Image)).GetComponent<Image>();
        parser.gameItemPrefab = item.gameObject;
    }

    static void MapKey(GameObject g, KeyCode key, ToggleKey.Mode mode)
    {
        var toggleKey = g.AddComponent<ToggleKey>();
        toggleKey.button = key;
        toggleKey.mode = mode;
    }

    static GameObject Transition(string name, TransitionAnim.TransitionType type)
    {
        var t = Obj(name, null, typeof(TransitionAnim));
        t.GetComponent<TransitionAnim>().type = type;
        for (int i = 0; i < 6; i++) Obj("Tile " + i, t.transform, typeof(Animator));
        return t;
    }

    static void Game(GameController.GameModes mode)
    {
        // The GameController and SoundEngine are still created here; only the EventSystem is kept,
        // to hand to InGameController.
        Common(out var eventSystem, out _, out _);
        // The camera starts at z -90, and CameraController eases it toward targetPosition every
        // frame.
        new GameObject("Main Camera", typeof(Camera), typeof(CameraController)).transform.position = new Vector3(0, 0, -90);
        var salute = new GameObject("CameraSalute");
        for (int i = 1; i <= 3; i++) new GameObject("Firework " + i, typeof(ParticleSystem)).transform.SetParent(salute.transform);
        new GameObject("AdsManager", typeof(AdsManager));
        var game = new GameObject("InGameController").AddComponent<InGameController>();
        game.gMode = mode;
        game.eventSystem = eventSystem;
        // These thirteen slots are filled in mixed order; each holds a Text except 11, which is
        // the Success panel.
        var texts = new GameObject[13];

        var canvas = Obj("Canvas", null);
        game.canvas = canvas;
        var tutorial = Hidden("TutorialHelper", canvas.transform, typeof(Animator), typeof(TutorialHelper));
        Obj("Finger", tutorial.transform);
        Hidden("Check", tutorial.transform);

        var ui = Obj("UI", null, typeof(Animator), typeof(MainUIContoller));
        game.UICanvas = ui;
        ui.GetComponent<MainUIContoller>().touchPanel = Obj("TouchPanel", ui.transform);
        game.hintsCounterText = Label("Coins", ui.transform);
        texts[1] = game.hintsCounterText.gameObject;
        var hint = Btn("Hint", ui.transform, game, "Hint");
        texts[0] = Label("Text", hint.transform).gameObject;
        // Hint is reachable three ways: a click, a pointer-up through the EventTrigger, and the H
        // key in EventTrigger mode.
        MapKey(hint.gameObject, KeyCode.H, ToggleKey.Mode.EventTrigger);
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        entry.callback.AddPersistentListener(game, "Hint");
        hint.gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
        Btn("Next", ui.transform, game, "ChangeLevel");

        var menuDialog = Hidden("MenuDialog", ui.transform);
        var menu = Btn("Menu", ui.transform, menuDialog, "SetActive", true);
        texts[3] = Label("Text", menu.transform).gameObject;
        // Escape presses the Menu button, which opens the menu dialog.
        MapKey(menu.gameObject, KeyCode.Escape, ToggleKey.Mode.Button);
        texts[4] = Label("Text", menuDialog.transform).gameObject;
        texts[5] = Label("Text", Btn("Yes", menuDialog.transform, game, "GoToMainMenu").transform).gameObject;
        texts[6] = Label("Text", Btn("No", menuDialog.transform, menuDialog, "SetActive", false).transform).gameObject;

        game.VideoAdForHint = Hidden("VideoAdForHint", ui.transform);
        texts[7] = Label("Text", game.VideoAdForHint.transform).gameObject;
        // Yes asks for the rewarded video first and then hides the dialog, in that listener order.
        var videoYes = Btn("Yes", game.VideoAdForHint.transform, game, "CallShowRewardedVideo");
        videoYes.onClick.AddPersistentListener(game.VideoAdForHint, "SetActive", false);
        texts[8] = Label("Text", videoYes.transform).gameObject;
        texts[9] = Label("Text", Btn("No", game.VideoAdForHint.transform, game.VideoAdForHint, "SetActive", false).transform).gameObject;
        game.NoRewarded = Hidden("NoRewarded", ui.transform);
        // NoRewarded gets a Button so that tapping the panel closes it; Success at slot 11 works
        // the same way.
        game.NoRewarded.AddComponent<Button>().onClick.AddPersistentListener(game.NoRewarded, "SetActive", false);
        texts[10] = Label("Text", game.NoRewarded.transform).gameObject;
        texts[11] = Hidden("Success", ui.transform, typeof(Button));
        texts[11].GetComponent<Button>().onClick.AddPersistentListener(texts[11], "SetActive", false);
        texts[12] = Label("Text", texts[11].transform).gameObject;
        texts[2] = Label("Text", Hidden("Congratz", ui.transform).transform).gameObject;
        game.UIElements = texts;

        var prefabs = Hidden("Prefabs", null).transform;
        // Only the template for this scene's mode is built.
        game.lvlPrefab = mode == GameController.GameModes.Sequence ? SequencePrefab(prefabs) : InfluencePrefab(prefabs);
    }

    static Vector3 GridPosition(int i)
    {
        // This lays out four columns 110 units apart, centred on the origin. i=0 gives (-165,
        // 165), i=5 gives (-55, 55) and i=15 gives (165, -165). Tiles of 100 therefore fit inside
        // the 440 by 440 target area.
        return new Vector3(-165 + 110 * (i % 4), 165 - 110 * (i / 4), 0);
    }

    static GameObject SequencePrefab(Transform prefabs)
    {
        var level = Obj("SequenceLevel", prefabs, typeof(SequenceLevel)).GetComponent<SequenceLevel>();
        // The root places sit 300 units below the targets, and their GridLayoutGroup arranges
        // them.
        level.rootContainers = Obj("RootPlaces", level.transform, typeof(GridLayoutGroup));
        level.rootContainers.transform.localPosition = new Vector3(0, -300, 0);
        level.targetContainers = Obj("TargetPlaces", level.transform);
        level.targetContainers.GetComponent<RectTransform>().sizeDelta = new Vector2(440, 440);
        for (int i = 0; i < 16; i++)
        {
            // All 16 target slots start hidden and are marked isTarget, which makes show print
            // their neededId.
            var slot = Hidden("Place " + i, level.targetContainers.transform, typeof(Image), typeof(SequenceContainer));
            slot.GetComponent<SequenceContainer>().isTarget = true;
            slot.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            slot.transform.localPosition = GridPosition(i);
        }
        level.elements = Obj("Elements", level.transform);
        level.rootContainerSprite = new Sprite { name = "RootPlace" };

        // The container template is not a target, unlike the slots above.
        level.containerPrefab = Obj("Place", prefabs, typeof(Image), typeof(SequenceContainer));
        level.containerPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        level.connectorPrefab = Obj("Connector", prefabs, typeof(Image));
        var tile = Obj("Tile", prefabs, typeof(Animator), typeof(SequenceElementScript)).GetComponent<SequenceElementScript>();
        // The tile and the level share one connector template.
        tile.connectorPrefab = level.connectorPrefab;
        tile.target = Obj("Target", tile.transform).transform;
        tile.visuals = Obj("Visuals", tile.transform).transform;
        tile.background = Obj("Background", tile.visuals, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>();
        tile.shadow = Obj("Shadow", tile.visuals, typeof(Image)).GetComponent<Image>();
        level.elementPrefab = tile.gameObject;
        return level.gameObject;
    }

    static GameObject InfluencePrefab(Transform prefabs)
    {
        var level = Obj("InfluenceLevel", prefabs, typeof(InfluenceLevelScript)).GetComponent<InfluenceLevelScript>();
        var shadow = Obj("Shadow", prefabs, typeof(Image), typeof(ShadowScript));
        var places = Obj("TargetPlaces", level.transform);
        for (int i = 0; i < 16; i++)
        {
            // Each of the 16 elements starts hidden. A click calls SwapSiblingsAndMe on its own
            // InfluenceElement, and every element shares one shadow template.
            var element = Hidden("Element " + i, places.transform, typeof(Image), typeof(InfluenceElement), typeof(Button));
            element.transform.localPosition = GridPosition(i);
            element.GetComponent<InfluenceElement>().shadowPrefab = shadow;
            element.GetComponent<Button>().onClick.AddPersistentListener(element.GetComponent<InfluenceElement>(), "SwapSiblingsAndMe");
            // Each element holds a Frame, and inside it a Light that starts hidden.
            Hidden("Light", Obj("Frame", element.transform, typeof(Image)).transform, typeof(Image));
        }
        Obj("ConnectorsHolder", level.transform);
        // Restart calls RestartLevel on the level itself.
        Btn("Restart", level.transform, level, "RestartLevel");
        // The connector is a plain GameObject with a LineRenderer and no RectTransform, so it is
        // parented to Prefabs separately.
        level.connectorPrefab = new GameObject("Connector", typeof(LineRenderer));
        level.connectorPrefab.transform.SetParent(prefabs);
        level.blinkPrefab = Obj("Blink", prefabs, typeof(Image));
        return level.gameObject;
    }
}
