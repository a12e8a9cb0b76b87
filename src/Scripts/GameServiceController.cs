/*
 * Wraps leaderboard access behind static calls for the rest of the game. It tries a silent sign-in
 * at Start, shows leaderboards or asks for sign-in on demand, and submits scores to the Android
 * leaderboard ID picked by difficulty. Sign-in and submission results only reach the logging
 * handlers below.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameServiceController : MonoBehaviour
{
	public string[] m_iOSLeaderboards;

	/// <summary>
	/// Indexed by difficulty in _PostHighScore, so it needs one ID per difficulty level.
	/// </summary>
	public string[] m_AndroidLeaderboards;

	static GameServiceController s_Instance;

	#region IAmMonoBehaviour
	
	private void Awake ()
	{
		s_Instance = this;
	}

	#endregion

	public static void ShowHighscores()
	{
		s_Instance._ShowHighscores ();
	}

	public static void PostHighScore(int difficulty, int score)
	{
		s_Instance._PostHighScore (difficulty, score);
	}

	void Start()
	{
		PlayGameServices.attemptSilentAuthentication ();
	}
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled object gets no callbacks.
	/// </summary>
	void OnEnable()
	{
		GPGManager.authenticationFailedEvent += new Action<string>(AndroidAuthenticationFailedEvent);
		GPGManager.submitScoreFailedEvent += new Action<string, string>(AndroidSubmitScoreFailedEvent);
		GPGManager.submitScoreSucceededEvent += new Action<string,Dictionary<string,object>>(AndroidSubmitScoreSucceededEvent);
	}


	void OnDisable()
	{
		// Remove all event handlers
		GPGManager.authenticationFailedEvent -= AndroidAuthenticationFailedEvent;
		GPGManager.submitScoreFailedEvent -= AndroidSubmitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= AndroidSubmitScoreSucceededEvent;
	}
	
	void AndroidAuthenticationFailedEvent(string error)
	{
		Debug.Log( "AuthenticationFailedEvent " + error );
	}

	void AndroidSubmitScoreFailedEvent(string leaderboardId, string error)
	{
		Debug.Log( "SubmitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}

	void AndroidSubmitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		Debug.Log( "SubmitScoreSucceededEvent" );
	}

	void _ShowHighscores()
	{
		if (PlayGameServices.isSignedIn ()) 
		{
			PlayGameServices.showLeaderboards ();
		} 
		else 
		{
			// When not signed in, sign-in starts instead, so a second request is needed to see the
			// leaderboards.
			PlayGameServices.authenticate ();
		}
	}
	
	void _PostHighScore(int difficulty, int score)
	{
		// Scores are dropped when not signed in, and nothing here retries them.
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.submitScore (m_AndroidLeaderboards [difficulty], score);
		}
	}
}
