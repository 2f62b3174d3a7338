// Stand-in for Unity's components, input and output, its UI package, TextMeshPro and the Input System
// package, not the engine: the members the scripts in src/ call. The screen and the speakers are
// lines on standard output.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Gizmos
	{
		public static Color color;
		public static (Vector3 center, float radius) sphere;
		public static void DrawSphere(Vector3 center, float radius) => sphere = (center, radius);
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters;
		public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
		public void SetTrigger(string name) => SetBool(name, true);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool paused;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			paused = false;
			Console.WriteLine("[speaker] plays " + clip.name);
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= paused;
			paused = false;
		}

		public void Stop() => isPlaying = paused = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		Sprite shown;
		public Color color;

		public Sprite sprite
		{
			get => shown;
			set
			{
				if (!ReferenceEquals(value, shown))
					Engine.Screen(gameObject, gameObject.name + " at " + transform.position + " shows " + (value is null ? "nothing" : value.name));
				shown = value;
			}
		}
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectOfType<Camera>();

		/// <summary>A plain perspective projection from the camera's position; z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(v.x / v.z, v.y / v.z, v.z);
		}
	}

	/// <summary>The pads: the host plugs them in and hands over each frame's input.</summary>
	public static class Input
	{
		public static string[] joystickNames = new string[0];
		static HashSet<string> down = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static string[] GetJoystickNames() => joystickNames;
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

		/// <summary>
		/// Not a Unity member, the host's: one frame's input, as button names pressed this frame,
		/// Name=value axes held until changed, and "space" while the keyboard's space is held.
		/// </summary>
		public static void SetFrame(IEnumerable<string> tokens)
		{
			down.Clear();
			var space = false;
			foreach (var token in tokens)
				if (token == "space")
					space = true;
				else if (token.Split('=') is [var axis, var value])
					axes[axis] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					down.Add(token);
			var key = InputSystem.Keyboard.current.spaceKey;
			key.wasPressedThisFrame = space && !key.isPressed;
			key.isPressed = space;
		}
	}
}

namespace UnityEngine.InputSystem
{
	public class Keyboard
	{
		public static Keyboard current { get; } = new Keyboard();
		public KeyControl spaceKey { get; } = new KeyControl();
	}

	public class KeyControl
	{
		public bool isPressed { get; internal set; }
		public bool wasPressedThisFrame { get; internal set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}

	public class Text : Behaviour
	{
		string shown;

		public string text
		{
			get => shown;
			set
			{
				if (value != shown)
					Engine.Screen(gameObject, value);
				shown = value;
			}
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Text { }
}
