/*
 * Keeps a persisted sound on/off flag, applied as the volume of the "sound" category in
 * AudioController, and offers static methods that each play one named sound through
 * AudioController. The static members use the instance stored in Awake.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
  private static SoundController s_Instance = null;

  private bool m_SoundOn = true;

  // public static methods

  public static bool SoundOn
  {
    get { return s_Instance.m_SoundOn; }
    set
    {
      if(s_Instance.m_SoundOn != value)
      {
        s_Instance.m_SoundOn = value;
        s_Instance.StoreData();

        if(s_Instance.m_SoundOn)
        {
          AudioController.SetCategoryVolume("sound", 1.0f);
        }
        else
        {
          AudioController.SetCategoryVolume("sound", 0.0f);
        }
      }
    }
  }

  // Use this for initialization
  private void Awake() {
    s_Instance = this;
  }

  // Use this for initialization
  private void Start() {
    RestoreData();
  }

  private void RestoreData() {
    // The flag starts true, so restoring on changes nothing and leaves the volume untouched;
    // restoring off passes the change check, saves and mutes the category.
    SoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
  }

  private void StoreData() {
    PlayerPrefs.SetInt("SoundOn", m_SoundOn ? 1 : 0);
  }

  // public static methods

  public static void PieceAppear()
  {
    AudioController.Play("PieceAppear");
  }

  public static void Move()
  {
    AudioController.Play("Move");
  }

  public static void MoveFail()
  {
    AudioController.Play("MoveFail");
  }

  public static void PieceDisappear()
  {
    AudioController.Play("PieceDisappear");
  }

  public static void Button()
  {
    AudioController.Play("Button");
  }

  public static void Snoring()
  {
    AudioController.Play("Snoring");
  }

  public static void GameOver()
  {
    AudioController.Play("GameOver");
  }
}
