/*
 * Plays the example bar scene through BarScene.Run, with the line format the console host reads,
 * and checks the game scripts through their fields, shown sprites, audio state and the static
 * score. Helpers build on one another: Run feeds lines, WalkTo steers player 1 by stick axes,
 * Press and Wait give the frames an interaction and its lock take, and Brew and Serve chain
 * stations, pot, tap and customer. Private fields are read and written by reflection, and each
 * test reloads the scene since the engine's state is static.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Ingredient;
using Object = UnityEngine.Object;

// The stand-in engine's state is static: one scene, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's bar scene afresh and plays it with pad input, frame by frame.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so every test starts on a freshly loaded scene
	/// with four pads.
	/// </summary>
	public GameTests() => BarScene.Load();

	/// <summary>
	/// Reads a field, private ones too, through BarScene.Field; a wrong name fails with a null
	/// reference.
	/// </summary>
	static T Get<T>(object target, string field) => (T)BarScene.Field(target, field).GetValue(target);

	/// <summary>
	/// Each line is one BarScene.Run call: a bare number idles that many frames, anything else is a
	/// single frame.
	/// </summary>
	static void Run(string lines) => Array.ForEach(lines.Split('\n'), BarScene.Run);

	static Cerveza Beer(Ingredient a, Ingredient b, Ingredient c) => new Cerveza { _ingredient1 = a, _ingredient2 = b, _ingredient3 = c };

	static PlayerInventory Join()
	{
		// One frame with StartP1 pressed joins pad 1's player; the first PlayerInventory found is
		// taken as that player.
		Run("StartP1");
		return Object.FindObjectOfType<PlayerInventory>();
	}

	/// <summary>Pushes player 1's stick toward the target until the player stands there.</summary>
	static void WalkTo(Component player, Vector3 target)
	{
		for (int i = 0; i < 1000; i++)
		{
			var way = target - player.transform.position;
			way.y = 0;
			if (way.magnitude < 0.1f)
				break;
			way = way.normalized;
			// The stick is sent negated because, as StickMovesAndTurnsThePlayer shows, a
			// HorizontalP1 of -1 moves the player toward +x; a target straight along +x gives
			// HorizontalP1=-1.
			Run(FormattableString.Invariant($"HorizontalP1={-way.x} VerticalP1={-way.z}"));
		}
		Run("HorizontalP1=0 VerticalP1=0");
	}

	static void WalkTo(Component player, string name) => WalkTo(player, GameObject.Find(name).transform.position);

	/// <summary>ButtonP1, then the frame in which the player's trigger acts on it.</summary>
	static void Press() => Run("ButtonP1\n1");

	/// <summary>
	/// 155 frames are 3.1 s at 0.02 s each, just past the lock that
	/// ButtonAtAStationCollectsItsIngredientAndLocksMovement measures.
	/// </summary>
	static void Wait() => Run("155");

	static void Brew(Component player, params Ingredient[] ingredients)
	{
		foreach (var ingredient in ingredients)
		{
			WalkTo(player, ingredient + " station");
			Press();
			Wait();
			WalkTo(player, "Pot");
			Press();
			Wait();
		}
	}

	/// <summary>Brews these, pours the beer and hands it to the customer once it has secondsLeft or less to wait.</summary>
	static void Serve(Component player, Client client, Ingredient[] ingredients, float secondsLeft = float.PositiveInfinity)
	{
		Brew(player, ingredients);
		WalkTo(player, "Tap");
		Press();
		Wait();
		WalkTo(player, client.transform.position);
		// Idles until the customer's initTime plus LifeTime minus secondsLeft; with the default
		// infinity the bound is negative infinity and no frame is spent.
		while (Time.time < Get<float>(client, "initTime") + Get<float>(client, "LifeTime") - secondsLeft)
			Run("1");
		Press();
	}

	/// <summary>What a customer's order shows.</summary>
	static Ingredient[] Order(Client client) => new[] { client.spriteRendererFirst, client.spriteRendererSecond, client.spriteRendererThird }.Select(r => Enum.Parse<Ingredient>(r.sprite.name)).ToArray();

	static bool Playing(string name) => AudioManager.instance.IsPlaying(name);

	/// <summary>Draws NONE for every pick of an order's ingredient.</summary>
	class NoneOrders : System.Random
	{
		/// <summary>
		/// Only Range calls with an upper bound of 6 are forced to NONE; the float Range goes
		/// through Next(int), which this class leaves alone.
		/// </summary>
		public override int Next(int minValue, int maxValue) => maxValue == 6 ? (int)NONE : base.Next(minValue, maxValue);
	}

	[Fact]
	public void StartJoinsEachPluggedPadOnce()
	{
		var inputs = Object.FindObjectOfType<InputsManager>();
		var player = Join();
		Assert.True(player.transform.position == Vector3.zero);
		Assert.True(Playing("bg") && Playing("bar_ambience"));
		Run("StartP1");
		Assert.Equal(1, inputs.GetCurrentPlayers());
		Run("StartP2");
		Assert.Equal(2, inputs.GetCurrentPlayers());

		BarScene.Load(1);
		Run("StartP2");
		Assert.Equal(0, Object.FindObjectOfType<InputsManager>().GetCurrentPlayers());
	}

	[Fact]
	public void StickMovesAndTurnsThePlayer()
	{
		var player = Join();
		// One frame with full stick plus 19 idle frames make 20 in all, and the player must end 2
		// units along +x, facing +x.
		Run("HorizontalP1=-1");
		Run("19");
		Assert.Equal(2, player.transform.position.x, 3);
		Assert.Equal(1, player.transform.forward.x, 3);
		// Ten frames on the vertical axis must bring z to 1.
		Run("HorizontalP1=0 VerticalP1=-1");
		Run("9");
		Assert.Equal(1, player.transform.position.z, 3);
	}

	[Fact]
	public void ButtonAtAStationCollectsItsIngredientAndLocksMovement()
	{
		var player = Join();
		var movement = player.GetComponent<MovementController>();
		// Far from every station the button collects nothing and leaves movement on.
		Press();
		Assert.Equal(NONE, Get<Ingredient>(player, "ingredient"));
		Assert.True(movement.enabled);

		WalkTo(player, "MALTA station");
		Press();
		Assert.Equal(MALTA, Get<Ingredient>(player, "ingredient"));
		Assert.Equal("MALTA model(Clone)", GameObject.Find("Hand").transform.GetChild(0).gameObject.name);
		Assert.False(movement.enabled);
		// Movement stays locked through 140 more frames and is back within 15 after that.
		Run("140");
		Assert.False(movement.enabled);
		Run("15");
		Assert.True(movement.enabled);
	}

	[Fact]
	public void PotFillsThreeSlotsInOrder()
	{
		var player = Join();
		var pot = Object.FindObjectOfType<SetIngredient>();
		Brew(player, SETA, MALTA, CACTUS, BAMBU);
		// The fourth ingredient finds every slot taken; the pot keeps the first three in order and
		// the player still ends empty-handed.
		Assert.Equal(new[] { "SETA", "MALTA", "CACTUS" }, new[] { pot.firstRenderer, pot.secondRenderer, pot.thirdRenderer }.Select(r => r.sprite.name));
		Assert.Equal(Beer(SETA, MALTA, CACTUS), Get<Cerveza>(pot, "cerveza"));
		Assert.Equal(NONE, Get<Ingredient>(player, "ingredient"));
	}

	[Fact]
	public void TapPoursThePotsBeer()
	{
		var player = Join();
		var pot = Object.FindObjectOfType<SetIngredient>();
		Brew(player, PUERRO, BAMBU);
		WalkTo(player, "MALTA station");
		Press();
		Wait();
		WalkTo(player, "Tap");
		Press();
		Assert.Equal(Beer(PUERRO, BAMBU, NONE), Get<Cerveza>(player, "cerveza"));
		Assert.Equal(NONE, Get<Ingredient>(player, "ingredient"));
		Assert.Equal("Beer mug(Clone)", GameObject.Find("Hand").transform.GetChild(0).gameObject.name);
		Assert.True(Playing("fill_beer"));
		Assert.Null(pot.firstRenderer.sprite);
		Assert.Equal(Beer(NONE, NONE, NONE), Get<Cerveza>(pot, "cerveza"));

		Wait();
		Press();
		Assert.True(player.GetComponent<MovementController>().enabled);
		Assert.Equal(Beer(PUERRO, BAMBU, NONE), Get<Cerveza>(player, "cerveza"));
	}

	[Fact]
	public void ServingScoresTheBeerAndTheCustomerLeaves()
	{
		var player = Join();
		var manager = Object.FindObjectOfType<ClientManager>();
		// The first frame brings a customer in, which the next lines rely on.
		Run("1");
		// One customer at a time, so that no other runs out of time in this test.
		manager.maxClients = 0;
		var client = Object.FindObjectOfType<Client>();
		var spot = Get<int>(client, "id");
		WalkTo(player, client.transform.position);
		Press();
		Assert.Equal(0, UIManager.instance.points);

		Serve(player, client, Order(client).Where(i => i != NONE).ToArray());
		Assert.Equal(100, UIManager.instance.points);
		Assert.True(Playing("burp1") || Playing("burp2"));
		Assert.False(client.transform.GetChild(0).gameObject.activeSelf || client.transform.GetChild(3).gameObject.activeSelf);
		Wait();
		// The served customer is destroyed after 155 frames and its spot no longer holds its
		// object.
		Assert.True(client == null);
		Assert.NotSame(client.gameObject, manager._clients[spot]);

		client = Object.FindObjectOfType<Client>();
		// A wrong ingredient served with a second left costs 20, so 100 becomes 80, and the
		// customer leaving afterwards costs nothing more.
		Serve(player, client, new[] { Enum.GetValues<Ingredient>().First(i => !Order(client).Contains(i)) }, 1);
		Assert.Equal(80, UIManager.instance.points);
		Assert.True(Playing("ew_boy") || Playing("ew_girl"));
		Wait();
		Assert.Equal(80, UIManager.instance.points);
	}

	[Fact]
	public void CustomersComeToFreeSpotsAndLeaveWhenTimeRunsOut()
	{
		var manager = Object.FindObjectOfType<ClientManager>();
		var most = manager.maxClients;
		var spots = Get<Transform[]>(manager, "_spawnPoints");
		// The first customer's three picks all come out NONE, so its first slot is drawn again.
		var random = typeof(UnityEngine.Random).GetField("random", BindingFlags.NonPublic | BindingFlags.Static);
		// The first customer is forced within the two frames of the next Run; the real generator
		// is put back before any later draw.
		random.SetValue(null, new NoneOrders());
		Run("2");
		random.SetValue(null, new System.Random());
		var first = Object.FindObjectOfType<Client>();
		Assert.Equal(new[] { Get<Cerveza>(first, "beer")._ingredient1, NONE, NONE }, Order(first));
		Assert.NotEqual(NONE, Order(first)[0]);
		// At 0.02 s a frame, 100 frames are 2 s, 305 are 6.1 s and 4500 are 90 s; the bounds
		// require one customer at first, at least two by 6.1 s and never more than maxClients,
		// each at its own spot.
		for (int frame = 2; frame < 4500; frame++)
		{
			var here = Enumerable.Range(0, 4).Where(i => manager._clients[i] != null).ToList();
			Assert.InRange(here.Count, frame < 305 ? 1 : 2, frame < 100 ? 1 : most);
			Assert.All(here, i => Assert.True(manager._clients[i].transform.position == spots[i].position));
			Run("1");
		}
		foreach (var client in manager._clients.Where(c => c != null).Select(c => c.GetComponent<Client>()))
		{
			var beer = Get<Cerveza>(client, "beer");
			Assert.Equal(new[] { beer._ingredient1, beer._ingredient2, beer._ingredient3 }, Order(client));
		}
		Assert.Equal(0, UIManager.instance.points);
		// Time.time is now 90 s, the LifeTime BarScene gives customers; ten frames more let the
		// first one run out, costing 10 points and hiding its order bubble.
		Run("10");
		Assert.Equal(-10, UIManager.instance.points);
		Assert.False(first.transform.GetChild(3).gameObject.activeSelf);
		Wait();
		Assert.True(first == null);
	}

	[Fact]
	public void PointsTextFollowsTheScore()
	{
		var points = GameObject.Find("Points").GetComponent<TextMeshProUGUI>();
		Run("1");
		Assert.Equal("Points: 0", points.text);
		// setPoints adds to the score: 0 + 100 - 120 = -20, which the text shows after the next
		// frame.
		UIManager.instance.setPoints(100);
		UIManager.instance.setPoints(-120);
		Run("1");
		Assert.Equal("Points: -20", points.text);
	}

	[Fact]
	public void AudioManagerActsOnTheNamedSound()
	{
		var audio = AudioManager.instance;
		Run("1");
		audio.Pause("bg");
		Assert.False(Playing("bg"));
		audio.Resume("bg");
		Assert.True(Playing("bg"));
		audio.Stop("bg");
		Assert.False(Playing("bg"));
		Assert.True(Playing("bar_ambience"));
		audio.Play("burp2");
		Assert.True(Playing("burp2"));
		foreach (var act in new Action<string>[] { audio.Play, audio.Pause, audio.Resume, audio.Stop })
			act("nothing");

		audio.SetVolumeMusic(0.3f);
		audio.SetVolumeSFX(0.6f);
		// Nine sounds in BarScene's order: only main takes the music volume and s the SFX volume,
		// as the assertion expects.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 0.3f, 0.6f }, audio.sounds.Select(s => s.source.volume));

		var secondAudio = Object.Instantiate(audio.gameObject, Vector3.zero, Quaternion.identity);
		var secondUI = Object.Instantiate(UIManager.instance.gameObject, Vector3.zero, Quaternion.identity);
		Run("1");
		// Copies of either singleton are destroyed by the next frame and the first instance stays
		// the one in instance.
		Assert.True(secondAudio == null && secondUI == null);
		Assert.Same(audio, AudioManager.instance);
	}

	[Fact]
	public void SpaceNearTheMashCountsUpToPickUp()
	{
		var player = Join();
		var slider = GameObject.Find("Slider").GetComponent<Slider>();
		var hand = GameObject.Find("Mash hand").transform;
		// Each press is a space frame then a released frame, since wasPressedThisFrame is set only
		// when space was not held the frame before; far from the mash nothing is counted.
		Run("space\n1");
		Assert.Equal(0, slider.value);

		WalkTo(player, new Vector3(-12, 0, 0));
		for (int i = 0; i < 8; i++)
			Run("space\n1");
		Assert.Equal(8, slider.value);
		Assert.Equal("Slider value = 8", GameObject.Find("Slider value").GetComponent<Text>().text);
		Run("space\n1");
		Assert.Equal("Mashed beer(Clone)", hand.GetChild(0).gameObject.name);
		Assert.Equal(0, slider.GetComponent<TmpMachacaButtons>().buttonPresed);
	}

	[Fact]
	public void InteractableTakesTheHighlightWhileSomethingIsInside()
	{
		var player = Join();
		var item = Object.FindObjectOfType<MakeItemIteractible>();
		var material = item.GetComponent<Renderer>().material;
		WalkTo(player, new Vector3(-12, 0, 0));
		Assert.Equal(item.tmpMat.color, material.color);
		WalkTo(player, new Vector3(-6, 0, 0));
		Assert.Equal(item.mat.color, material.color);
	}

	[Fact]
	public void PopUpShowsInsideAndFlashesWhileSpaceIsHeld()
	{
		var player = Join();
		var popUp = Object.FindObjectOfType<PopUp>();
		var sprite = popUp.sprite.GetComponent<SpriteRenderer>();
		Assert.False(popUp.sprite.activeSelf);
		WalkTo(player, popUp.transform.position);
		Assert.True(popUp.sprite.activeSelf);
		// Holding space tints the sprite between green and red by Mathf.PingPong of the time with
		// length 2.
		Run("space");
		Assert.Equal(Color.Lerp(Color.green, Color.red, Mathf.PingPong(Time.time, 2)), sprite.color);
		// This point is 4 units from the PopUp, well outside its 1.5 radius, so the sprite hides.
		WalkTo(player, new Vector3(-14, 0, 4));
		Assert.False(popUp.sprite.activeSelf);
	}

	[Fact]
	public void OrderBubbleFacesTheCamera()
	{
		Run("2");
		var bubble = Object.FindObjectOfType<Client>().transform.GetChild(3);
		var toCamera = (Camera.main.transform.position - bubble.position).normalized;
		Assert.True((bubble.forward - toCamera).magnitude < 1e-3f);
	}

	[Fact]
	public void TeleportMovesWithinTheArena()
	{
		var traveller = Object.FindObjectOfType<SimpleMultiplayerPlayer>().transform;
		Run("Teleport");
		Assert.InRange(traveller.position.x, -75, 74);
		Assert.Equal(0.5f, traveller.position.y);
		Assert.InRange(traveller.position.z, -75, 74);
	}

	[Fact]
	public void CheckBeerWantsEachOrderedSlotInAnyOrder()
	{
		Run("2");
		var client = Object.FindObjectOfType<Client>();
		// Each row sets the customer's order, serves a beer and expects the score change: the same
		// ingredients in any order, duplicates included, give 100, and any missing or extra one
		// gives -20.
		foreach (var (order, served, points) in new[]
		{
			(Beer(MALTA, SETA, CACTUS), Beer(CACTUS, MALTA, SETA), 100),
			(Beer(MALTA, SETA, CACTUS), Beer(SETA, CACTUS, PUERRO), -20),
			(Beer(MALTA, SETA, CACTUS), Beer(MALTA, PUERRO, CACTUS), -20),
			(Beer(MALTA, SETA, CACTUS), Beer(SETA, MALTA, PUERRO), -20),
			(Beer(MALTA, MALTA, SETA), Beer(MALTA, SETA, SETA), 100),
			(Beer(BAMBU, NONE, NONE), Beer(BAMBU, NONE, NONE), 100),
			(Beer(BAMBU, NONE, NONE), Beer(BAMBU, SETA, CACTUS), -20),
		})
		{
			var before = UIManager.instance.points;
			BarScene.Set(client, "beer", order);
			client.CheckBeer(served);
			Assert.Equal(points, UIManager.instance.points - before);
		}
	}
}
