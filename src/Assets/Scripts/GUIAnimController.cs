/*
 * Runs one screen transition at a time in two timed phases: the old screen hides, then the new one
 * shows. Each phase lasts the given span, so a span of 0.25 takes 0.5 seconds in all. m_State is 1
 * during the hide phase and 2 during the show phase. Update advances the timer each frame, gives a
 * 0..1 progress value to the screen's animation, and moves between phases. When the show phase
 * ends it calls GUIController.TransitionFinished. The static members go through the instance
 * stored in Awake.
 */
using UnityEngine;

public class GUIAnimController : MonoBehaviour
{
    // Static instance of GUI controller
    private static GUIAnimController s_Instance;
    
    /// <summary>
    /// True from an accepted Transition call until the show phase finishes.
    /// </summary>
    private bool m_Animation; // are we animating?
    private float m_AnimTimer; // timer for animation
    /// <summary>
    /// Length of each phase, not of the whole transition.
    /// </summary>
    private float m_AnimTimeSpan; // animation duration
    private ScreenAnimController m_Show; // new show
    private ScreenAnimController m_Hide; // new hide
    
    // Current animation state (0 is no animation)
    private int m_State;

    /// <summary>
    /// Static members use this instance, so none may be called before Awake has run.
    /// </summary>
    void Awake()
    {
        s_Instance = this;
    }
    
    void Update()
    {
        if (m_Animation) {
            m_AnimTimer += Time.deltaTime;
            // Any time past the span is dropped, because the timer restarts at zero for the next
            // phase.
            if (m_AnimTimer >= m_AnimTimeSpan) {
                // animation complete
                if (m_State == 1) {
                    // complete with hide animation
                    if (m_Hide != null) {
                        m_Hide.FinishHideAnim();
                    }

                    // prepare show animation
                    if (m_Show != null) {
                        // The show phase starts in the same frame that the hide phase finishes.
                        m_Show.StartShowAnim();
                    }
                    // Resetting the timer gives the show phase its own full span.
                    m_State = 2;
                    m_AnimTimer = 0.0f;
                } else if (m_State == 2) {
                    // complete with show animation
                    if (m_Show != null) {
                        m_Show.FinishShowAnim();
                    }
                    // Flags are cleared before TransitionFinished, so the animation property reads
                    // false during that callback.
                    m_Animation = false;
                    m_State = 0;
                    m_AnimTimer = 0.0f;

                    // exit transitioning
                    GUIController.TransitionFinished();
                }
            } else {
                // tween
                float t = m_AnimTimer / m_AnimTimeSpan;
                // When one of the two screens is null, its phase still lasts the full span but
                // nothing moves.
                if (m_State == 1) {
                    if (m_Hide != null) {
                        m_Hide.HideAnim(t);
                    }
                } else if (m_State == 2) {
                    if (m_Show != null) {
                        m_Show.ShowAnim(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read by GUIController to ignore input while a transition runs.
    /// </summary>
    public static bool animation {
        get {
            return s_Instance.m_Animation;
        }
    }

    public static void Transition(ScreenAnimController show, ScreenAnimController hide, float time)
    {
        s_Instance._Transition(show, hide, time);
    }
    
    private void _Transition(ScreenAnimController show, ScreenAnimController hide, float time)
    {
        // A call made while a transition is running is ignored, and its show and hide screens are
        // not kept.
        if (m_Animation == false) {
            m_Show = show;
            m_Hide = hide;
            // With nothing to hide or show, it only logs, and TransitionFinished is never called.
            if (m_Show == null && m_Hide == null) {
                Debug.Log("Nothing to animate!");
                return;
            }
            m_Animation = true;
            m_AnimTimer = 0.0f;
            m_AnimTimeSpan = time;
            // Always starts in the hide phase, even with no hide screen.
            m_State = 1;
            if (m_Hide != null) {
                m_Hide.StartHideAnim();
            }
        }
    }
}
