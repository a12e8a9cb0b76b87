/*
 * Feeds touch input to GameModel while a game is active. Only one finger is followed: it is taken
 * when it begins as the only touch and not over a GUI collider. Its later phases become OnTouch,
 * OnTouchUp or OnTouchCancel calls. Pausing, cancelling or ending a game deactivates input and
 * cancels any press in progress.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
	private static InputController s_Instance;

	public Camera 				m_GUICamera = null;
	public LayerMask 			m_GUILayerMask;

	bool						m_Active = false;
	bool						m_MouseDown = false;
	bool						m_TouchDown = false;
	/// <summary>
	/// -1 means no finger is tracked.
	/// </summary>
	int							m_FingerId = -1;

	#region IAmMonoBehaviour
	private void Awake ()
	{
		s_Instance = this;
	}
	#endregion

	#region Controls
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
		m_Active = true;
	}
	public void _RestoreGame()
	{
		m_Active = true;
	}
	private void _PauseGame ()
	{
		m_Active = false;

		TouchCancel ();
	}
	private void _ResumeGame ()
	{
		m_Active = true;
	}
	private void _CancelGame ()
	{
		m_Active = false;

		TouchCancel ();
	}
	private void _EndGame ()
	{
		m_Active = false;

		TouchCancel ();
	}

	/// <summary>
	/// GameModel is notified only when a press is in progress, so its drag state is reset and the
	/// arrow hidden.
	/// </summary>
	void TouchCancel()
	{
		if (m_MouseDown || m_TouchDown) 
		{
			m_MouseDown = false;
			m_TouchDown = false;

			m_FingerId = -1;

			GameModel.OnTouchCancel ();
		}
	}
	#endregion

	void Update()
	{
		if (m_Active) 
		{
			for (int i=0; i<Input.touches.Length; i++) 
			{
				switch(Input.touches[i].phase)
				{
				case TouchPhase.Began:
					// A touch that begins while another finger is already down is ignored.
					if(Input.touchCount == 1)
					{
						if(!CheckOverUI(Input.touches[i].position))
						{
							m_FingerId = Input.touches[i].fingerId;
							m_TouchDown = true;

							GameModel.OnTouchDown (Input.touches[i].position);
						}
					}
					break;
				case TouchPhase.Moved:
					if(m_TouchDown)
					{
						// Touches from other fingers are ignored while one is tracked.
						if(m_FingerId == Input.touches[i].fingerId)
							GameModel.OnTouch (Input.touches[i].position);
					}
					break;
				case TouchPhase.Stationary:
					if(m_TouchDown)
					{
						if(m_FingerId == Input.touches[i].fingerId)
							GameModel.OnTouch (Input.touches[i].position);
					}
					break;
				case TouchPhase.Ended:
					if(m_TouchDown)
					{
						if(m_FingerId == Input.touches[i].fingerId)
						{
							m_TouchDown = false;
							m_FingerId = -1;

							GameModel.OnTouchUp (Input.touches[i].position);
						}
					}
					break;
				case TouchPhase.Canceled:
					if(m_TouchDown)
					{
						if(m_FingerId == Input.touches[i].fingerId)
						{
							m_TouchDown = false;
							m_FingerId = -1;

							GameModel.OnTouchCancel ();
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Physics2D.OverlapPoint returns the collider under the world point on the masked layers, or
	/// null; a touch that starts over one is left to the UI.
	/// </summary>
	bool CheckOverUI(Vector2 pos)
	{
		if(Physics2D.OverlapPoint (m_GUICamera.ScreenToWorldPoint (pos), m_GUILayerMask.value))
			return true;
		else
			return false;
	}
}
