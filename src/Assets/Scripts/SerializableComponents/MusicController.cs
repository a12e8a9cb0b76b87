/*
 * Persists a music on/off flag in PlayerPrefs and starts the playlist or stops the music whenever
 * it changes, through a static property backed by the Awake instance.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
  private static MusicController s_Instance = null;

  private bool m_MusicOn = false;

  // public static methods

  public static bool MusicOn
  {
    get { return s_Instance.m_MusicOn; }
    set
    {
      if(s_Instance.m_MusicOn != value)
      {
        s_Instance.m_MusicOn = value;
        s_Instance.StoreData();

        if(s_Instance.m_MusicOn)
        {
          AudioController.PlayMusicPlaylist();
        }
        else
        {
          AudioController.StopMusic();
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
    // The flag starts false and defaults to on, so a stored 1 passes the change check and starts
    // the playlist, while a stored 0 changes nothing.
    MusicOn = PlayerPrefs.GetInt("MusicOn", 1) == 1;
  }

  private void StoreData() {
    PlayerPrefs.SetInt("MusicOn", MusicOn ? 1 : 0);
  }
}
