/*
 * Keeps the saved game's difficulty, score and an 8x8 grid of ints on one instance, and copies
 * them to and from PlayerPrefs through static wrappers. Awake wraps the instance's own array in
 * the static map, so writes through map are what StoreData saves, and RestoreData overwrites them
 * in place.
 */
using UnityEngine;

public class SaveGameController : MonoBehaviour
{
  private static SaveGameController s_Instance = null;

  private int m_Difficulty = 0;
  private int m_Score = 0;
  private int[] m_Map = new int[8 * 8];

  public static Pieces map;

  public class Pieces
  {
    private int[] m_Cells;

    public Pieces(int[] cells) {
      m_Cells = cells;
    }

    public int this[Vector2i pos]
    {
      // Row-major: (3, 2) maps to index 2 * 8 + 3 = 19.
      get { return m_Cells[pos.y * 8 + pos.x]; }
      set { m_Cells[pos.y * 8 + pos.x] = value; }
    }
  }

  // public static methods

  public static int difficulty {
    get { return s_Instance.m_Difficulty; }
    set { s_Instance.m_Difficulty = value; }
  }

  public static int score
  {
    get { return s_Instance.m_Score; }
    set { s_Instance.m_Score = value; }
  }

  // Awake is called when the script instance is being loaded.
  private void Awake()
  {
    s_Instance = this;
    map = new Pieces(m_Map);
  }

  public static bool IsStorePresent()
  {
    return s_Instance._IsStorePresent();
  }

  public static void RestoreData()
  {
    s_Instance._RestoreData();
  }

  public static void StoreData()
  {
    s_Instance._StoreData();
  }

  public static void EraseData()
  {
    s_Instance._EraseData();
  }

  // private methods
  private bool _IsStorePresent()
  {
    // A save counts as present only if all 66 keys exist: Difficulty, Score and Map_00 through
    // Map_63.
    if(!PlayerPrefs.HasKey("Difficulty")) return false;
    if(!PlayerPrefs.HasKey("Score")) return false;

    for(int i = 0; i < m_Map.Length; ++i)
    {
      // The {0:00} format pads to two digits, so cell 5 uses key Map_05.
      if(!PlayerPrefs.HasKey(string.Format("Map_{0:00}", i))) return false;
    }

    return true;
  }

  private void _StoreData()
  {
    PlayerPrefs.SetInt("Difficulty", m_Difficulty);
    PlayerPrefs.SetInt("Score", m_Score);

    for(int i = 0; i < m_Map.Length; ++i)
    {
      PlayerPrefs.SetInt(string.Format("Map_{0:00}", i), m_Map[i]);
    }
  }

  private void _RestoreData()
  {
    // Missing keys read as 0.
    m_Difficulty = PlayerPrefs.GetInt("Difficulty", 0);
    m_Score = PlayerPrefs.GetInt("Score", 0);

    for(int i = 0; i < m_Map.Length; ++i)
    {
      m_Map[i] = PlayerPrefs.GetInt(string.Format("Map_{0:00}", i), 0);
    }
  }

  private void _EraseData()
  {
    PlayerPrefs.DeleteKey("Difficulty");
    PlayerPrefs.DeleteKey("Score");
    for(int i = 0; i < m_Map.Length; ++i)
    {
      PlayerPrefs.DeleteKey(string.Format("Map_{0:00}", i));
    }
  }
}
