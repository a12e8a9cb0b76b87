/*
 * Checks the rules play rests on through the same scene and helpers as the player tests: blocked
 * and empty moves, a drag's axis, groups already on a loaded board, an emptied board, input during
 * a transition, missing localisation and incomplete saves.
 */
using UnityEngine;
using Xunit;

// The rules and error paths that play rests on.
public class RuleTests : Play
{
    [Fact]
    public void Drag_StopsBeforeAPiece_FollowsTheLongerAxis_FailsWithNoDirectionOrAgainstANeighbour()
    {
        // Red at (3, 3), yellow beside it at (4, 3), blue at (4, 6).
        Save(2, 0, "00000000", "00000000", "00000000", "00012000", "00000000", "00000000", "00003000", "00000000");
        Start();

        Scene.Touch(TouchPhase.Began, Cell(3, 3));
        // The yellow blocks the red's way right, so no arrow shows and the release fails; the
        // zero-length drag fails too.
        Scene.Touch(TouchPhase.Moved, Cell(6, 3));
        Assert.False(Shown("m_ArrowRight"));
        Scene.Touch(TouchPhase.Ended, Cell(6, 3));
        Drag(3, 3, 3, 3);
        Scene.Wait(1);
        // Count keeps MoveFail apart from Move; failed moves add no pieces.
        Assert.Equal(2, Count(Log.ToString(), "sound: MoveFail"));
        Assert.Equal(3, Pieces());

        // One column across against four rows down: the longer axis wins, so the yellow slides
        // down, stops at row 5 above the blue, and 3 + 4 = 7.
        Drag(4, 3, 5, 7);
        Assert.True(WaitFor(() => Pieces() == 7));
        Assert.Equal('2', Board()[5][4]);
    }

    [Fact]
    public void Groups_ThreeVanishAndTwoStay_TwoGroupsAtOnce_WhenPiecesAppear()
    {
        Save(1, 0, "11100000", "00000000", "22000000", "00000000", "00003333", "00000000", "00000000", "00000000");
        Start();
        Scene.Wait(1);

        Assert.Equal(new[] { "00000000", "00000000", "22000000", "00000000", "00000000" }, Board()[..5]);
        Assert.Equal(2, Pieces());
        Assert.Equal("11", Text("game_menu_score"));
    }

    [Fact]
    public void ClearedBoard_GetsSixNewPieces()
    {
        Save(1, 0, "11100000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000");
        // Load without Wait, so WaitFor can see the board empty before the six appear.
        Scene.Load();

        Assert.True(WaitFor(() => Pieces() == 0));
        Assert.True(WaitFor(() => Pieces() == 6));
    }

    [Fact]
    public void Transition_IgnoresClicksAndTheBackKey()
    {
        Start();

        // The second click lands during the transition and is ignored, as is the back key.
        Assert.True(Scene.Click("main_menu_start"));
        Assert.True(Scene.Click("main_menu_help"));
        Scene.Key();
        Scene.Wait(1);

        Assert.True(Shown("difficulty_menu_back"));
        Assert.False(Application.quitRequested);
        Back();
        Assert.True(Shown("main_menu_start"));
        Assert.False(Shown("difficulty_menu_back"));
    }

    [Fact]
    public void Localization_AMissingLanguageFileFallsBackToTheDefault_AMissingKeyShowsTheKey()
    {
        StartIn("de-DE");

        Assert.Contains("Localization for German language not found", Log.ToString());
        Assert.Equal("Swash", Text("title"));
        Assert.Equal("no_such_key", LocalizationController.GetString("no_such_key"));
    }

    [Theory]
    [InlineData("Difficulty")]
    [InlineData("Score")]
    [InlineData("Map_63")]
    public void SavedGame_WithAKeyMissing_IsNotRestored(string key)
    {
        // Any one key removed leaves the main menu up and sends no restore event.
        Save(2, 5, "10000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000", "00000000");
        PlayerPrefs.DeleteKey(key);

        Start();

        Assert.True(Shown("main_menu_start"));
        Assert.DoesNotContain("restore_game", Log.ToString());
    }

    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }
}
