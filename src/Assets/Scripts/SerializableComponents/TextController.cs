using UnityEngine;

public class TextController : MonoBehaviour
{
  public string m_CtrlName;
  public string[] m_TextKeys;

  private tk2dTextMesh m_TextLabel;

  private int m_TextIndex = -1;

  // shows the localized string of that entry of m_TextKeys
  public int textIndex
  {
    get { return m_TextIndex; }
    set
    {
      if((value >= 0) && (value < m_TextKeys.Length) && (m_TextIndex != value))
      {
        m_TextIndex = value;
        text = LocalizationController.GetString(m_TextKeys[m_TextIndex]);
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
    GUIController.GetControlText(this);
  }

  // Nothing tells when the text changes, so ask every frame
  private void Update()
  {
    GUIController.GetControlText(this);
  }
}
