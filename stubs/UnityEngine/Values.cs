// Stand-in for the Unity engine's value types and static services, which can't be had here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float length = magnitude; return length < 1e-6f ? zero : this / length; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta || distance < 1e-6f ? target : current + toTarget / distance * maxDistanceDelta;
		}

		/// <summary>Turns current towards target by at most maxRadiansDelta; its length moves by at most maxMagnitudeDelta.</summary>
		public static Vector3 RotateTowards (Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float from = current.magnitude, to = target.magnitude;
			if(from < 1e-6f || to < 1e-6f) return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 a = current / from, b = target / to;
			float angle = (float)Math.Acos(Math.Clamp(Dot(a, b), -1f, 1f));
			float length = from + Math.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
			if(angle <= maxRadiansDelta) return b * length;
			Vector3 axis = Cross(a, b).normalized;
			if(axis.magnitude < 0.5f) axis = Cross(Cross(a, new Vector3(0, 1, 0)), a).normalized;
			if(axis.magnitude < 0.5f) axis = new Vector3(1, 0, 0);
			Vector3 turned = a * (float)Math.Cos(maxRadiansDelta) + Cross(axis, a) * (float)Math.Sin(maxRadiansDelta);
			return turned * length;
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		/// <summary>The rotation whose forward is the given direction, with up as near world up as it can be.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 f = forward.normalized;
			// A zero direction gives identity silently; Unity also logs that the look rotation
			// viewing vector is zero.
			if(f.magnitude < 0.5f) return identity;
			Vector3 r = Vector3.Cross(new Vector3(0, 1, 0), f).normalized;
			if(r.magnitude < 0.5f) r = new Vector3(1, 0, 0);
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if(trace > 0){
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4f);
			}else if(r.x > u.y && r.x > f.z){
				float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
				return new Quaternion(s / 4f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}else if(u.y > f.z){
				float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
				return new Quaternion((u.x + r.y) / s, s / 4f, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4f, (r.y - u.x) / t);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range (int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		/// <summary>
		/// Always below 1, since NextDouble never reaches 1; Unity's value can be 1 as well as 0.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>No window or browser: a URL is written, not opened. LoadLevel loads when the frame or call ends.</summary>
	public static class Application {
		public static int loadedLevel;
		/// <summary>
		/// Fixed false, as in a built player, so code meant only for the Editor never runs here.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}

		public static void OpenURL (string url) {
			Debug.Log("Open URL " + url);
		}
	}

	/// <summary>Kept for the life of the process.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt (string key) {
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}
}

namespace UnityEngine.UI {

	public class Text : UnityEngine.Behaviour {
		public string text;
	}

	/// <summary>fillAmount stays within 0 and 1.</summary>
	public class Image : UnityEngine.Behaviour {
		public float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = System.Math.Clamp(value, 0f, 1f); }
		}
	}
}
