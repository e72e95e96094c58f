// Stand-in for the game engine's player loop (UnityEngine): scenes, frames, coroutines, the scene
// made on demand, input and the trace it prints. Engine is the small API the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public const float FrameSeconds = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static string guiClick;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		internal static bool quitRequested;
		internal static int frameCount;
		internal static double gameTime;

		public static List<string> lines = new List<string>();
		public static TextWriter output = Console.Out;
		public static string currentScene;
		public static bool hasQuit;

		public static void Trace(string line) {
			lines.Add(line);
			output.WriteLine(line);
		}

		/// <summary>Clears every scene object and all engine state and sets the data folder.</summary>
		public static void Reset(string dataFolder) {
			DestroyAll();
			lines.Clear();
			typed.Clear();
			guiClick = pendingScene = currentScene = null;
			pendingLoad = null;
			quitRequested = hasQuit = false;
			frameCount = 0;
			gameTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			Resources.cache.Clear();
			Application.dataPath = dataFolder;
			PlayerPrefs.Load();
			global::FacebookAndroid.accountId = null;
			global::TwitterAndroid.loggedIn = false;
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static bool HasScene(string name) {
			return scenes.ContainsKey(name);
		}

		public static void LoadScene(string name) {
			DestroyAll();
			currentScene = name;
			Trace("scene " + name);
			scenes[name]();
		}

		public static void RunFrames(int count) {
			for (int i = 0; i < count && !hasQuit; i++) Frame();
		}

		public static void RunSeconds(float seconds) {
			RunFrames((int)Math.Round(seconds / FrameSeconds));
		}

		public static void Tap(float x, float y) {
			Input.tapped = true;
			Input.tapPosition = new Vector3(x, y, 0);
			Frame();
		}

		public static void PressKey(string key) {
			Input.key = key;
			Frame();
		}

		/// <summary>Clicks the OnGUI button of that text for one frame; false when no button took it.</summary>
		public static bool ClickGui(string text) {
			guiClick = text;
			Frame();
			bool taken = guiClick == null;
			guiClick = null;
			return taken;
		}

		/// <summary>Types into the OnGUI field of that label for one frame; false when none was drawn.</summary>
		public static bool TypeGui(string label, string text) {
			typed[label] = text;
			Frame();
			return !typed.Remove(label);
		}

		/// <summary>An object found by path without making anything; null when none matches.</summary>
		public static GameObject FindExisting(string path) {
			string[] parts = path.Trim('/').Split('/');
			return Match(parts, parts.Length, path.StartsWith("/"));
		}

		public static List<GameObject> Objects() {
			return objects.Where(go => !go.isDestroyed).ToList();
		}

		public static GameObject FindActiveWithTag(string tag) {
			return objects.FirstOrDefault(go => go.tag == tag && go.active && !go.isDestroyed);
		}

		public static void Send(GameObject target, string method, object value = null) {
			StartPending();
			target.SendMessage(method, value);
		}

		public static void Trigger(GameObject zone, string eventName, GameObject other) {
			StartPending();
			zone.SendMessage(eventName, other.GetComponent<Collider>());
		}

		public static void Collide(GameObject mover, GameObject other, float speed) {
			Collision col = new Collision();
			col.relativeVelocity = new Vector3(0, speed, 0);
			col.gameObject = other;
			StartPending();
			mover.SendMessage("OnCollisionEnter", col);
		}

		public static void Pause() {
			SendToAll("OnApplicationPause", true);
		}

		public static void Resume() {
			SendToAll("OnApplicationPause", false);
		}

		public static void Quit() {
			SendToAll("OnApplicationQuit", null);
			hasQuit = true;
		}

		internal static void SendToAll(string method, object value) {
			foreach (MonoBehaviour script in Scripts()) {
				if (value == null) Call(script, method);
				else Call(script, method, value);
			}
		}

		/// <summary>
		/// Each frame runs FixedUpdate and then Update exactly once and advances game time by 0.02
		/// s times timeScale, whereas Unity may run FixedUpdate several times or not at all in a
		/// frame. OnGUI is called once per frame here, not once per GUI event.
		/// </summary>
		public static void Frame() {
			frameCount++;
			gameTime += FrameSeconds * Time.timeScale;
			StartPending();
			foreach (string step in new[] {"FixedUpdate", "Update"}) {
				foreach (MonoBehaviour script in Scripts()) {
					if (script.started && Alive(script)) Call(script, step);
				}
			}
			// A coroutine stops here only when its owner is destroyed; Unity also stops a
			// coroutine when its object is deactivated.
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.owner.isDestroyed) co.done = true;
				else if (!co.done && co.Ready()) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour script in Scripts()) {
				if (script.started && Alive(script)) {
					GUI.labels.Clear();
					Call(script, "OnGUI");
				}
			}
			ProcessDestroyed();
			Input.Clear();
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
				if (pendingLoad != null) {
					pendingLoad.isDone = true;
					pendingLoad.progress = 1;
					pendingLoad = null;
				}
			}
			if (quitRequested) {
				quitRequested = false;
				Quit();
			}
		}

		/// <summary>Start for scripts that have not had it; input reaches scripts only after their Start.</summary>
		static void StartPending() {
			foreach (MonoBehaviour script in Scripts()) {
				if (!script.started && Alive(script)) {
					script.started = true;
					Call(script, "Start");
				}
			}
		}

		static bool Alive(MonoBehaviour script) {
			return !script.isDestroyed && script.enabled && script.gameObject.active && !script.gameObject.isDestroyed;
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (go.active && !go.isDestroyed) scripts.AddRange(go.components.OfType<MonoBehaviour>().Where(s => !s.isDestroyed));
			}
			return scripts;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a script's event function by name, public or not; an exception is printed and play goes on.</summary>
		internal static void Call(MonoBehaviour script, string method, params object[] args) {
			string key = script.GetType().FullName + "." + method + "/" + args.Length;
			MethodInfo info;
			if (!methods.TryGetValue(key, out info)) {
				info = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				methods[key] = info;
			}
			if (info == null) return;
			try {
				object[] values = args.Select((a, i) => Convert(a, info.GetParameters()[i].ParameterType)).ToArray();
				object result = info.Invoke(script, values);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) script.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Error(e.InnerException);
			} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException) {
				Error(e);
			}
		}

		static object Convert(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void Error(Exception e) {
			string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Trace("error " + e.GetType().Name + ": " + e.Message + where);
		}

		internal static GameObject Find(string path) {
			bool anchored = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			GameObject found = Match(parts, parts.Length, anchored);
			if (found != null) return found;
			int start = 0;
			for (int n = parts.Length - 1; n > 0 && found == null; n--) {
				found = Match(parts, n, anchored);
				start = n;
			}
			if (found == null) start = 0;
			for (int i = start; i < parts.Length; i++) {
				GameObject go = new GameObject(parts[i]);
				if (found != null) go.transform.parent = found.transform;
				found = go;
			}
			return found;
		}

		static GameObject Match(string[] parts, int count, bool anchored) {
			foreach (GameObject go in objects) {
				if (go.isDestroyed) continue;
				Transform t = go.transform;
				int i = count - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0 && (!anchored || t == null)) return go;
			}
			return null;
		}

		static void DestroyAll() {
			foreach (GameObject go in objects.ToList()) {
				if (go.transform.parent == null) Object.Destroy(go);
			}
			ProcessDestroyed();
			objects.Clear();
			coroutines.Clear();
		}

		static void ProcessDestroyed() {
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (obj.isDestroyed) continue;
				GameObject go = obj as GameObject;
				if (go != null) DestroyObject(go);
				else if (!(obj is Transform)) DestroyComponent((Component)obj);
			}
		}

		static void DestroyObject(GameObject go) {
			go.isDestroyed = true;
			foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
			foreach (Component c in go.components.ToList()) DestroyComponent(c);
			objects.Remove(go);
		}

		static void DestroyComponent(Component c) {
			if (c.isDestroyed) return;
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && script.awoken) {
				if (script.enabled && script.gameObject.isActive) Call(script, "OnDisable");
				Call(script, "OnDestroy");
			}
			c.isDestroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal bool done;
		IEnumerator routine;
		double resumeAt;
		int readyFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready() {
			return Engine.frameCount >= readyFrame && Engine.gameTime >= resumeAt - 1e-6;
		}

		internal void Step() {
			try {
				if (!routine.MoveNext()) {
					done = true;
					return;
				}
			} catch (Exception e) {
				Engine.Error(e);
				done = true;
				return;
			}
			// Any value yielded other than WaitForSeconds, including a Coroutine or an
			// AsyncOperation, resumes the routine on the next frame, whereas Unity waits for those
			// to finish.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = wait == null ? 0 : Engine.gameTime + wait.seconds;
			readyFrame = Engine.frameCount + 1;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone;
		public float progress;
	}

	public static class Application {
		internal static string dataPath = "savedata";

		/// <summary>
		/// Creates and returns the data folder set by Engine.Reset, instead of Unity's per-platform
		/// application folder.
		/// </summary>
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		public static void LoadLevel(string name) {
			Engine.pendingScene = name;
		}

		/// <summary>
		/// The load completes all at once at the end of the current frame, with progress jumping
		/// from 0 to 1.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.pendingScene = name;
			Engine.pendingLoad = new AsyncOperation();
			return Engine.pendingLoad;
		}

		public static void Quit() {
			Engine.quitRequested = true;
		}
	}

	public static class Time {
		public static float timeScale = 1;

		public static float time {
			get { return (float)Engine.gameTime; }
		}
	}

	public static class Input {
		internal static bool tapped;
		internal static Vector3 tapPosition;
		internal static string key;

		public static Vector3 mousePosition {
			get { return tapPosition; }
		}

		/// <summary>
		/// Only "Fire1" answers, and only in a frame with a tap; any other name gives false, where
		/// Unity throws for a button that is not set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) {
			return buttonName == "Fire1" && tapped;
		}

		/// <summary>
		/// Only one key can be down at a time, and only for a single frame.
		/// </summary>
		public static bool GetKey(string name) {
			return key == name;
		}

		internal static void Clear() {
			tapped = false;
			key = null;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Trace("log " + message);
		}
	}

	/// <summary>Immediate-mode GUI: a field shows the text typed for the label nearest left of it on its row.</summary>
	public static class GUI {
		internal static List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();

		public static void Label(Rect position, string text) {
			labels.Add(new KeyValuePair<Rect, string>(position, text));
		}

		public static string TextField(Rect position, string text) {
			KeyValuePair<Rect, string> label = labels.Where(l => l.Key.y == position.y && l.Key.x < position.x)
				.OrderByDescending(l => l.Key.x).FirstOrDefault();
			string key = label.Value == null ? null : label.Value.Trim().TrimEnd(':').Trim();
			string value;
			if (key != null && Engine.typed.TryGetValue(key, out value)) {
				Engine.typed.Remove(key);
				return value;
			}
			return text;
		}

		/// <summary>
		/// Typed text never reaches a text area; the text passed in comes back unchanged.
		/// </summary>
		public static string TextArea(Rect position, string text) {
			return text;
		}

		public static bool Button(Rect position, string text) {
			if (Engine.guiClick != text) return false;
			Engine.guiClick = null;
			return true;
		}
	}

	/// <summary>String settings kept in a file of the data folder.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		internal static void Load() {
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static string GetString(string key, string defaultValue = "") {
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Every call rewrites the whole file, whereas Unity writes preferences on PlayerPrefs.Save
		/// or on quit; only strings are kept, one tab-separated line per key.
		/// </summary>
		public static void SetString(string key, string value) {
			values[key] = value;
			File.WriteAllLines(FilePath, values.Select(v => v.Key + "\t" + v.Value));
		}
	}
}
