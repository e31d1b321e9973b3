/*
 * Checks the player's PlayerHealth each physics step and, the first time it reports death, runs
 * the game-over sequence: animation trigger, death sound, high-score update, gold reset, delayed
 * ad and hidden HUD. The gameOver flag stops the sequence from running again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour {

	PlayerHealth player;
	Animator anim;
	SoundManager soundManager;
	bool play;
	bool gameOver;

	public Text hiscoreText;

	public Canvas hud;
	// Use this for initialization
	void Awake () {
		player = GameObject.FindWithTag ("Player").GetComponent<PlayerHealth> ();
		soundManager = GetComponent<SoundManager> ();
		anim = GetComponent<Animator> ();
		gameOver = false;
	}

	
	void FixedUpdate () {

		if (player.isDead && !gameOver) {
			anim.SetTrigger ("GameOver");
			// Set from this run's score whatever its size; SetScore then compares it with the
			// stored value.
			ScoreManager.highScore = ScoreManager.score;
			soundManager.Dead ();

			SetScore ();
			// Gold is zeroed before the ad coroutine starts, so a finished ad one second later
			// leaves exactly 1000.
			ScoreManager.gold = 0;
			StartCoroutine (Ads.ShowAd());
			hud.enabled = false;
			gameOver = true;
		}
	}

	public void SetScore()
	{
		// For example, with 500 stored and a run of 300, the final branch shows 500 and leaves
		// storage unchanged.
		if (!PlayerPrefs.HasKey ("HighScore")) {
			PlayerPrefs.SetInt ("HighScore", ScoreManager.highScore);
			hiscoreText.text = string.Empty +  ScoreManager.highScore;
			PlayerPrefs.Save ();
		} else if(PlayerPrefs.HasKey("HighScore") && PlayerPrefs.GetInt("HighScore") < ScoreManager.highScore)
		{
			PlayerPrefs.SetInt ("HighScore", ScoreManager.highScore);
			hiscoreText.text = string.Empty +  ScoreManager.highScore;
			PlayerPrefs.Save ();
		}
		else
			hiscoreText.text = string.Empty + PlayerPrefs.GetInt ("HighScore");
	}
}
