/*
 * Unlocks up to four characters from the saved high score and restores their unlocked state in the
 * menu, using PlayerPrefs string keys set to "Unlocked". UnlockCharacters checks thresholds of
 * 5000, 10000, 50000 and 100000, so a single call with a high score of 60000 unlocks the first
 * three at once, each with its animation and sound. CheckUnlock reads the same keys back to hide
 * lock images and enable buttons.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UnlockManager : MonoBehaviour 
{
	public AudioClip unlockSound;
	public GameObject[] lockImg;
	public GameObject banana;

	public Button[] characterButton;

	private int unlockScore;

	private SoundManager soundManager;

	public void Awake()
	{
		soundManager = GetComponent<SoundManager>();
	}

	public void Update()
	{
		
	}

	public void CheckUnlock()
	{
		if(PlayerPrefs.HasKey("Character1") && PlayerPrefs.GetString("Character1") == "Unlocked")
		{
			lockImg[0].SetActive(false);
			characterButton[0].interactable = true;
		}
		if(PlayerPrefs.HasKey("Character2") && PlayerPrefs.GetString("Character2") == "Unlocked")
		{
			lockImg[1].SetActive(false);
			characterButton[1].interactable = true;
		}
		if(PlayerPrefs.HasKey("Character3") && PlayerPrefs.GetString("Character3") == "Unlocked")
		{
			lockImg[2].SetActive(false);
			characterButton[2].interactable = true;
		}
		// Only the fourth key toggles the banana: shown when unlocked, hidden when the key is
		// absent, and left as it is if the key holds any other value.
		if(PlayerPrefs.HasKey("Character4"))
		{
			if(PlayerPrefs.GetString("Character4") == "Unlocked")
			{
				lockImg[3].SetActive(false);
				characterButton[3].interactable = true;
				banana.SetActive(true);
			}
		}else{
			banana.SetActive(false);
		}
	}

	public void UnlockCharacters()
	{
		// Unlock the characters if highscore is high enough-----------
		if(PlayerPrefs.HasKey("HighScore") == true)
		{
			unlockScore = PlayerPrefs.GetInt("HighScore");

			// HasKey, not the stored value, guards each unlock, so a key already present is never
			// rewritten and its sound never plays again.
			if(unlockScore >= 5000 && PlayerPrefs.HasKey("Character1") == false)
			{
				characterButton[0].GetComponent<Animator>().SetTrigger("Unlocked");
				characterButton[0].interactable = true;
				soundManager.ExtraSounds(unlockSound);
				// Saved at once so the unlock persists even if the game closes before the next
				// check.
				PlayerPrefs.SetString("Character1", "Unlocked");
				PlayerPrefs.Save();
			}

			if(unlockScore >= 10000 && PlayerPrefs.HasKey("Character2") == false)
			{
				characterButton[1].GetComponent<Animator>().SetTrigger("Unlocked");
				characterButton[1].interactable = true;
				soundManager.ExtraSounds(unlockSound);
				PlayerPrefs.SetString("Character2", "Unlocked");
				PlayerPrefs.Save();
			}

			if(unlockScore >= 50000 && PlayerPrefs.HasKey("Character3") == false)
			{
				characterButton[2].GetComponent<Animator>().SetTrigger("Unlocked");
				characterButton[2].interactable = true;
				soundManager.ExtraSounds(unlockSound);
				PlayerPrefs.SetString("Character3", "Unlocked");
				PlayerPrefs.Save();
			}

			if(unlockScore >= 100000 && PlayerPrefs.HasKey("Character4") == false)
			{
				characterButton[3].GetComponent<Animator>().SetTrigger("Unlocked");
				characterButton[3].interactable = true;
				soundManager.ExtraSounds(unlockSound);
				PlayerPrefs.SetString("Character4", "Unlocked");
				PlayerPrefs.Save();
			}
			//------------------------------------------------------
			}
	}

}
