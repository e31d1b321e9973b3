using UnityEngine;

[System.Serializable]
public class CharacterSound : MonoBehaviour
{
	/// <summary>
	/// Only holds hurt clips, because Awake and Update are empty.
	/// </summary>
	public AudioClip[] hurtAudio;
	// Use this for initialization
	public virtual void Awake () {

	}

	// Update is called once per frame
	public virtual void Update () {
	}
}
