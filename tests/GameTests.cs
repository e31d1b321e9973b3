using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	[Fact]
	public void CoinAddsItsGold()
	{
		ScoreManager.gold = 0;
		Engine.exceptions = 0;
		Engine.Load(() =>
		{
			SoundManager sound = new GameObject("GameController") { tag = "GameController" }.AddComponent<SoundManager>();
			sound.enabled = false;
			sound.coins = new[] { new AudioClip() };
			sound.audioPickups = sound.audioMusic = sound.gameObject.AddComponent<AudioSource>();
			sound.musicSlider = sound.gameObject.AddComponent<Slider>();
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<BoxCollider>();
			player.AddComponent<PlayerController>().enabled = false;
			GameObject coin = new GameObject("Coin") { tag = "Pickup" };
			coin.AddComponent<BoxCollider>().isTrigger = true;
			coin.AddComponent<MeshRenderer>();
			EffectChanger effects = coin.AddComponent<EffectChanger>();
			effects.startEffect = coin.AddComponent<ParticleSystem>();
			effects.pickupEffect = effects.startEffect;
			coin.AddComponent<PickupsRotator>().gold = 10;
		});
		Time.timeScale = 1;
		Engine.Run(0.02f);
		Assert.Equal(10, ScoreManager.gold);
		Assert.False(GameObject.Find("Coin").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(0, Engine.exceptions);
	}
}
