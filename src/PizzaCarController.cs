/*
 * Drives a pizza car that runs alongside the player. FixedUpdate ramps the animator speeds, keeps
 * the car on the road, checks its distance to the player and applies stun, while Update steers it
 * away from obstacles and road edges. A collision with an object tagged Player or StarPower slows
 * the player through PlayerController.hit and scatters pizza pieces over several seconds. The
 * isCreated flag limits that burst to one per encounter; CheckDistance clears it once the player
 * has pulled 30 units ahead or dropped behind the spawn point. Stun and Normal share the stunned
 * flag and the normal handle so a stun lasts a fixed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PizzaCarController : MonoBehaviour
{

	public float speed;
	public GameObject pizza;
	public GameObject block;
	public GameObject handBlock;

	public Transform spawnPoint;
	public Transform castPoint;

	public AudioClip hitSound;
	public AudioClip throwSound;
	public AudioClip tiresSound;
	public AudioClip characterSound;

	public GameObject snowFlake;
	public GameObject stunStars;

	public Animator animParent;
    string[] direction = { "TurnRight", "TurnLeft" };

	bool stunned;
	Coroutine normal;

	PlayerHealth health;

	Transform blockPoint;

	public Animator anim;
	GameObject forcePizza;
	int pizzaPieces;
	GameObject blockForce;
	Rigidbody rb;

	bool isCreated;

	GameObject player;
	RaycastHit hit;
	ParticleSystem hitParticle;
	SoundManager soundManager;


	public virtual void Awake()
	{
		rb = GetComponent<Rigidbody>();

		player = GameObject.FindWithTag("Player");
		health = player.GetComponent<PlayerHealth>();
		anim = GetComponentInChildren<Animator>();
		soundManager = GameObject.FindWithTag("GameController").GetComponent<SoundManager>();
		hitParticle = GetComponent<ParticleSystem>();
	}



	public virtual void Update ()
	{

		Turn();
		// Casts a ray of 5 units along world forward from castPoint. On any hit one trigger is
		// picked at random and the other is reset, so the two are never both pending; for example,
		// turn 0 sets TurnRight and resets TurnLeft.
		if (Physics.Raycast(castPoint.position, Vector3.forward, 5))
		{
			int turn = Random.Range(0, direction.Length);
			animParent.SetTrigger(direction[turn]);
			animParent.ResetTrigger(direction[1 - turn]);
		}

	}

	public virtual void FixedUpdate ()
	{

		// A new coroutine starts every physics step, and each one fires the Throw trigger 5
		// seconds after it began.
		StartCoroutine(AnimBlock());
		CheckDistance();

		//Clamps the value of position so that it doesnt go outside the road range
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, -0.3f, 5f), Mathf.Clamp(transform.position.z, -7f, 5f));
		
		speed = anim.GetFloat("Speed");		

		if(anim.GetFloat("Speed") <= 4)
		{
			// In FixedUpdate, deltaTime is the fixed step, so at 0.02 s the speed grows by 0.0001
			// per step, and the ramp stops once the value passes 4.
			anim.SetFloat("Speed", speed + Time.deltaTime * 0.005f);

		}

		if (animParent.GetFloat("Speed") <= 4)
		{
			animParent.SetFloat("Speed", animParent.GetFloat("Speed") + Time.deltaTime * 0.005f);
		}

		if (health.isDead)
		{
			anim.SetBool("Idle", true);
		}

		if (stunned)
		{
			handBlock.SetActive(false);
			stunStars.SetActive(true);
			anim.SetBool("Stun", true);
			// Normal starts once while stunned, so stunned clears 7 seconds after the stun.
			if (normal == null)
				normal = StartCoroutine(Normal());


		}

		else
		{
			anim.SetBool("Stun", false);
			stunStars.SetActive(false);
		}

	}

    /// <summary>
    /// Unity runs a collision message declared as IEnumerator as a coroutine, which lets the pizza
    /// burst below spread out over time.
    /// </summary>
    public virtual IEnumerator OnCollisionEnter(Collision other)
	
	{
		//Just to make sure that the code inside this function does not repeat on each frame.
		//This makes sure that it activates just once
		if (isCreated)
			yield break;
		

		//Checks if the car collided with the player
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "StarPower" && isCreated == false)
		{
			handBlock.SetActive(false);
			snowFlake.SetActive(false);

			soundManager.ObjectHit(hitSound);
			soundManager.ExtraSounds(characterSound);
            soundManager.CarSound(tiresSound);
            anim.SetTrigger("Slip");
			other.gameObject.GetComponent<PlayerController>().hit();
			hitParticle.Play();

			// The upper bound is exclusive, so there are 10 to 19 pieces; at one every half second
			// they take 5 to 9.5 seconds.
			pizzaPieces = Random.Range(10, 20);
			stunned = false;

			isCreated = true;

			animParent.SetFloat("Speed", animParent.GetFloat("Speed") + 2);

			for (int i = 0; i < pizzaPieces; i++)
			{
				forcePizza = Instantiate(pizza, spawnPoint.position, spawnPoint.rotation) as GameObject;
				// The integer ranges give an upward speed of 2 to 4 and a sideways speed of -5 to
				// 4.
				forcePizza.GetComponent<Rigidbody>().velocity = transform.up * Random.Range(2, 5) + transform.right * Random.Range(-5, 5);

				yield return new WaitForSeconds(0.5f);
			}
		}
	}

    public virtual void ThrowBlock()
	{
		blockForce = Instantiate(block, handBlock.transform.position, handBlock.transform.rotation) as GameObject;
		blockForce.GetComponent<Rigidbody>().velocity = transform.up * Random.Range(2, 5);
		
		soundManager.CarSound(throwSound);
		handBlock.SetActive(false);
	}

    public virtual IEnumerator AnimBlock()
	{
		yield return new WaitForSeconds(5);
		anim.SetTrigger("Throw");
	}

    public virtual void ActivateBlock()
	{
		handBlock.SetActive(true);
	}

    public virtual void Stun()
	{
		stunned = true;
	}

    public virtual IEnumerator Normal()
	{
		yield return new WaitForSeconds(7);
		normal = null;
		stunned = false;
	}

    public virtual void CheckDistance()
	{
		// The gap is measured along x from the spawn point to the player. Past 30, the outer
		// animator takes the car's own speed again and the hit can happen once more.
		if ((player.transform.position.x - spawnPoint.position.x) > 30)
		{
			animParent.SetFloat("Speed", anim.GetFloat("Speed"));
			isCreated = false;
		}

		if (player.transform.position.x < spawnPoint.position.x)
		{
			animParent.SetFloat("Speed", animParent.GetFloat("Speed") + 2);
			soundManager.CarSound(tiresSound);
			snowFlake.SetActive(false);
			isCreated = false;
		}

		// A gap over 90 also passes the 30 check, so both branches run in the same call.
		if ((player.transform.position.x - spawnPoint.position.x) > 90)
		{
			health.isDead = true;
		}
	}

    public virtual void Turn()
	{
		// A z beyond 2 or below -3 steers the car back toward the middle of the clamped range of
		// -7 to 5.
		if (transform.position.z > 2)
		{
			animParent.SetTrigger("TurnLeft");
			animParent.ResetTrigger("TurnRight");
		}

		else if (transform.position.z < -3)
		{
			animParent.SetTrigger("TurnRight");
			animParent.ResetTrigger("TurnLeft");
		}
	}
}
