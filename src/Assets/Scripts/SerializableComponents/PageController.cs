/*
 * Switches among child page objects and holds a text label. Each instance is passed to
 * GUIController.GetPage when enabled and is kept in a static list while enabled, so UpdatePage can
 * pass again every enabled controller whose m_CtrlName matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageController : MonoBehaviour
{
  public string m_CtrlName;
  public GameObject[] m_Pages;

  private tk2dTextMesh m_TextLabel;

  private int m_PageIndex = -1;

  private static List<PageController> s_PagesList = new List<PageController>();

  public static void UpdatePage(string ctrl) {
    for(int i = 0; i < s_PagesList.Count; ++i) {
      if(s_PagesList[i].m_CtrlName == ctrl) {
        GUIController.GetPage(s_PagesList[i]);
      }
    }
  }

  public int pageIndex
  {
    get { return m_PageIndex; }
    set
    {
      // Out-of-range or repeated indexes are ignored; starting at -1 lets the first valid index
      // always apply, leaving exactly that page active.
      if((value >= 0) && (value < m_Pages.Length) && (m_PageIndex != value))
      {
        m_PageIndex = value;
        for(int i = 0; i < m_Pages.Length; ++i)
        {
          if(i == m_PageIndex)
          {
            m_Pages[i].SetActive(true);
          }
          else
          {
            m_Pages[i].SetActive(false);
          }
        }
      }
    }
  }

  public string text
  {
    get { return m_TextLabel.text; }
    set { m_TextLabel.text = value; }
  }

  // Use this for initialization
  private void Awake()
  {
    m_TextLabel = GetComponent<tk2dTextMesh>();
  }

  private void OnEnable()
  {
    GUIController.GetPage(this);
    s_PagesList.Add(this);
  }

  private void OnDisable()
  {
    s_PagesList.Remove(this);
  }
}
