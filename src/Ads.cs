/*
 * Shows a Unity ad one second after the coroutine starts. The result callback sets the static gold
 * total only when the ad is watched to the end; skipped or failed results are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Ads : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public  static IEnumerator ShowAd()
	{
		yield return new WaitForSeconds(1);
		ShowOptions options = new ShowOptions();
		options.resultCallback = RewardPlayer;
		// If no ad is ready, the coroutine ends without showing anything, and RewardPlayer is not
		// called.
		if(Advertisement.IsReady())
			Advertisement.Show(null, options);
	}

	public static void  RewardPlayer(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// Assigns rather than adds, so any earlier gold is replaced by exactly 1000.
			ScoreManager.gold = 1000;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}
