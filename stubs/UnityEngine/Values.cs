// Stand-in for the Unity engine's values, media and attributes: maths as the scripts use it;
// renderers, audio and particles keep their values and draw nothing, and a sound is written to the
// console as the speaker's stand-in.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			var d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	/// <summary>
	/// The stand-in keeps a rotation as its Euler angles in degrees.
	/// </summary>
	public struct Quaternion {
		internal Vector3 euler;

		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf {
		public static float Repeat(float t, float length) {
			return t - MathF.Floor(t / length) * length;
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		public static float Range(float minInclusive, float maxInclusive) {
			return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
		}
		public static int Range(int minInclusive, int maxExclusive) {
			return random.Next(minInclusive, maxExclusive);
		}
	}

	public struct Color {
		public float r, g, b, a;
	}

	public class Material : Object {
		public Color color;
	}

	public class Renderer : Component {
		public Material[] materials;

		/// <summary>
		/// Each copy gets its own materials.
		/// </summary>
		internal override Component Clone() {
			var copy = (Renderer)base.Clone();
			copy.materials = Array.ConvertAll(materials, m => new Material { color = m.color });
			return copy;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class ParticleSystem : Component {
		public bool isPaused;

		public void Stop() {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}
