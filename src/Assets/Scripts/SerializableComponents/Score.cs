/*
 * Floating score label: Setup tints and fills the tk2dTextMesh, then ScoreStart, ScoreUpdate and
 * ScoreFinish raise it 2.5 units with easing, fade it during the second half and destroy it at the
 * end. ScoreAnim runs those three steps for every label it holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour
{
  public tk2dTextMesh m_Text;
  private Vector3 m_MoveStart = Vector3.zero;
  private Vector3 m_MoveFinish = Vector3.zero;
  public Ease.Easing m_Easing = Ease.Easing.OutBack;

  public void Setup(int score, int piecetype)
  {
    Color col = Color.white;
    // Piece types 1 to 6 each get their own color; any other value stays white.
    switch(piecetype)
    {
      case 1:
        col = new Color(0.8901961f, 0.0f, 0.12156863f);
      break;

      case 2:
        col = new Color(0.99607843f, 0.91764706f, 0.003921569f);
      break;

      case 3:
        col = new Color(0.5294118f, 0.8980392f, 0.03529412f);
      break;

      case 4:
        col = new Color(0.19607843f, 0.7294118f, 0.91764706f);
      break;

      case 5:
        col = new Color(0.023529412f, 0.2627451f, 0.8745098f);
      break;

      case 6:
        col = new Color(0.8980392f, 0.21960784f, 0.83137256f);
      break;
    }
    m_Text.color = col;
    m_Text.text = score.ToString();
    // Commit applies the new color and text to the tk2d mesh.
    m_Text.Commit();
  }

  public void ScoreStart()
  {
    m_MoveStart = transform.localPosition;
    m_MoveFinish = transform.localPosition + Vector3.up * 2.5f;
  }

  public void ScoreUpdate(float t)
  {
    transform.localPosition = Ease.EaseByType(m_Easing, m_MoveStart, m_MoveFinish, t);
    if(t > 0.5f)
    {
      Color col = m_Text.color;
      // Alpha falls linearly after t = 0.5: at t = 0.75 it is 0.75, and at t = 1 it is 0.5.
      col.a = 1.0f - (t - 0.5f);
      m_Text.color = col;
      m_Text.Commit();
    }
  }

  public void ScoreFinish ()
  {
    transform.localPosition = m_MoveFinish;
    Destroy(gameObject);
  }
}

public class ScoreAnim : GameView.ViewAnim
{
  private List<Score> m_Scores = new List<Score>();

  // base methods

  override public void Start()
  {
    foreach(Score s in m_Scores)
    {
      s.ScoreStart();
    }
  }

  override public void Update(float t)
  {
    foreach(Score s in m_Scores)
    {
      s.ScoreUpdate(t);
    }
  }

  override public void Finish()
  {
    foreach(Score s in m_Scores)
    {
      s.ScoreFinish();
    }
  }

  public void Add(Score s)
  {
    this.m_Scores.Add(s);
  }
}
