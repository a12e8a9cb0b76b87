/*
 * Holds a 9x9 grid of typed cells and slides its own transform in from the left and out to the
 * right. The slide is split into Start, Update(t) and Finish calls, so a caller drives each one.
 * Start sets the endpoints and the first position, Update eases between them, and Finish snaps to
 * the end.
 */
using UnityEngine;

public class FieldMap : MonoBehaviour
{
    /// <summary>
    /// Cell values stored in m_Cells; the indexer also reports Blocking for any position off the
    /// grid.
    /// </summary>
    public enum CellType
    {
        None,
        Blocking,
        Red,
        Yellow,
        Green,
        Cyan,
        Blue,
        Magenta
    };
    
    // Animation parameters
    public Ease.Easing m_AppearEasing = Ease.Easing.OutCirc;
    /// <summary>
    /// Easing curves passed to Ease.EaseByType for the slide in and the slide out.
    /// </summary>
    public Ease.Easing m_DisappearEasing = Ease.Easing.InCirc;

    // Private data
    private Vector3 m_MoveStart;
    /// <summary>
    /// Endpoints shared by Start and Update, so each Start must run before its Update calls.
    /// </summary>
    private Vector3 m_MoveFinish;

    /// <summary>
    /// Row-major storage at index y * 9 + x; for example (x 3, y 2) is 2 * 9 + 3 = 21.
    /// </summary>
    public CellType[] m_Cells = new CellType[81]; // 9x9 tiles

    public bool m_ShowGizmos = true;
    
    /// <summary>
    /// Entry slide runs from x = -24 to the local origin.
    /// </summary>
    public void AppearStart()
    {
        m_MoveStart = new Vector3(-24, 0, 0);
        m_MoveFinish = Vector3.zero;
        transform.localPosition = m_MoveStart;
    }
    
    /// <summary>
    /// t is passed straight to Ease.EaseByType, which picks the point between m_MoveStart and
    /// m_MoveFinish.
    /// </summary>
    public void AppearUpdate(float t)
    {
        transform.localPosition = Ease.EaseByType(m_AppearEasing, m_MoveStart, m_MoveFinish, t);
    }
    
    /// <summary>
    /// Snaps to the exact end point, so where the panel stops does not depend on the last t used.
    /// </summary>
    public void AppearFinish()
    {
        transform.localPosition = m_MoveFinish;
    }

    /// <summary>
    /// Exit slide runs from the origin to x = +24, so it carries on in the same direction as the
    /// entry.
    /// </summary>
    public void DisappearStart()
    {
        m_MoveStart = Vector3.zero;
        m_MoveFinish = new Vector3(24, 0, 0);
        transform.localPosition = m_MoveStart;
    }
    
    public void DisappearUpdate(float t)
    {
        transform.localPosition = Ease.EaseByType(m_DisappearEasing, m_MoveStart, m_MoveFinish, t);
    }
    
    public void DisappearFinish()
    {
        transform.localPosition = m_MoveFinish;
    }

    /// <summary>
    /// Grid access for positions that pass GameUtil.CheckRange against 0..8 on both axes. A read
    /// outside the grid returns Blocking, and a write outside it is ignored.
    /// </summary>
    public CellType this[Vector2i pos]
    {
        get {
            if (GameUtil.CheckRange(pos, 0, 0, 8, 8)) {
                return m_Cells[pos.y * 9 + pos.x];
            } else {
                return CellType.Blocking;
            }
        }
        
        set {
            if (GameUtil.CheckRange(pos, 0, 0, 8, 8)) {
                m_Cells[pos.y * 9 + pos.x] = value;
            }
        }
    }
}
