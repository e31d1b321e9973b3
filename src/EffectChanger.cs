using UnityEngine;

/// <summary>
/// Plays startEffect once when the object starts.
/// </summary>
public class EffectChanger : MonoBehaviour {
	public ParticleSystem startEffect;
	public ParticleSystem pickupEffect;
	// Use this for initialization
	void Start () {
		startEffect.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
