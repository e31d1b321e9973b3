/*
 * Builds the whole game scene in code, then reads commands from standard input one line at a time,
 * runs each against the live scene and prints a status line after it. Objects made through Prefab
 * are recorded by name in prefabs. Once Build is done they are taken out of the scene, so they
 * serve only as templates that Put copies back in. Command looks up its targets by name or tag on
 * every line and keeps no references between lines. Status lists every Text in the scene, then the
 * health bar's fill and the time scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: builds the game scene in code, turns typed commands into the scene's
/// button clicks, animation events and world events, runs frames, and prints what the HUD shows.
/// </summary>
public static class Example
{
	/// <summary>
	/// Printed whenever a line's command is unknown, an argument is missing or cannot be parsed, or
	/// a named object or prefab is not found; the capitalised words stand for arguments.
	/// </summary>
	const string Usage = "commands: character N | tap | left/right down/up | grow | boost | slow | star | shield | slowcar | stun | pause | options | shop | characters | unlock | restart | music V | sfx V | throw | block | deactivate | gizmos | put NAME WHERE | wait S | show";
	/// <summary>
	/// Keyed by object name; a second Prefab call with the same name replaces the entry.
	/// </summary>
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static void Main()
	{
		SceneManager.scenes[0] = Build;
		SceneManager.LoadScene(0);
		// Stops at end of input, when ReadLine gives null; the status line follows every line
		// read, even one that only printed the usage.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Command(line);
			Console.WriteLine(Status());
		}
	}

	/// <summary>
	/// Scene 0: the road runs toward -x, with the player at the origin and the car ahead of it.
	/// </summary>
	public static void Build()
	{
		// Empties the templates of any earlier build, so Character and Put see only this scene's
		// prefabs.
		prefabs.Clear();
		// Command and Status both find this object by its tag.
		GameObject gc = Make("GameController", null, "GameController");
		Canvas hud = Make("Hud", gc).AddComponent<Canvas>();
		Canvas options = Make("Options", gc).AddComponent<Canvas>();
		// The options canvas starts hidden and the shop shown; the options and shop commands flip
		// each one's enabled flag.
		options.enabled = false;
		Canvas shop = Make("Shop", gc).AddComponent<Canvas>();
		// Status reads the health figure from this Image's fill, which it finds by the HealthBar
		// tag.
		Make("HealthBar", hud, "HealthBar").AddComponent<Image>();
		gc.AddComponent<Animator>();
		gc.AddComponent<LevelManager>();
		gc.AddComponent<Ads>();

		SoundManager sound = gc.AddComponent<SoundManager>();
		// Clip lengths are in seconds and default to 1.
		sound.music = new[] { Clip("Track1", 3), Clip("Track2", 4) };
		sound.coins = new[] { Clip("Coin1"), Clip("Coin2") };
		sound.gameOverClip = Clip("GameOver", 3);
		sound.star = Clip("Star");
		sound.health = Clip("Health");
		sound.buttons = Clip("Button");
		// Seven separate sources on one object, so each field keeps its own clip and playing
		// state.
		sound.audioPlayer = gc.AddComponent<AudioSource>();
		sound.audioObjects = gc.AddComponent<AudioSource>();
		sound.audioPickups = gc.AddComponent<AudioSource>();
		sound.audioMusic = gc.AddComponent<AudioSource>();
		sound.audioButtons = gc.AddComponent<AudioSource>();
		sound.audioExtra = gc.AddComponent<AudioSource>();
		sound.audioCar = gc.AddComponent<AudioSource>();
		sound.musicSlider = Make("MusicSlider", options).AddComponent<Slider>();
		sound.sfxSlider = Make("SfxSlider", options).AddComponent<Slider>();
		sound.musicSlider.value = sound.sfxSlider.value = 1;

		ScoreManager score = gc.AddComponent<ScoreManager>();
		score.scoreText = Label("Score", hud);
		score.goldText = Label("Gold", hud);
		score.shopGoldText = Label("ShopGold", shop);
		score.multiplierText = Label("Multiplier", hud);
		score.highScoreText = Label("HighScore", hud);

		GameOverManager gameOver = gc.AddComponent<GameOverManager>();
		// The Hiscore and Paused labels hang off the controller, not a canvas; Status still prints
		// them, since it gathers every Text in the scene.
		gameOver.hiscoreText = Label("Hiscore", gc);
		gameOver.hud = hud;

		PauseManager pause = gc.AddComponent<PauseManager>();
		pause.pausedText = Label("Paused", gc);
		pause.options = options;
		pause.shop = shop;
		pause.music = sound.audioMusic;

		PowerUpManager powerUps = gc.AddComponent<PowerUpManager>();
		powerUps.shieldSound = Clip("ShieldUp");
		powerUps.stunSound = Clip("Stun");

		UnlockManager unlock = gc.AddComponent<UnlockManager>();
		unlock.unlockSound = Clip("Unlock");
		unlock.banana = Make("Banana", shop);
		// Slot i holds the lock image and button of Character i+1; Character0 has neither. The
		// buttons start not interactable, and Character refuses a character whose button is still
		// so.
		unlock.lockImg = new GameObject[4];
		unlock.characterButton = new Button[4];
		for (int i = 0; i < 4; i++)
		{
			unlock.lockImg[i] = Make("Lock" + (i + 1), shop);
			unlock.characterButton[i] = Make("Character" + (i + 1) + "Button", shop).AddComponent<Button>();
			unlock.characterButton[i].interactable = false;
			unlock.characterButton[i].gameObject.AddComponent<Animator>();
		}
		// Each ability gets an object named like GrowAbility that holds the fill Image, with a
		// child GrowButton that holds the Button; Ability finds the object by that name and
		// reaches the button through GetComponentInChildren.
		foreach (string ability in new[] { "Grow", "Boost", "Slow", "Star" })
		{
			GameObject button = Make(ability + "Ability", gc);
			button.AddComponent<Image>();
			AbilityCooldown cooldown = button.AddComponent<AbilityCooldown>();
			cooldown.timer = 20;
			cooldown.sound = Clip(ability + "Ready");
			Make(ability + "Button", button).AddComponent<Button>();
		}

		BuildPlayer();
		BuildCar();
		BuildRoad();
		BuildWorld();
		// Every prefab, with its children, leaves the scene's object list, so Find, Show, Status
		// and the frame loop skip it until Put makes a copy.
		foreach (GameObject prefab in prefabs.Values)
			Engine.Detach(prefab);
	}

	static void BuildPlayer()
	{
		GameObject player = At(Make("Player", null, "Player"), 0, 0.8f, 0);
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		PlayerController controller = player.AddComponent<PlayerController>();
		// While disabled, the controller gets no Start or Update from the frame loop.
		controller.enabled = false;
		controller.speed = 10;
		controller.starTimer = 10;
		controller.starPower = Make("StarPower", player).AddComponent<ParticleSystem>();
		controller.speedEffect = Make("SpeedEffect", player).AddComponent<ParticleSystem>();
		controller.slowEffect = Make("SlowEffect", player).AddComponent<ParticleSystem>();
		controller.dust = Make("Dust", player).AddComponent<ParticleSystem>();
		PlayerHealth health = player.AddComponent<PlayerHealth>();
		health.startingHealth = 100;
		health.lerpSpeed = 5;
		health.spawnPoint = Make("SpawnPoint", player).transform;
		// Five templates, Character0 to Character4, for the character command; only 1 to 4 go
		// through the unlock check.
		for (int i = 0; i < 5; i++)
		{
			GameObject character = Prefab("Character" + i);
			character.AddComponent<Animator>();
			character.AddComponent<MeshRenderer>();
			character.AddComponent<CharacterSound>().hurtAudio = new[] { Clip("Hurt" + i), Clip("Ouch" + i) };
		}

		GameObject shield = At(Make("Shield"), -1.5f, 0.8f, 0);
		shield.AddComponent<Animator>();
		shield.AddComponent<ShieldHealth>();
		shield.AddComponent<BoxCollider>();
	}

	static void BuildCar()
	{
		// The parent sits 10 units down the road; PizzaCar and its children start on the same
		// spot, since Make copies the parent's position.
		GameObject carParent = At(Make("PizzaCarParent"), -10, 0.8f, 0);
		GameObject car = Make("PizzaCar", carParent, "PizzaCar");
		car.AddComponent<Rigidbody>();
		car.AddComponent<ParticleSystem>();
		car.AddComponent<BoxCollider>();
		PizzaCarController pizzaCar = car.AddComponent<PizzaCarController>();
		pizzaCar.animParent = carParent.AddComponent<Animator>();
		pizzaCar.anim = Make("PizzaCarModel", car).AddComponent<Animator>();
		pizzaCar.pizza = Prefab("Pizza");
		pizzaCar.pizza.AddComponent<Rigidbody>();
		pizzaCar.block = Prefab("Block");
		pizzaCar.block.AddComponent<Rigidbody>();
		pizzaCar.handBlock = Make("HandBlock", car);
		pizzaCar.spawnPoint = Make("PizzaSpawnPoint", car).transform;
		pizzaCar.castPoint = Make("CastPoint", car).transform;
		pizzaCar.snowFlake = Make("SnowFlake", car);
		// The snowflake and stun stars start inactive, so Find, Show and the frame loop skip them
		// and anything under them until they are set active.
		pizzaCar.snowFlake.SetActive(false);
		pizzaCar.stunStars = Make("StunStars", car);
		pizzaCar.stunStars.SetActive(false);
		pizzaCar.hitSound = Clip("CarHit");
		pizzaCar.throwSound = Clip("Throw");
		pizzaCar.tiresSound = Clip("Tires");
		pizzaCar.characterSound = Clip("Driver");
	}

	static void BuildRoad()
	{
		GameObject[] tracks = { Prefab("TrackStraight"), Prefab("TrackBend") };
		NewRoad first = Road("Road1", 0, "WayPoint", tracks);
		NewRoad second = Road("Road2", -100, "Untagged", tracks);
		// Each piece names the other as next, so the two form a loop.
		first.nextEnviroment = second.transform;
		second.nextEnviroment = first.transform;
		At(Make("Camera", null, "MainCamera"), 0, 5, 0).AddComponent<BoxCollider>();

		Waypointer[] waypoints = new Waypointer[3];
		for (int i = 0; i < 3; i++)
			waypoints[i] = At(Make("Waypoint" + (i + 1)), -20 - 20 * i, 0, 5 - 10 * (i % 2)).AddComponent<Waypointer>();
		for (int i = 0; i < 3; i++)
			waypoints[i].nextWayPoint = waypoints[(i + 1) % 3].transform;
	}

	static NewRoad Road(string name, float x, string tag, GameObject[] tracks)
	{
		GameObject piece = At(Make(name, null, tag), x, 0, 0);
		BoxCollider box = piece.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A trigger box 100 long in x and 20 wide: Road1 at x 0 covers -50 to 50 and Road2 at -100
		// covers -150 to -50, so the two meet at -50.
		box.size = new Vector3(100, 1, 20);
		NewRoad road = piece.AddComponent<NewRoad>();
		road.trackPool = tracks;
		// End marks the piece's far edge toward -x: -50 for Road1, -150 for Road2.
		road.end = At(Make(name + "End", piece), x - 50, 0, 0).transform;
		return road;
	}

	static void BuildWorld()
	{
		Pickup("Coin", "Pickup").gold = 10;
		Pickup("Point", "Pickup").score = 5;
		Pickup("Heart", "Pickup").health = 20;
		Pickup("Star", "Star");
		Obstacle("Obstacle");
		GameObject barrel = Obstacle("Barrel");
		barrel.AddComponent<Rigidbody>();
		barrel.AddComponent<BarrelRotator>().speed = 0.5f;
		Prefab("Tree").AddComponent<Rotator>().roty = 1;
		Prefab("Walker").AddComponent<WalkBehavior>();
		GameObject fire = Prefab("Fire");
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<ParticlePlay>();
	}

	static PickupsRotator Pickup(string name, string tag)
	{
		GameObject pickup = Prefab(name, tag);
		// A trigger, so a pickup's first overlap calls OnTriggerEnter rather than OnCollisionEnter
		// on both objects.
		pickup.AddComponent<BoxCollider>().isTrigger = true;
		pickup.AddComponent<MeshRenderer>();
		EffectChanger effects = pickup.AddComponent<EffectChanger>();
		effects.startEffect = Make("StartEffect", pickup).AddComponent<ParticleSystem>();
		effects.pickupEffect = Make("PickupEffect", pickup).AddComponent<ParticleSystem>();
		PickupsRotator rotator = pickup.AddComponent<PickupsRotator>();
		rotator.minyRot = 45;
		rotator.maxyRot = 90;
		return rotator;
	}

	static GameObject Obstacle(string name)
	{
		// Every obstacle is tagged Enemy and carries 25 damage.
		GameObject obstacle = Prefab(name, "Enemy");
		EnemyDamage damage = obstacle.AddComponent<EnemyDamage>();
		damage.damage = 25;
		damage.hitSound = Clip("Crash");
		obstacle.AddComponent<CheckPower>();
		obstacle.AddComponent<MeshRenderer>();
		obstacle.AddComponent<ParticleSystem>();
		obstacle.AddComponent<BoxCollider>();
		return obstacle;
	}

	static GameObject Make(string name, Object parent = null, string tag = "Untagged")
	{
		GameObject made = new GameObject(name) { tag = tag };
		// The parent may be a GameObject or any component, such as a Canvas; anything else, or
		// null, leaves the object at the root.
		Transform parentTransform = (parent as GameObject)?.transform ?? (parent as Component)?.transform;
		if (parentTransform != null)
			made.transform.position = parentTransform.position;
		made.transform.parent = parentTransform;
		return made;
	}

	/// <summary>
	/// Records the template under its name, replacing an earlier one of that name, and returns it.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") => prefabs[name] = Make(name, null, tag);

	static GameObject At(GameObject made, float x, float y, float z)
	{
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

	static Text Label(string name, Object parent) => Make(name, parent).AddComponent<Text>();

	/// <summary>
	/// Runs one command; an unknown one or a missing argument prints the usage line.
	/// </summary>
	public static void Command(string line)
	{
		// Runs of spaces are dropped, so an empty line gives no words; FirstOrDefault then yields
		// null, which falls to default and prints the usage.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Looked up again on every call, so each command acts on the objects the scene holds now.
		GameObject gc = GameObject.FindWithTag("GameController");
		GameObject player = GameObject.Find("Player");
		PlayerController controller = player.GetComponent<PlayerController>();
		PowerUpManager powerUps = gc.GetComponent<PowerUpManager>();
		UnlockManager unlock = gc.GetComponent<UnlockManager>();
		PizzaCarController car = GameObject.Find("PizzaCar").GetComponent<PizzaCarController>();
		try
		{
			switch (words.FirstOrDefault())
			{
				// A non-number gives FormatException, and a number with no Character prefab, such
				// as 5, gives KeyNotFoundException; both print the usage.
				case "character": Character(int.Parse(words[1]), player, unlock, gc); break;
				case "tap": controller.TapToStart(); break;
				case "left": controller.runLeft(Down(words[1])); break;
				case "right": controller.runRight(Down(words[1])); break;
				case "grow": Ability("Grow", controller.Grow); break;
				case "boost": Ability("Boost", controller.Boost); break;
				case "slow": Ability("Slow", controller.Slow); break;
				case "star": Ability("Star", controller.Star); break;
				case "shield": powerUps.Shield(); break;
				case "slowcar": powerUps.Slow(); break;
				case "stun": powerUps.Stun(); break;
				case "pause": gc.GetComponent<PauseManager>().Pause(); break;
				case "options": case "shop": Toggle(Named(words[0] == "shop" ? "Shop" : "Options").GetComponent<Canvas>()); break;
				case "characters": unlock.CheckUnlock(); break;
				case "unlock": unlock.UnlockCharacters(); break;
				case "restart": gc.GetComponent<LevelManager>().LoadLevel(0); break;
				case "music": gc.GetComponent<SoundManager>().musicSlider.value = float.Parse(words[1]); break;
				case "sfx": gc.GetComponent<SoundManager>().sfxSlider.value = float.Parse(words[1]); break;
				case "throw": car.ThrowBlock(); break;
				case "block": car.ActivateBlock(); break;
				case "deactivate": player.GetComponent<PlayerHealth>().Deactivate(); break;
				case "gizmos": Engine.Send("OnDrawGizmos"); break;
				// With five words the last three are x y z, as in put Coin 1 0 0; with three, the
				// copy goes to the named object's position, as in put Coin Player. Four words fail
				// at words[4] and print the usage.
				case "put": Put(words[1], words.Length > 3 ? new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4])) : Named(words[2]).transform.position); break;
				// Runs round(S / 0.02) frames, so wait 1 runs 50.
				case "wait": Engine.Run(float.Parse(words[1])); break;
				case "show": Show(); break;
				default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
		{
			Console.WriteLine(Usage);
		}
	}

	/// <summary>
	/// Any word other than down or up is handled like a bad number and prints the usage.
	/// </summary>
	static bool Down(string word) => word == "down" ? true : word == "up" ? false : throw new FormatException();

	/// <summary>
	/// Find gives null for a missing or inactive object; the exception routes that case to
	/// Command's usage line.
	/// </summary>
	static GameObject Named(string name) => GameObject.Find(name) ?? throw new KeyNotFoundException(name);

	static void Toggle(Canvas canvas) => canvas.enabled = !canvas.enabled;

	/// <summary>
	/// The shop's character buttons: 1 to 4 only once unlocked.
	/// </summary>
	static void Character(int number, GameObject player, UnlockManager unlock, GameObject gc)
	{
		// The prefab is fetched before the lock check, so an unknown number fails here. The button
		// at index number - 1 belongs to the character, e.g. Character3 uses characterButton[2].
		GameObject character = prefabs["Character" + number];
		if (number > 0 && !unlock.characterButton[number - 1].interactable)
		{
			Console.WriteLine(character.name + " is locked");
			return;
		}
		player.GetComponent<PlayerHealth>().References(character);
		gc.GetComponent<LevelManager>().LastPlayed(character.name);
	}

	/// <summary>
	/// An ability button works only while enabled; a press empties its fill.
	/// </summary>
	static void Ability(string name, Action press)
	{
		GameObject ability = Named(name + "Ability");
		// Tests the Button's enabled flag, not interactable; the fill is emptied before the press
		// runs.
		if (!ability.GetComponentInChildren<Button>().enabled)
			return;
		ability.GetComponent<Image>().fillAmount = 0;
		press();
	}

	static void Put(string name, Vector3 where)
	{
		// A prefab name places a new copy with the prefab's rotation; any other name moves the
		// active object of that name, and a name that matches neither prints the usage.
		if (prefabs.TryGetValue(name, out GameObject prefab))
			Object.Instantiate(prefab, where, prefab.transform.rotation);
		else
			Named(name).transform.position = where;
	}

	static void Show()
	{
		// Skip(1) drops the Transform, which the GameObject constructor always adds first; each
		// other component prints its own ToString, e.g. on or off for a Behaviour.
		foreach (GameObject shown in Engine.objects.Where(o => o.activeInHierarchy))
			Console.WriteLine($"{shown.name} [{shown.tag}] at {shown.transform.position} {shown.transform.rotation}: " + string.Join("; ", shown.components.Skip(1).Select(c => $"{c.GetType().Name} {c}")));
	}

	static string Status()
	{
		// Texts come from every object in the list, active or not, in creation order.
		IEnumerable<string> texts = Engine.objects.SelectMany(o => o.components.OfType<Text>()).Select(t => $"{t.gameObject.name} {t.text}");
		// The fill prints with up to two decimals, e.g. 0.75 or 1.
		return string.Join(" | ", texts) + $" | Health {GameObject.FindWithTag("HealthBar").GetComponent<Image>().fillAmount:0.##} | TimeScale {Time.timeScale}";
	}
}
