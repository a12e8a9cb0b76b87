/*
 * Coordinates a game session: starting, restoring, restarting, pausing, resuming, cancelling and
 * ending. Each step calls InputController, GameModel and GameView in a fixed order and updates the
 * pause flag. The class keeps the difficulty (0..4), the last final score, and one best score per
 * difficulty. Best scores are loaded from PlayerPrefs in Start and saved when a new best is set.
 * The start, restore, restart and cancel steps send an event whose name ends with the difficulty,
 * for example start_game_2. Public statics forward to the instance stored in Awake.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController s_Instance;
    
    private int m_Difficulty;
    /// <summary>
    /// Starts as true, so paused reads true before any game has begun.
    /// </summary>
    private bool m_Paused = true;
    private int m_Score;
    /// <summary>
    /// One slot per difficulty, indexed 0 (very easy) to 4 (very hard).
    /// </summary>
    private int[] m_BestScores = new int[5];

    void Awake()
    {
        s_Instance = this;
        // Requests a frame rate of 60 for the whole application.
        Application.targetFrameRate = 60;
    }

    public static int difficulty {
        get {
            return s_Instance.m_Difficulty;
        }
    }

    public static bool paused {
        get {
            return s_Instance.m_Paused;
        }
    }

    public static int score {
        get {
            return s_Instance.m_Score;
        }
    }

    /// <summary>
    /// The best score for the current difficulty, so m_Difficulty must be 0..4.
    /// </summary>
    public static int bestScore {
        get {
            return s_Instance.m_BestScores[s_Instance.m_Difficulty];
        }
    }

    public static void NewGame(int difficulty)
    {
        s_Instance._NewGame(difficulty);
    }

    public static void RestoreGame()
    {
        s_Instance._RestoreGame();
    }

    public static void RestartGame()
    {
        s_Instance._RestartGame();
    }

    public static void PauseGame()
    {
        s_Instance._PauseGame();
    }

    public static void ResumeGame()
    {
        s_Instance._ResumeGame();
    }

    public static void CancelGame()
    {
        s_Instance._CancelGame();
    }

    public static void EndGame()
    {
        s_Instance._EndGame();
    }

    private void _NewGame(int difficulty)
    {
        // The difficulty is saved before the event is sent, so the event name carries it.
        m_Difficulty = difficulty;
        Apsalar.SendEvent(string.Format("start_game_{0}", m_Difficulty));
        InputController.NewGame();
        GameModel.NewGame();
        GameView.NewGame();
        m_Paused = false;
    }

    /// <summary>
    /// Reads the difficulty from SaveGameController, switches the GUI to the game screen, then
    /// restores input, model and view.
    /// </summary>
    public void _RestoreGame()
    {
        m_Difficulty = SaveGameController.difficulty;
        Apsalar.SendEvent(string.Format("restore_game_{0}", m_Difficulty));
        GUIController.RestoreGame();
        InputController.RestoreGame();
        GameModel.RestoreGame();
        GameView.RestoreGame();
        m_Paused = false;
    }

    /// <summary>
    /// Tears down input, model and view, then builds a new game with the same difficulty. Input is
    /// ended first and started again last. No score is recorded, and the best score is not updated.
    /// </summary>
    private void _RestartGame()
    {
        Apsalar.SendEvent(string.Format("restart_game_{0}", m_Difficulty));
        InputController.EndGame();
        GameModel.EndGame();
        GameView.EndGame();
        GameModel.NewGame();
        GameView.NewGame();
        InputController.NewGame();
        m_Paused = false;
    }

    private void _PauseGame()
    {
        InputController.PauseGame();
        GameModel.PauseGame();
        GameView.PauseGame();
        m_Paused = true;
    }

    private void _ResumeGame()
    {
        InputController.ResumeGame();
        GameModel.ResumeGame();
        GameView.ResumeGame();
        m_Paused = false;
    }

    /// <summary>
    /// Stops the game without recording a score or posting a high score.
    /// </summary>
    private void _CancelGame()
    {
        Apsalar.SendEvent(string.Format("cancel_game_{0}", m_Difficulty));
        InputController.CancelGame();
        GameModel.CancelGame();
        GameView.CancelGame();
        m_Paused = true;
    }

    /// <summary>
    /// Ends input, model and view, then reads the final score from GameModel. The best score is
    /// replaced only when the new score is strictly higher: with a best of 120, a score of 150 is
    /// saved but another 120 is not. The score is posted on every call. GUIController.EndGame comes
    /// last, so the result menu reads the updated values.
    /// </summary>
    private void _EndGame()
    {
        InputController.EndGame();
        GameModel.EndGame();
        GameView.EndGame();
        m_Score = GameModel.score;
        if (m_BestScores[m_Difficulty] < m_Score)
        {
            m_BestScores[m_Difficulty] = m_Score;
            StoreData();
        }
        GameServiceController.PostHighScore(m_Difficulty, m_Score);
        m_Paused = true;
        GUIController.EndGame();
    }
    
    /// <summary>
    /// Runs after Awake, so loading best scores here comes after the static instance is set.
    /// </summary>
    void Start()
    {
        RestoreData();
    }
    
    /// <summary>
    /// A key that was never saved loads as 0.
    /// </summary>
    private void RestoreData()
    {
        m_BestScores[0] = PlayerPrefs.GetInt("BestScoreVeryEasy", 0);
        m_BestScores[1] = PlayerPrefs.GetInt("BestScoreEasy", 0);
        m_BestScores[2] = PlayerPrefs.GetInt("BestScoreNormal", 0);
        m_BestScores[3] = PlayerPrefs.GetInt("BestScoreHard", 0);
        m_BestScores[4] = PlayerPrefs.GetInt("BestScoreVeryHard", 0);
    }
    
    /// <summary>
    /// Writes all five keys, even when only one best score has changed.
    /// </summary>
    private void StoreData()
    {
        PlayerPrefs.SetInt("BestScoreVeryEasy", m_BestScores[0]);
        PlayerPrefs.SetInt("BestScoreEasy", m_BestScores[1]);
        PlayerPrefs.SetInt("BestScoreNormal", m_BestScores[2]);
        PlayerPrefs.SetInt("BestScoreHard", m_BestScores[3]);
        PlayerPrefs.SetInt("BestScoreVeryHard", m_BestScores[4]);
    }
}
