/*
 * Holds score, gold, multiplier and high score as statics that other scripts read and write. Every
 * physics step it redraws the HUD texts from these values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public static int highScore;
	public static int score;
	public static int gold;
	public static int multiplier;

	public Text highScoreText;
	public Text goldText;
	public Text shopGoldText;
	public Text scoreText;
	public Text multiplierText;

	void Awake () {
		// With no saved high score, the label keeps the text it has in the scene.
		if (PlayerPrefs.HasKey ("HighScore")) {
			highScoreText.text = "HighScore:" + PlayerPrefs.GetInt ("HighScore");
		}
		}

	
	void FixedUpdate () {
		MultiplierColor ();
		// A zero or negative multiplier hides the label.
		if (multiplier > 0)
			multiplierText.text = "X" + multiplier;
		else
			multiplierText.text = string.Empty;
		goldText.text = "X" + gold;
		shopGoldText.text = "X" + gold;
		scoreText.text = "Score:" + score;


	}

	public void MultiplierColor()
	{
		// Only 0, 3, 5, 7 and 10 change the colour; any other value, such as 4, keeps the colour
		// last set.
		switch (multiplier) {
		case 0:
			multiplierText.color = Color.white;
			break;
		case 3:
			multiplierText.color = Color.blue;
			break;
		case 5:
			multiplierText.color = Color.yellow;
			break;
		case 7:
			multiplierText.color = Color.magenta;
			break;
		case 10:
			multiplierText.color = Color.red;
			break;
		}
	}
}
