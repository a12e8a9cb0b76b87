/*
 * Each frame, sends the m_CtrlName of the first listed key released this frame to
 * GUIController.ScreenKeyEvent; the break allows one event per frame.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour
{
  [System.Serializable]
  public class KeyEvent
  {
    public KeyCode m_KeyCode;
    public string m_CtrlName = string.Empty;
  }

  public KeyEvent[] m_KeyEvents;

  // Update is called once per frame
  private void Update () {
    for(int i = 0; i < m_KeyEvents.Length; ++i)
    {
      if(Input.GetKeyUp(m_KeyEvents[i].m_KeyCode))
      {
        GUIController.ScreenKeyEvent(m_KeyEvents[i].m_CtrlName);
        break;
      }
    }
  }
}
