/*
 * Refills this object's Image a little on each physics step and keeps the child Button disabled
 * while filling. When the fill reaches 1, the button is enabled and the sound plays once through
 * the parent SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AbilityCooldown : MonoBehaviour 
{
	public float timer; 
	public AudioClip sound;

	Image imageFill;
	Button abilityButton;
	SoundManager soundManager;
	bool playSound;

	void Start()
	{
		imageFill = GetComponent<Image>();	
		abilityButton = GetComponentInChildren<Button>();
		soundManager = GetComponentInParent<SoundManager>();
	}

	void FixedUpdate()
	{
		if (imageFill.fillAmount >= 1)
		{		
			abilityButton.enabled = true;

			if(playSound)
			{
				soundManager.ExtraSounds(sound);
				playSound = false;
			}
		}
		else
		{
			abilityButton.enabled = false;			
			// Fills at timer percent per second; for example, timer 10 adds 0.1 per second, so an
			// empty fill takes about 10 seconds.
			imageFill.fillAmount = imageFill.fillAmount + Time.deltaTime * timer/100;
			// The sound is armed only while filling, so a fill that starts full never plays it.
			playSound = true;
		}

	}
}
