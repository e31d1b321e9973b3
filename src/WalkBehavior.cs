/*
 * Adds frame time to a timer and flips the object's facing each time it passes turnRate, so the
 * object turns around every 10 seconds.
 */
using UnityEngine;

[System.Serializable]
public class WalkBehavior : MonoBehaviour 
{
	Quaternion inverse;
	float timer;
	float nextTurn;
	float turnRate;

	public WalkBehavior()
	{
		turnRate = 10;
	}

	public void Start()
	{
	}
	
	public void Update()
	{
		timer += Time.deltaTime;
		if(timer > turnRate )
		{
			transform.forward = -transform.forward;
			timer = 0;
		}

	}
}
