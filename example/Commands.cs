/*
 * Drives the game from standard input: it builds scene 0, then reads one command a line, finds the
 * objects the command names and sends them frames, messages, triggers or positions, printing state
 * back. Run parses and dispatches each line; after any recognized command Engine.Settle performs a
 * queued scene load and runs pending Starts.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

//Plays the engine's part: loads the menu, then runs one typed command a line (see README)

public static class Commands {

	public static void Main () {
		Scenes.Load(0);
		string line;
		while((line = Console.ReadLine()) != null){
			try {
				// Only a bad number is caught here; any other exception ends the program.
				Run(line);
			} catch(FormatException) {
				Console.WriteLine("Not a number in: " + line.Trim());
			}
		}
	}

	public static void Run (string line) {
		string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if(word.Length == 0 || word[0].StartsWith("#")) return;
		GameObject target = null, other = null;
		if(word[0] != "wait" && word.Length > 1 && (target = Named(word[1])) == null) return;
		if((word[0] == "hit" || word[0] == "land") && word.Length > 2 && (other = Named(word[2])) == null) return;
		// Matching on command and word count makes arity part of the case: "move Player 1 2 3" is
		// "move/5", while "move Player 1 2" falls to Unknown command.
		switch(word[0] + "/" + word.Length){
		case "wait/2":
			// Seconds become frames of 1/60, rounded: "wait 0.5" runs 30 frames, and zero or less
			// runs none.
			for(int i = (int)Math.Round(Number(word[1]) * 60); i > 0; i--){
				Engine.Frame(1f / 60);
			}
			break;
		case "call/3":
		case "call/4":
			target.SendMessage(word[2], word.Length > 3 ? (object)Number(word[3]) : null);
			break;
		case "aim/2":
			ArcherControls.taggedEnemy = target.transform;
			break;
		case "move/5":
			target.transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
			break;
		case "hit/3":
			Collider collider = other.GetComponent<Collider>();
			// A missing or disabled collider, or an inactive object, sends no trigger; only a line
			// is written.
			if(collider && collider.enabled && other.activeInHierarchy){
				target.SendMessage("OnTriggerEnter", collider);
			}else{
				Console.WriteLine(other.name + " has no collider on");
			}
			break;
		case "land/3":
			target.SendMessage("OnCollisionEnter", new Collision(other));
			break;
		case "show/1":
			Console.WriteLine("scene " + Application.loadedLevel + ", Time.timeScale " + Time.timeScale + ", active: "
				+ string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
			break;
		case "show/2":
			Show(target);
			break;
		default:
			Console.WriteLine("Unknown command: " + line.Trim());
			// Return rather than break, so an unknown command skips Settle.
			return;
		}
		Engine.Settle();
	}

	//The newest object of that name, so a name shared by clones means the last one spawned
	static GameObject Named (string name) {
		GameObject found = Engine.objects.LastOrDefault(o => o.name == name);
		if(found == null) Console.WriteLine("No object named " + name);
		return found;
	}

	static float Number (string text) {
		// Invariant culture, so "0.5" parses in any locale; other text throws the FormatException
		// that Main catches.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Show (GameObject target) {
		Console.WriteLine(target.name + (target.activeInHierarchy ? "" : " (hidden)") + " at " + target.transform.position
			+ " facing " + target.transform.forward + ", tag " + target.tag);
		foreach(Component part in target.GetComponents<Component>()){
			if(part is Transform) continue;
			string fields = "";
			// Walks from the concrete type up to Component, derived fields first: an AudioSource
			// prints clip, playing, then Behaviour's enabled.
			for(Type type = part.GetType(); type != typeof(Component); type = type.BaseType){
				foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute))) continue;
					object value = field.GetValue(field.IsStatic ? null : part);
					fields += ", " + field.Name + " = " + (value is IEnumerable && !(value is string) ? "[" + string.Join(", ", ((IEnumerable)value).Cast<object>()) + "]" : value ?? "null");
				}
			}
			Console.WriteLine("  " + part.GetType().Name + ": " + fields.TrimStart(',', ' '));
		}
	}
}
