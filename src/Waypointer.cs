/*
 * In the Scene view, draws a red gizmo line from this object to nextWayPoint, showing the link
 * between waypoints.
 */
using UnityEngine;
using System;

[Serializable]
public class Waypointer : MonoBehaviour 
{
	public GameObject obstacle;
	public Transform nextWayPoint;

	public void Start()
	{
	}

	public void Update()
	{


	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(this.transform.position, nextWayPoint.position);
	}
}
