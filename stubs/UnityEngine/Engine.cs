// Stand-in for the Unity engine's runtime, which can't be had here: the scene, its objects and
// scripts, frames, Invoke and coroutines. It does only what the game's scripts and the example rely
// on; nothing is drawn and no physics runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// What the engine does between the scripts: BuildScene says how scene N is built, Frame runs
	/// one frame and Settle ends a call from outside (a pending scene load, then pending Starts).
	/// </summary>
	public static class Engine {
		public static Action<int> BuildScene;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Action>> invokes = new List<KeyValuePair<double, Action>>();
		internal static double time;
		internal static int frame;
		internal static bool building;
		internal static int? pendingLevel;

		public static void Frame (float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			RunStarts();
			foreach(MonoBehaviour script in scripts.ToArray()){
				if(script.started && script.Running) Call(script, "Update", null);
			}
			foreach(GameObject o in objects.ToArray()){
				NavMeshAgent agent = o.activeInHierarchy ? o.GetComponent<NavMeshAgent>() : null;
				if(agent) agent.Walk(Time.deltaTime);
			}
			while(true){
				int next = -1;
				for(int i = 0; i < invokes.Count; i++){
					if(invokes[i].Key <= time + 1e-6 && (next < 0 || invokes[i].Key < invokes[next].Key)) next = i;
				}
				if(next < 0) break;
				Action due = invokes[next].Value;
				invokes.RemoveAt(next);
				due();
			}
			foreach(Coroutine routine in coroutines.ToArray()) routine.Resume();
			Settle();
		}

		public static void Settle () {
			while(pendingLevel != null){
				int level = pendingLevel.Value;
				pendingLevel = null;
				Load(level);
			}
			RunStarts();
		}

		static void Load (int level) {
			foreach(GameObject o in objects.ToArray()){
				if(o.transform.parent == null && !o.kept) Object.Destroy(o);
			}
			Application.loadedLevel = level;
			building = true;
			BuildScene(level);
			building = false;
			foreach(MonoBehaviour script in scripts.ToArray()){
				if(!script.awake && script.gameObject.activeInHierarchy) script.Wake();
			}
		}

		static void RunStarts () {
			scripts.RemoveAll(s => !s);
			foreach(MonoBehaviour script in scripts.ToArray()){
				if(!script.started && script.awake && script.Running){
					script.started = true;
					Call(script, "Start", null);
				}
			}
		}

		/// <summary>A prefab, without children: a template that Object.Instantiate copies, never in play itself.</summary>
		public static GameObject Prefab (string name) {
			GameObject prefab = new GameObject(name);
			prefab.template = true;
			objects.Remove(prefab);
			return prefab;
		}

		internal static void Invoke (MonoBehaviour owner, string method, float delay) {
			invokes.Add(new KeyValuePair<double, Action>(time + delay, () => { if(owner) Call(owner, method, null); }));
		}

		/// <summary>The method of any access of that name and parameter count, as the engine's messages find it.</summary>
		internal static MethodInfo Find (Type type, string name, int count) {
			for(; type != null; type = type.BaseType){
				foreach(MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(method.Name == name && method.GetParameters().Length == count) return method;
				}
			}
			return null;
		}

		/// <summary>Calls it, if there is one, and gives what it returns; an exception is written, as the engine does.</summary>
		internal static object Call (object target, string name, object argument) {
			MethodInfo method = Find(target.GetType(), name, argument == null ? 0 : 1);
			if(method == null) return null;
			Type wanted = argument == null ? null : method.GetParameters()[0].ParameterType;
			try {
				return method.Invoke(target, wanted == null ? null : new object[] { argument is IConvertible ? Convert.ChangeType(argument, wanted) : argument });
			} catch(TargetInvocationException e) {
				Debug.Log("Exception in " + method.DeclaringType.Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}
	}

	public class Object {
		[NonSerialized] string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// Gives only the name, where Unity's ToString adds the type in brackets, so console lines
		/// show a clip as just its name.
		/// </summary>
		public override string ToString () {
			return destroyed ? name + " (destroyed)" : name;
		}

		//The object itself, or the object a component is on
		static GameObject Holder (Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		public static Object Instantiate (Object original) {
			GameObject source = Holder(original);
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, copies);
			copy.name = source.name + "(Clone)";
			// The clone is always made active, unlike Unity, which keeps the original's active
			// state, so a clone of an inactive object stays inactive there.
			copy.SetActive(true);
			foreach(KeyValuePair<Object, Object> pair in copies){
				for(Type type = pair.Key.GetType(); pair.Key is Component && type != typeof(Component); type = type.BaseType){
					// Every field not marked NonSerialized is copied, private ones included; Unity
					// copies only serialized fields, so private fields without SerializeField
					// start at their defaults in a Unity clone.
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
						if(field.IsDefined(typeof(NonSerializedAttribute))) continue;
						object value = field.GetValue(pair.Key);
						Object replaced;
						if(value is Object && copies.TryGetValue((Object)value, out replaced)) value = replaced;
						field.SetValue(pair.Value, value);
					}
				}
			}
			foreach(Object o in copies.Values){
				MonoBehaviour script = o as MonoBehaviour;
				if(script != null && script.gameObject.activeInHierarchy) script.Wake();
			}
			return copies[original];
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.parent = parent;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach(Component part in source.components){
				if(part is Transform) continue;
				Component partCopy = (Component)Activator.CreateInstance(part.GetType());
				copies[part] = copy.Attach(partCopy, false);
			}
			foreach(Transform child in source.transform.children) Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Awake and OnEnable have already run at the original's position when position and
			// rotation are set here; in Unity the clone is placed before its Awake runs.
			Object copy = Instantiate(original);
			Transform moved = Holder(copy).transform;
			moved.position = position;
			moved.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object target) {
			if(!target) return;
			// Destruction is immediate and neither OnDisable nor OnDestroy is called; Unity
			// destroys after the current Update loop and calls both.
			target.destroyed = true;
			Component part = target as Component;
			if(part != null){
				part.gameObject.components.Remove(part);
				return;
			}
			GameObject o = (GameObject)target;
			foreach(Transform child in o.transform.children.ToArray()) Destroy(child.gameObject);
			foreach(Component each in o.components) each.destroyed = true;
			o.transform.parent = null;
			Engine.objects.Remove(o);
		}

		public static void DontDestroyOnLoad (Object target) {
			Transform root = Holder(target).transform;
			while(root.parent != null) root = root.parent;
			root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach(GameObject o in Engine.objects){
				T found = o.activeInHierarchy ? o.GetComponent<T>() : null;
				if(found != null) return found;
			}
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal bool kept;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = Attach(new Transform(), false);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component, new() {
			// While a scene is being built, Awake and OnEnable wait until the build ends, unlike
			// Unity's AddComponent, which runs Awake at once on an active object.
			return Attach(new T(), !Engine.building && !template && activeInHierarchy);
		}

		internal T Attach<T> (T part, bool wake) where T : Component {
			part.gameObject = this;
			components.Add(part);
			MonoBehaviour script = part as MonoBehaviour;
			if(script != null && !template){
				Engine.scripts.Add(script);
				if(wake) script.Wake();
			}
			return part;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T>().ToArray();
		}

		/// <summary>The scripts of this object and its children, parents first.</summary>
		internal List<MonoBehaviour> Scripts () {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			found.AddRange(GetComponents<MonoBehaviour>());
			foreach(Transform child in transform.children) found.AddRange(child.gameObject.Scripts());
			return found;
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			active = value;
			if(template || Engine.building || was == activeInHierarchy) return;
			// Only scripts that become active get calls; deactivating calls no OnDisable, which
			// Unity calls on each enabled script.
			foreach(MonoBehaviour script in Scripts()){
				if(!script.gameObject.activeInHierarchy) continue;
				if(!script.awake) script.Wake();
				else if(script.enabled) Engine.Call(script, "OnEnable", null);
			}
			Engine.coroutines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
		}

		public static GameObject Find (string name) {
			foreach(GameObject o in Engine.objects){
				if(o.name == name && o.activeInHierarchy) return o;
			}
			return null;
		}

		/// <summary>Calls the method on every script of this object; says so when none has it.</summary>
		public void SendMessage (string methodName, object value = null) {
			MonoBehaviour[] receivers = GetComponents<MonoBehaviour>().Where(script => Engine.Find(script.GetType(), methodName, value == null ? 0 : 1) != null).ToArray();
			foreach(MonoBehaviour receiver in receivers){
				Engine.Call(receiver, methodName, value);
			}
			if(receivers.Length == 0) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		[NonSerialized] public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awake;
		[NonSerialized] internal bool started;

		internal bool Running {
			get { return this && awake && enabled && gameObject.activeInHierarchy; }
		}

		internal void Wake () {
			awake = true;
			Engine.Call(this, "Awake", null);
			if(enabled) Engine.Call(this, "OnEnable", null);
		}

		public void Invoke (string methodName, float time) {
			Engine.Invoke(this, methodName, time);
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine started = new Coroutine(this, routine);
			Engine.coroutines.Add(started);
			started.Step();
			return started;
		}
	}

	/// <summary>A running coroutine: it resumes when what it yielded is over, never in the frame it yielded.</summary>
	public class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		Coroutine parent;
		Coroutine waitingFor;
		double wakeAt;
		int yieldedIn;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal void Resume () {
			if(done) return;
			if(!owner || !owner.gameObject.activeInHierarchy){
				done = true;
				Engine.coroutines.Remove(this);
			}else if(Engine.frame > yieldedIn && (waitingFor == null || waitingFor.done) && Engine.time + 1e-6 >= wakeAt){
				Step();
			}
		}

		internal void Step () {
			waitingFor = null;
			wakeAt = 0;
			yieldedIn = Engine.frame;
			if(!routine.MoveNext()){
				done = true;
				Engine.coroutines.Remove(this);
				if(parent != null) parent.Resume();
				return;
			}
			if(routine.Current is WaitForSeconds){
				wakeAt = Engine.time + ((WaitForSeconds)routine.Current).seconds;
			}else if(routine.Current is Coroutine){
				waitingFor = (Coroutine)routine.Current;
				waitingFor.parent = this;
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
