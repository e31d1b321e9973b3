/*
 * Spins a pickup at per-axis speeds drawn once in Start from each min and max range, in degrees
 * per second.
 */
using UnityEngine;

[System.Serializable]
public class PickupsRotator : MonoBehaviour 
{
	public float health;
	public float gold;
	public float score;

	public float minzRot;
	public float minxRot;
	public float minyRot;
	public float maxzRot;
	public float maxxRot;
	public float maxyRot;

	float zRot;
	float xRot;
	float yRot;

	public void Start()
	{
		// Changing the ranges after Start has no effect.
		zRot = Random.Range(minzRot, maxzRot);
		xRot = Random.Range(minxRot, maxxRot);
		yRot = Random.Range(minyRot, maxyRot);
	}

	public void Update () 
	{
		transform.Rotate(xRot * Time.deltaTime,yRot * Time.deltaTime, zRot * Time.deltaTime);
	}
}
