// Stand-in for the 2D Toolkit (tk2d), which cannot be had here: nothing is drawn, so a text mesh keeps its
// text and colour, a sprite animator the clip it plays, and a UI item raises OnClick when the example clicks it.
using System;
using UnityEngine;

public static class tk2dSystem
{
    public static string CurrentPlatform;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    // Every clip plays for this long here.
    const float ClipTime = 0.5f;
    float m_Left;

    // The clip playing, or the last one played.
    public string clip = "Idle";

    public bool Playing { get { return m_Left > 0; } }

    public void Play() { Play(clip); }

    public void Play(string name)
    {
        clip = name;
        m_Left = ClipTime;
    }

    public void Stop() { m_Left = 0; }

    void Update() { m_Left -= Time.deltaTime; }
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    // A press and release on the item.
    public void Click()
    {
        if (OnClick != null) OnClick();
    }
}
