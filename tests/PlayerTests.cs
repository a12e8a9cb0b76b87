using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing a player does, played through the example's scene.
public class PlayerTests : Play
{
    // Free cells at (0, 0) and (7, 7); no two neighbours share a colour, and whatever colours fill the
    // free cells after the piece at (1, 0) slides left, no group of three can form. The same holds for the
    // board of SaveAndRestore, with three more free cells.
    static readonly string[] FullBoard = { "02345612", "34561234", "56123456", "12345612", "34561234", "56123456", "12345612", "34561230" };

    /// <summary>
    /// Named finds the buttons even while the settings menu is closed, and activeSelf reads each
    /// one's own flag whatever its parents are.
    /// </summary>
    [Fact]
    public void Start_ShowsTheMainMenuOfTheFreeVersionWithAdsAndMusic()
    {
        Start();

        Assert.True(Shown("main_menu_start"));
        Assert.True(Named("settings_menu_remove_ads").activeSelf);
        Assert.False(Named("settings_menu_restore_purchases").activeSelf);
        Assert.Contains("store: started", Log.ToString());
        Assert.Contains("ads: init", Log.ToString());
        Assert.Contains("music: playlist started", Log.ToString());
    }

    [Fact]
    public void Menus_OpenByButtonsAndCloseByButtonsOrTheBackKey_BackOnTheMainMenuQuits()
    {
        Start();
        foreach (string menu in new[] { "difficulty_menu", "help_menu", "settings_menu", "about_menu" })
        {
            // The difficulty menu opens from main_menu_start, the others from main_menu_ plus the
            // menu's first word, so help_menu gives main_menu_help.
            string open = menu == "difficulty_menu" ? "main_menu_start" : "main_menu_" + menu.Split('_')[0];
            Do(open);
            Do(menu + "_back");
            Assert.True(Shown("main_menu_start"));
            Do(open);
            Assert.True(Shown(menu + "_back"));
            Back();
            Assert.True(Shown("main_menu_start"));
        }
        // Closing every menu, by button or back key, must not have quit; only the back key on the
        // main menu does that.
        Assert.False(Application.quitRequested);

        Back();

        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// Each difficulty's index is the number its analytics event carries; the name picks the button
    /// and the map.
    /// </summary>
    [Theory]
    [InlineData(0, "very_easy")]
    [InlineData(1, "easy")]
    [InlineData(2, "normal")]
    [InlineData(3, "hard")]
    [InlineData(4, "very_hard")]
    public void NewGame_ShowsThatDifficultysBoardWithSixPiecesAndTheBanner(int difficulty, string name)
    {
        Start();
        Do("main_menu_start");

        Assert.True(Scene.Click("difficulty_menu_" + name));
        Engine.Frame();

        Assert.Equal(6, Pieces());
        // Of all objects named map_, only the chosen difficulty's may be active.
        Assert.Equal(new[] { "map_" + name }, Engine.objects.Where(go => go.name.StartsWith("map_") && go.activeSelf).Select(go => go.name));
        Assert.True(AdMobAndroid.bannerShown);
        Assert.Contains("analytics: start_game_" + difficulty, Log.ToString());
    }

    [Fact]
    public void Move_ShowsTheArrow_SlidesToTheEdge_ThenFourPiecesAppear()
    {
        // One yellow piece at column 3, row 3; Cell(3, 3) is (350, 450) and Cell(5, 3) is (550,
        // 450), a drag to the right.
        Save(2, 0, "00000000", "00000000", "00000000", "00020000", "00000000", "00000000", "00000000", "00000000");
        Start();

        Scene.Touch(TouchPhase.Began, Cell(3, 3));
        Scene.Touch(TouchPhase.Moved, Cell(5, 3));
        // The arrow shows while the finger is still down; the release hides it and leaves the
        // smoke.
        Assert.True(Shown("m_ArrowRight"));
        Scene.Touch(TouchPhase.Ended, Cell(5, 3));

        Assert.False(Shown("m_ArrowRight"));
        Assert.True(Shown("m_SmokeRight"));
        Assert.Contains("sound: Move", Log.ToString());
        // The piece slides on to column 7, the edge, not where the finger stopped; 1 piece plus 4
        // new ones gives 5.
        Assert.True(WaitFor(() => Pieces() == 5 && Board()[3][7] == '2'));
    }

    [Fact]
    public void Groups_VanishAfterMoves_ScoringMoreWhileTheComboGrows()
    {
        // Reds at columns 0, 1 and 5 of row 0 and yellows at 0, 1 and 6 of row 2; each slide left
        // stops beside column 1 and makes a row of three.
        Save(2, 0, "11000100", "00000000", "22000020", "00000000", "00000000", "00000000", "00000000", "00000003");
        Start();

        Drag(5, 0, 0, 0);
        Assert.True(WaitFor(() => Shown("score")));
        List<tk2dTextMesh> popups = Engine.objects.Where(go => go.name == "score" && go.activeInHierarchy).Select(go => go.GetComponent<tk2dTextMesh>()).ToList();
        // Each of the three reds pops up 1, so the first group adds 3.
        Assert.Equal(new[] { "1", "1", "1" }, popups.Select(p => p.text));
        Assert.Equal(0.8901961f, popups[0].color.r);
        Scene.Wait(1);
        Assert.Equal("3", Text("game_menu_score"));
        Assert.Equal(new[] { "00000000", "00000000", "22000020" }, Board().Take(3));

        Drag(6, 2, 0, 2);
        Scene.Wait(1);
        // The second group of three lifts the score from 3 to 9, 6 this time, as the combo grows.
        Assert.Equal("9", Text("game_menu_score"));
        // Only the blue at (7, 7) is left, so neither clearing move brought new pieces.
        Assert.Equal(1, Pieces());

        Drag(7, 7, 7, 0);
        // Sliding that blue up clears nothing, and four new pieces appear: 1 + 4 = 5.
        Assert.True(WaitFor(() => Pieces() == 5));
    }

    [Theory]
    [InlineData(0, 12)]
    [InlineData(50, 50)]
    public void GameOver_ShakesThenShowsScoreAndBest_KeepsANewBest_PostsTheScore_ErasesTheSave(int bestBefore, int best)
    {
        PlayGameServices.authenticate();
        PlayerPrefs.SetInt("BestScoreNormal", bestBefore);
        Save(2, 12, FullBoard);
        Start();

        // The piece at (1, 0) slides into (0, 0); by FullBoard's note no group forms, and the game
        // ends.
        Drag(1, 0, 0, 0);
        // Pieces shake before the result menu; the three seconds after let the menu open.
        Assert.True(WaitFor(() => Scene.Find("piece_red") != null && Scene.Find("piece_red").GetComponent<tk2dSpriteAnimator>().clip == "Shake"));
        Scene.Wait(3);

        Assert.Equal("Score: 12", Text("result_menu_score"));
        Assert.Equal("Best score: " + best, Text("result_menu_bestscore"));
        Assert.Equal(best, PlayerPrefs.GetInt("BestScoreNormal", 0));
        Assert.Contains("game services: score 12 to leaderboard_normal", Log.ToString());
        Assert.False(PlayerPrefs.HasKey("Map_00"));

        // Restart from the result menu begins a fresh normal game with six pieces and the score
        // back at 0.
        Assert.True(Scene.Click("result_menu_restart"));
        Engine.Frame();
        Assert.Equal(6, Pieces());
        Assert.True(Shown("map_normal"));
        Scene.Wait(1);
        Assert.Equal("0", Text("game_menu_score"));
    }

    [Fact]
    public void Pause_StopsInput_Resume_Restart_AndReturnToMenuErasesTheSave()
    {
        Save(2, 4, "10000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000002");
        Start();
        string[] board = Board();

        Do("game_menu_pause");
        // This drag is made while paused; the unchanged board after resume shows it was ignored.
        Drag(0, 0, 7, 0);
        Do("pause_menu_resume");
        Assert.Equal(board, Board());
        Assert.Equal("4", Text("game_menu_score"));

        // Do asserts the button is on screen, so this also shows that the back key during play
        // opens the pause menu.
        Back();
        Do("pause_menu_restart");
        Do("restart_game_dialog_yes");
        Assert.Contains("analytics: restart_game_2", Log.ToString());
        Assert.Equal("0", Text("game_menu_score"));
        Assert.True(Shown("map_normal"));

        Do("game_menu_pause");
        Do("pause_menu_return_to_menu");
        Do("cancel_game_dialog_yes");
        Assert.True(Shown("main_menu_start"));
        // Returning to the menu removes the saved difficulty along with the game.
        Assert.False(PlayerPrefs.HasKey("Difficulty"));
    }

    [Fact]
    public void SaveAndRestore_TheNextLaunchResumesTheSettledTurn()
    {
        // Difficulty 3 is hard; the free cells are (0, 0), (7, 0), (4, 4), (0, 7) and (7, 7).
        Save(3, 7, "02345610", "34561234", "56123456", "12345612", "34560234", "56123456", "12345612", "04561230");
        Start();
        Drag(1, 0, 0, 0);
        // Two seconds let the slide and the new pieces settle before the board is read.
        Scene.Wait(2);
        string[] board = Board();

        Relaunch();

        Assert.Contains("analytics: restore_game_3", Log.ToString());
        Assert.True(Shown("map_hard"));
        Assert.Equal("7", Text("game_menu_score"));
        // Score 7 and this board can only come back if the game saved the turn after the move.
        Assert.Equal(board, Board());
    }

    [Fact]
    public void Settings_TogglesFlipShowKeepAndApplySoundAndMusic()
    {
        Start();
        Do("main_menu_settings");
        Assert.Equal("on", State("sound_state"));

        Do("settings_menu_toggle_sound");
        Do("settings_menu_toggle_music");

        // Sound off set the sound category's volume to 0 and music off stopped the music.
        Assert.Equal("off", State("sound_state"));
        Assert.Equal("off", State("music_state"));
        Assert.Contains("volume: sound 0", Log.ToString());
        Assert.Contains("music: stopped", Log.ToString());

        // A saved game makes the relaunch open the game, whose pause menu carries a music toggle
        // too.
        Save(0, 0, "10000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000");
        Relaunch();
        // Relaunch cleared the log, so these lines come from the new launch: the stored settings
        // are applied at start.
        Assert.Contains("volume: sound 0", Log.ToString());
        Assert.DoesNotContain("music: playlist started", Log.ToString());
        Do("game_menu_pause");
        Assert.Equal("off", State("music_state"));

        Do("pause_menu_toggle_music");

        Assert.Equal("on", State("music_state"));
        Assert.Contains("music: playlist started", Log.ToString());
        // The music setting is stored as 1 for on.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn", 0));
    }

    /// <summary>
    /// The toggle's state is the name of its one active child, such as on or off; Single throws
    /// unless exactly one child is active.
    /// </summary>
    static string State(string toggle)
    {
        return Scene.Find(toggle).transform.children.Single(child => child.gameObject.activeSelf).gameObject.name;
    }

    [Fact]
    public void Help_FivePagesWrapBothWays_TheInfoTextFollows()
    {
        Start();
        Do("main_menu_help");
        Assert.True(Shown("page_1"));

        // Prev on page 1 wraps to page 5, and the info text follows the page.
        Do("help_menu_prev");
        Assert.True(Shown("page_5"));
        Assert.False(Shown("page_1"));
        Assert.Equal("When the board is full, the game is over.", Text("help_menu_info"));

        // From page 5, next goes to page 1 and then page 2.
        Do("help_menu_next");
        Do("help_menu_next");
        Assert.True(Shown("page_2"));
        Assert.Contains("side by side", Text("help_menu_info"));
    }

    [Fact]
    public void Localization_LabelsShowTheSystemLanguagesTexts()
    {
        StartIn("en-GB");

        Assert.Equal(SystemLanguage.English, LocalizationController.language);
        Assert.Equal("Swash", Text("title"));
    }

    [Fact]
    public void RemoveAds_UnpaidChangesNothing_OwnedDisablesAdsForGood()
    {
        Start();
        Do("main_menu_settings");
        Do("settings_menu_remove_ads");
        Assert.Contains("store: purchase swash_remove_ads", Log.ToString());
        Assert.True(Shown("settings_menu_remove_ads"));

        // The owned set is static, so the finally block clears it and later tests see an unpaid
        // store again.
        AppStoreBilling.SetOwnedForTest("swash_remove_ads", true);
        try
        {
            Do("settings_menu_remove_ads");
            Assert.False(Shown("settings_menu_remove_ads"));

            Relaunch();
            // With the product owned, the next launch never initialises ads and a new game shows
            // no banner.
            Assert.DoesNotContain("ads: init", Log.ToString());
            Do("main_menu_start");
            Do("difficulty_menu_easy");
            Assert.False(AdMobAndroid.bannerShown);
        }
        finally
        {
            AppStoreBilling.SetOwnedForTest("swash_remove_ads", false);
        }
    }

    [Fact]
    public void HighScores_SignsInFirst_ThenShowsTheLeaderboards()
    {
        PlayGameServices.signOut();
        Start();

        // The first click only signs in; the leaderboards open on the second.
        Do("main_menu_highscore");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.DoesNotContain("leaderboards", Log.ToString());

        Do("main_menu_highscore");
        Assert.Contains("game services: leaderboards", Log.ToString());
    }

    [Fact]
    public void About_MoreGamesOpensTheDevelopersStorePage()
    {
        Start();
        Do("main_menu_about");

        Do("about_menu_more_games");

        Assert.Contains("open: https://play.google.com/store/apps/developer?id=Sample+Studio", Log.ToString());
    }

    [Fact]
    public void Ads_TheBannerShowsDuringPlayAndHidesInTheMenus()
    {
        Start();
        Do("main_menu_start");
        Do("difficulty_menu_normal");
        // The banner shows during play, hides when paused and comes back on resume.
        Assert.True(AdMobAndroid.bannerShown);

        Do("game_menu_pause");
        Assert.False(AdMobAndroid.bannerShown);
        Do("pause_menu_resume");
        Assert.True(AdMobAndroid.bannerShown);
    }

    [Fact]
    public void Pieces_BlinkFallAsleepWithASnoreAndWakeUp_NotWhilePaused()
    {
        // One red piece alone, so no move or group disturbs its idle clips.
        Save(0, 0, "10000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000");
        Start();
        tk2dSpriteAnimator piece = Scene.Find("piece_red").GetComponent<tk2dSpriteAnimator>();
        // Only changes of clip are recorded, giving the order the piece went through.
        var clips = new List<string> { piece.clip };

        // Up to 130 seconds, which is 7800 frames at WaitFor's 60 a second.
        Assert.True(WaitFor(() =>
        {
            if (clips.Last() != piece.clip) clips.Add(piece.clip);
            return piece.clip == "WakeUp";
        }, 130));

        Assert.Equal(new[] { "Idle", "Blink", "Sleep", "WakeUp" }, clips);
        Assert.Contains("sound: Snoring", Log.ToString());
        Do("game_menu_pause");
        // The log is cleared so that only a snore during the pause would be caught.
        Log.GetStringBuilder().Clear();
        Scene.Wait(130);
        Assert.Equal("WakeUp", piece.clip);
        Assert.DoesNotContain("Snoring", Log.ToString());
    }
}
