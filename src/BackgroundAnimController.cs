/*
 * Slides a target object between its original local position and m_HidePos over half a second,
 * using the chosen easings. Setting the static visible property starts a slide from wherever the
 * target is right now, so reversing in mid-slide continues from the current spot. Update advances
 * the slide each frame. It deactivates the target when a hide finishes and notifies GUIController
 * when a show finishes.
 */
using UnityEngine;

public class BackgroundAnimController : MonoBehaviour
{
    public GameObject m_Target;
    public Vector3 m_HidePos;

    public Ease.Easing m_ShowEasing = Ease.Easing.OutCirc;
    public Ease.Easing m_HideEasing = Ease.Easing.InCirc;

    private static BackgroundAnimController s_Instance;
    private Vector3 m_StartPos;
    private Vector3 m_FinishPos;
    private Vector3 m_InitialPos;
    private float m_Timer;
    private float m_TimeSpan = 0.5f;
    private bool m_Visible = true;
    /// <summary>
    /// The first visibility change records the target's current position as the home position that
    /// showing returns to.
    /// </summary>
    private bool m_StoreInitial = true;
    private bool m_Animation;

    public static bool visible
    {
        get { return s_Instance.m_Visible; }
        set
        {
            if (s_Instance.m_Visible != value)
            {
                if (s_Instance.m_StoreInitial)
                {
                    s_Instance.m_StoreInitial = false;
                    s_Instance.m_InitialPos = s_Instance.m_Target.transform.localPosition;
                }

                s_Instance.m_Visible = value;
                s_Instance.m_Animation = true;

                // The target is activated even when hiding, so it stays visible until the hide
                // slide ends.
                s_Instance.m_Target.SetActive(true);

                s_Instance.m_Timer = 0.0f;

                if (s_Instance.m_Visible)
                {
                    s_Instance.m_StartPos = s_Instance.m_Target.transform.localPosition;
                    s_Instance.m_FinishPos = s_Instance.m_InitialPos;
                }
                else
                {
                    s_Instance.m_StartPos = s_Instance.m_Target.transform.localPosition;
                    s_Instance.m_FinishPos = s_Instance.m_HidePos;
                }
            }
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    void Update()
    {
        if (m_Animation)
        {
            m_Timer += Time.deltaTime;

            // Once 0.5 s has passed, the target snaps to the exact finish position, because the
            // last eased frame may stop short of it.
            if (m_Timer >= m_TimeSpan)
            {
                if (!m_Visible)
                {
                    m_Target.SetActive (false);
                }

                m_Animation = false;

                if (m_Visible)
                {
                    GUIController.BackgroundVisible();
                }

                m_Target.transform.localPosition = m_FinishPos;
            }
            else
            {
                if (m_Visible)
                {
                    // Progress is elapsed time over the span: at 0.25 s the ease is evaluated at
                    // 0.5.
                    m_Target.transform.localPosition = Ease.EaseByType (m_ShowEasing, m_StartPos, m_FinishPos, m_Timer / m_TimeSpan);
                }
                else
                {
                    m_Target.transform.localPosition = Ease.EaseByType (m_HideEasing, m_StartPos, m_FinishPos, m_Timer / m_TimeSpan);
                }
            }
        }
    }
}
