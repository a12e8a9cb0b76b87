/*
 * Drives one board piece's sprite: while idle and not paused, Update runs a blink/sleep cycle on
 * random timers, and a set of Start/Update/Finish hooks animate appearing, moving, disappearing
 * and the game-over shake. The ViewAnim subclasses below batch those hooks, calling each one on
 * every piece they hold in the order added, so one animation step updates all of them together.
 * Once GameOverStart sets m_Shake, Update returns early and the idle cycle stops, since nothing in
 * this class clears the flag. DisappearFinish destroys the game object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Piece : MonoBehaviour
{
  public Ease.Easing m_MoveEasing = Ease.Easing.OutQuad;
  public Ease.Easing m_AppearEasing = Ease.Easing.OutCirc;
  public Ease.Easing m_DisappearEasing = Ease.Easing.InCirc;

  // Blink anim
  private float m_BlinkTimer = 0.0f;
  private float m_BlinkTimeSpan = 0.0f;

  // Sleep anim
  private float m_SleepTimer = 0.0f;
  private float m_SleepTimeSpan = 0.0f;

  // Move anim
  private Vector3 m_MoveStart = Vector3.zero;
  private Vector3 m_MoveFinish = Vector3.zero;

  private float m_ShakeFrequencyX = 0.0f;
  private float m_ShakeFrequencyY = 0.0f;

  private bool m_Sleep = false;
  private bool m_Shake = false;

  private int m_BlinkCount = 0;
  private int m_NumBlinksToSleep = 0;

  private Vector3 m_ShakePos = Vector3.zero;

  private tk2dSpriteAnimator m_AnimSprite;

  // Use this for initialization
  private void Start ()
  {
    m_AnimSprite = GetComponent<tk2dSpriteAnimator>();
    m_BlinkTimeSpan = GenerateBlinkTimeSpan();
    m_NumBlinksToSleep = GenerateNumBlinksToSleep();
  }

  // Update is called once per frame
  private void Update ()
  {
    // Not update if shakes
    if(m_Shake)
    {
      return;
    }

    // Pausing freezes both timers, since Time.deltaTime is only added here.
    if(!GameController.paused)
    {
      // if falls sleep
      if(m_Sleep)
      {
        m_SleepTimer += Time.deltaTime;
        // Waking restarts the whole cycle with a fresh blink interval and a fresh blink target.
        if(m_SleepTimer >= m_SleepTimeSpan)
        {
          m_AnimSprite.Play("WakeUp");

          m_Sleep = false;

          // need new blink
          m_BlinkTimer = 0.0f;
          m_BlinkTimeSpan = GenerateBlinkTimeSpan();
          m_BlinkCount = 0;
          m_NumBlinksToSleep = GenerateNumBlinksToSleep();
        }
      }
      else
      {
        m_BlinkTimer += Time.deltaTime;
        if(m_BlinkTimer >= m_BlinkTimeSpan)
        {
          m_BlinkCount++;
          // The count starts at 0 and the target is at least 5, so equality is reached after that
          // many blinks; the blink timer is not reset here but on waking.
          if(m_BlinkCount == m_NumBlinksToSleep)
          {
            m_AnimSprite.Play("Sleep");

            // Play snoring sound
            SoundController.Snoring();

            m_Sleep = true;
            // need long sleep
            m_SleepTimeSpan = GenerateSleepTimeSpan();
          }
          else
          {
            m_AnimSprite.Play("Blink");

            // need new blink
            m_BlinkTimeSpan = GenerateBlinkTimeSpan();
            m_BlinkTimer = 0.0f;
          }
        }
      }
    }
  }

  private int GenerateNumBlinksToSleep()
  {
    // Random.Range with ints excludes the maximum: 5 to 14 blinks before sleeping.
    return Random.Range(5, 15);
  }

  private float GenerateBlinkTimeSpan()
  {
    // Whole seconds 3 to 7, as the int result is converted to float.
    return Random.Range(3, 8);
  }

  private float GenerateSleepTimeSpan()
  {
    // Whole seconds 15 to 29.
    return Random.Range(15, 30);
  }

  /*******************************************************************
   *
   * Anim methods
   *
   * *****************************************************************/

  public void AppearStart()
  {
    transform.localScale = Vector3.one * 0.01f;
  }

  public void AppearUpdate(float t)
  {
    // Scales from 0.01 toward full size by the easing of t.
    transform.localScale = Ease.EaseByType(m_AppearEasing, Vector3.one * 0.01f, Vector3.one, t);
  }

  public void AppearFinish()
  {
    transform.localScale = Vector3.one;
  }

  public void MoveStart(Vector3 pos)
  {
    // The start point is taken when the move begins, not when the anim object was set up.
    m_MoveStart = transform.localPosition;
    m_MoveFinish = pos;
  }

  public void MoveUpdate(float t)
  {
    transform.localPosition = Ease.EaseByType(m_MoveEasing, m_MoveStart, m_MoveFinish, t);
  }

  public void MoveFinish()
  {
    transform.localPosition = m_MoveFinish;
  }

  public void DisappearStart()
  {
    m_AnimSprite.Play("Smile");
    transform.localScale = Vector3.one;
  }

  public void DisappearUpdate(float t)
  {
    transform.localScale = Ease.EaseByType(m_DisappearEasing, Vector3.one, Vector3.one * 0.01f, t);
  }

  public void DisappearFinish()
  {
    transform.localScale = Vector3.one * 0.01f;
    // remove self
    Object.Destroy(gameObject);
  }

  public void GameOverStart()
  {
    m_ShakePos = transform.localPosition;
    // Random.Range(-10, 10) yields -10 to 9, so the X frequency falls in 60..79 and the Y
    // frequency in 20..39.
    m_ShakeFrequencyX = 70 + Random.Range(-10, 10);
    m_ShakeFrequencyY = 30 + Random.Range(-10, 10);
    m_Shake = true;

    m_AnimSprite.Play("Shake");
  }

  public void GameOverUpdate(float t)
  {
    // Offsets the saved position by up to 0.2 on each axis; t feeds the sine directly, so it sets
    // the phase.
    transform.localPosition = m_ShakePos + 0.2f * new Vector3(Mathf.Sin(m_ShakeFrequencyX * t), Mathf.Sin(m_ShakeFrequencyY * t), 0.0f);
  }

  public void GameOverFinish()
  {
    // Restores the exact position saved before shaking.
    transform.localPosition = m_ShakePos;
  }
}

/// <summary>
/// Appear hooks for a group of pieces; add pieces before Start so every hook sees the same set.
/// </summary>
public class PieceAppearAnim : GameView.ViewAnim
{
  private List<Piece> m_Pieces = new List<Piece>();

  // base methods

  override public void Start()
  {
    foreach(Piece p in m_Pieces)
    {
      p.AppearStart();
    }
  }

  override public void Update(float t)
  {
    foreach(Piece p in m_Pieces)
    {
      p.AppearUpdate(t);
    }
  }

  override public void Finish()
  {
    foreach(Piece p in m_Pieces)
    {
      p.AppearFinish();
    }
  }

  public void Add(Piece p)
  {
    this.m_Pieces.Add(p);
  }
}

public class PieceGameOverAnim : GameView.ViewAnim
{
  private List<Piece> m_Pieces = new List<Piece>();

  // base methods

  override public void Start()
  {
    foreach(Piece p in m_Pieces)
    {
      p.GameOverStart();
    }
  }

  override public void Update(float t)
  {
    foreach(Piece p in m_Pieces)
    {
      p.GameOverUpdate(t);
    }
  }

  override public void Finish()
  {
    foreach(Piece p in m_Pieces)
    {
      p.GameOverFinish();
    }
  }

  public void Add(Piece p)
  {
    this.m_Pieces.Add(p);
  }
}

public class PieceDisappearAnim : GameView.ViewAnim
{
  private List<Piece> m_Pieces = new List<Piece>();

  // base methods

  override public void Start()
  {
    foreach(Piece p in m_Pieces)
    {
      p.DisappearStart();
    }
  }

  override public void Update(float t)
  {
    foreach(Piece p in m_Pieces)
    {
      p.DisappearUpdate(t);
    }
  }

  override public void Finish()
  {
    foreach(Piece p in m_Pieces)
    {
      p.DisappearFinish();
    }
  }

  public void Add(Piece p)
  {
    this.m_Pieces.Add(p);
  }
}

/// <summary>
/// Moves one piece; piece and targetPosition must be set before Start, which hands the target to
/// MoveStart.
/// </summary>
public class PieceMoveAnim : GameView.ViewAnim
{
  private Piece m_Piece;
  private Vector3 m_TargetPosition = Vector3.zero;

  // base methods

  override public void Start()
  {
    m_Piece.MoveStart(m_TargetPosition);
  }

  override public void Update(float t)
  {
    m_Piece.MoveUpdate(t);
  }

  override public void Finish()
  {
    m_Piece.MoveFinish();
  }

  public Piece piece
  {
    get { return m_Piece; }
    set { m_Piece = value; }
  }

  public Vector3 targetPosition
  {
    get { return m_TargetPosition; }
    set { m_TargetPosition = value; }
  }
}
