/*
 * Holds the rules and board state of a sliding-piece game on an 8x8 grid, and is driven by
 * callbacks from GameView. A new or restored game fills the board, and GameView animates the
 * change. Each animation's finish callback returns here to look for groups of three or more
 * same-type pieces, remove them, add pieces, detect game over or save. Touch handlers turn a drag
 * on a piece into a slide that stops at the first blocked cell. m_Free and m_Occupied mirror
 * m_Pieces and must change together, and m_InputAllowed blocks touches while animations run.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; every static entry point forwards to it, so they work only after this
	/// component has awoken.
	/// </summary>
	private static GameModel s_Instance;

	/// <summary>
	/// Counts consecutive moves that produced a removal; it raises the per-piece score and is reset
	/// when a move removes nothing.
	/// </summary>
	int 						m_Combo = 0;
	int 						m_Score = 0;

	Vector2i 					m_StartPos = Vector2i.zero;

	bool						m_Moving = false;
	/// <summary>
	/// False while an animation is pending; only the finish callbacks set it true, once the board
	/// is settled.
	/// </summary>
	bool 						m_InputAllowed = false;

	public Camera 				m_GUICamera = null;

	public MapInfo[]			m_Maps;

	int							m_InitialPiecesCount = 6;
	int							m_AdditionalPiecesCount = 4;
	int 						m_MinRemoveGroupSize = 3;
	/// <summary>
	/// Values stored in m_Pieces; 0 marks an empty cell, so types must stay non-zero.
	/// </summary>
	int[] 						m_PieceTypes = {1, 2, 3, 4, 5, 6};
	MapInfo						m_MapInfo = null;
	Pieces 						m_Pieces = new Pieces();
	Visited 					m_Visited = new Visited();
	/// <summary>
	/// Free (non-wall, empty) and occupied cells, kept in step with m_Pieces by every add, move and
	/// remove.
	/// </summary>
	List<Vector2i>				m_Free = new List<Vector2i>();
	List<Vector2i>				m_Occupied = new List<Vector2i>();

	public struct ScoreEntry
	{
		public Vector2i				m_Position;
		public int					m_PieceType;
		public int					m_Score;
	}

	/// <summary>
	/// Flood-fill marks for CheckGroupedPieces; reads outside the grid return true, so off-board
	/// neighbours count as already visited and are never expanded.
	/// </summary>
	class Visited
	{
		bool[]						m_Cells = new bool[8 * 8];

		public Visited()
		{
			Clear ();
		}

		public void Clear()
		{
			for(int i=0; i<m_Cells.Length; i++)
				m_Cells[i] = false;
		}

		public bool this[Vector2i pos]
		{
			get
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					return m_Cells[pos.y * 8 + pos.x];
				else
					return true;
			}

			set
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					m_Cells[pos.y * 8 + pos.x] = value;
			}
		}
	}

	/// <summary>
	/// Piece type per cell, row-major with index y*8+x; reads outside the grid return 0 (empty) and
	/// writes there are ignored.
	/// </summary>
	class Pieces
	{
		int[]						m_Cells = new int[8 * 8];

		public Pieces()
		{
			Clear ();
		}

		public void Clear()
		{
			for(int i=0; i<m_Cells.Length; i++)
				m_Cells[i] = 0;
		}

		public int this[Vector2i pos]
		{
			get
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					return m_Cells[pos.y * 8 + pos.x];
				else
					return 0;
			}

			set
			{
				if(GameUtil.CheckRange (pos, 0, 0, 7, 7))
					m_Cells[pos.y * 8 + pos.x] = value;
			}
		}
	}

	public static int score
	{
		get{ return s_Instance.m_Score; }
	}

	#region IAmMonoBehaviour
	private void Awake ()
	{
		s_Instance = this;
	}
	#endregion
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
	public static void EndGame ()
	{
		s_Instance._EndGame ();
	}
	public static void CancelGame ()
	{
		s_Instance._CancelGame ();
	}
	private void _NewGame ()
	{
		m_Score = 0;

		// The map is chosen by difficulty, so m_Maps needs one entry per difficulty level.
		m_MapInfo = m_Maps [GameController.difficulty];

		m_Occupied.Clear ();
		m_Free.Clear ();

		Vector2i pos = Vector2i.zero;

		// Every cell that m_MapInfo does not report as a wall starts free.
		for(pos.y = 0; pos.y < 8; pos.y++)
			for (pos.x = 0; pos.x < 8; pos.x++)
				if (!m_MapInfo [pos])
					m_Free.Add (pos);

		AddRandomPieces (m_InitialPiecesCount);

		// Input stays off until the add animation finishes and _AddAnimationFinished enables it.
		m_InputAllowed = false;
	}
	public void _RestoreGame()
	{
		m_Score = SaveGameController.score;

		m_MapInfo = m_Maps [GameController.difficulty];

		m_Occupied.Clear ();
		m_Free.Clear ();

		Vector2i pos = Vector2i.zero;
		
		for(pos.y = 0; pos.y < 8; pos.y++)
			for (pos.x = 0; pos.x < 8; pos.x++)
				if (!m_MapInfo [pos])
					m_Free.Add (pos);

		// RestorePieces takes the restored cells back out of m_Free; no random pieces are added
		// here.
		RestorePieces ();

		m_InputAllowed = false;
	}
	private void _PauseGame ()
	{

	}
	private void _ResumeGame ()
	{

	}
	private void _EndGame ()
	{
		m_Free.Clear ();
		m_Occupied.Clear ();
		m_Pieces.Clear ();
	}
	private void _CancelGame ()
	{
		m_Free.Clear ();
		m_Occupied.Clear ();
		m_Pieces.Clear ();

		// Erasing the save means a cancelled game cannot be restored.
		EraseSaveGame ();
	}

	/// <summary>
	/// Rebuilds the board from the saved map, where non-zero entries are pieces, and sends them to
	/// GameView as one batch whose appear animation ends in AddAnimationFinished.
	/// </summary>
	void RestorePieces()
	{
		List<Vector2i> positions = new List<Vector2i> ();
		List<int> piecetypes = new List<int> ();
		Vector2i pos;
		for (pos.y = 0; pos.y < 8; pos.y++)
			for (pos.x = 0; pos.x < 8; pos.x++) {
				int piecetype = SaveGameController.map [pos];
				if (piecetype != 0) {
					m_Pieces [pos] = piecetype;
					positions.Add (pos);
					piecetypes.Add (piecetype);
					m_Occupied.Add (pos);
					m_Free.Remove (pos);
				}
			}

		GameView.AddPieces (positions.ToArray (), piecetypes.ToArray ());
	}

	void AddRandomPieces(int count)
	{
		List<Vector2i> positions = new List<Vector2i> ();
		List<int> piecetypes = new List<int> ();
		
		// On a full board count becomes 0 and GameView still gets an empty batch, so the finish
		// callback runs and the game-over check can fire.
		if(m_Free.Count < count)
			count = m_Free.Count;
		
		for (int i = 0; i < count; i++) 
		{
			// A random free cell each time; removing it from m_Free below stops the same cell
			// being picked twice.
			int idx = Random.Range (0, m_Free.Count);
			int piecetype = m_PieceTypes[Random.Range (0, m_PieceTypes.Length)];
			Vector2i pos = m_Free[idx];
			m_Pieces[pos] = piecetype;
			positions.Add (pos);
			piecetypes.Add (piecetype);
			m_Occupied.Add(pos);
			m_Free.Remove(pos);
		}
		
		GameView.AddPieces (positions.ToArray (), piecetypes.ToArray ());
	}

	/// <summary>
	/// Flood-fills from each unvisited occupied cell and keeps groups of at least
	/// m_MinRemoveGroupSize. It adds to m_Score, clears those cells, has GameView animate the
	/// removal and show per-piece scores, and returns whether anything was removed. m_Visited must
	/// be all false on entry, and the Clear below restores that for the next call.
	/// </summary>
	public bool CheckGroupedPieces()
	{
		Stack<Vector2i> temp = new Stack<Vector2i> ();
		List<Vector2i> cur = new List<Vector2i> ();
		List<Vector2i> allremoves = new List<Vector2i> ();
		List<ScoreEntry> scores = new List<ScoreEntry> ();

		for (int i=0; i<m_Occupied.Count; i++) 
		{
			if (!m_Visited[m_Occupied[i]])
			{
				temp.Clear();
				cur.Clear ();

				temp.Push(m_Occupied[i]);

				int piecetype = m_Pieces[m_Occupied[i]];

				while(temp.Count > 0)
				{
					Vector2i pos = temp.Pop ();
					
					// Neighbours are pushed unchecked; a cell joins only if unvisited and of the
					// start type, and empty cells (0) never match because every start cell is
					// occupied.
					if(!m_Visited[pos] && (piecetype == m_Pieces[pos]))
					{
						m_Visited[pos] = true;
						cur.Add (pos);
						
						Vector2i cp;

						cp = pos + Vector2i.left;
						if(GameUtil.CheckRange (cp, 0, 0, 7, 7))
							temp.Push (cp);
						
						cp = pos + Vector2i.right;
						if(GameUtil.CheckRange (cp, 0, 0, 7, 7))
							temp.Push (cp);
						
						cp = pos + Vector2i.up;
						if(GameUtil.CheckRange (cp, 0, 0, 7, 7))
							temp.Push (cp);
						
						cp = pos + Vector2i.down;
						if(GameUtil.CheckRange (cp, 0, 0, 7, 7))
							temp.Push (cp);
					}
				}

				if(cur.Count >= m_MinRemoveGroupSize)
				{
					allremoves.AddRange (cur);

					ScoreEntry score;

					// Points per piece grow with combo and group size: combo 0 and a group of 4
					// give 1*(4-3+1)=2 per piece, so m_Score rises by 8; combo 1 and a group of 3
					// give 2 per piece, 6 in total.
					score.m_Score = (m_Combo + 1) * (cur.Count - m_MinRemoveGroupSize + 1);

					m_Score += score.m_Score * cur.Count;

					for(int i2=0; i2<cur.Count; i2++)
					{
						score.m_Position = cur[i2];
						score.m_PieceType = piecetype;
						scores.Add (score);
					}
				}
			}
		}

		m_Visited.Clear ();

		if (allremoves.Count > 0) 
		{
			for(int i=0; i<allremoves.Count; i++)
			{
				m_Occupied.Remove (allremoves[i]);
				m_Free.Add (allremoves[i]);
				m_Pieces[allremoves[i]] = 0;
			}

			GameView.RemovePieces (allremoves.ToArray ());
			GameView.ShowScore (scores.ToArray ());

			return true;
		} 
		else
			return false;
	}
	private bool CheckGameOver()
	{
		if (m_Free.Count == 0)
			return true;
		else
			return false;
	}
	private bool CheckNoPieces()
	{
		if (m_Occupied.Count == 0)
			return true;
		else
			return false;
	}
	/// <summary>
	/// Slides the piece until the next cell is a wall per m_MapInfo or holds a piece. For example,
	/// moving right from (2,3) with (3,3) and (4,3) empty and (5,3) occupied gives movesteps 2, so
	/// the piece ends at (4,3). Zero steps only plays the failure feedback and leaves input on.
	/// </summary>
	public void MovePiece(Vector2i pos, Direction dir)
	{
		bool stop = false;
		int movesteps = 0;

		Vector2i delta = GameUtil.DirectionToDelta (dir);

		Vector2i cur = pos;

		while(!stop)
		{
			cur += delta;

			if(m_MapInfo[cur] || (m_Pieces[cur] != 0))
				stop = true;
			else
				movesteps++;
		}

		if(movesteps > 0)
		{
			cur = pos + delta * movesteps;

			SwapPieces (pos, cur);

			GameView.MovePiece (pos, cur);

			// Input stays off until MoveAnimationFinished.
			m_InputAllowed = false;
		}
		else
			GameView.MovePieceFail (pos);
	}

	/// <summary>
	/// tpos is empty here, so the swap moves the type and leaves 0 at fpos.
	/// </summary>
	void SwapPieces(Vector2i fpos, Vector2i tpos)
	{
		int temp = m_Pieces[fpos];
		m_Pieces[fpos] = m_Pieces[tpos];
		m_Pieces[tpos] = temp;
		
		m_Occupied.Remove (fpos);
		m_Occupied.Add (tpos);
		
		m_Free.Remove (tpos);
		m_Free.Add (fpos);
	}

	public static void AddAnimationFinished ()
	{
		s_Instance._AddAnimationFinished ();
	}
	
	private void _AddAnimationFinished ()
	{
		// Newly added pieces may complete groups; the removal animation's callback then decides
		// about input.
		if (CheckGroupedPieces ()) 
		{
			m_InputAllowed = false;
			
		} 
		else if (CheckGameOver ()) 
		{
			// With no groups and no free cell the game ends, and the save is erased so it cannot
			// be resumed.
			m_InputAllowed = false;

			EraseSaveGame ();

			GameView.GameOver ();
		}
		else 
		{
			// The board is saved only here, when it is settled and waiting for input.
			StoreSaveGame ();

			m_InputAllowed = true;
		}
	}

	void EraseSaveGame ()
	{
		SaveGameController.EraseData ();
	}

	void StoreSaveGame()
	{
		SaveGameController.score = m_Score;
		SaveGameController.difficulty = GameController.difficulty;

		Vector2i pos;
		for (pos.y = 0; pos.y < 8; pos.y++)
			for (pos.x = 0; pos.x < 8; pos.x++)
				SaveGameController.map[pos] = m_Pieces[pos];

		SaveGameController.StoreData ();
	}

	public static void MoveAnimationFinished ()
	{
		s_Instance._MoveAnimationFinished ();
	}
	
	private void _MoveAnimationFinished ()
	{
		// A slide that forms a group keeps the combo going and adds no new pieces.
		if (CheckGroupedPieces ()) {
			
			m_Combo++;
			
			m_InputAllowed = true;
			
		} else {
			
			// A slide that removes nothing ends the combo and brings in new pieces, whose add
			// animation leads back to _AddAnimationFinished.
			m_Combo = 0;
			
			AddRandomPieces (m_AdditionalPiecesCount);
			
			m_InputAllowed = false;
		}
	}
	public static void RemoveAnimationFinished ()
	{
		s_Instance._RemoveAnimationFinished ();
	}
	
	private void _RemoveAnimationFinished ()
	{
		// Clearing the whole board refills it with the initial count instead of leaving it empty.
		if (CheckNoPieces ()) {
			
			AddRandomPieces (m_InitialPiecesCount);
			
			m_InputAllowed = false;
			
		} else {
			
			m_InputAllowed = true;
		}
	}
	public static void GameOverAnimationFinished ()
	{
		s_Instance._GameOverAnimationFinished ();
	}
	
	private void _GameOverAnimationFinished ()
	{
		GameController.EndGame ();
	}

	public static void OnTouchDown(Vector2 pos)
	{
		s_Instance._OnTouchDown (pos);
	}

	private void _OnTouchDown(Vector2 pos)
	{
		if (m_InputAllowed) 
		{
			Vector2i posi = ConvertCoords (pos);

			// A drag can start only on a cell holding a piece.
			if (m_Pieces [posi] != 0) 
			{
				m_StartPos = posi;

				m_Moving = true;
			}
		} 
	}

	public static void OnTouch(Vector2 pos)
	{
		s_Instance._OnTouch (pos);
	}
	
	private void _OnTouch(Vector2 pos)
	{
		if (m_InputAllowed) 
		{
			Vector2i posi = ConvertCoords (pos);

			if (m_Moving) 
			{
				Vector2i delta = posi - m_StartPos;
				
				Direction dir = GameUtil.DeltaToDirection (delta);

				Vector2i npos = m_StartPos + GameUtil.DirectionToDelta (dir);

				// The arrow shows only if the first cell in the drag direction is open; otherwise
				// Direction.None hides it.
				if(m_MapInfo[npos] || (m_Pieces[npos] != 0))
					dir = Direction.None;

				GameView.SetArrow (m_StartPos, dir);
			}
		}
	}
	
	public static void OnTouchUp(Vector2 pos)
	{
		s_Instance._OnTouchUp (pos);
	}
	
	private void _OnTouchUp(Vector2 pos)
	{
		if (m_InputAllowed) 
		{
			Vector2i posi = ConvertCoords (pos);

			if (m_Moving) 
			{
				m_Moving = false;

				Vector2i delta = posi - m_StartPos;
				
				Direction dir = GameUtil.DeltaToDirection (delta);
			
				// On success MovePiece turns input off, so later touches are ignored until the
				// animation ends.
				MovePiece (m_StartPos, dir);

				GameView.SetArrow (m_StartPos, Direction.None);
			}
		}
	}
	
	public static void OnTouchCancel()
	{
		s_Instance._OnTouchCancel ();
	}
	
	private void _OnTouchCancel()
	{
		if (m_InputAllowed) 
		{
			if (m_Moving) 
			{
				m_Moving = false;

				GameView.SetArrow (m_StartPos, Direction.None);
			}
		}
	}

	/// <summary>
	/// Maps a screen point through the GUI camera to a cell 2.5 world units wide, with the board
	/// centred on the origin and y flipped. World (0,0) gives cell (4,4), and world (-10,10) gives
	/// (0,0). Points off the board give indices outside 0..7, which the grid indexers treat as
	/// empty.
	/// </summary>
	Vector2i ConvertCoords (Vector2 scrpos)
	{
		Vector2i pos;
		Vector3 wpos = m_GUICamera.ScreenToWorldPoint (scrpos);
		
		pos.x = Mathf.FloorToInt (4.0f + wpos.x / 2.5f);
		pos.y = Mathf.FloorToInt (4.0f - wpos.y / 2.5f);

		return pos;
	}
}
