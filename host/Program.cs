// The host example: does the engine's part for the game's scripts. It builds the scenes (Scenes),
// runs frames at about 60 per second and, between frames, carries out typed commands the way a
// user's clicks, typing, keys, mouse and touches would reach the scene. No game logic lives here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parses the options, starts a console reader thread, loads the menu scene, then alternates
/// between running queued commands and stepping the engine one frame at a time until a quit is
/// requested.
/// </summary>
public static class Program
{
	const string usage = "options: --bs <address> --bs-port <port> --resources <folder> --platform <LinuxPlayer|WindowsPlayer|OSXPlayer|Android|IPhonePlayer>";

	public static int Main(string[] args)
	{
		// Options come in name/value pairs, so i steps by two, and the bound i + 1 < args.Length
		// stops before a trailing name with no value. Any unknown name prints the usage and exits
		// with code 1. A bad port or platform value makes int.Parse or Enum.Parse throw, and that
		// is not caught here.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--bs") Scenes.balanceServerIP = args[i + 1];
			else if (args[i] == "--bs-port") Scenes.balanceServerPort = int.Parse(args[i + 1]);
			else if (args[i] == "--resources") Engine.ResourcesFolder = args[i + 1];
			else if (args[i] == "--platform") Engine.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			else { Console.WriteLine(usage); return 1; }
		}
		// An odd count means the last name had no value. For example, "--bs host --resources" has
		// three words: the loop takes the first pair and stops, and this check rejects the rest.
		if (args.Length % 2 == 1) { Console.WriteLine(usage); return 1; }

		// Console input is read on its own thread so the frame loop never blocks on ReadLine, and
		// the collection hands the lines across threads. At end of input a final "quit" is queued,
		// so a piped script ends the program once its commands have run. IsBackground lets the
		// process exit while the thread still waits on the console.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		Shell shell = new Shell();
		// When input is redirected, each command is echoed so the output shows which line produced
		// it.
		shell.echo = Console.IsInputRedirected;
		// Scenes.Build creates a scene's objects when the engine loads it, so it is set before the
		// first LoadScene.
		Engine.BuildScene = Scenes.Build;
		Engine.LoadScene("Menu");
		// The mouse starts at the screen centre, with the size halved by integer division; e.g. a
		// width of 801 gives x 400.
		Engine.MousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0f);
		Stopwatch clock = Stopwatch.StartNew();
		long frame = 0;
		while (!Engine.QuitRequested)
		{
			string line;
			while (Time.time >= shell.busyUntil && !Engine.QuitRequested && lines.TryTake(out line)) shell.Execute(line);
			// Each frame gets a fixed step of 1/60 s, however long the real frame took.
			Engine.Frame(1f / 60f);
			frame++;
			// Frame n is due at n*1000/60 ms of wall time. For example, after frame 60 the target
			// is 1000 ms, and if the stopwatch reads 980 the loop sleeps 20 ms. When behind, ahead
			// is zero or negative and the next frame starts at once, with no frames skipped.
			int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		return 0;
	}
}

/// <summary>
/// The typed commands. Objects are named by name, by a path of names ("UserSettingsPanel/OutlookSlider")
/// or by the #id that `screen` prints.
/// </summary>
public class Shell
{
	/// <summary>
	/// Game time (Time.time) before which Main takes no further commands. It is set by "wait" and
	/// is zero at start, so commands run at once.
	/// </summary>
	public float busyUntil;
	public bool echo;

	const string help = "commands:\n" +
		"  call <Component|object>.<Method> [args]   call a public method as a button would; args: text, \"quoted text\", number, true/false, or an object (#id, name, path) for a Text, InputField or component parameter\n" +
		"  type <object> <text>       type into an InputField\n" +
		"  toggle <object> on|off     set a Toggle\n" +
		"  slide <object> <value>     set a Slider\n" +
		"  key <KeyCode>              press a key for one frame\n" +
		"  hold <KeyCode> on|off      hold or release a key\n" +
		"  mouse <x> <y>              move the mouse (screen pixels, from the lower left)\n" +
		"  button <0|1|2> on|off      press or release a mouse button\n" +
		"  touch [<x> <y> <Began|Moved|Stationary|Ended>]...   set the touches (none: lift all)\n" +
		"  pause on|off               send the app to the background or bring it back, as a phone does\n" +
		"  wait <seconds>             let the frames run\n" +
		"  screen                     print the active objects with their texts, fields, toggles, sliders and buttons\n" +
		"  quit";

	/// <summary>
	/// Runs one command line. Blank lines and lines starting with // are ignored without being
	/// echoed, so scripts can hold comments. A missing word (e.g. "toggle X" without on/off) throws
	/// an index error, which like any other failure is caught below and printed as one error line.
	/// </summary>
	public void Execute(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0 || words[0].StartsWith("//")) return;
		if (echo) Console.WriteLine("> " + line);
		try
		{
			switch (words[0])
			{
				case "call": Call(words); break;
				case "type": Get<InputField>(words[1]).text = Join(words, 2); break;
				// Any word other than "on" means off; hold, button and pause follow the same rule.
				case "toggle": Get<Toggle>(words[1]).isOn = words[2] == "on"; break;
				case "slide": Get<Slider>(words[1]).value = float.Parse(words[2], CultureInfo.InvariantCulture); break;
				case "key": Engine.PressKey(Key(words[1])); break;
				case "hold": Engine.SetKey(Key(words[1]), words[2] == "on"); break;
				case "mouse": Engine.MousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f); break;
				case "button": Engine.SetMouseButton(int.Parse(words[1]), words[2] == "on"); break;
				case "touch": Touches(words); break;
				case "pause": Engine.Pause(words[1] == "on"); break;
				// Only the deadline is set here; the waiting happens in Main's loop, which holds
				// back further lines.
				case "wait": busyUntil = Time.time + Number(words[1]); break;
				case "screen": Console.Write(Screen()); break;
				case "quit": Engine.QuitRequested = true; break;
				// Unknown commands, including "help", print the command list.
				default: Console.WriteLine(help); break;
			}
		}
		catch (Exception e)
		{
			// Exceptions thrown inside a method invoked by reflection arrive wrapped in
			// TargetInvocationException, so the inner one is unwrapped to report the script's own
			// message.
			if (e is TargetInvocationException) e = e.InnerException;
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// Splits "Target.Method" at the last dot; without a dot, Substring throws and an error is
	/// printed. Components whose type name equals the target are collected from every object,
	/// active or not, in tree order. If there are none, the target is taken as an object reference
	/// and all its components become candidates. The first public method with that name and
	/// argument count is invoked, and a failing argument conversion ends the command.
	/// </summary>
	void Call(List<string> words)
	{
		int dot = words[1].LastIndexOf('.');
		string target = words[1].Substring(0, dot), name = words[1].Substring(dot + 1);
		List<Component> candidates = new List<Component>();
		foreach (GameObject go in AllObjects())
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c.GetType().Name == target) candidates.Add(c);
			}
		}
		// Find throws "no object ..." when the target names neither a component type nor an
		// object.
		if (candidates.Count == 0) candidates.AddRange(Find(target).GetComponents<Component>());
		foreach (Component component in candidates)
		{
			foreach (MethodInfo method in component.GetType().GetMethods())
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != name || parameters.Length != words.Count - 2) continue;
				object[] values = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++) values[i] = Argument(words[i + 2], parameters[i].ParameterType);
				method.Invoke(component, values);
				return;
			}
		}
		throw new Exception("no method " + words[1] + " with " + (words.Count - 2) + " arguments");
	}

	/// <summary>
	/// Converts one command word to a parameter type. Strings pass through and bools go through
	/// bool.Parse. Enums parse by member name, and GameObject and component types resolve as object
	/// references. Anything else goes through Convert.ChangeType with the invariant culture, so
	/// decimals use a dot. For a component type, the first component on the object that is an
	/// instance of it is returned.
	/// </summary>
	object Argument(string word, Type type)
	{
		if (type == typeof(string)) return word;
		if (type == typeof(bool)) return bool.Parse(word);
		if (type.IsEnum) return Enum.Parse(type, word);
		if (type == typeof(GameObject)) return Find(word);
		if (typeof(Component).IsAssignableFrom(type))
		{
			foreach (Component c in Find(word).GetComponents<Component>())
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			throw new Exception(word + " has no " + type.Name);
		}
		return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Uses Argument's component branch, so "type X" fails with "X has no InputField" when X lacks
	/// one.
	/// </summary>
	T Get<T>(string word) where T : Component
	{
		return (T)Argument(word, typeof(T));
	}

	/// <summary>
	/// Each touch takes three words; e.g. "touch 100 200 Began 300 400 Moved" gives two touches
	/// with fingerId 0 and 1. Integer division drops an incomplete trailing group, and a bare
	/// "touch" gives an empty array. Touch is a struct, so its fields are set on the array elements
	/// in place. Finger ids come from list position.
	/// </summary>
	void Touches(List<string> words)
	{
		Touch[] touches = new Touch[(words.Count - 1) / 3];
		for (int i = 0; i < touches.Length; i++)
		{
			touches[i].fingerId = i;
			touches[i].position = new Vector2(Number(words[1 + i * 3]), Number(words[2 + i * 3]));
			touches[i].phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[3 + i * 3]);
		}
		Engine.Touches = touches;
	}

	static KeyCode Key(string word)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), word);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static string Join(List<string> words, int from)
	{
		return string.Join(" ", words.GetRange(from, words.Count - from));
	}

	/// <summary>
	/// Splits on spaces outside double quotes; the quotes only group and are dropped. For example,
	/// type Name "a  b" gives three words, and the last keeps both spaces. A quote starts a word
	/// even if nothing follows, so "" yields an empty word. Only the space character separates, and
	/// an unclosed quote runs to the end of the line.
	/// </summary>
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { quoted = !quoted; if (word == null) word = new StringBuilder(); continue; }
			if (c == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; continue; }
			if (word == null) word = new StringBuilder();
			word.Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}

	/// <summary>
	/// Walks every object under Engine.Roots depth-first in pre-order, active or not. Roots and
	/// children are pushed in reverse so they pop in stored order; e.g. roots A, B, with A's
	/// children A1, A2, yield A, A1, A2, B. The walk is lazy, so the hierarchy is read during
	/// enumeration.
	/// </summary>
	static IEnumerable<GameObject> AllObjects()
	{
		Stack<Transform> stack = new Stack<Transform>();
		List<GameObject> roots = Engine.Roots;
		for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
		}
	}

	/// <summary>
	/// #id, a name, or a path of names; active objects are preferred over inactive ones.
	/// </summary>
	public static GameObject Find(string reference)
	{
		// An #id is compared against the whole reference, so it must stand alone, without a path.
		// Otherwise the first path part is matched by name anywhere in the tree.
		string[] path = reference.Split('/');
		GameObject found = null;
		foreach (GameObject go in AllObjects())
		{
			if (reference.StartsWith("#") ? "#" + go.GetInstanceID() == reference : go.name == path[0])
			{
				// The first match in tree order is kept unless a later one is active in the
				// hierarchy and the kept one is not. For example, of the two OutlookSlider
				// objects, the one on the visible panel wins.
				if (found == null || (!found.activeInHierarchy && go.activeInHierarchy)) found = go;
			}
		}
		if (found == null) throw new Exception("no object " + reference);
		// Later path parts look only at direct children and take the first with that name, whether
		// active or not.
		for (int i = 1; i < path.Length; i++)
		{
			Transform next = null;
			for (int c = 0; c < found.transform.childCount; c++)
			{
				if (next == null && found.transform.GetChild(c).name == path[i]) next = found.transform.GetChild(c);
			}
			if (next == null) throw new Exception("no object " + reference);
			found = next.gameObject;
		}
		return found;
	}

	/// <summary>
	/// The active objects as an indented tree: #id, name, game components in angle brackets, then
	/// the position of an object carrying one, "text" of a Text (when not empty), [text] of an
	/// InputField, [x] or [ ] of a Toggle, =value of a Slider, (button) of a Button.
	/// Objects with nothing to show below the second level are left out.
	/// </summary>
	public string Screen()
	{
		StringBuilder screen = new StringBuilder();
		// Print's result is ignored here; roots print anyway, since depth 0 is never dropped.
		foreach (GameObject root in Engine.Roots) Print(root, 0, screen);
		return screen.ToString();
	}

	/// <summary>
	/// Returns whether the object produced a line, and an inactive object is skipped with its whole
	/// subtree. Children print into their own buffer first, because keeping this line depends on
	/// them. Depths 0 and 1 always print, and deeper objects only with content or a kept
	/// descendant.
	/// </summary>
	bool Print(GameObject go, int depth, StringBuilder screen)
	{
		if (!go.activeSelf) return false;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2) + "#" + go.GetInstanceID() + " " + go.name);
		bool content = false;
		foreach (Component c in go.GetComponents<Component>())
		{
			string shown = null;
			// Line breaks become " | " so each object stays on one output line. The else-if chain
			// gives each component at most one form, but one object may show several components.
			if (c is Text && !string.IsNullOrEmpty(((Text)c).text)) shown = "\"" + ((Text)c).text.Replace("\n", " | ").Replace("\r", "") + "\"";
			else if (c is InputField) shown = "[" + ((InputField)c).text.Replace("\n", " | ").Replace("\r", "") + "]";
			else if (c is Toggle) shown = ((Toggle)c).isOn ? "[x]" : "[ ]";
			else if (c is Slider) shown = "=" + ((Slider)c).value + " (" + ((Slider)c).minValue + ".." + ((Slider)c).maxValue + ")";
			else if (c is Button) shown = "(button)";
			else if (c is MonoBehaviour && c.GetType().Assembly != typeof(Text).Assembly) shown = "<" + c.GetType().Name + ">" + ((Vector2)go.transform.position == Vector2.zero ? "" : " at " + go.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + go.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture));
			if (shown == null) continue;
			// Only components already shown can be marked, so this applies to Button, Toggle,
			// Slider and InputField.
			if (c is Selectable && (!((Selectable)c).interactable || !((Selectable)c).enabled)) shown += " (disabled)";
			line.Append(" " + shown);
			content = true;
		}
		StringBuilder children = new StringBuilder();
		bool anyChild = false;
		// |= rather than || so every child is visited even after one returned true.
		for (int i = 0; i < go.transform.childCount; i++) anyChild |= Print(go.transform.GetChild(i).gameObject, depth + 1, children);
		if (!content && !anyChild && depth > 1) return false;
		screen.AppendLine(line.ToString());
		screen.Append(children);
		return true;
	}
}
