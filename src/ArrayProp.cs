/*
 * Wraps an array so indexed reads and writes can be intercepted. When a get or set handler is
 * attached, the indexer calls it instead of touching the array, which is then only the fallback
 * storage.
 */
using UnityEngine;

public class ArrayProp<T>
{
    public delegate void OnSetValueDelegate (int idx, T val);
    public delegate T OnGetValueDelegate (int idx);
    public event OnSetValueDelegate onSetValue;
    public event OnGetValueDelegate onGetValue;
    
    private T[] m_Array;

    public ArrayProp(T[] array,
                     OnSetValueDelegate onsetval = null,
                     OnGetValueDelegate ongetval = null)
    {
        m_Array = array;
        onSetValue = onsetval;
        onGetValue = ongetval;
    }

    public T this[int idx]
    {
        get
        {
            if (onGetValue != null) return onGetValue (idx);
            return m_Array[idx];
        }
        set
        {
            // With a set handler attached, nothing is written to the array here; keeping the value
            // is up to the handler.
            if (onSetValue != null) onSetValue (idx, value);
            else m_Array[idx] = value;
        }
    }
}
