/*
 * Each frame sets Time.timeScale, player input and music from the paused flag, the player's slow
 * state and whether the options or shop canvas is open. Pause flips the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour {

	public Text pausedText;

	public Canvas options;
	public Canvas shop;
	public AudioSource music;

	PlayerController playerController;

	public bool paused;

	Animator anim;
	// Use this for initialization
	void Awake () {
		playerController = GameObject.FindWithTag ("Player").GetComponent<PlayerController>();
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (paused) {
			
				Time.timeScale = 0.0001f;
			playerController.enabled = false;
				music.Pause();
				pausedText.text = "Paused";
		} 
		else if(!playerController.GetSlow()){
			Time.timeScale = 1;
			playerController.enabled = true;
				music.UnPause ();
				pausedText.text = string.Empty;
				anim.ResetTrigger ("Pause");
			} else if(playerController.GetSlow())
				Time.timeScale = 0.5f;

		// This second pass overrides the first, so an open options or shop canvas also nearly
		// freezes time while input and music stay as set above.
		if (options.enabled || shop.enabled || paused)
			Time.timeScale = 0.0001f;
		else if (!playerController.GetSlow())
			Time.timeScale = 1;
	}

	public void Pause()
	{
		paused = !paused;
	}
}
