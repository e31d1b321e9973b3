/*
 * Routes game sounds to separate audio sources and applies the slider volumes every frame. It
 * eases every pitch but the player's toward 0.8 while the player is slow, and back to 1 otherwise.
 * It picks a random music clip whenever music stops while the game is unpaused. Other components
 * call its methods to play a clip, and each call replaces whatever that source was playing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SoundManager : MonoBehaviour 
{
	public AudioClip[] music;

	public AudioClip[] coins;
	public AudioClip gameOverClip;
	public AudioClip star;
	public AudioClip health;
	public AudioClip buttons;

	public AudioSource audioPlayer;
	public AudioSource audioObjects;
	public AudioSource audioPickups;
	public AudioSource audioMusic;
	public AudioSource audioButtons;
	public AudioSource audioExtra;
	public AudioSource audioCar;

	public Slider musicSlider;
	public Slider sfxSlider;

	private PlayerController player;
	private PauseManager pauseManager;
	private GameOverManager gameOverManager;

	public void Awake()
	{
		pauseManager = GetComponent<PauseManager>();
		gameOverManager = GetComponent<GameOverManager>();

		// Needs an object tagged Player that has a PlayerController, or Awake throws.
		player = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		audioMusic.volume = musicSlider.value;
	}

	public void Update()
	{
		CheckVolume();

		if (player.GetSlow())
		{
			// Each frame moves every pitch a tenth of the way from the music's pitch toward 0.8,
			// e.g. 1 becomes 0.98, then 0.962; audioPlayer keeps its own pitch.
			audioObjects.pitch = audioPickups.pitch = audioButtons.pitch = audioExtra.pitch = audioCar.pitch = audioMusic.pitch = Mathf.Lerp(audioMusic.pitch, 0.8f, 0.1f);
		}else{
			audioObjects.pitch = audioPickups.pitch = audioButtons.pitch = audioExtra.pitch = audioCar.pitch = audioMusic.pitch = Mathf.Lerp(audioMusic.pitch, 1, 0.1f);
		}

		// Music-----------------------------

		if(audioMusic.isPlaying == false && pauseManager.paused == false)
		{
			// This also runs once the game-over clip from Dead ends, replacing it with random
			// music unless paused.
			audioMusic.clip = music[Random.Range(0, music.Length)];
			audioMusic.UnPause();
			audioMusic.Play();
		}
	}

	public void PlayerHurt(AudioClip[] playerHurt)
	{
		// playerHurt must not be empty; the int overload of Random.Range excludes the upper bound,
		// so every clip can be picked.
		audioPlayer.clip = playerHurt[Random.Range(0, playerHurt.Length)];
		audioPlayer.Play();
	}

	public void ObjectHit(AudioClip objects)
	{
		audioObjects.clip = objects;
		audioObjects.Play();
	}

	public void PickupCoins()
	{
		audioPickups.clip = coins[Random.Range(0, coins.Length)];
		audioPickups.Play();
	}

	public void PickupStar()
	{
		audioPickups.clip = star;
		audioPickups.Play();
	}

	public void PickupHealth()
	{
		audioPickups.clip = health;
		audioPickups.Play();
	}

	public void Buttons()
	{
		audioButtons.clip = buttons;
		audioButtons.Play();
	}

	public void ExtraSounds(AudioClip sound)
	{
		audioExtra.clip = sound;
		audioExtra.Play();
	}

	public void CarSound(AudioClip sound)
	{
		audioCar.clip = sound;
		audioCar.Play();
	}

	public void CheckVolume()
	{
		audioMusic.volume = musicSlider.value;
		audioPlayer.volume = audioObjects.volume = audioPickups.volume = audioButtons.volume = audioExtra.volume = audioCar.volume = sfxSlider.value;
	}

	public void Dead()
	{
		audioMusic.clip = gameOverClip;
		audioMusic.Play();
	}
}
