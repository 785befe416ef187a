// The stand-in's host side (Unity is not available here): the scene list, the frame loop with
// Unity's message order, coroutines, destroys, scene loads and the contact pass, plus the setters
// through which the example and the tests play the player's and the device's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static List<int> additiveLoads = new List<int>();
		internal static int levelToLoad = -1;
		internal static bool building;
		internal static int frame;
		static HashSet<KeyValuePair<Collider, Collider>> _contacts = new HashSet<KeyValuePair<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> _messages = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Where Debug.Log and caught exceptions are printed.</summary>
		public static TextWriter log = Console.Out;

		/// <summary>Forgets every object, scene, input and stand-in state; the next test starts clean.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in objects.ToArray()) { DestroyNow(g); }
			objects.Clear(); components.Clear(); destroyQueue.Clear(); coroutines.Clear(); scenes.Clear(); additiveLoads.Clear();
			_contacts.Clear();
			levelToLoad = -1; building = false; frame = 0; quit = false; log = Console.Out;
			Time.time = 0; Time.timeScale = 1;
			Input.Reset(); GUI.draws.Clear();
			Application.persistentDataPath = persistentDataPath;
			Application.loadedLevelName = null;
			Application.logCallback = null;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.prefs = null;
			SetScreen(1280, 720);
			Random.seed = 1;
			ChartboostSDK.Chartboost.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
		}

		/// <summary>Registers a scene in build order; build creates its objects.</summary>
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void Load(string name)
		{
			Application.LoadLevel(name);
			LoadScenes();
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetKey(KeyCode key, bool held) { Input.Set(Input.keys, Input.keysDown, key, held); }
		public static void SetButton(string name, bool held) { Input.Set(Input.buttons, Input.buttonsDown, name, held); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetTouches(params Vector2[] positions) { Input.touches = positions.Select((p, i) => new Touch { position = p, fingerId = i }).ToArray(); }
		/// <summary>A tap on the object's collider: Unity sends OnMouseDown.</summary>
		public static void Click(GameObject target) { target.SendMessage("OnMouseDown"); }
		/// <summary>The app going to or coming back from the background.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (Component c in components.ToArray().Where(Live)) { Send(c, "OnApplicationPause", paused); }
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames && !quit; i++) { Step(); }
		}

		/// <summary>One frame in Unity's order.</summary>
		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			GUI.draws.Clear();
			StartPass();
			if (Time.timeScale > 0) {
				Broadcast("FixedUpdate");
				Contacts();
			}
			StartPass();
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			RunCoroutines(true);
			LoadScenes();
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
		}

		/// <summary>Checked at each call, as an earlier script may have switched this one off.</summary>
		static bool Live(Component c)
		{
			return c is MonoBehaviour && !c.destroyed && c.awoken && c.en && c.go.activeInHierarchy;
		}

		static void StartPass()
		{
			foreach (Component c in components.ToArray()) {
				if (Live(c) && !c.started) {
					c.started = true;
					Send(c, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (Component c in components.ToArray()) {
				if (Live(c) && c.started) { Send(c, message, null); }
			}
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			if (!_messages.TryGetValue(key, out MethodInfo found)) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				_messages[key] = found;
			}
			return found;
		}

		/// <summary>Calls the message on the component if its class or a base class has it; an exception
		/// is printed and handed to the log callback, and the frame goes on.</summary>
		internal static void Send(Component c, string message, object arg)
		{
			if (!(c is MonoBehaviour) || c.destroyed) { return; }
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) { return; }
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			string message = e.GetType().Name + ": " + e.Message;
			log.WriteLine(message + "\n" + e.StackTrace);
			if (Application.logCallback != null) { Application.logCallback(message, e.StackTrace, LogType.Exception); }
		}

		internal static void Awake(Component c)
		{
			c.awoken = true;
			Send(c, "Awake", null);
			if (c.en && c.go.activeInHierarchy) { Send(c, "OnEnable", null); }
		}

		/// <summary>An object becoming active: Awake for what never woke, OnEnable for the rest.</summary>
		internal static void Activate(GameObject g)
		{
			if (building) { return; }
			foreach (Component c in g.Tree().SelectMany(o => o.comps).ToList()) {
				if (c.destroyed || !c.go.activeInHierarchy) { continue; }
				if (!c.awoken) { Awake(c); }
				else if (c.en) { Send(c, "OnEnable", null); }
			}
		}

		internal static void Disabled(Component c)
		{
			if (c.awoken && c.en) { Send(c, "OnDisable", null); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) { return; }
			GameObject g = o as GameObject;
			if (g != null) {
				List<GameObject> tree = g.Tree().ToList();
				foreach (Component c in tree.SelectMany(t => t.comps).ToList()) { DestroyNow(c); }
				foreach (GameObject t in tree) {
					t.destroyed = true;
					objects.Remove(t);
				}
				g.transform.SetParent(null);
				return;
			}
			Component comp = o as Component;
			if (comp != null) {
				if (comp.go.activeInHierarchy) { Disabled(comp); }
				if (comp.awoken) { Send(comp, "OnDestroy", null); }
				comp.go.comps.Remove(comp);
				components.Remove(comp);
				coroutines.RemoveAll(r => r.owner == comp);
			}
			o.destroyed = true;
		}

		/// <summary>Scene loads, then the destroys that are due, those asked for while loading included.</summary>
		internal static void LoadScenes()
		{
			LoadLevels();
			foreach (var due in destroyQueue.Where(d => d.Value <= Time.time).ToList()) {
				destroyQueue.Remove(due);
				DestroyNow(due.Key);
			}
		}

		static void LoadLevels()
		{
			if (levelToLoad >= 0) {
				int index = levelToLoad;
				levelToLoad = -1;
				additiveLoads.Clear();
				foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) { DestroyNow(g); }
				destroyQueue.RemoveAll(d => !d.Key);
				Application.loadedLevelName = scenes[index].Key;
				Build(index);
			}
			while (additiveLoads.Count > 0) {
				int index = additiveLoads[0];
				additiveLoads.RemoveAt(0);
				Build(index);
			}
		}

		/// <summary>Builds a scene, then wakes what it made in creation order; additive loads asked for
		/// during those Awakes are built right after, before any Start.</summary>
		static void Build(int index)
		{
			building = true;
			try {
				scenes[index].Value();
			}
			finally {
				building = false;
			}
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) { Awake(c); }
			}
			LoadLevels();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (Advance(co)) { coroutines.Add(co); }
			return co;
		}

		static bool Advance(Coroutine co)
		{
			co.steppedFrame = frame;
			co.endOfFrame = false;
			try {
				if (!co.routine.MoveNext()) { return false; }
			}
			catch (Exception e) {
				Report(e);
				return false;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			co.endOfFrame = co.routine.Current is WaitForEndOfFrame;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.owner || !co.owner.go.activeInHierarchy) {
					coroutines.Remove(co);
				}
				else if (co.endOfFrame == endOfFrame && (endOfFrame || (co.steppedFrame < frame && co.resumeAt <= Time.time))) {
					if (!Advance(co)) { coroutines.Remove(co); }
				}
			}
		}

		/// <summary>The physics stand-in: trigger and collision messages for overlapping boxes.</summary>
		static void Contacts()
		{
			Collider[] live = LiveColliders().ToArray();
			Bounds[] boxes = live.Select(c => c.bounds).ToArray();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Length; i++) {
				for (int j = i + 1; j < live.Length; j++) {
					if (boxes[i].Intersects(boxes[j])) { now.Add(new KeyValuePair<Collider, Collider>(live[i], live[j])); }
				}
			}
			foreach (var pair in now) {
				Collider a = pair.Key, b = pair.Value;
				bool entered = !_contacts.Contains(pair);
				if (a.isTrigger || b.isTrigger) {
					if (entered) { Both(a, b, "OnTriggerEnter", c => c); }
					Both(a, b, "OnTriggerStay", c => c);
				}
				else if (entered && (a.GetComponentInParent<Rigidbody>() || b.GetComponentInParent<Rigidbody>())) {
					Both(a, b, "OnCollisionEnter", c => new Collision(c));
				}
			}
			foreach (var pair in _contacts.Where(p => !now.Contains(p) && p.Key && p.Value && (p.Key.isTrigger || p.Value.isTrigger))) {
				Both(pair.Key, pair.Value, "OnTriggerExit", c => c);
			}
			_contacts = now;
		}

		/// <summary>The enabled colliders on active objects: what contacts and Raycast see.</summary>
		internal static IEnumerable<Collider> LiveColliders()
		{
			return components.OfType<Collider>().Where(c => c.enabled && c.go.activeInHierarchy);
		}

		static void Both(Collider a, Collider b, string message, Func<Collider, object> arg)
		{
			if (a) { a.gameObject.SendMessage(message, arg(b)); }
			if (b) { b.gameObject.SendMessage(message, arg(a)); }
		}
	}
}
