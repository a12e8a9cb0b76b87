// The game's scene (../shared/scene.md), built in code as the engine builds it from its scene file, and
// what a player does in it: clicks, the back key, touches on the board and time passing.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each controller gets its own active root object, so the stub's AddComponent runs a behaviour's
/// Awake and OnEnable right away, before the fields below are set. Those fields are first seen in
/// Start, at the first frame that Program's Wait runs.
/// </summary>
public static class Scene
{
    // A square screen of 800 pixels and a camera 20 world units high: the board's eight cells of
    // 2.5 units fill it, 100 pixels a cell.
    public const int ScreenSize = 800;

    public static void Load()
    {
        // Destroys every root object left from an earlier Load, so that Find and
        // Engine.objects.First cannot pick up an old object of the same name.
        Engine.Clear();
        Screen.width = Screen.height = ScreenSize;

        Controller<LocalizationController>();
        GUIController gui = Controller<GUIController>();
        Controller<GUIAnimController>();
        BackgroundAnimController background = Controller<BackgroundAnimController>();
        AppController app = Controller<AppController>();
        Controller<GameController>();
        Controller<SaveGameController>();
        Controller<SoundController>();
        Controller<MusicController>();
        AdBannerController ads = Controller<AdBannerController>();
        GameServiceController services = Controller<GameServiceController>();
        Controller<StoreController>();
        InputController input = Controller<InputController>();
        GameModel model = Controller<GameModel>();
        GameView view = Controller<GameView>();

        // Menu's third argument picks the button the back key presses: here escape sends
        // main_menu_quit, the control of the quit button.
        gui.m_MainMenu = Menu("m_MainMenu", "main_menu", "quit", "start", "highscore", "help", "settings", "about");
        gui.m_DifficultyMenu = Menu("m_DifficultyMenu", "difficulty_menu", "back", "very_easy", "easy", "normal", "hard", "very_hard", "back");
        gui.m_GameMenu = Menu("m_GameMenu", "game_menu", "pause", "pause");
        Text(gui.m_GameMenu, "game_menu_score");
        gui.m_HelpMenu = Menu("m_HelpMenu", "help_menu", "back", "next", "prev", "back");
        PageController pages = Child(gui.m_HelpMenu, "help_menu_pages").AddComponent<PageController>();
        pages.m_CtrlName = "help_menu_pages";
        // Range(1, 5) yields 1 to 5, so the five pages page_1 to page_5 pair by index with the
        // five info keys help_menu_info_1 to help_menu_info_5 set below.
        pages.m_Pages = Enumerable.Range(1, 5).Select(i => Child(pages.gameObject, "page_" + i)).ToArray();
        Text(gui.m_HelpMenu, "help_menu_info").m_TextKeys = Enumerable.Range(1, 5).Select(i => "help_menu_info_" + i).ToArray();
        gui.m_SettingsMenu = Menu("m_SettingsMenu", "settings_menu", "back", "toggle_sound", "toggle_music", "restore_purchases", "remove_ads", "back");
        Toggles(gui.m_SettingsMenu);
        gui.m_AboutMenu = Menu("m_AboutMenu", "about_menu", "back", "more_games", "back");
        gui.m_PauseMenu = Menu("m_PauseMenu", "pause_menu", "return_to_menu", "toggle_sound", "toggle_music", "restart", "return_to_menu", "resume");
        Toggles(gui.m_PauseMenu);
        gui.m_ResultMenu = Menu("m_ResultMenu", "result_menu", "return_to_menu", "restart", "return_to_menu");
        Text(gui.m_ResultMenu, "result_menu_score");
        Text(gui.m_ResultMenu, "result_menu_bestscore");
        gui.m_CancelGameDialog = Menu("m_CancelGameDialog", "cancel_game_dialog", "yes", "yes", "no");
        gui.m_RestartGameDialog = Menu("m_RestartGameDialog", "restart_game_dialog", "no", "yes", "no");
        gui.m_GameBackground = Child(null, "m_GameBackground", false);

        background.m_Target = Child(null, "MenuBackground");
        // Thirty units up lies outside the camera's view, which spans -10 to +10.
        background.m_HidePos = new Vector3(0, 30, 0);

        // First, not Find: the settings menu is inactive, so Find would return null. First throws
        // if the name is missing, so these lines need the settings menu built above.
        app.m_RemoveAdsButton = Engine.objects.First(go => go.name == "settings_menu_remove_ads");
        app.m_RestorePurchasesButton = Engine.objects.First(go => go.name == "settings_menu_restore_purchases");

        ads.m_AndroidPublisherID = "publisher-id";
        ads.m_AndroidAdUnitID = "banner-unit-id";
        ads.m_AndroidTestDevices = new string[0];
        ads.m_iOSTestDevices = new string[0];

        string[] difficulties = { "very_easy", "easy", "normal", "hard", "very_hard" };
        // The leaderboards, the maps below and the difficulty menu's buttons share this order, so
        // index 2 means normal in each.
        services.m_AndroidLeaderboards = difficulties.Select(d => "leaderboard_" + d).ToArray();

        Camera camera = Child(null, "GUICamera").AddComponent<Camera>();
        // With 800 pixels that is 0.025 units a pixel: pixel 400 maps to 0, pixel 0 to -10 and
        // pixel 800 to +10, so a 100-pixel cell is 2.5 units.
        camera.orthographicSize = 10;
        input.m_GUICamera = model.m_GUICamera = camera;

        // Each map is an inactive root, so its MapInfo gets no Awake until the map is activated;
        // view.m_Maps holds the same objects in the same order.
        model.m_Maps = difficulties.Select(d => Child(null, "map_" + d, false).AddComponent<MapInfo>()).ToArray();
        view.m_Maps = model.m_Maps.Select(map => map.gameObject).ToArray();

        // The arrow and smoke objects are active themselves but inactive in the hierarchy under
        // this parent, so their behaviours wake only when m_GameParent is activated.
        view.m_GameParent = Child(null, "m_GameParent", false);
        Arrow arrow = view.m_Arrow = Child(view.m_GameParent, "Arrow").AddComponent<Arrow>();
        arrow.m_ArrowLeft = Child(arrow.gameObject, "m_ArrowLeft", false);
        arrow.m_ArrowRight = Child(arrow.gameObject, "m_ArrowRight", false);
        arrow.m_ArrowUp = Child(arrow.gameObject, "m_ArrowUp", false);
        arrow.m_ArrowDown = Child(arrow.gameObject, "m_ArrowDown", false);
        SlideSmoke smoke = view.m_SlideSmoke = Child(view.m_GameParent, "SlideSmoke").AddComponent<SlideSmoke>();
        smoke.m_SmokeLeft = Child(smoke.gameObject, "m_SmokeLeft", false).AddComponent<tk2dSpriteAnimator>();
        smoke.m_SmokeRight = Child(smoke.gameObject, "m_SmokeRight", false).AddComponent<tk2dSpriteAnimator>();
        smoke.m_SmokeUp = Child(smoke.gameObject, "m_SmokeUp", false).AddComponent<tk2dSpriteAnimator>();
        smoke.m_SmokeDown = Child(smoke.gameObject, "m_SmokeDown", false).AddComponent<tk2dSpriteAnimator>();

        // The prefabs root stays inactive, so these templates never wake. Instantiate copies keep
        // each template's own active flag and have no parent, so a copy wakes at once.
        GameObject prefabs = Child(null, "Prefabs", false);
        view.m_PiecePrefabs = new[] { "red", "yellow", "green", "cyan", "blue", "magenta" }.Select(colour =>
        {
            GameObject piece = Child(prefabs, "piece_" + colour);
            piece.AddComponent<tk2dSpriteAnimator>();
            piece.AddComponent<Piece>();
            return piece;
        }).ToArray();
        tk2dTextMesh score = TextMesh(prefabs, "score");
        // m_Text points at a component on the same object, and Instantiate redirects such
        // references to the copy's own text mesh.
        score.gameObject.AddComponent<Score>().m_Text = score;
        view.m_ScorePrefab = score.gameObject;
    }

    static T Controller<T>() where T : Component, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static tk2dTextMesh TextMesh(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<tk2dTextMesh>();
    }

    // A menu, inactive, that moves in and out, with its title, its buttons and the control that the back key sends.
    static GameObject Menu(string name, string prefix, string back, params string[] buttons)
    {
        GameObject menu = Child(null, name, false);
        menu.AddComponent<ScreenAnimController>().m_Animations = new[] { new ScreenAnimController.ScreenAnim { m_Target = menu, m_ShowDeltaPos = new Vector3(20, 0, 0), m_HideDeltaPos = new Vector3(-20, 0, 0) } };
        menu.AddComponent<ScreenController>().m_KeyEvents = new[] { new ScreenController.KeyEvent { m_KeyCode = KeyCode.Escape, m_CtrlName = prefix + "_" + back } };
        TextMesh(menu, "title").gameObject.AddComponent<LocalizedText>().m_LocKey = prefix + "_title";
        foreach (string button in buttons)
        {
            // The object's name is also its control name and the name Click looks up, as in
            // settings_menu_remove_ads.
            GameObject go = Child(menu, prefix + "_" + button);
            go.AddComponent<tk2dUIItem>();
            go.AddComponent<ButtonController>().m_CtrlName = go.name;
        }
        return menu;
    }

    static TextController Text(GameObject menu, string ctrl)
    {
        TextController text = TextMesh(menu, ctrl).gameObject.AddComponent<TextController>();
        text.m_CtrlName = ctrl;
        return text;
    }

    static void Toggles(GameObject menu)
    {
        // Both the settings and pause menus get these, so two toggles share each control name, and
        // ToggleController.UpdateState reaches each of them.
        foreach (string ctrl in new[] { "sound_state", "music_state" })
        {
            ToggleController toggle = Child(menu, ctrl).AddComponent<ToggleController>();
            toggle.m_CtrlName = ctrl;
            tk2dTextMesh on = TextMesh(toggle.gameObject, "on"), off = TextMesh(toggle.gameObject, "off");
            on.text = "on";
            off.text = "off";
            toggle.m_On = on.gameObject;
            toggle.m_Off = off.gameObject;
        }
    }

    public static void Wait(float seconds)
    {
        // Frames are seconds divided by the 1/60 frame time, rounded: 1 gives 60 frames, 0.01
        // gives 1, and 0 or a negative value gives none.
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            Engine.Frame();
    }

    // Clicks the active button of that name; false when there is none on screen.
    public static bool Click(string name)
    {
        // Only an active object with a tk2dUIItem counts; an active object of that name without
        // one also gives false.
        GameObject button = Find(name);
        tk2dUIItem item = button == null ? null : button.GetComponent<tk2dUIItem>();
        if (item == null) return false;
        item.Click();
        return true;
    }

    // The back key, released in one frame.
    public static void Key()
    {
        // Frame clears keysUp after Update, so GetKeyUp sees the key in exactly this frame.
        Input.keysUp.Add(KeyCode.Escape);
        Engine.Frame();
    }

    // One finger on the screen, in pixels from its bottom left corner, for one frame.
    public static void Touch(TouchPhase phase, Vector2 position)
    {
        // The array is replaced, not added to, so there is only one touch, with fingerId 0; Frame
        // empties it afterwards.
        Input.touches = new[] { new Touch { phase = phase, position = position } };
        Engine.Frame();
    }

    public static void Swipe(Vector2 from, Vector2 to)
    {
        // Three frames: Began at from, then Moved and Ended at to. For example, swipe 350 450 550
        // 450 runs from world (-1.25, 1.25) to (3.75, 1.25) through the camera, two cells to the
        // right.
        Touch(TouchPhase.Began, from);
        Touch(TouchPhase.Moved, to);
        Touch(TouchPhase.Ended, to);
    }

    // The active object of that name, or null.
    public static GameObject Find(string name)
    {
        // Gives the first match in creation order, since Engine.objects keeps that order and
        // destroyed objects are dropped from it.
        return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    // The active objects, indented under their parents, with their local position, the text of a text mesh
    // and the clip of a sprite animator.
    public static void Print(TextWriter output)
    {
        // Roots are copied to an array first; inactive ones and their subtrees are skipped by the
        // check below.
        foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null).ToArray())
            Print(output, go, "");
    }

    static void Print(TextWriter output, GameObject go, string indent)
    {
        // Returning on an inactive object skips its whole subtree, so every printed object is
        // active in the hierarchy.
        if (!go.activeSelf) return;
        tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
        tk2dSpriteAnimator sprite = go.GetComponent<tk2dSpriteAnimator>();
        output.WriteLine(indent + go.name + " " + go.transform.localPosition + (text != null ? " \"" + text.text + "\"" : "") + (sprite != null ? " [" + sprite.clip + "]" : ""));
        foreach (Transform child in go.transform.children)
            Print(output, child.gameObject, indent + "  ");
    }
}
