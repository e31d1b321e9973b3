/*
 * Runs the game's example scene under xUnit and checks its behavior through the example's own text
 * commands, such as choosing a character, waiting, steering and putting one object onto another.
 * The constructor resets the static state that tests share and loads scene 0. Dispose then fails
 * any test that ends with Engine.exceptions above zero. PlayerPrefs, ScoreManager, Time and Engine
 * are static, so tests run side by side would disturb one another; the assembly attribute
 * therefore turns off parallel runs. Most tests start with Play, which adds the commands that
 * choose a character and close the shop.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and drives it with the example's own commands.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test. The statics it
	/// clears outlive the instance and would otherwise carry gold, score and saved keys from one
	/// test into the next.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		ScoreManager.gold = ScoreManager.score = ScoreManager.multiplier = 0;
		Engine.exceptions = 0;
		// The builder has to be registered before LoadScene, which looks index 0 up in
		// SceneManager.scenes.
		SceneManager.scenes[0] = Example.Build;
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// A test fails here even when all its asserts passed, if Engine.exceptions is not 0 after its
	/// commands.
	/// </summary>
	public void Dispose() => Assert.Equal(0, Engine.exceptions);

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Example.Command(command);
	}

	/// <summary>
	/// As the first test shows, the shop and tap steps bring timeScale from the shop's 0.0001 back
	/// to 1, so the run is moving when the extra commands start.
	/// </summary>
	static void Play(params string[] commands) => Run(new[] { "character 0", "shop", "tap" }.Concat(commands).ToArray());

	static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// Unlike Find, this collects every live object with that exact name, so clones can be counted
	/// or the newest one taken.
	/// </summary>
	static GameObject[] All(string name) => Engine.objects.Where(o => o.name == name).ToArray();
	static Animator Animator(string name) => Find(name).GetComponent<Animator>();
	static SoundManager Sound() => Find("GameController").GetComponent<SoundManager>();
	static double Bar() => Find("HealthBar").GetComponent<Image>().fillAmount;

	[Fact]
	public void ChoosingACharacterStartsTheRunOnceTheShopCloses()
	{
		Run("character 1");
		Assert.Empty(All("Character1(Clone)"));
		Run("character 0");
		GameObject player = Find("Player");
		Assert.Same(player.transform, Find("Character0(Clone)").transform.parent);
		Assert.True(player.GetComponent<PlayerController>().enabled);
		Assert.Equal("Character0", PlayerPrefs.GetString("LastPlayed"));
		// The shop opens after a short wait and holds time at 0.0001 instead of 0.
		Run("wait 0.5");
		Assert.Equal(0.0001f, Time.timeScale);
		Run("shop", "tap", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SteeringLeftStopsAtTheRoadsEdge()
	{
		Play("left down", "wait 1", "left up", "wait 0.1");
		Assert.Equal(-7, Find("Player").transform.position.z);
		Assert.True(Animator("Player").GetFloat("Speed") > 0);
		Assert.True(Find("Dust").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void PickupsGiveGoldScoreHealthAndStarPower()
	{
		Play("put Coin Player", "put Point Player", "put Point Player", "wait 0.1");
		Assert.Equal(10, ScoreManager.gold);
		Assert.False(Find("Coin(Clone)").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(2, ScoreManager.multiplier);
		Assert.Equal(15, ScoreManager.score);
		Run("put Obstacle Player", "wait 0.1", "put Heart Player", "wait 1");
		// One obstacle brings health to 0.75 and a heart adds 0.2, which gives 0.95. A second
		// heart would give 1.15, but the bar stops at 1.
		Assert.Equal(0.95, Bar(), 2);
		Run("put Heart Player", "wait 1");
		Assert.Equal(1, Bar(), 2);
		Run("put Star Player", "wait 0.1");
		Assert.Equal("StarPower", Find("Player").tag);
		// Boost ends while the star runs, then the star ends while grow runs: the tag holds.
		Run("boost");
		// 550 steps of 0.02 s cover 11 s, and grow starts at step 360, which is 7.2 s. The tag is
		// checked after every step so that a brief drop would also fail the test.
		for (int frame = 0; frame < 550; frame++)
		{
			if (frame == 360)
				Run("grow");
			Run("wait 0.02");
			Assert.Equal("StarPower", Find("Player").tag);
		}
		Run("star", "wait 0.1");
		Assert.True(Find("StarPower").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void AbilitiesBoostGrowAndSlow()
	{
		Play("boost", "wait 1", "boost");
		PlayerController controller = Find("Player").GetComponent<PlayerController>();
		Assert.True(Animator("Player").GetFloat("Speed") > 1.5f);
		Assert.True(Find("BoostAbility").GetComponent<Image>().fillAmount > 0.1f);
		Run("wait 6.5");
		Assert.True(Animator("Player").GetFloat("Speed") < controller.normalSpeed + 0.01f);
		Run("wait 0.5", "grow", "wait 1");
		Assert.True(Find("Player").transform.localScale.x > 1.5f);
		Run("slow", "wait 0.5");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Sound().audioMusic.pitch < 1);
	}

	[Fact]
	public void ShopPowerUpsNeedTheirGold()
	{
		Play();
		// 699 is not enough for the shield, so nothing is bought and no gold is taken.
		ScoreManager.gold = 699;
		Run("shield");
		Assert.False(Animator("Shield").GetBool("AliveShield"));
		Assert.Equal(699, ScoreManager.gold);
		ScoreManager.gold = 1500;
		// The three buys use up exactly the 1500 gold. A later stun succeeds with only 300.
		Run("shield", "slowcar", "stun", "wait 0.1");
		Assert.True(Animator("Shield").GetBool("AliveShield"));
		Assert.Equal(0, ScoreManager.gold);
		Assert.Equal(1, Animator("PizzaCarModel").GetFloat("Speed"), 2);
		Assert.NotNull(Find("SnowFlake"));
		Assert.True(Animator("PizzaCarModel").GetBool("Stun"));
		Run("wait 7.5");
		Assert.False(Animator("PizzaCarModel").GetBool("Stun"));
		ScoreManager.gold = 300;
		Run("stun", "wait 0.1");
		Assert.True(Animator("PizzaCarModel").GetBool("Stun"));
	}

	[Fact]
	public void ObstaclesHurtOncePerFlashButNotTheStarOrTheShield()
	{
		Play();
		ScoreManager.multiplier = 3;
		// The hit cuts health from 1 to 0.75 and resets the multiplier from 3 to 0.
		Run("put Obstacle Player", "wait 1");
		Assert.Equal(0.75, Bar(), 2);
		Assert.Equal(0, ScoreManager.multiplier);
		Assert.False(Find("Obstacle(Clone)").GetComponent<MeshRenderer>().enabled);
		// The second obstacle comes within the flash after the first hit and does no harm. The
		// third hits the shield, whose own health drops to 75 while the player's bar stays put.
		Run("put Obstacle Player", "wait 1", "put Obstacle Shield", "wait 0.1");
		Assert.Equal(0.75, Bar(), 2);
		Assert.Equal(75, Find("Shield").GetComponent<ShieldHealth>().health);
		Run("wait 3", "put Star Player", "wait 0.1", "put Obstacle Player", "wait 1");
		Assert.Equal(0.75, Bar(), 2);
		Assert.False(All("Obstacle(Clone)").Last().GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void CarSpillsPizzasOnContactAndEndsTheRunFarAhead()
	{
		Play("boost", "wait 0.5", "put PizzaCar Player", "wait 0.1");
		Assert.Single(All("Pizza(Clone)"));
		Assert.True(Animator("Player").GetFloat("Speed") < 1.1f);
		Assert.False(Find("SpeedEffect").GetComponent<ParticleSystem>().isPlaying);
		// Over 10 s the car keeps spilling pizzas, so the count is checked as a range and not as
		// one exact number.
		Run("wait 10");
		Assert.InRange(All("Pizza(Clone)").Length, 10, 19);
		Run("put PizzaCar -100 0.8 0", "wait 0.1");
		Assert.True(Find("Player").GetComponent<PlayerHealth>().isDead);
	}

	static void Die()
	{
		// With damage at 100, one obstacle ends the run. The prefab keeps this value for the rest
		// of the test, which is why the second Die after restart also kills.
		Example.prefabs["Obstacle"].GetComponent<EnemyDamage>().damage = 100;
		Play("put Obstacle Player", "wait 0.5");
	}

	[Fact]
	public void DeathKeepsTheBestScoreAndTheAdPaysGold()
	{
		ScoreManager.score = 50;
		ScoreManager.gold = 30;
		Die();
		Assert.True(Animator("Player").GetBool("Dead"));
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
		Assert.False(Find("Hud").GetComponent<Canvas>().enabled);
		// Death takes the 30 gold to 0. A second later the ad's finished result has paid 1000.
		Assert.Equal(0, ScoreManager.gold);
		Run("wait 1");
		Assert.Equal(1000, ScoreManager.gold);
		Run("restart");
		ScoreManager.score = 20;
		Die();
		// The second run scores 20, so the saved best of 50 stays and is shown.
		Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("50", Find("Hiscore").GetComponent<Text>().text);
	}

	[Fact]
	public void PauseHoldsTimeAndMusic()
	{
		Play("wait 0.1", "pause", "wait 0.1");
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.Equal("Paused", Find("Paused").GetComponent<Text>().text);
		Assert.False(Sound().audioMusic.isPlaying);
		Run("pause", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Sound().audioMusic.isPlaying);
	}

	[Fact]
	public void SlidersSetTheVolumesAndTheMusicGoesOn()
	{
		Play("sfx 0.3", "music 0.6", "wait 0.1");
		Assert.Equal(0.3f, Sound().audioCar.volume);
		Assert.Equal(0.6f, Sound().audioMusic.volume);
		Run("wait 5");
		Assert.True(Sound().audioMusic.isPlaying);
	}

	[Fact]
	public void HighScoreUnlocksCharactersOnce()
	{
		PlayerPrefs.SetInt("HighScore", 12000);
		Run("unlock");
		UnlockManager unlock = Find("GameController").GetComponent<UnlockManager>();
		Animator first = unlock.characterButton[0].GetComponent<Animator>();
		Assert.Equal(new[] { true, true, false, false }, unlock.characterButton.Select(b => b.interactable));
		Assert.True(first.GetBool("Unlocked") && unlock.characterButton[1].GetComponent<Animator>().GetBool("Unlocked"));
		Assert.Same(unlock.unlockSound, Sound().audioExtra.clip);
		// Clearing the trigger by hand lets the next unlock command show whether it fires again
		// for characters already unlocked.
		first.ResetTrigger("Unlocked");
		Run("unlock", "characters");
		Assert.False(first.GetBool("Unlocked"));
		Assert.Equal(new[] { false, false, true, true }, unlock.lockImg.Select(l => l.activeSelf));
		Assert.False(unlock.banana.activeSelf);
		PlayerPrefs.SetString("Character4", "Unlocked");
		Run("characters");
		Assert.True(unlock.banana.activeSelf);
	}

	[Fact]
	public void RestartBuildsTheSceneAgain()
	{
		GameObject player = Find("Player");
		Run("restart");
		Assert.NotSame(player, Find("Player"));
		Assert.DoesNotContain(player, Engine.objects);
	}

	[Fact]
	public void CameraOnTheWayPointMovesTheNextPiece()
	{
		Play("put Camera Road1", "wait 0.1");
		Assert.Equal(Find("Road1End").transform.position.x, Find("Road2").transform.position.x);
		Assert.Single(Engine.objects, o => o.name.StartsWith("Track"));
	}

	[Fact]
	public void SceneryMovesAndGizmosDrawTheWaypoints()
	{
		Play("put Barrel 20 0 20", "put Walker 30 0 30", "wait 10.1");
		Assert.True(Find("Barrel(Clone)").transform.position.x > 25);
		Assert.Equal(5, Find("Barrel(Clone)").transform.position.z);
		Assert.Equal(-1, Find("Walker(Clone)").transform.forward.z, 3);
		// Gizmos.DrawLine prints to the console, so the output is caught in a StringWriter. The
		// console is restored before the assert, so a failing assert doesn't leave output
		// redirected.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Run("gizmos");
		Console.SetOut(console);
		Assert.Contains("line (-60, 0, 5) -> (-20, 0, 5)", output.ToString());
	}
}
