/*
 * Spends the static gold on three power-ups. Each one does nothing unless the balance covers its
 * cost: Shield 700, Slow 500, Stun 300. The shield object, the pizza car and the player are looked
 * up once in Awake, so they must exist when this object wakes.
 */
using UnityEngine;

public class PowerUpManager : MonoBehaviour {
	public AudioClip shieldSound;
	public AudioClip stunSound;

	GameObject shield;

	PizzaCarController car;

	PlayerController player;

	SoundManager soundManager;

	// Use this for initialization
	void Awake () {
		shield = GameObject.Find ("Shield");
		car = GameObject.FindWithTag ("PizzaCar").GetComponent<PizzaCarController> ();
		player = GameObject.FindWithTag ("Player").GetComponent < PlayerController> ();
		soundManager = GetComponent<SoundManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Shield()
	{
		// Cost is deducted only after the effect is applied, e.g. 1000 gold leaves 300.
		if (ScoreManager.gold >= 700) {
			shield.GetComponent<Animator> ().SetBool ("AliveShield", true);
			shield.GetComponent<ShieldHealth> ().health = 100;
			soundManager.ExtraSounds (shieldSound);
			ScoreManager.gold -= 700;
		}
	}

	public void Slow()
	{
		if (ScoreManager.gold >= 500) {
			// Sets the car, player and health-child animator speeds and the player's normalSpeed
			// to 1, then shows the car's snowflake.
			car.anim.SetFloat ("Speed", 1);
			car.animParent.SetFloat ("Speed", 1);
			player.anim.SetFloat ("Boost", 1);
			player.normalSpeed = 1;
			player.anim.SetFloat ("Speed", 1f);
		player.playerHealth.animChild.SetFloat ("Speed", 1);
			car.snowFlake.SetActive (true);
			ScoreManager.gold -= 500;
		}
	}

	public void Stun()
	{
		if (ScoreManager.gold >= 300) {
			car.Stun ();
			ScoreManager.gold -= 300;
			soundManager.ExtraSounds (stunSound);
		}
	}
}
