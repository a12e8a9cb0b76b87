/*
 * Points a marker in one of four directions by activating the matching child arrow object, or
 * hides all four. The direction setter does all the work, and position moves the marker relative
 * to its parent transform.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    /// <summary>
    /// Starts at the enum's default value, so assigning that same value before any other change is
    /// skipped and the arrows keep the active state they had in the scene.
    /// </summary>
    private Direction m_Dir;
    
    public GameObject m_ArrowLeft;
    public GameObject m_ArrowRight;
    public GameObject m_ArrowUp;
    public GameObject m_ArrowDown;

    public Vector3 position
    {
        get {return transform.localPosition;}
        set {transform.localPosition = value;}
    }

    public Direction direction
    {
        get
        {
            return m_Dir;
        }
        set
        {
            // Repeated assignment of the current direction costs no SetActive calls.
            if (m_Dir != value)
            {
                m_Dir = value;

                // Each case sets all four arrows explicitly, so no arrow left over from the
                // previous direction stays visible.
                switch (m_Dir)
                {
                    case Direction.None:
                    {
                        m_ArrowLeft.SetActive (false);
                        m_ArrowRight.SetActive (false);
                        m_ArrowUp.SetActive (false);
                        m_ArrowDown.SetActive (false);
                        break;
                    }

                    case Direction.Left:
                    {
                        m_ArrowLeft.SetActive (true);
                        m_ArrowRight.SetActive (false);
                        m_ArrowUp.SetActive (false);
                        m_ArrowDown.SetActive (false);
                        break;
                    }

                    case Direction.Right:
                    {
                        m_ArrowLeft.SetActive (false);
                        m_ArrowRight.SetActive (true);
                        m_ArrowUp.SetActive (false);
                        m_ArrowDown.SetActive (false);
                        break;
                    }

                    case Direction.Up:
                    {
                        m_ArrowLeft.SetActive (false);
                        m_ArrowRight.SetActive (false);
                        m_ArrowUp.SetActive (true);
                        m_ArrowDown.SetActive (false);
                        break;
                    }

                    case Direction.Down:
                    {
                        m_ArrowLeft.SetActive (false);
                        m_ArrowRight.SetActive (false);
                        m_ArrowUp.SetActive (false);
                        m_ArrowDown.SetActive (true);
                        break;
                    }
                }
            }
        }
    }
}
