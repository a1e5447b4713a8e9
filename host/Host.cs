using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds scenes and prefabs from Tables, runs the frames and carries out the
/// typed commands (click, type, key, wait, show, quit). Tests drive it through Boot and Run.
/// </summary>
public static class Host
{
	/// <summary>Points GAME_DATA_DIR at dataDir (a fresh folder when null), builds scene 0 and runs its first frame.</summary>
	public static void Boot(string dataDir = null)
	{
		dataDir ??= Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		ResetStatics();
		Engine.Reset();
		Engine.SceneBuilder = BuildScene;
		Engine.PrefabBuilder = BuildPrefab;
		Engine.LoadSceneNow(0);
		Engine.Frame();
	}

	/// <summary>
	/// A new start in the same process (tests): the game's and the services' static state goes back
	/// to its initial values, as a new run of the program would have it. The engine resets itself.
	/// </summary>
	static void ResetStatics()
	{
		foreach (var t in typeof(MonoBehaviour).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters || t.Name.Contains('<') || t.Namespace == "UnityEngine" || t.Namespace == "TMPro"
				|| t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.SceneManagement" || t.Namespace == "UnityEngine.EventSystems") continue;
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// Reflection runs a type initializer only once; a call from IL runs it again.
			var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			var il = rerun.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			((Action)rerun.CreateDelegate(typeof(Action)))();
		}
	}

	/// <summary>Runs one command line, then a frame; returns what the command printed.</summary>
	public static string Run(string line)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { Execute(line); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	static void Execute(string line)
	{
		var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return;
		var rest = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "click": Click(rest); break;
			case "type": TypeInto(rest); break;
			case "key":
				if (Enum.TryParse<KeyCode>(rest, true, out var k)) Engine.PressKey(k);
				else Console.WriteLine("no key " + rest);
				break;
			case "wait":
				int frames = (int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime);
				for (int i = 1; i < frames; i++) Engine.Frame();
				break;
			case "pause":
			case "resume": Engine.Broadcast("OnApplicationPause", parts[0] == "pause"); break;
			case "show": Show(rest); return;
			case "quit": Engine.QuitRequested = true; return;
			default: Console.WriteLine("commands: click PATH METHOD [ARG] | type PATH TEXT | key NAME | wait SECONDS | pause | resume | show [PATH] | quit"); return;
		}
		Engine.Frame();
	}

	/// <summary>The object at PATH, or null: the first name found as GameObject.Find does, the rest among the children (none is created).</summary>
	public static GameObject Find(string path)
	{
		var names = path.Split('/');
		var go = GameObject.Find(names[0]);
		foreach (var n in names.Skip(1))
			go = go?.transform.Cast<Transform>().FirstOrDefault(c => c && c.name == n)?.gameObject;
		return go;
	}

	// The object at PATH if it is there and active (a hidden one can't be pressed or typed into), else says why.
	static GameObject FindActive(string path)
	{
		var go = Find(path);
		if (go == null || !go.activeInHierarchy) Console.WriteLine((go == null ? "no object " : "inactive object ") + path);
		return go != null && go.activeInHierarchy ? go : null;
	}

	static void Click(string args)
	{
		// A path holding spaces is written in quotes: click "Panel/Scroll View/Grid/Row" Click
		int q = args.StartsWith("\"") ? args.IndexOf('"', 1) : -1;
		var a = q > 0 ? new[] { args.Substring(1, q - 1) }.Concat(args.Substring(q + 1).Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)).ToArray()
			: args.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < 2) { Console.WriteLine("click PATH METHOD [ARG]"); return; }
		var go = FindActive(a[0]);
		if (go == null) return;
		int argc = a.Length > 2 ? 1 : 0;
		// A button's press reaches a script on the button or on an object above it.
		var scripts = new List<MonoBehaviour>();
		for (var t = go.transform; t != null; t = t.parent) scripts.AddRange(Engine.Attached(t.gameObject).OfType<MonoBehaviour>());
		foreach (var c in scripts)
		{
			var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == a[1] && (x.GetParameters().Length == argc
					|| (argc == 0 && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(PointerEventData))));
			if (m == null) continue;
			var p = m.GetParameters();
			object[] values = p.Length == 0 ? new object[0]
				: p[0].ParameterType == typeof(PointerEventData) ? new object[] { new PointerEventData() }
				: new[] { Convert(a[2], p[0].ParameterType) };
			try { m.Invoke(c, values); }
			catch (Exception e) { Engine.Report(e); }
			return;
		}
		Console.WriteLine("no public method " + a[1] + " on " + a[0]);
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s, true);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// Text into an InputField, an index into a Dropdown, true/false into a Toggle.
	static void TypeInto(string args)
	{
		var a = args.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < 2) { Console.WriteLine("type PATH TEXT"); return; }
		var go = FindActive(a[0]);
		if (go == null) return;
		var have = Engine.Attached(go);
		bool isBool = bool.TryParse(a[1], out var on);
		if (have.OfType<Dropdown>().Any() || (!have.OfType<InputField>().Any() && !have.OfType<Toggle>().Any() && go.name.Contains("Dropdown")))
			go.GetComponent<Dropdown>().value = int.Parse(a[1]);
		else if (have.OfType<Toggle>().Any() || (!have.OfType<InputField>().Any() && (go.name.Contains("Toggle") || isBool)))
			go.GetComponent<Toggle>().isOn = on;
		else
			go.GetComponent<InputField>().text = a[1];
	}

	// The active hierarchy below PATH, indented, with each text shown.
	static void Show(string path)
	{
		var sb = new StringBuilder();
		if (path == "")
			foreach (var r in Engine.Roots.ToList()) Print(r, 0, sb);
		else
		{
			var go = Find(path);
			if (go == null) { Console.WriteLine("no object " + path); return; }
			Print(go, 0, sb);
		}
		Console.Write(sb.ToString());
	}

	static void Print(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeSelf) return;
		sb.Append(new string(' ', depth * 2)).Append(go.name);
		var text = Engine.Attached(go).OfType<Text>().Select(t => t.text)
			.Concat(Engine.Attached(go).OfType<TextMeshProUGUI>().Select(t => t.text))
			.Concat(Engine.Attached(go).OfType<InputField>().Select(t => t.text))
			.Concat(Engine.Attached(go).OfType<Toggle>().Select(t => t.isOn ? "ticked" : "unticked"))
			.FirstOrDefault(t => !string.IsNullOrEmpty(t));
		if (text != null) sb.Append(": ").Append(text.Replace("\n", "\\n"));
		sb.Append('\n');
		foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, sb);
	}

	static void BuildScene(int index)
	{
		if (!Tables.Scenes.TryGetValue(index, out var objects)) return;
		var roots = new Dictionary<string, GameObject>();
		foreach (var (path, scripts) in objects)
		{
			var names = path.Split('/', 2);
			if (!roots.TryGetValue(names[0], out var root)) roots[names[0]] = root = new GameObject(names[0]);
			var go = names.Length == 1 ? root : root.transform.Find(names[1]).gameObject;
			Attach(go, scripts);
		}
		foreach (var path in Tables.Inactive.GetValueOrDefault(index.ToString(), new string[0]))
		{
			var names = path.Split('/', 2);
			roots[names[0]].transform.Find(names[1]).gameObject.SetActive(false);
		}
	}

	static void BuildPrefab(string name, GameObject prefab)
	{
		foreach (var (path, scripts) in Tables.Prefabs.GetValueOrDefault(name, new (string, string[])[0]))
			Attach(path == "" ? prefab : prefab.transform.Find(path).gameObject, scripts);
		foreach (var path in Tables.Inactive.GetValueOrDefault(name, new string[0]))
			prefab.transform.Find(path).gameObject.SetActive(false);
	}

	static void Attach(GameObject go, string[] scripts)
	{
		foreach (var s in scripts)
		{
			var t = typeof(MonoBehaviour).Assembly.GetType(s);
			if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t)) go.AddComponent(t);
		}
	}
}
