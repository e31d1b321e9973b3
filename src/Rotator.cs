/*
 * Rotates the object by rotx, roty, rotz degrees every frame, so spin speed follows frame rate.
 */
using UnityEngine;

[System.Serializable]
public class Rotator : MonoBehaviour 
{
	public float rotx;
	public float roty;
	public float rotz;	

	public void Start()
	{
	}

	public void Update()
	{
		transform.Rotate(rotx, roty, rotz);
	}
}
