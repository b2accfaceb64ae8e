// Stand-in for the Unity engine's built-in components, which can't be had here. They keep the state
// the game's scripts set and read; nothing is drawn, no physics or sound runs, and what a device
// would do is written to the console as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>Position and rotation, relative to the parent; children follow their parent.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Setting it keeps the local position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public void LookAt (Transform target) {
			if(target) rotation = Quaternion.LookRotation(target.position - position);
		}
	}

	/// <summary>Keeps its bools and the last state played.</summary>
	public class Animator : Behaviour {
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string playedState;

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool (string name) {
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void Play (string stateName) {
			playedState = stateName;
		}
	}

	/// <summary>Keeps isKinematic and the force it was given; nothing flies.</summary>
	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 force;

		public void AddForce (Vector3 added) {
			force = force + added;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
	}

	public class CapsuleCollider : Collider {
	}

	/// <summary>A contact, as OnCollisionEnter receives it.</summary>
	public class Collision {
		public readonly GameObject gameObject;
		public readonly Transform transform;
		public readonly Collider collider;

		public Collision (GameObject other) {
			gameObject = other;
			transform = other.transform;
			collider = other.GetComponent<Collider>();
		}
	}

	/// <summary>Walks its object straight to its destination at its speed in scaled time, unless stopped.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public Vector3 destination;
		public bool hasPath;
		public bool isStopped;

		public void SetDestination (Vector3 target) {
			destination = target;
			hasPath = true;
		}

		public void Stop () {
			isStopped = true;
		}

		public void Resume () {
			isStopped = false;
		}

		internal void Walk (float seconds) {
			if(enabled && hasPath && !isStopped){
				transform.position = Vector3.MoveTowards(transform.position, destination, speed * seconds);
			}
		}
	}

	/// <summary>A sound clip: only its name, since there is no sound here.</summary>
	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	/// <summary>No sound device: each call writes what would be heard.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play () {
			playing = true;
			Debug.Log("Sound " + name + ": plays " + clip);
		}

		public void Stop () {
			playing = false;
			Debug.Log("Sound " + name + ": stops " + clip);
		}

		public void PlayOneShot (AudioClip shot) {
			Debug.Log("Sound " + name + ": " + shot);
		}
	}
}
