using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the bar scene as its Unity scene would hold it, built in code on the stand-in engine,
/// and the frames that pad input drives. Art is blank placeholders named after what they show.
/// </summary>
public static class BarScene
{
	static List<GameObject> scene;

	/// <summary>A field of the target's script, private [SerializeField] ones too.</summary>
	public static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

	/// <summary>Sets fields the way the Inspector does: name, value, name, value…</summary>
	public static T Set<T>(T target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Field(target, (string)fields[i]).SetValue(target, fields[i + 1]);
		return target;
	}

	static T Add<T>(GameObject g, params object[] fields) where T : Component, new() => Set(g.AddComponent<T>(), fields);

	/// <summary>A scene object, or a child; a prefab is a plain new GameObject that is never loaded.</summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
	{
		var g = new GameObject(name);
		if (parent is null)
			scene.Add(g);
		else
			g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Sound Sound(string name, bool loop = false) => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = loop };

	/// <summary>Destroys the scene that runs and starts a new one (Awake), with this many pads plugged in.</summary>
	public static void Load(int pads = 4)
	{
		scene = new List<GameObject>();
		Input.joystickNames = Enumerable.Repeat("Gamepad", pads).ToArray();
		var sprites = Enum.GetNames(typeof(Ingredient)).Select(n => new Sprite { name = n }).ToArray();

		var camera = Make("Main Camera", 0, 15, -20);
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -15, 20));
		camera.AddComponent<Camera>();
		Add<AudioManager>(Make("AudioManager", 0, 0, 0), "sounds", new[] { Sound("bg", true), Sound("bar_ambience", true),
			Sound("fill_beer"), Sound("burp1"), Sound("burp2"), Sound("ew_boy"), Sound("ew_girl"), Sound("main"), Sound("s") });
		Make("UIManager", 0, 0, 0).AddComponent<UIManager>();
		Make("Points", 0, 0, 0).AddComponent<TextMeshProUGUI>();

		// Customer prefab; Client hides children 0 and 3 when served.
		var customer = new GameObject("Customer");
		customer.AddComponent<Animator>();
		Add<SphereCollider>(customer, "radius", 1.5f);
		Make("Thirst", 0, 2.5f, 0, customer);
		Make("Body", 0, 0, 0, customer);
		var puf = Make("Puf", 0, 1, 0, customer).AddComponent<ParticleSystem>();
		var order = Make("Order", 0, 3, 0, customer);
		order.AddComponent<BillBoard>();
		var slots = Enumerable.Range(1, 3).Select(i => Make("Order" + i, i - 2, 0, 0, order).AddComponent<SpriteRenderer>()).ToArray();
		Add<Client>(customer, "LifeTime", 90f, "puf", puf, "spriteArray", sprites,
			"spriteRendererFirst", slots[0], "spriteRendererSecond", slots[1], "spriteRendererThird", slots[2]);
		Add<ClientManager>(Make("ClientManager", 0, 0, 0), "minTime", 2f, "maxTime", 5f, "maxClients", 3, "_clientPrefabs", new[] { customer },
			"_spawnPoints", new[] { -6, -2, 2, 6 }.Select(x => Make("Customer spot", x, 0, -6).transform).ToArray());

		// Player prefabs, one model each.
		var mug = new GameObject("Beer mug");
		var players = Enumerable.Range(1, 4).Select(n =>
		{
			var player = new GameObject("Player" + n);
			player.AddComponent<CharacterController>();
			player.AddComponent<Animator>();
			Add<MovementController>(player, "running", Make("Dust", 0, 0, 0, player).AddComponent<ParticleSystem>());
			Add<PlayerInventory>(player, "itemHolder", Make("Hand", 0.5f, 1, 0.5f, player).transform, "cervezaPrefab", mug,
				"ColectParticle", Make("Sparkle", 0, 1, 0, player).AddComponent<ParticleSystem>(),
				"cerveza", new Cerveza { _ingredient1 = Ingredient.NONE, _ingredient2 = Ingredient.NONE, _ingredient3 = Ingredient.NONE });
			return player;
		}).ToArray();
		Add<InputsManager>(Make("InputsManager", 0, 0, 0), "_playerPrefabs", players,
			"_playerSpawnPoints", new[] { 0, 2, 4, 6 }.Select(x => Make("Player spot", x, 0, 0).transform).ToArray());

		foreach (var ingredient in Enum.GetValues<Ingredient>().Where(i => i != Ingredient.NONE))
		{
			var station = Make(ingredient + " station", 4 * (int)ingredient - 8, 0, 5);
			Add<SphereCollider>(station, "radius", 1.5f);
			Add<CollectIngredient>(station, "ingredient", ingredient, "ingredientPrefab", new GameObject(ingredient + " model"));
		}
		var pot = Make("Pot", -2, 0, 10);
		Add<SphereCollider>(pot, "radius", 1.5f);
		var potSlots = Enumerable.Range(1, 3).Select(i => Make("Pot" + i, i - 2, 2, 0, pot).AddComponent<SpriteRenderer>()).ToArray();
		var cazuela = Add<SetIngredient>(pot, "spriteArray", sprites, "firstRenderer", potSlots[0], "secondRenderer", potSlots[1], "thirdRenderer", potSlots[2]);
		var tap = Make("Tap", 2, 0, 10);
		Add<SphereCollider>(tap, "radius", 1.5f);
		Add<CollectBeer>(tap, "cazuela", cazuela);

		// Prototype pieces.
		var mash = Make("Mash", -14, 0, 0);
		var wood = new Color(0.6f, 0.4f, 0.2f, 1);
		Add<Renderer>(mash, "material", new Material { name = "Wood", color = wood });
		mash.AddComponent<SphereCollider>();
		var interactible = Add<MakeItemIteractible>(mash, "mat", new Material { name = "Wood", color = wood },
			"tmpMat", new Material { name = "Highlight", color = new Color(1, 1, 0, 1) });
		var slider = Make("Slider", 0, 0, 0);
		slider.AddComponent<Slider>();
		var buttons = Add<TmpMachacaButtons>(slider, "pos", mash, "canIpress", interactible);
		var sliderText = Make("Slider value", 0, 0, 0);
		sliderText.AddComponent<Text>();
		Add<SliderValueToText>(sliderText, "sliderUI", slider.GetComponent<Slider>());
		var hand = Make("Mash hand", -14, 1, 2);
		Add<PickUpObj>(hand, "colectObj", new GameObject("Mashed beer"), "hand", hand, "pickUps", buttons);
		var popUp = Make("PopUp", -14, 0, 8);
		Add<SphereCollider>(popUp, "radius", 1.5f);
		var popUpSprite = Make("PopUp sprite", 0, 2, 0, popUp);
		popUpSprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Press space" };
		Add<PopUp>(popUp, "sprite", popUpSprite);
		Make("Traveller", 14, 1, 0).AddComponent<SimpleMultiplayerPlayer>();

		Engine.Load(scene.ToArray());
	}

	/// <summary>
	/// One line of input: a number N runs N frames with nothing pressed; otherwise one frame with these
	/// tokens (buttons, Name=value axes, space, and Teleport, the PlayerInput action).
	/// </summary>
	public static void Run(string line)
	{
		var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var idle = tokens is [var word] && int.TryParse(word, out var frames) ? frames : -1;
		if (tokens.Contains("Teleport"))
			UnityEngine.Object.FindObjectOfType<SimpleMultiplayerPlayer>().gameObject.SendMessage("OnTeleport");
		for (int i = 0; i < (idle < 0 ? 1 : idle); i++)
		{
			Input.SetFrame(idle < 0 ? tokens : new string[0]);
			Engine.Frame();
		}
	}
}
