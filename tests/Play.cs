using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as the engine's scripts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene with its own PlayerPrefs file, and reads what the stand-ins print.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Index plus one is the digit Save and Board use: red 1, yellow 2, up to magenta 6.
    /// </summary>
    static readonly string[] Colours = { "red", "yellow", "green", "cyan", "blue", "magenta" };
    readonly TextWriter m_Out = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected Play()
    {
        // A fresh file per test, so no saved game, best score or setting leaks into the next test.
        // Dispose deletes it.
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        File.Delete(PlayerPrefs.path);
    }

    // The scene loads and its first second passes.
    protected static void Start()
    {
        Scene.Load();
        Scene.Wait(1);
    }

    // Starts with the system language of that culture.
    protected static void StartIn(string culture)
    {
        CultureInfo system = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Start();
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }

    // The next launch: PlayerPrefs read again from its file.
    protected void Relaunch()
    {
        PlayerPrefs.path = PlayerPrefs.path;
        // Cleared so checks after the relaunch see only what this launch prints.
        Log.GetStringBuilder().Clear();
        Start();
    }

    // A saved game, as the game saves it; rows from the top, a digit a cell: 0 empty, 1 to 6 the colours.
    protected static void Save(int difficulty, int score, params string[] rows)
    {
        PlayerPrefs.SetInt("Difficulty", difficulty);
        PlayerPrefs.SetInt("Score", score);
        // Cell i is row i / 8, column i % 8, so keys run Map_00 to Map_63. Each row must hold
        // eight digits or indexing throws.
        for (int i = 0; i < 64; i++)
            PlayerPrefs.SetInt(string.Format("Map_{0:00}", i), rows[i / 8][i % 8] - '0');
    }

    // The pieces on screen, written as Save takes them.
    protected static string[] Board()
    {
        char[][] rows = Enumerable.Range(0, 8).Select(r => "00000000".ToCharArray()).ToArray();
        foreach (GameObject piece in Engine.objects.Where(go => go.activeInHierarchy && go.name.StartsWith("piece_")))
        {
            Vector3 p = piece.transform.localPosition;
            // Cells are 2.3125 apart with the board centred on the origin, and 8.09375 is 3.5
            // cells. For example, x = -1.15625 gives column 3. A name not in Colours gives index
            // -1 and is written as '0', empty.
            rows[(int)Math.Round((8.09375f - p.y) / 2.3125f)][(int)Math.Round((p.x + 8.09375f) / 2.3125f)] = (char)('1' + Array.IndexOf(Colours, piece.name.Substring(6)));
        }
        return rows.Select(r => new string(r)).ToArray();
    }

    protected static int Pieces()
    {
        return Board().Sum(row => row.Count(c => c != '0'));
    }

    // Clicks a button on screen, then a second passes, as in the example.
    protected static void Do(string button)
    {
        Assert.True(Scene.Click(button), button + " is not on screen");
        Scene.Wait(1);
    }

    protected static void Back()
    {
        Scene.Key();
        Scene.Wait(1);
    }

    protected static Vector2 Cell(int column, int row)
    {
        // Screen cells are 100 pixels with row 0 at the top. Cell(3, 0) is (350, 750) and Cell(0,
        // 7) is (50, 50).
        return new Vector2(100 * column + 50, 750 - 100 * row);
    }

    protected static void Drag(int column, int row, int toColumn, int toRow)
    {
        Scene.Swipe(Cell(column, row), Cell(toColumn, toRow));
    }

    // Runs frames until the condition holds, for some seconds at the most.
    protected static bool WaitFor(Func<bool> condition, float seconds = 3)
    {
        // The limit counts frames at 60 a second, so 3 seconds is 180 frames. A condition already
        // true runs no frame.
        for (int frames = (int)(seconds * 60); !condition(); frames--)
        {
            if (frames == 0) return false;
            Engine.Frame();
        }
        return true;
    }

    protected static bool Shown(string name)
    {
        return Scene.Find(name) != null;
    }

    protected static string Text(string name)
    {
        // Throws NullReferenceException when the object is not on screen, since Find then gives
        // null.
        return Scene.Find(name).GetComponent<tk2dTextMesh>().text;
    }

    protected static GameObject Named(string name)
    {
        // Used for activeSelf checks, so it must reach inactive objects. First throws when no
        // object has the name.
        return Engine.objects.First(go => go.name == name);
    }
}
