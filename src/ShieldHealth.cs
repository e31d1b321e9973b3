/*
 * Subtracts each colliding enemy's damage from health and plays its hit sound. Once health is zero
 * or below, the AliveShield animator flag is cleared every frame.
 */
using UnityEngine;

[System.Serializable]
public class ShieldHealth : MonoBehaviour 
{
	public float health;

	SoundManager soundManager;
	Transform player;
	Animator anim;

	public void Awake()
	{
		// Overrides any inspector value, so each shield starts at 100.
		health = 100;
		soundManager = GameObject.FindWithTag("GameController").GetComponent<SoundManager>();
		player = GameObject.FindWithTag("Player").transform;
		anim = GetComponent<Animator>();
	}

	public void Update()
	{
		if(health <= 0)
		{
			anim.SetBool("AliveShield", false);
		}
	}

	public void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Enemy" )
		{		
			health -= other.gameObject.GetComponent<EnemyDamage>().damage;
			soundManager.ObjectHit(other.gameObject.GetComponent<EnemyDamage>().hitSound);
		}
	}
}
