using UnityEngine;

/// <summary>
/// Damage taken off the player's or shield's health, and the sound played on the hit.
/// </summary>
public class EnemyDamage : MonoBehaviour
{
	public float damage;
	public AudioClip hitSound;
}
