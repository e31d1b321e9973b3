/*
 * Pins this road piece to y and z of zero and spawns a random track piece at its end on each frame
 * its x has changed; when the camera enters a WayPoint's trigger, the next environment moves to
 * that end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

[System.Serializable]
public class NewRoad : MonoBehaviour
{
	public Transform nextEnviroment;
	public GameObject[] trackPool;
	public Transform end;


	Vector3 currentPosition;
	BoxCollider col;
	bool isCreated;

	public void Start()
	{
		col = GetComponent<BoxCollider>();
		currentPosition.x = transform.position.x;
	}

	public void Update()
	{
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);

		// One piece spawns for each frame of movement, so a road that moves over several frames
		// spawns several copies.
		if(currentPosition.x != transform.position.x)
		{
			// Create a new object if this one has moved------------
			Instantiate(trackPool[Random.Range(0, trackPool.Length)], end.position, trackPool[0].transform.rotation);
			//------------------------------------------------------
		}

		// Update current positon---------------
		currentPosition.x = transform.position.x;
		//--------------------------------------
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "MainCamera")
		{
			if(gameObject.tag == "WayPoint")
			{
				nextEnviroment.position = new Vector3(end.position.x, nextEnviroment.position.y, nextEnviroment.position.z);
			}
		}
	}
}
