/*
 * Slides a list of objects in and out: the show pass moves each target from its initial position
 * plus m_ShowDeltaPos back to the initial position. The hide pass moves it from the initial
 * position to initial plus m_HideDeltaPos, then deactivates this object. Each pass is a call to
 * StartShowAnim or StartHideAnim, any number of ShowAnim or HideAnim steps, then the matching
 * Finish call.
 */
using UnityEngine;

public class ScreenAnimController : MonoBehaviour
{
  [System.Serializable]
  public class ScreenAnim
  {
    public GameObject m_Target;

    // show deltaPosition
    public Vector3 m_ShowDeltaPos;

    // hide deltaPosition
    public Vector3 m_HideDeltaPos;

    // easing for show
    public Ease.Easing m_ShowEasing = Ease.Easing.OutCirc;

    // easing for hide
    public Ease.Easing m_HideEasing = Ease.Easing.InCirc;

    // do not externalize
    [HideInInspector] public Vector3 m_InitialPos;
    /// <summary>
    /// Start and finish are rewritten by each Start call and shared by both passes, so ShowAnim or
    /// HideAnim must follow the matching Start call.
    /// </summary>
    [HideInInspector] public Vector3 m_StartPos;
    [HideInInspector] public Vector3 m_FinishPos;
  }

  // Sorted by execution order
  public ScreenAnim[] m_Animations;

  // Only once store initial values
  private bool m_StoreInitial = true;
  /// <summary>
  /// Captures positions on the first Start call only, so later passes measure from those positions
  /// and not from wherever a target currently sits.
  /// </summary>
  private void StoreInitial()
  {
    if(m_StoreInitial)
    {
      for(int i = 0; i < m_Animations.Length; ++i)
      {
        m_Animations[i].m_InitialPos = m_Animations[i].m_Target.transform.localPosition;
      }
      m_StoreInitial = false;
    }
  }

  public void StartShowAnim()
  {
    StoreInitial();

    gameObject.SetActive(true);
    for(int i = 0; i < m_Animations.Length; ++i)
    {
      // With initial (0,0,0) and show delta (0,10,0), the target starts at (0,10,0) and ends at
      // (0,0,0).
      m_Animations[i].m_StartPos = m_Animations[i].m_InitialPos + m_Animations[i].m_ShowDeltaPos;
      m_Animations[i].m_FinishPos = m_Animations[i].m_InitialPos;
      m_Animations[i].m_Target.transform.localPosition = m_Animations[i].m_StartPos;
    }
  }

  public void StartHideAnim()
  {
    StoreInitial();

    for(int i = 0; i < m_Animations.Length; ++i)
    {
      m_Animations[i].m_StartPos = m_Animations[i].m_InitialPos;
      m_Animations[i].m_FinishPos = m_Animations[i].m_InitialPos + m_Animations[i].m_HideDeltaPos;
      m_Animations[i].m_Target.transform.localPosition = m_Animations[i].m_StartPos;
    }
  }

  public void ShowAnim(float t)
  {
    for(int i = 0; i < m_Animations.Length; ++i)
    {
      m_Animations[i].m_Target.transform.localPosition = Ease.EaseByType(m_Animations[i].m_ShowEasing, m_Animations[i].m_StartPos, m_Animations[i].m_FinishPos, t);
    }
  }

  public void HideAnim(float t)
  {
    for(int i = 0; i < m_Animations.Length; ++i)
    {
      m_Animations[i].m_Target.transform.localPosition = Ease.EaseByType(m_Animations[i].m_HideEasing, m_Animations[i].m_StartPos, m_Animations[i].m_FinishPos, t);
    }
  }

  public void FinishShowAnim()
  {
    for(int i = 0; i < m_Animations.Length; ++i)
    {
      m_Animations[i].m_Target.transform.localPosition = m_Animations[i].m_FinishPos;
    }
  }

  public void FinishHideAnim()
  {
    for(int i = 0; i < m_Animations.Length; ++i)
    {
      m_Animations[i].m_Target.transform.localPosition = m_Animations[i].m_FinishPos;
    }
    gameObject.SetActive(false);
  }
}
