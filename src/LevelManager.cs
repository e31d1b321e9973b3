using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	// Use this for initialization
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadLevel(int scene)
	{
		SceneManager.LoadScene (scene);
	}

	/// <summary>
	/// Saves right away so the name is on disk even if the app closes.
	/// </summary>
	public void LastPlayed(string name)
	{
		PlayerPrefs.SetString ("LastPlayed", name);
		PlayerPrefs.Save ();
	}
}
