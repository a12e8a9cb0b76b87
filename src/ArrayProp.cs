using UnityEngine;

public class ArrayProp<type>
{
    public delegate void OnSetValueDelegate (int idx, type val);
    public delegate type OnGetValueDelegate (int idx);
    public event OnSetValueDelegate onSetValue;
    public event OnGetValueDelegate onGetValue;
    
    private type[] m_Array;

    public ArrayProp(type[] array,
                     OnSetValueDelegate onsetval = null,
                     OnGetValueDelegate ongetval = null)
    {
        m_Array = array;
        onSetValue = onsetval;
        onGetValue = ongetval;
    }

    public type this[int idx]
    {
        get
        {
            if (onGetValue != null) return onGetValue (idx);
            return m_Array[idx];
        }
        set
        {
            if (onSetValue != null) onSetValue (idx, value);
            else m_Array[idx] = value;
        }
    }
}
