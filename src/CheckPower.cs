/*
 * On contact with a StarPower-tagged object, hides the nearest MeshRenderer on this object or its
 * parents, plays this object's particles and its EnemyDamage hit sound, and disables the collider
 * so later contacts are ignored.
 */
using UnityEngine;

public class CheckPower : MonoBehaviour {

	SoundManager soundManager;
	// Use this for initialization
	void Start () {
		soundManager = GameObject.FindWithTag ("GameController").GetComponent<SoundManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "StarPower") {
			GetComponentInParent<MeshRenderer> ().enabled = false;
			GetComponent<ParticleSystem> ().Play ();
			GetComponent<Collider> ().enabled = false;
			soundManager.ObjectHit (GetComponent<EnemyDamage> ().hitSound);
		}
	}
}
