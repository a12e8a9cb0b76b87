/*
 * Sets the sibling tk2dTextMesh to the localized text for m_LocKey each time the object is
 * enabled.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
  private tk2dTextMesh m_TextLabel;

  // Use this for initialization
	private void Awake () {
    m_TextLabel = GetComponent<tk2dTextMesh>();
  }

  public string m_LocKey;

	private void OnEnable () {
    m_TextLabel.text = LocalizationController.GetString(m_LocKey);
	}
}
