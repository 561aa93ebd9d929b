/*
 * Keeps one persistent Play Games leaderboard model. The first instance hooks the GPGManager
 * events, and a successful sign-in triggers score loads. Each loaded score list rebuilds
 * Leaderboard and SelfLeaderboardItem with a placeholder texture. A coroutine then downloads
 * avatar images one at a time and swaps them in as they arrive. ReportScore submits a score only
 * when the player is signed in.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EndlessRace;

public class PlayerLeaderboardModel : MonoBehaviour
{
	#region INVECTOR

	/// <summary>
	/// Set by the first Awake only; later instances leave it unchanged.
	/// </summary>
	public static PlayerLeaderboardModel Instance;

	#endregion

	#region PUBLIC

	public PlayerLeaderboardItem SelfLeaderboardItem;
	public List<PlayerLeaderboardItem> Leaderboard = new List<PlayerLeaderboardItem> ();
	/// <summary>
	/// Placeholder avatar given to every new entry until its own download succeeds.
	/// </summary>
	public Texture2D DummyTexture;

	public static Action OnUpdateCompleteAction;

	private string leaderboardsGameCenterId = "YOUR_GAMECENTER_BEST_SCORE_LEADERBOARD_ID";
	private string leaderboardsPlayGameId = "YOUR_PLAY_GAMES_BEST_SCORE_LEADERBOARD_ID";

	#endregion

	#region PRIVATE

	void Awake ()
	{
		// Runs for every instance, including ones that do not become Instance. Those skip handler
		// registration but still request scores below.
		DontDestroyOnLoad (gameObject);

		if (Instance == null) {
			Instance = this;
			GPGManager.authenticationSucceededEvent += authenticationSucceededEventHandler;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEventHandler;
			GPGManager.loadPlayerCompletedEvent += loadPlayerCompletedEventHandler;
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEventHandler;
		}

		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.loadScoresForLeaderboard (leaderboardsPlayGameId, GPGLeaderboardTimeScope.GPGLeaderboardTimeScopeAllTime, false, false);
		}

		PlayGameServices.enableDebugLog (true);
	}

	private void authenticationSucceededEventHandler (string result)
	{
		// Requests the local player's profile, then loads all-time scores twice; the two calls
		// differ only in their last argument.
		PlayGameServices.loadPlayer (PlayGameServices.getLocalPlayerInfo ().playerId);

		PlayGameServices.loadScoresForLeaderboard (leaderboardsPlayGameId, GPGLeaderboardTimeScope.GPGLeaderboardTimeScopeAllTime, false, true);
		PlayGameServices.loadScoresForLeaderboard (leaderboardsPlayGameId, GPGLeaderboardTimeScope.GPGLeaderboardTimeScopeAllTime, false, false);
	}

	private void loadPlayerCompletedEventHandler (GPGPlayerInfo result, string error)
	{
		
	}

	private void profileImageLoadedAtPathEventHandler (string result)
	{
		Debug.Log ("profileImageLoadedAtPathEventHandler:" + result);
	}

	void loadScoresSucceededEventHandler (List<GPGScore> result)
	{
		Debug.Log (result);

		if (result != null) {
			Leaderboard.Clear ();

			// Stopped by name so an avatar download still running for the previous list cannot
			// write into items that were just cleared. A stop by string only matches a coroutine
			// started by string, as at the end of this method.
			StopCoroutine ("DownloadAvatars");

			for (int i = 0; i < result.Count; i++) {

				// Rank becomes text by concatenation, so rank 3 gives Place "3".
				PlayerLeaderboardItem item = new PlayerLeaderboardItem {
					Id = result [i].playerId,
					Name = result [i].displayName,
					Score = result [i].formattedScore,
					Place = result [i].rank + string.Empty,
					AvatarUrl = result [i].avatarUrl,
					AvatarTexture = DummyTexture,
				};

				// SelfLeaderboardItem is only replaced on a match, so a list without the local
				// player keeps the previous entry.
				if (item.Id == PlayGameServices.getLocalPlayerInfo ().playerId) {
					SelfLeaderboardItem = item;
				}


				Leaderboard.Add (item);

				PlayGameServices.loadProfileImageForUri (result [i].avatarUrl);

				Debug.Log ("Leaderboard received: ID = " + result [i].playerId +
				                       " NAME = " + result [i].displayName + 
				                       " SCORE = " + result [i].formattedScore
				                       );
			}

			StartCoroutine ("DownloadAvatars");


		}
	}

	/// <summary>
	/// Downloads avatars in sequence, waiting for each request before starting the next. An empty
	/// URL or a failed request leaves DummyTexture in place.
	/// </summary>
	IEnumerator DownloadAvatars ()
	{
		foreach (PlayerLeaderboardItem item in Leaderboard) {

			Debug.Log ("Avatar loading:" + item.AvatarUrl);

			if (!string.IsNullOrEmpty (item.AvatarUrl)) {
				WWW www = new WWW (item.AvatarUrl);
				yield return www;
				if (www.isDone && www.error == null && www.texture != null) {
					// A fresh 1x1 texture is created, and LoadImageIntoTexture resizes it to the
					// downloaded image.
					item.AvatarTexture = new Texture2D (1, 1);
					www.LoadImageIntoTexture (item.AvatarTexture);
					Debug.Log ("Avatar downloaded:" + www.url);
				}
			}
		}

		// The self entry is handled after the loop because it may come from an earlier result that
		// is not in the current list.
		if (SelfLeaderboardItem != null && !string.IsNullOrEmpty (SelfLeaderboardItem.AvatarUrl)) {
			WWW www = new WWW (SelfLeaderboardItem.AvatarUrl);
			yield return www;
			if (www.isDone && www.error == null && www.texture != null) {
				SelfLeaderboardItem.AvatarTexture = new Texture2D (1, 1);
				www.LoadImageIntoTexture (SelfLeaderboardItem.AvatarTexture);
				Debug.Log ("Avatar downloaded:" + www.url);
			}
		}
	}

	#endregion

	#region METHODS

	/// <summary>
	/// Submits to the Play Games leaderboard only when signed in; otherwise the score is dropped
	/// without being queued.
	/// </summary>
	public void ReportScore (long score)
	{
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.submitScore (leaderboardsPlayGameId, score);

			Debug.Log (string.Format ("LEADERBOARD => GameCenterBinding.reportScore({0}, {1})", score, leaderboardsGameCenterId));
		}
	}

	#endregion
}
