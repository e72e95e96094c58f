// The host program: sets the data folder and the server address, loads the first scene and runs
// one command per line of standard input, printing the engine's trace.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads its options, registers the scenes and loads the first one, then passes each non-blank line
/// of standard input to Run until input ends or the engine has quit.
/// </summary>
public static class Program {

	public static int Main(string[] args) {
		string data = "savedata";
		string server = null;
		string scene = "Logo";
		// Options are read in pairs, so a lone option at the end is ignored; for example "--data d
		// --scene" keeps the default scene. Any other option prints the usage line and returns 2.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--scene") scene = args[i + 1];
			else {
				Console.Error.WriteLine("usage: Player [--data DIR] [--server URL] [--scene NAME]");
				return 2;
			}
		}
		Engine.Reset(data);
		// This runs after Engine.Reset, which points PlayerPrefs at the chosen data folder and
		// reloads it, so the address is stored in that folder's file before any scene is built.
		if (server != null) PlayerPrefs.SetString("ServerURL", server);
		// LoadScene calls the builder registered under the name, so registering must come first; a
		// --scene name with no builder throws KeyNotFoundException there, because nothing checks
		// it with HasScene.
		Scenes.Register();
		Engine.LoadScene(scene);
		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) Run(line.Trim());
		}
		// When input ends without a quit command, scripts still get OnApplicationQuit.
		if (!Engine.hasQuit) Engine.Quit();
		return 0;
	}

	/// <summary>
	/// The first word chooses the command, and rest is everything after the first space. A missing
	/// word raises IndexOutOfRangeException and a bad number raises FormatException; both are
	/// reported as a bad command and the loop goes on, while any other exception is not caught
	/// here.
	/// </summary>
	public static void Run(string line) {
		string[] words = line.Split(' ');
		// For "gui Log in", words[0] is "gui" and rest is "Log in", so a button text may contain
		// spaces.
		string rest = words.Length > 1 ? line.Substring(words[0].Length + 1) : string.Empty;
		try {
			switch (words[0]) {
			case "wait":
				Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "click":
				Click(words);
				break;
			case "press":
				Press(rest);
				break;
			case "tap":
				Engine.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "key":
				Engine.PressKey(words[1]);
				break;
			case "trigger":
				Trigger(words);
				break;
			case "collide":
				Collide(words);
				break;
			case "gui":
				if (!Engine.ClickGui(rest)) Say("no OnGUI button " + rest);
				break;
			case "type":
				// For "type Name Jo Doe", the label is "Name" and the text typed is "Jo Doe";
				// "type Name" alone types an empty string.
				if (!Engine.TypeGui(words[1], words.Length > 2 ? rest.Substring(words[1].Length + 1) : string.Empty)) Say("no OnGUI field " + words[1]);
				break;
			case "pause":
				Engine.Pause();
				break;
			case "resume":
				Engine.Resume();
				break;
			case "quit":
				Engine.Quit();
				break;
			case "scene":
				// Unlike startup, an unknown name is checked here and only reported.
				if (words.Length < 2 || !Engine.HasScene(words[1])) Say("no scene named " + rest);
				else Engine.LoadScene(words[1]);
				break;
			case "show":
				Show(rest);
				break;
			default:
				Say("unknown command: " + words[0]);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Say("bad command: " + line);
		}
	}

	static void Say(string text) {
		Engine.Trace("! " + text);
	}

	/// <summary>
	/// Looks an object up without building one, and reports the path when nothing is there.
	/// </summary>
	static GameObject Existing(string path) {
		GameObject go = Engine.FindExisting(path);
		if (go == null) Say("nothing at " + path);
		return go;
	}

	static void Click(string[] words) {
		GameObject go = Existing(words[1]);
		if (go == null) return;
		string method = words[2];
		// Only scripts on the object itself count, not its children; a method of that name with
		// any visibility and any number of parameters is accepted.
		bool known = go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go)
			.Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method));
		if (!known) {
			Say("no method " + method + " on " + words[1]);
			return;
		}
		// The words after the method name are joined and turned into one argument by Argument;
		// with none, null is sent.
		Engine.Send(go, method, words.Length > 3 ? Argument(string.Join(" ", words.Skip(3))) : null);
		// One frame runs after each input so its effects reach Update, coroutines and OnGUI before
		// the next command.
		Engine.Frame();
	}

	/// <summary>
	/// Tries bool, then int, then float, then falls back to the text: "True" gives true, "3" gives
	/// int 3, "3.5" gives 3.5f, and "abc" stays a string.
	/// </summary>
	static object Argument(string text) {
		bool flag;
		int number;
		float real;
		if (bool.TryParse(text, out flag)) return flag;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return number;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) return real;
		return text;
	}

	static void Press(string path) {
		GameObject go = Existing(path);
		if (go == null) return;
		// The object must carry a UIButtonMessage; OnClick is then sent to the object, and in the
		// NGUI stub it passes functionName on.
		UIButtonMessage button = go.GetComponent("UIButtonMessage") as UIButtonMessage;
		if (button == null) {
			Say("no button at " + path);
			return;
		}
		Engine.Send(go, "OnClick");
		Engine.Frame();
	}

	/// <summary>
	/// The words are the zone path, the event name and the tag of the other object. Both lookups
	/// run before either is checked, so both failures can be reported.
	/// </summary>
	static void Trigger(string[] words) {
		GameObject zone = Existing(words[1]);
		GameObject other = Engine.FindActiveWithTag(words[3]);
		if (other == null) Say("no active object tagged " + words[3]);
		if (zone == null || other == null) return;
		Engine.Trigger(zone, words[2], other);
		Engine.Frame();
	}

	static void Collide(string[] words) {
		GameObject mover = Engine.FindActiveWithTag(words[1]);
		if (mover == null) {
			Say("no active object tagged " + words[1]);
			return;
		}
		// The words are the mover's tag, the other object's tag and a speed, which becomes the
		// upward relative velocity of the collision.
		Engine.Collide(mover, GameObject.FindGameObjectWithTag(words[2]), float.Parse(words[3], CultureInfo.InvariantCulture));
		Engine.Frame();
	}

	static void Show(string path) {
		GameObject go = Existing(path);
		if (go == null) return;
		Engine.Trace("show " + path + ": active " + go.active + ", tag " + go.tag + ", position " + go.transform.position);
		foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go && !(c is Transform))) {
			// Lists public instance fields and non-indexed properties, leaving out those declared
			// on Object and Component; Transform components were already skipped above.
			var state = c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component) && !(m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length > 0))
				.Select(m => m.Name + "=" + (m is FieldInfo ? ((FieldInfo)m).GetValue(c) : ((PropertyInfo)m).GetValue(c)));
			Engine.Trace("  " + c.GetType().Name + " " + string.Join(", ", state));
		}
	}
}
