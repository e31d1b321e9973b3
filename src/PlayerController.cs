/*
 * Moves the runner and applies its power-ups. Awake nearly freezes game time until TapToStart
 * restores it, FixedUpdate slowly raises the animator speeds, and Update clamps the position, sets
 * the ground dust, runs PowerUps and slides the player sideways while runLeft or runRight hold.
 * Grow, Boost, Slow and Star only set flags; PowerUps acts on them each frame and starts a timed
 * coroutine when none of that kind is pending. Normal clears grow, boost and slow together and
 * restores the baseline speed, while StarOff ends the star, and each restores the Player tag only
 * when the other effect is off. Pickups entered as triggers add gold and multiplied score to
 * ScoreManager.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerController : MonoBehaviour
{
    public float speed;
	public float starTimer;
    public ParticleSystem starPower;
	public ParticleSystem speedEffect;
	public ParticleSystem slowEffect;
	public bool isGrounded;
    public ParticleSystem dust;
    public float normalSpeed = 1;
    SoundManager soundManager;
	public Animator anim;
	public PlayerHealth playerHealth;
	Rigidbody rb;
	bool runningLeft, runningRight, grow, boost, slow;
    float timer;
    bool starBool;
	Coroutine normal, starOff;

    public virtual void Awake ()
	{
        soundManager = GameObject.FindWithTag("GameController").GetComponent<SoundManager>();
        playerHealth = GetComponent<PlayerHealth>();
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
        // A near-zero scale stalls scaled time and physics until TapToStart sets it back to 1.
        Time.timeScale = 0.0001f;
    }
	
	public virtual void FixedUpdate ()
	{

        

        // Boost is set from normalSpeed and then read back, so normalSpeed creeps up with it and
        // becomes the baseline that Normal and hit restore.
        if (anim.GetFloat("Boost") <= 4)
        {
            anim.SetFloat("Boost", normalSpeed + Time.deltaTime * 0.005f);
            normalSpeed = anim.GetFloat("Boost");
        }

        // Skipped while boost or slow is on, so this ramp does not fight the speed those effects
        // set.
        if (anim.GetFloat("Speed") <= 4 && !boost && !slow)
		{
			anim.SetFloat("Speed", anim.GetFloat("Speed") + Time.deltaTime * 0.005f);
			playerHealth.animChild.SetFloat("Speed", playerHealth.animChild.GetFloat("Speed") + Time.deltaTime * 0.005f);
		}

	}

	public virtual void Update ()
	{
		anim.SetBool("Running", true);
		playerHealth.animChild.SetBool("Running", true);
		PowerUps();
		
		//Clamps the value of position so that it doesnt go outside the road range
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, -0.3f, 5f), Mathf.Clamp(transform.position.z, -7f, 5f));
		isGrounded = Physics.Raycast(transform.position, -Vector3.up, 0.5f);

		if (!isGrounded)
		{
			dust.Stop();
		}

		else
		{
			if (!dust.isPlaying)
				dust.Play();
		}

		// The layer 2 states fall_flat and getting_up block sideways moves. Moving left lowers z
		// and moving right raises it, at speed units per second.
		if (runningLeft && !anim.GetCurrentAnimatorStateInfo(2).IsName("fall_flat") && !anim.GetCurrentAnimatorStateInfo(2).IsName("getting_up"))
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - speed * Time.deltaTime);

		if (runningRight && !anim.GetCurrentAnimatorStateInfo(2).IsName("fall_flat") && !anim.GetCurrentAnimatorStateInfo(2).IsName("getting_up"))
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + speed * Time.deltaTime);
	}



	public virtual void runLeft (bool running)
	{
		runningLeft = running;
	}

	public virtual void runRight (bool running)
	{
		runningRight = running;
	}
	
	public virtual void Grow()
	{
		grow = true;
	}

	public virtual void Boost()
	{
		boost = true;
	}

	public virtual void Slow()
	{
		slow = true;
	}
	public virtual void Star()
	{
		starBool = true;
	}

    public virtual bool GetSlow()
	{
		return slow;
	}

    /// <summary>
    /// One call ends whichever of grow, boost and slow are on; the tag stays StarPower while the
    /// star is active.
    /// </summary>
    public virtual System.Collections.IEnumerator Normal(float time)
	{
		yield return new WaitForSeconds(time);
		normal = null;
		anim.SetFloat("Speed", normalSpeed);
		playerHealth.animChild.SetFloat("Speed", normalSpeed);
		if (!starBool)
			this.gameObject.tag = "Player";
        grow = false;
        boost = false;
        slow = false;
	}

    public virtual System.Collections.IEnumerator StarOff()
	{
		yield return new WaitForSeconds(starTimer);
		starOff = null;
		if (!grow)
			this.gameObject.tag = "Player";
		starBool = false;
		starPower.Stop();
	}

	/// <summary>
	/// Drops the speed to normalSpeed and clears grow, boost and slow, but leaves a pending Normal
	/// running.
	/// </summary>
	public virtual void hit()
	{
		anim.SetFloat("Speed", normalSpeed);
		playerHealth.animChild.SetFloat("Speed", normalSpeed);
		grow = false;
		boost = false;
		slow = false;
	}

	public virtual void TapToStart()
	{
		Time.timeScale = 1;
	}
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Star" || other.gameObject.tag == "Pickup")
        {
            other.gameObject.GetComponentInParent<MeshRenderer>().enabled = false;
            other.GetComponent<Collider>().enabled = false;
			other.GetComponent<EffectChanger>().pickupEffect.Play();
			other.GetComponent<EffectChanger>().startEffect.Stop();
			if(other.gameObject.tag == "Star")
            {
				soundManager.PickupStar();
				starBool = true;
			}

			// Gold and score are checked separately, so a single pickup can add to both.
			if(other.gameObject.GetComponent<PickupsRotator>().gold != 0)
			{
				soundManager.PickupCoins();
				ScoreManager.gold = (int)(ScoreManager.gold + other.gameObject.GetComponent<PickupsRotator>().gold);
			}

			if(other.gameObject.GetComponent<PickupsRotator>().score != 0)
			{
				// The multiplier rises before it is applied and stops at 10; for example, at 3 a
				// score of 5 raises it to 4 and adds 20.
				if(ScoreManager.multiplier < 10)
					ScoreManager.multiplier++;
				soundManager.PickupCoins();
				ScoreManager.score = (int)(ScoreManager.score + other.gameObject.GetComponent<PickupsRotator>().score * ScoreManager.multiplier);
			}

		}
    }

    public virtual void PowerUps()
	{
		if (grow)
		{
			// Each frame moves the scale a fraction of 2 times deltaTime of the way to 2, so it
			// eases in rather than taking a fixed time.
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(2, 2, 2), 2 * Time.deltaTime);
			this.gameObject.tag = "StarPower";
			// One end at a time is pending, so a finished power-up cannot end a later one.
			if (normal == null)
				normal = StartCoroutine(Normal(7));
		}

		else
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 2 * Time.deltaTime);
		}

		//Raises the player's speed during a small timer
		if (boost)
		{
			anim.SetFloat("Speed", Mathf.Lerp(anim.GetFloat("Speed"), normalSpeed + 1, 2 * Time.deltaTime));
			playerHealth.animChild.SetFloat("Speed", Mathf.Lerp(playerHealth.animChild.GetFloat("Speed"), normalSpeed + 1, 2 * Time.deltaTime));

			if (!speedEffect.isPlaying)
				speedEffect.Play();
			if (normal == null)
				normal = StartCoroutine(Normal(7));
		}

		else
		{
			speedEffect.Stop();
		}

        if (starBool)
        {
            if(!starPower.isPlaying)
                starPower.Play();
            this.gameObject.tag = "StarPower";
			if (starOff == null)
				starOff = StartCoroutine(StarOff());
        }

		if (slow)
		{
			// WaitForSeconds counts scaled time, so at 0.5 the 10-second Normal below lasts about
			// 20 real seconds.
			Time.timeScale = 0.5f;
			playerHealth.animChild.SetFloat("Speed", normalSpeed + 1);
			anim.SetFloat("Speed", normalSpeed + 1);

			if (!slowEffect.isPlaying)
				slowEffect.Play();

			if (normal == null)
				normal = StartCoroutine(Normal(10));
		}

		else
		{
			slowEffect.Stop();
		}

	}
}
