/*
 * Forwards clicks on this object's tk2d UI item to a button sound and to GUIController, under the
 * name in m_CtrlName, while the component is enabled.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    tk2dUIItem m_UIItem;

    public string m_CtrlName = string.Empty;

    void Awake()
    {
        m_UIItem = GetComponent<tk2dUIItem>();
    }

    void OnEnable()
    {
        m_UIItem.OnClick += OnClick;
    }

    void OnDisable()
    {
        m_UIItem.OnClick -= OnClick;
    }

    void OnClick()
    {
        SoundController.Button();

        GUIController.ButtonClick(m_CtrlName);
    }
}
