/*
 * Shows one of two child objects for an on/off state. Each enabled toggle sits in a shared static
 * list, and UpdateState calls GUIController.GetToggleState for every listed toggle with that
 * control name; OnEnable calls it once for this toggle before listing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleController : MonoBehaviour
{
  public string m_CtrlName;
  public GameObject m_On;
  public GameObject m_Off;

  private bool m_State;

  private static List<ToggleController> s_TogglesList = new List<ToggleController>();

  public static void UpdateState(string ctrl) {
    for(int i = 0; i < s_TogglesList.Count; ++i) {
      if(s_TogglesList[i].m_CtrlName == ctrl) {
        GUIController.GetToggleState(s_TogglesList[i]);
      }
    }
  }

  public bool state
  {
    get { return m_State; }
    set
    {
      m_State = value;
      m_On.SetActive(m_State);
      m_Off.SetActive(!m_State);
    }
  }

  private void OnEnable()
  {
    GUIController.GetToggleState(this);
    s_TogglesList.Add(this);
  }

  private void OnDisable()
  {
    s_TogglesList.Remove(this);
  }
}
