/*
 * Routes menu navigation for the game's screens. Buttons and screen keys arrive as string
 * identifiers. Switches turn each one into a menu change through GoToMenu, together with calls to
 * GameController, the background and the ad banner. GoToMenu asks GUIAnimController to hide the
 * current menu and show the new one. Both input handlers do nothing while a transition is running.
 * The class also answers lookups from text, toggle and page controls, filling in each one's value
 * by its m_CtrlName. Public statics forward to the instance set in Awake.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
    // Controls
    public GameObject m_MainMenu;
    /// <summary>
    /// Menu roots set in the Inspector; GoToMenu animates each through its ScreenAnimController
    /// component.
    /// </summary>
    public GameObject m_DifficultyMenu;
    public GameObject m_GameMenu;
    public GameObject m_AboutMenu;
    public GameObject m_HelpMenu;
    public GameObject m_SettingsMenu;
    public GameObject m_PauseMenu;
    public GameObject m_ResultMenu;
    public GameObject m_CancelGameDialog;
    public GameObject m_RestartGameDialog;
    /// <summary>
    /// Turned on whenever play starts or resumes, and turned off in _BackgroundVisible.
    /// </summary>
    public GameObject m_GameBackground;

    // Static instance of GUI controller
    private static GUIController s_Instance;

    // Current menu
    private GameObject m_CurrentMenu;

    // Info controls
    private int m_HelpPage;

    /// <summary>
    /// Every static entry point uses this instance, so Awake must run before any of them.
    /// </summary>
    void Awake()
    {
        s_Instance = this;
    }

    public static void MainMenu()
    {
        s_Instance._MainMenu();
    }

    /// <summary>
    /// Called from GameController._RestoreGame to show the game screen for a restored game.
    /// </summary>
    public static void RestoreGame()
    {
        s_Instance._RestoreGame();
    }

    /// <summary>
    /// Called from GameController._EndGame after the scores are recorded, so the result menu reads
    /// the final values.
    /// </summary>
    public static void EndGame()
    {
        s_Instance._EndGame();
    }

    private void _MainMenu()
    {
        // Switches the animated background on for the menu screens.
        BackgroundAnimController.visible = true;
        GoToMenu(m_MainMenu);
    }

    private void _RestoreGame()
    {
        BackgroundAnimController.visible = false;
        m_GameBackground.SetActive(true);
        GoToMenu(m_GameMenu);
        // The banner is shown on the game screen and hidden on the pause and result screens.
        AdBannerController.ShowBanner();
    }

    private void _EndGame()
    {
        BackgroundAnimController.visible = true;
        GoToMenu(m_ResultMenu);
        AdBannerController.HideBanner();
    }
    
    /// <summary>
    /// A menu without a ScreenAnimController, or a null menu, gives a null phase. Transition still
    /// runs that phase for its full time, and does nothing when both phases are null.
    /// </summary>
    private void GoToMenu(GameObject newmenu)
    {
        ScreenAnimController show = null;
        ScreenAnimController hide = null;

        if (newmenu != null) {
            show = newmenu.GetComponent<ScreenAnimController>();
        }

        if (m_CurrentMenu != null) {
            hide = m_CurrentMenu.GetComponent<ScreenAnimController>();
        }
        // 0.25 seconds per phase, so a full menu switch takes 0.5 seconds.
        GUIAnimController.Transition(show, hide, 0.25f);
        // Becomes the menu hidden by the next GoToMenu call.
        m_CurrentMenu = newmenu;
    }

    public static void TransitionFinished()
    {
        s_Instance._TransitionFinished();
    }

    public void _TransitionFinished()
    {
    }

    /// <summary>
    /// Turns off the game backdrop and has GameView hide the level.
    /// </summary>
    public static void BackgroundVisible()
    {
        s_Instance._BackgroundVisible();
    }

    public void _BackgroundVisible()
    {
        m_GameBackground.SetActive(false);
        GameView.HideLevel();
    }

    /// <summary>
    /// Handles the same kind of string identifiers as ButtonClick but covers fewer of them.
    /// Quitting is only reachable through here.
    /// </summary>
    public static void ScreenKeyEvent(string ctrl)
    {
        s_Instance._ScreenKeyEvent(ctrl);
    }
    
    private void _ScreenKeyEvent(string ctrl)
    {
        // Ignored during a transition, so a key press cannot start a second menu change.
        if (GUIAnimController.animation) {
            return;
        }

        switch (ctrl) {
            case "main_menu_quit":
                Application.Quit();
                break;
            case "difficulty_menu_back":
                GoToMenu(m_MainMenu);
                break;
            case "game_menu_pause":
                // Order used for pausing: show the animated background, move to the pause menu,
                // pause the game logic, then hide the banner.
                BackgroundAnimController.visible = true;
                GoToMenu(m_PauseMenu);
                GameController.PauseGame();
                AdBannerController.HideBanner();
                break;
            case "help_menu_back":
                GoToMenu(m_MainMenu);
                break;
            case "settings_menu_back":
                GoToMenu(m_MainMenu);
                break;
            case "about_menu_back":
                GoToMenu(m_MainMenu);
                break;
            case "pause_menu_return_to_menu":
                // Leaving a paused game goes through the cancel confirmation, not straight to the
                // main menu.
                GoToMenu(m_CancelGameDialog);
                break;
            case "result_menu_return_to_menu":
                GoToMenu(m_MainMenu);
                break;
            case "cancel_game_dialog_yes":
                GoToMenu(m_MainMenu);
                // The game is cancelled after the menu change is requested, so the main menu
                // starts to animate in as the game shuts down.
                GameController.CancelGame();
                break;
            case "restart_game_dialog_no":
                GoToMenu(m_PauseMenu);
                break;
        }
    }

    public static void ButtonClick(string ctrl)
    {
        s_Instance._ButtonClick(ctrl);
    }

    /// <summary>
    /// Ignored during a transition, like ScreenKeyEvent. Identifiers that no case matches do
    /// nothing.
    /// </summary>
    private void _ButtonClick(string ctrl)
    {
        if (GUIAnimController.animation) {
            return;
        }

        switch (ctrl) {
            // Main menu
            case "main_menu_start":
                GoToMenu(m_DifficultyMenu);
                break;
            case "main_menu_highscore":
                GameServiceController.ShowHighscores();
                break;
            case "main_menu_help":
                // Opening help always starts from page 0.
                m_HelpPage = 0;
                GoToMenu(m_HelpMenu);
                break;
            case "main_menu_settings":
                GoToMenu(m_SettingsMenu);
                break;
            case "main_menu_about":
                GoToMenu(m_AboutMenu);
                break;

            // Difficulty menu
            case "difficulty_menu_very_easy":
                // The five difficulty entries differ only in the index given to NewGame, from 0
                // for very easy to 4 for very hard. GameController also uses that index to pick
                // the best-score slot.
                GoToMenu(m_GameMenu);
                BackgroundAnimController.visible = false;
                // The static game backdrop replaces the animated background during play.
                m_GameBackground.SetActive(true);
                GameController.NewGame(0);
                AdBannerController.ShowBanner();
                break;
            case "difficulty_menu_easy":
                GoToMenu(m_GameMenu);
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GameController.NewGame(1);
                AdBannerController.ShowBanner();
                break;
            case "difficulty_menu_normal":
                GoToMenu(m_GameMenu);
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GameController.NewGame(2);
                AdBannerController.ShowBanner();
                break;
            case "difficulty_menu_hard":
                GoToMenu(m_GameMenu);
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GameController.NewGame(3);
                AdBannerController.ShowBanner();
                break;
            case "difficulty_menu_very_hard":
                GoToMenu(m_GameMenu);
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GameController.NewGame(4);
                AdBannerController.ShowBanner();
                break;
            case "difficulty_menu_back":
                GoToMenu(m_MainMenu);
                break;

            // Game menu
            case "game_menu_pause":
                BackgroundAnimController.visible = true;
                GoToMenu(m_PauseMenu);
                GameController.PauseGame();
                AdBannerController.HideBanner();
                break;

            // Help menu
            case "help_menu_next":
                // Help has pages 0..4 and wraps around: next from page 4 gives 0.
                m_HelpPage++;
                if (m_HelpPage == 5) { m_HelpPage = 0; }
                // GetPage below is where m_HelpPage is handed to the PageController of this name.
                PageController.UpdatePage("help_menu_pages");
                break;
            case "help_menu_prev":
                // Previous from page 0 wraps to 4.
                m_HelpPage--;
                if (m_HelpPage == -1) { m_HelpPage = 4; }
                PageController.UpdatePage("help_menu_pages");
                break;
            case "help_menu_back":
                GoToMenu(m_MainMenu);
                break;

            // Settings menu
            case "settings_menu_toggle_sound":
                // Flips the stored setting, then has the toggle named sound_state refresh;
                // _GetToggleState supplies its value.
                SoundController.SoundOn = !SoundController.SoundOn;
                ToggleController.UpdateState("sound_state");
                break;
            case "settings_menu_toggle_music":
                MusicController.MusicOn = !MusicController.MusicOn;
                ToggleController.UpdateState("music_state");
                break;
            case "settings_menu_restore_purchases":
                StoreController.RestorePurchases();
                break;
            case "settings_menu_remove_ads":
                // Product identifier passed to the store purchase call.
                StoreController.Purchase("swash_remove_ads");
                break;                
            case "settings_menu_back":
                GoToMenu(m_MainMenu);
                break;

            // About menu
            case "about_menu_more_games":
                // Opens the developer's store page through Application.OpenURL.
                ShowMoreGames();
                break;
            case "about_menu_back":
                GoToMenu(m_MainMenu);
                break;

            // Pause menu
            case "pause_menu_toggle_sound":
                // The pause menu toggles the same settings as the settings menu.
                SoundController.SoundOn = !SoundController.SoundOn;
                ToggleController.UpdateState("sound_state");
                break;
            case "pause_menu_toggle_music":
                MusicController.MusicOn = !MusicController.MusicOn;
                ToggleController.UpdateState("music_state");
                break;
            case "pause_menu_restart":
                // Restarting from pause first asks for confirmation in the restart dialog.
                GoToMenu(m_RestartGameDialog);
                break;
            case "pause_menu_return_to_menu":
                GoToMenu(m_CancelGameDialog);
                break;
            case "pause_menu_resume":
                // Resuming undoes the pause steps in reverse: background, game menu, game logic,
                // then banner.
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GoToMenu(m_GameMenu);
                GameController.ResumeGame();
                AdBannerController.ShowBanner();
                break;

            // Result menu
            case "result_menu_restart":
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GoToMenu(m_GameMenu);
                // RestartGame keeps the current difficulty.
                GameController.RestartGame();
                AdBannerController.ShowBanner();
                break;
            case "result_menu_return_to_menu":
                GoToMenu(m_MainMenu);
                break;

            // Cancel game dialog
            case "cancel_game_dialog_yes":
                GoToMenu(m_MainMenu);
                GameController.CancelGame();
                break;
            case "cancel_game_dialog_no":
                GoToMenu(m_PauseMenu);
                break;

            // Restart game dialog
            case "restart_game_dialog_yes":
                // Same steps as restarting from the result menu.
                BackgroundAnimController.visible = false;
                m_GameBackground.SetActive(true);
                GoToMenu(m_GameMenu);
                GameController.RestartGame();
                AdBannerController.ShowBanner();
                break;
            case "restart_game_dialog_no":
                GoToMenu(m_PauseMenu);
                break;
        }
    }
    
    private void ShowMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
    
    public static void GetControlText(TextController tc)
    {
        s_Instance._GetControlText(tc);
    }

    /// <summary>
    /// Fills a text control according to its m_CtrlName, and leaves controls with other names
    /// unchanged. Help gets a text index instead of text. The in-game score is read live from
    /// GameModel, while the result screen uses the score GameController saved at the end of the
    /// game.
    /// </summary>
    private void _GetControlText(TextController tc)
    {
        switch (tc.m_CtrlName) {
            case "help_menu_info":
                tc.textIndex = m_HelpPage;
                break;
            case "game_menu_score":
                tc.text = string.Format("{0}", GameModel.score);
                break;
            case "result_menu_bestscore":
                // The best score comes from the slot for the current difficulty.
                tc.text = LocalizationController.GetString("result_menu_bestscore", GameController.bestScore);
                break;
            case "result_menu_score":
                tc.text = LocalizationController.GetString("result_menu_score", GameController.score);
                break;
        }
    }
    
    public static void GetToggleState(ToggleController tc)
    {
        s_Instance._GetToggleState(tc);
    }

    /// <summary>
    /// Copies the current music or sound flag into the matching toggle control.
    /// </summary>
    private void _GetToggleState(ToggleController tc)
    {
        switch (tc.m_CtrlName) {
            case "music_state":
                tc.state = MusicController.MusicOn;
                break;
            case "sound_state":
                tc.state = SoundController.SoundOn;
                break;
        }
    }
    
    public static void GetPage(PageController pc)
    {
        s_Instance._GetPage(pc);
    }

    /// <summary>
    /// Only help_menu_pages is answered, and it gets the current help page index.
    /// </summary>
    private void _GetPage(PageController pc)
    {
        switch (pc.m_CtrlName) {
            case "help_menu_pages":
                pc.pageIndex = m_HelpPage;
                break;
        }
    }
}
