/*
 * Shows one of four directional smoke animations: Play activates and starts the animator for the
 * current direction, Stop deactivates and stops it, and Update hides any animator that has stopped
 * playing while still active. Play and Stop act only on the animator chosen by direction, so
 * direction should stay the same between them.
 */
using UnityEngine;

public class SlideSmoke : MonoBehaviour {
  public tk2dSpriteAnimator m_SmokeLeft;
  public tk2dSpriteAnimator m_SmokeRight;
  public tk2dSpriteAnimator m_SmokeUp;
  public tk2dSpriteAnimator m_SmokeDown;

  private Direction m_Dir;

  /// <summary>
  /// Moves the whole smoke group within its parent's space.
  /// </summary>
  public Vector3 position {
    get { return transform.localPosition; }
    set {
      transform.localPosition = value;
    }
  }

  public Direction direction {
    get { return m_Dir; }
    set { m_Dir = value; }
  }

  public void Play()
  {
    // A direction with no case here does nothing.
    switch(m_Dir)
    {
      case Direction.Left:
        m_SmokeLeft.gameObject.SetActive(true);
        m_SmokeLeft.Play();
        break;

      case Direction.Right:
        m_SmokeRight.gameObject.SetActive(true);
        m_SmokeRight.Play();
        break;

      case Direction.Up:
        m_SmokeUp.gameObject.SetActive(true);
        m_SmokeUp.Play();
        break;

      case Direction.Down:
        m_SmokeDown.gameObject.SetActive(true);
        m_SmokeDown.Play();
        break;
    }
  }

  public void Stop()
  {
    switch(m_Dir)
    {
      case Direction.Left:
        m_SmokeLeft.gameObject.SetActive(false);
        m_SmokeLeft.Stop();
        break;

      case Direction.Right:
        m_SmokeRight.gameObject.SetActive(false);
        m_SmokeRight.Stop();
        break;

      case Direction.Up:
        m_SmokeUp.gameObject.SetActive(false);
        m_SmokeUp.Stop();
        break;

      case Direction.Down:
        m_SmokeDown.gameObject.SetActive(false);
        m_SmokeDown.Stop();
        break;
    }
  }

  // Update is called once per frame
  void Update () {
    // Once a clip ends on its own, its object is deactivated without a Stop call.
    if(!m_SmokeLeft.Playing && m_SmokeLeft.gameObject.activeSelf)
    {
      m_SmokeLeft.gameObject.SetActive(false);
    }
    if(!m_SmokeRight.Playing && m_SmokeRight.gameObject.activeSelf)
    {
      m_SmokeRight.gameObject.SetActive(false);
    }
    if(!m_SmokeUp.Playing && m_SmokeUp.gameObject.activeSelf)
    {
      m_SmokeUp.gameObject.SetActive(false);
    }
    if(!m_SmokeDown.Playing && m_SmokeDown.gameObject.activeSelf)
    {
      m_SmokeDown.gameObject.SetActive(false);
    }
	}
}
