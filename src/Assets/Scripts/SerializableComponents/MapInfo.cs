/*
 * Serialized 8x8 grid of flags, row-major; positions failing GameUtil.CheckRange read as true.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour
{
  [SerializeField] private bool[] m_Map = new bool[8 * 8];

  public bool this[Vector2i pos] {
    get {
      return GameUtil.CheckRange(pos, 0, 0, 7, 7) ? m_Map[pos.y * 8 + pos.x] : true;
    }
  }
}
