/*
 * Reads game commands from standard input and drives the scene host with them. Main boots Host
 * with the prefs file beside the program, has Scenes register a builder per build index, loads
 * index 0 and then passes each line to Run until input ends or Host.quit is set. Run splits a line
 * into words and hands it to Host for time, input and events, or to Show and Inspect. Show prints
 * the active objects and Inspect prints one object's fields, both through the shared Value
 * formatter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part, and no more. It loads the build's first scene, as a player
/// build does, then reads commands from standard input, one a line, until the input ends or the
/// game quits. Progress is kept in PlayerPrefs.txt beside the program.
/// </summary>
public static class Program {

	public static void Main() {
		Host.Boot(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Scenes.Register();
		Host.LoadScene(0);
		string line;
		// Host.quit is tested before the next read, so a command that quits the game stops the
		// loop without consuming more input.
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			// Only a missing word (IndexOutOfRangeException, e.g. "wait" alone) or an unparsable
			// number is reported and skipped; any other exception leaves Main.
			try {
				Run(line);
			} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	public static void Run(string line) {
		// Runs of spaces count as one separator, so "  press   Jump " gives two words, and a blank
		// line gives none and is ignored.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		switch (w[0]) {
		case "wait":
			Host.Run(Number(w[1]));
			break;
		case "press":
			Host.Press(w[1]);
			break;
		case "release":
			Host.Release(w[1]);
			break;
		case "axis":
			// Out-of-range values are clamped, so "axis Horizontal 2.5" sets 1 and "axis
			// Horizontal -3" sets -1.
			Host.SetAxis(w[1], Mathf.Clamp(Number(w[2]), -1f, 1f));
			break;
		case "send":
			// Find skips inactive objects, so an object that is switched off cannot be sent
			// events.
			GameObject target = GameObject.Find(w[1]);
			if (target == null) {
				Console.WriteLine("no active object " + w[1]);
			} else if (w.Length >= 5) {
				Host.Send(target, w[2], new PointerEventData { position = new Vector2(Number(w[3]), Number(w[4])) });
			} else {
				Host.Send(target, w[2]);
			}
			break;
		case "online":
		case "offline":
			// Application.internetReachability reads this flag.
			Host.online = w[0] == "online";
			break;
		case "show":
			Show();
			break;
		case "inspect":
			// Rejoining the words keeps names with spaces, such as "Main Camera", whole.
			Inspect(string.Join(" ", w, 1, w.Length - 1));
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	static float Number(string text) {
		// Invariant culture keeps "0.5" parsing the same whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Show() {
		Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
		foreach (GameObject go in Host.Objects()) {
			if (go.activeInHierarchy) {
				Console.WriteLine("  " + go.name + " [" + go.tag + "] " + go.transform.position + Shows(go));
			}
		}
	}

	/// <summary>The text, fill, sprite and screen rectangle that an object shows.</summary>
	static string Shows(GameObject go) {
		// Each matching component appends its part in component order; other components add
		// nothing, so an object with none of them gives "".
		string shows = "";
		foreach (Component c in Host.Components(go)) {
			if (c is Text text) {
				shows += " text \"" + text.text + "\"";
			} else if (c is GUIText guiText) {
				shows += " text \"" + guiText.text + "\"";
			} else if (c is Image image) {
				shows += (image.enabled ? " image" : " hidden image") + " color " + image.color + " fill " + Value(image.fillAmount) + ((image.sprite == null) ? "" : " sprite " + image.sprite.name);
			} else if (c is GUITexture texture) {
				shows += (texture.enabled ? " texture" : " hidden texture") + " color " + texture.color;
			} else if (c is RectTransform rect) {
				shows += " at " + rect.anchoredPosition + " size " + rect.sizeDelta;
			}
		}
		return shows;
	}

	static void Inspect(string name) {
		// GameObject.Find sees only active objects, so the fallback over all of Host.Objects()
		// lets inactive ones, such as a menu created switched off, be inspected too.
		GameObject go = GameObject.Find(name) ?? Array.Find(Host.Objects(), o => o.name == name);
		if (go == null) {
			Console.WriteLine("no object " + name);
			return;
		}
		Console.WriteLine(go.name + " [" + go.tag + "] active " + go.activeSelf);
		foreach (Component c in Host.Components(go)) {
			Console.WriteLine("  " + c.GetType().Name);
			// Walks from the component's own type up to, but not including, UnityEngine.Object.
			// DeclaredOnly lists each field once, at the type that declares it.
			for (Type t = c.GetType(); t != typeof(UnityEngine.Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Types from UnityEngine.Object's assembly show only public fields; types from
					// any other assembly show non-public ones as well.
					if (f.IsPublic || t.Assembly != typeof(UnityEngine.Object).Assembly) {
						Console.WriteLine("    " + f.Name + " = " + Value(f.GetValue(c)));
					}
				}
			}
		}
	}

	static string Value(object value) {
		if (value is Material material) {
			return "{color = " + material.color + ", offset = " + material.mainTextureOffset + ", scale = " + material.mainTextureScale + "}";
		} else if (value is UnityEngine.Object o) {
			// The overloaded == counts a destroyed object as null, so it prints "null", not its
			// name.
			return (o == null) ? "null" : o.name;
		} else if (value is float f) {
			// Up to three decimals, trailing zeros dropped: 0.33333 gives "0.333" and 2f gives
			// "2".
			return f.ToString("0.###", CultureInfo.InvariantCulture);
		} else if (value is IEnumerable list && !(value is string)) {
			string items = "";
			foreach (object item in list) {
				items += ((items.Length == 0) ? "" : ", ") + Value(item);
			}
			return "[" + items + "]";
		} else if (value != null && value.GetType().Assembly == typeof(GameController).Assembly && value.GetType().IsClass) {
			string fields = "";
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				fields += ((fields.Length == 0) ? "" : ", ") + field.Name + " = " + Value(field.GetValue(value));
			}
			return "{" + fields + "}";
		}
		return (value == null) ? "null" : value.ToString();
	}
}
