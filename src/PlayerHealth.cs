/*
 * Tracks player health: enemy collisions lower it, health pickups raise it, and a tagged UI bar
 * eases toward the current fraction on each physics step. References spawns the character model
 * and fills animChild, playerHurt and rend, so it must run before any hit plays animations, sounds
 * or blinking. After a damaging hit, Timer blinks the renderers, and further damage is ignored
 * until it finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class PlayerHealth : MonoBehaviour
{
	public float startingHealth;
	public float lerpSpeed;
	public bool isDead;   


	public Animator animChild;
	public Transform spawnPoint;
	AudioClip[] playerHurt;

	Image healthBar;
	float currentHealth;
	Animator anim;
	bool hited;
	Renderer[] rend;

	SoundManager soundManager;



	public void Awake()
	{
		// Awake needs objects tagged GameController and HealthBar in the scene.
		soundManager = GameObject.FindWithTag("GameController").GetComponent<SoundManager>();
		anim = GetComponentInParent<Animator>();
		healthBar = GameObject.FindWithTag("HealthBar").GetComponent<Image>();
		currentHealth = startingHealth;		
	}

	public void References(GameObject character)
	{		
		GameObject skin = (GameObject) Instantiate(character,spawnPoint.position, spawnPoint.rotation);
		skin.transform.parent = transform;
		animChild = skin.GetComponent<Animator>();
		playerHurt = GetComponentInChildren<CharacterSound>().hurtAudio;	
		GetComponent<PlayerController>().enabled = true;
		rend = GetComponentsInChildren<Renderer>();
	}

	public void FixedUpdate()
	{		
		Dead();
		// Pickups can overshoot the maximum; for example, 90 plus a 25 pickup gives 115, which is
		// clamped back to 100 here.
		if(currentHealth > startingHealth)
			currentHealth = startingHealth;
		
		// Each step closes a fraction deltaTime*lerpSpeed of the gap, so the bar eases toward the
		// target rather than jumping.
		healthBar.fillAmount = Mathf.Lerp(healthBar.fillAmount, currentHealth/startingHealth, Time.deltaTime * lerpSpeed);		
	}

	public void OnCollisionEnter(Collision other)
	{
		// The enemy is hidden and its collider disabled on every hit, even while hited blocks
		// damage.
		if(other.gameObject.tag == "Enemy" && gameObject.tag == "Player")
		{		
			other.gameObject.GetComponent<MeshRenderer>().enabled = false;
			other.gameObject.GetComponent<ParticleSystem>().Play();
			other.collider.enabled = false;
			soundManager.ObjectHit(other.gameObject.GetComponent<EnemyDamage>().hitSound);
		}

		if(other.gameObject.tag == "Enemy" && gameObject.tag == "Player" && hited == false)
		{			
			anim.SetTrigger("Hit");
			animChild.SetTrigger("Hit");			
			currentHealth -= other.gameObject.GetComponent<EnemyDamage>().damage;					
			hited = true;
			soundManager.PlayerHurt(playerHurt);
			// Any damaging hit resets the shared score multiplier to zero.
			ScoreManager.multiplier = 0;			
			StartCoroutine(Timer());
		}
		
		if(other.gameObject.tag == "Enemy" && gameObject.tag == "StarPower")
		{				
			soundManager.ObjectHit(other.gameObject.GetComponent<EnemyDamage>().hitSound);
		}

	}

	public void OnTriggerEnter(Collider other)
	{
		// Pickups with zero health value are ignored here.
		if(other.gameObject.tag == "Pickup" && other.gameObject.GetComponent<PickupsRotator>().health != 0 )
		{		
			soundManager.PickupHealth();
			currentHealth += other.gameObject.GetComponent<PickupsRotator>().health;
		}
	}

	public IEnumerator Timer()
	{
		int i = 0;
		// Ten cycles of 0.2 s hidden plus 0.2 s shown give about 4 seconds of blinking before
		// damage can apply again.
		while(i < 10)
		{
			yield return new WaitForSeconds(.2f);
			foreach(Renderer r in rend)
				r.enabled = false;
			
			yield return new WaitForSeconds(.2f);
			foreach(Renderer r in rend)
				r.enabled = true;
			
			i++;
		}
		hited = false;
	}

	public void Dead()
	{		
		// Once isDead is true, the Dead triggers are set again on every physics step.
		if(currentHealth <= 0 || isDead == true)
		{								
			anim.SetTrigger("Dead");
			animChild.SetTrigger("Dead");
			isDead = true;
		}
	}

	public void Deactivate()
	{
		GetComponent<PlayerController>().enabled = false;
	}

}
