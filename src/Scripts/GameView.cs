/*
 * Presents the board for GameModel: it keeps one Piece object per cell and creates, slides and
 * removes them with timed ViewAnim objects, playing sounds as it goes. Each animation with a
 * finish event calls the matching GameModel method when done, which is how the model advances its
 * turn. Update advances all running animations, then fires the finish events of those that are
 * done. Cell (x,y) sits at local (-8.09375 + 2.3125x, 8.09375 - 2.3125y), so columns 0 and 7 land
 * at -8.09375 and 8.09375.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameView : MonoBehaviour 
{
	private static GameView s_Instance;

	public GameObject			m_GameParent = null;

	public Arrow				m_Arrow = null;

	public SlideSmoke			m_SlideSmoke = null;

	public GameObject[]			m_PiecePrefabs;

	public GameObject			m_ScorePrefab;

	public GameObject[] 		m_Maps;

	Pieces 						m_Pieces = new Pieces();

	/// <summary>
	/// Running animations; several can run at once, such as a removal and its score popups.
	/// </summary>
	List<ViewAnim>				m_ViewAnims = new List<ViewAnim>();

	/// <summary>
	/// Same 8x8 row-major layout as GameModel's grid but holding scene objects; reads outside the
	/// grid return null.
	/// </summary>
	class Pieces
	{
		Piece[]						m_Cells = new Piece[8 * 8];
		
		public Piece this[Vector2i pos]
		{
			get
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					return m_Cells[pos.y * 8 + pos.x];
				else
					return null;
			}
			
			set
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					m_Cells[pos.y * 8 + pos.x] = value;
			}
		}

		public void Swap(Vector2i fpos, Vector2i tpos)
		{
			Piece temp = this[fpos];
			this[fpos] = this[tpos];
			this[tpos] = temp;
		}

		/// <summary>
		/// Destroys the game object in each non-null cell.
		/// </summary>
		public void Clear()
		{
			for(int i=0; i<m_Cells.Length; i++)
				if(m_Cells[i] != null)
					Destroy (m_Cells[i].gameObject);
		}
	}

	#region IAmMonoBehaviour
	private void Awake ()
	{
		s_Instance = this;
	}

	private void Update ()
	{
		// All animations advance before any finish event runs, so a callback that starts new
		// animations does not disturb this frame's updates.
		for (int i=0; i<m_ViewAnims.Count; i++)
			m_ViewAnims[i].Update ();

		// The index advances only when nothing was removed. Animations added by a finish event are
		// checked in the same pass but are not finished yet, so they stay.
		for (int i=0; i<m_ViewAnims.Count;) 
		{
			ViewAnim anim = m_ViewAnims[i];
			if(anim.finished)
			{
				anim.ExecuteFinishEvent ();
				m_ViewAnims.Remove (anim);
			}
			else
				i++;
		}
	}
	#endregion
	public static void HideLevel()
	{
		s_Instance._HideLevel ();
	}
	public static void NewGame ()
	{
		s_Instance._NewGame ();
	}
	public static void RestoreGame ()
	{
		s_Instance._RestoreGame ();
	}
	public static void PauseGame ()
	{
		s_Instance._PauseGame ();
	}
	public static void ResumeGame ()
	{
		s_Instance._ResumeGame ();
	}
	public static void CancelGame ()
	{
		s_Instance._CancelGame ();
	}
	public static void EndGame ()
	{
		s_Instance._EndGame ();
	}
	private void _NewGame ()
	{
		// The map object shown is picked by difficulty, matching GameModel's map choice.
		m_Maps[GameController.difficulty].SetActive (true);
		m_GameParent.SetActive (true);
	}
	private void _HideLevel()
	{
		m_Maps [GameController.difficulty].SetActive (false);
		m_GameParent.SetActive (false);
	}
	public void _RestoreGame()
	{
		m_Maps [GameController.difficulty].SetActive (true);
		m_GameParent.SetActive (true);
	}
	private void _PauseGame ()
	{
	}
	private void _ResumeGame ()
	{
		m_Maps [GameController.difficulty].SetActive (true);
		m_GameParent.SetActive (true);
	}
	private void _CancelGame ()
	{
		_EndGame ();
	}
	private void _EndGame ()
	{
		// Dropping the animations also drops their pending finish events, so no GameModel callback
		// follows.
		m_ViewAnims.Clear ();
		
		m_Arrow.direction = Direction.None;
		
		m_SlideSmoke.Stop ();
		
		m_Pieces.Clear ();
	}

	public static void AddPieces(Vector2i[] positions, int[] piecetypes)
	{
		s_Instance._AddPieces (positions, piecetypes);
	}

	public void _AddPieces(Vector2i[] positions, int[] piecetypes)
	{
		PieceAppearAnim anim = new PieceAppearAnim();

		GameObject go = null;
		Piece piece = null;

		for (int i=0; i<positions.Length; i++) 
		{
			// Types 1 to 6 select prefabs 0 to 5.
			switch(piecetypes[i])
			{
			case 1:
				go = Instantiate(m_PiecePrefabs[0]);
				break;
			case 2:
				go = Instantiate(m_PiecePrefabs[1]);
				break;
			case 3:
				go = Instantiate(m_PiecePrefabs[2]);
				break;
			case 4:
				go = Instantiate(m_PiecePrefabs[3]);
				break;
			case 5:
				go = Instantiate(m_PiecePrefabs[4]);
				break;
			case 6:
				go = Instantiate(m_PiecePrefabs[5]);
				break;
			}

			go.transform.parent = m_GameParent.transform;
			go.transform.localPosition = new Vector3(-8.09375f + positions[i].x * 2.3125f, 8.09375f - positions[i].y * 2.3125f, 0.0f);

			piece = go.GetComponent<Piece>();
			m_Pieces[positions[i]] = piece;
			anim.Add (piece);
		}

		// One animation covers the whole batch, so GameModel gets a single callback however many
		// pieces were added, even none.
		anim.finishEvent = new ViewAnim.FinishDelegate (AddPiecesFinished);
		anim.timeSpan = 0.5f;
		anim.Start ();

		m_ViewAnims.Add (anim);

		SoundController.PieceAppear ();
	}
	
	private void AddPiecesFinished()
	{
		GameModel.AddAnimationFinished ();
	}

	public static void SetArrow(Vector2i pos, Direction dir)
	{
		s_Instance._SetArrow (pos, dir);
	}

	private void _SetArrow(Vector2i pos, Direction dir)
	{
		m_Arrow.position = new Vector3(-8.09375f + pos.x * 2.3125f, 8.09375f - pos.y * 2.3125f, -1.0f);
		m_Arrow.direction = dir;
	}

	public static void MovePiece(Vector2i fpos, Vector2i tpos)
	{
		s_Instance._MovePiece (fpos, tpos);
	}

	private void _MovePiece(Vector2i fpos, Vector2i tpos)
	{
		PieceMoveAnim anim = new PieceMoveAnim ();

		// Swapping first keeps this grid in step with the model, and tpos now holds the moving
		// piece.
		m_Pieces.Swap (fpos, tpos);
		
		m_SlideSmoke.position = new Vector3(-8.09375f + fpos.x * 2.3125f, 8.09375f - fpos.y * 2.3125f, 1.0f);
		m_SlideSmoke.direction = GameUtil.DeltaToDirection (tpos - fpos);
		m_SlideSmoke.Play ();

		anim.piece = m_Pieces [tpos];

		anim.targetPosition = new Vector3(-8.09375f + tpos.x * 2.3125f, 8.09375f - tpos.y * 2.3125f, 0.0f);
		// The duration scales with the move length; a magnitude of 3 gives 0.333 s.
		anim.timeSpan = (tpos - fpos).magnitude * 0.111f;
		anim.finishEvent = new ViewAnim.FinishDelegate (MovePieceFinished);
		anim.Start ();

		m_ViewAnims.Add (anim);

		SoundController.Move ();
	}

	private void MovePieceFinished()
	{
		GameModel.MoveAnimationFinished ();
	}

	public static void MovePieceFail(Vector2i pos)
	{
		s_Instance._MovePieceFail (pos);
	}

	private void _MovePieceFail(Vector2i pos)
	{
		SoundController.MoveFail ();
	}

	public static void RemovePieces(Vector2i[] positions)
	{
		s_Instance._RemovePieces (positions);
	}
	
	private void _RemovePieces(Vector2i[] positions)
	{
		PieceDisappearAnim anim = new PieceDisappearAnim ();

		for (int i=0; i<positions.Length; i++) {
			anim.Add (m_Pieces[positions[i]]);
			// The cell is cleared at once, and the disappearing piece stays only in the animation.
			m_Pieces[positions[i]] = null;
		}

		anim.timeSpan = 0.5f;
		anim.finishEvent = new ViewAnim.FinishDelegate (RemovePiecesFinished);
		anim.Start ();

		m_ViewAnims.Add (anim);

		SoundController.PieceDisappear ();
	}
	
	private void RemovePiecesFinished()
	{
		GameModel.RemoveAnimationFinished ();
	}

	public static void GameOver()
	{
		s_Instance._GameOver ();
	}
	
	public void _GameOver()
	{
		PieceGameOverAnim anim = new PieceGameOverAnim ();
		
		Vector2i pos;

		for (pos.y = 0; pos.y < 8; pos.y++)
			for (pos.x = 0; pos.x < 8; pos.x++) {
				if(m_Pieces[pos] != null)
					anim.Add (m_Pieces[pos]);
			}
		
		anim.timeSpan = 1.5f;
		anim.finishEvent = new ViewAnim.FinishDelegate (GameOverFinished);
		anim.Start ();

		m_ViewAnims.Add (anim);

		SoundController.GameOver ();
	}
	
	private void GameOverFinished()
	{
		GameModel.GameOverAnimationFinished ();
	}

	public static void ShowScore(GameModel.ScoreEntry[] scores)
	{
		s_Instance._ShowScore (scores);
	}
	
	private void _ShowScore(GameModel.ScoreEntry[] scores)
	{
		ScoreAnim anim = new ScoreAnim();

		for (int i=0; i<scores.Length; i++) 
		{
			GameObject go = Instantiate(m_ScorePrefab);
			
			go.transform.parent = m_GameParent.transform;
			go.transform.localPosition = new Vector3 (-8.09375f + scores[i].m_Position.x * 2.3125f, 8.09375f - scores[i].m_Position.y * 2.3125f, -10.0f);
			
			Score score = go.GetComponent<Score>();
			score.Setup (scores[i].m_Score, scores[i].m_PieceType);
			anim.Add (score);
		}

		// With no finish event the score popups never call GameModel, and they run alongside the
		// removal animation.
		anim.timeSpan = 0.5f;
		anim.Start ();

		m_ViewAnims.Add (anim);
	}

	/// <summary>
	/// Base for timed animations: subclasses override Start, Update(t) and Finish, while GameView
	/// calls the parameterless Update each frame and ExecuteFinishEvent once it is finished.
	/// </summary>
	public class ViewAnim
	{
		private float 				m_Timer = 0;
		private float 				m_TimeSpan = 0;
		private bool 				m_Finished = false;

		public delegate void FinishDelegate();
		private event FinishDelegate	m_FinishEvent;

		public ViewAnim()
		{

		}

		public void Update()
		{
			if (!m_Finished)
			{
				m_Timer += Time.deltaTime;

				// The t passed to Update(t) is elapsed time over span, in [0,1), and Finish runs
				// once when the timer reaches the span. With span 0.5 and 0.2 s frames, t is 0.4,
				// then 0.8, then Finish runs at 0.6 s. A span of 0 finishes on the first update.
				if (m_Timer < m_TimeSpan)
					Update (m_Timer / m_TimeSpan);
				else
				{
					Finish ();

					m_Finished = true;
				}
			}
		}

		public void ExecuteFinishEvent()
		{
			if (m_FinishEvent != null)
				m_FinishEvent ();
		}

		public virtual void Start()
		{

		}
		
		public virtual void Update(float t)
		{

		}
		
		public virtual void Finish()
		{
			
		}

		public bool finished
		{
			get{ return m_Finished; }
		}

		public float timeSpan
		{
			get{ return m_TimeSpan; }
			set{ m_TimeSpan = value; }
		}

		public FinishDelegate finishEvent
		{
			get{ return m_FinishEvent; }
			set{ m_FinishEvent = value; }
		}
	}
}
