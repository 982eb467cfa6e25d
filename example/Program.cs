// The host's part: builds the scene, runs the frames and reads the typed commands of README's
// command table from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main(){
		Scene.Build();
		Engine.Step();
		Console.WriteLine(Show());
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit"){
			try {
				string said = Command(line.Trim());
				if(said.Length > 0) Console.WriteLine(said);
			} catch(Exception e){
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
			}
		}
	}

	/// <summary>Runs one typed command and says what there is to say: the screen for show, or why a tap did nothing.</summary>
	public static string Command(string line){
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : null;
		switch(words[0]){
			case "": return string.Empty;
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return string.Empty;
			case "show":
				return Show();
			case "tap":
				return Step(Tap(rest));
			case "type":
				string[] parts = rest.Split(' ', 2);
				Text text = Active<Text>(parts[0]).FirstOrDefault();
				if(!text) return "no text named " + parts[0];
				text.text = parts.Length > 1 ? parts[1] : string.Empty;
				return Step(string.Empty);
			default:
				return Step(Send(words[0], rest));
		}
	}

	static string Step(string said){
		Engine.Step();
		return said;
	}

	static T[] Active<T>(string name) where T : Component {
		return GameObject.Find("Canvas").GetComponentsInChildren<T>().Where(c => c.name == name && c.gameObject.activeInHierarchy).ToArray();
	}

	static bool Pressable(Button button){
		Image image = button.GetComponent<Image>();
		return button.enabled && button.interactable && (!image || image.enabled);
	}

	/// <summary>Presses the Button of the active object of that name, if it is enabled, interactable and shown.</summary>
	static string Tap(string name){
		foreach(Button button in Active<Button>(name)){
			if(!Pressable(button)) return name + " can't be tapped now";
			button.onClick.Invoke();
			return string.Empty;
		}
		return "no button named " + name;
	}

	/// <summary>The UI event of an editor-wired button or toggle: a public method of the Canvas's script.</summary>
	static string Send(string target, string arg){
		if(Scene.Toggles.TryGetValue(target, out Toggle toggle)){
			if(!toggle.interactable) return target + " is locked";
			toggle.isOn = true;
			return string.Empty;
		}
		string[] parts = target.Split('.');
		MonoBehaviour script = GameObject.Find("Canvas").GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
		MethodInfo method = script == null || parts.Length != 2 ? null : script.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
		if(method == null) return "no command " + target;
		ParameterInfo[] p = method.GetParameters();
		object[] args = p.Length == 0 ? new object[0] : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
		method.Invoke(script, args);
		return string.Empty;
	}

	/// <summary>A text's text, or the name of an image's sprite.</summary>
	static string Said(Graphic g){
		return g is Text t ? t.text : ((Image)g).sprite ? ((Image)g).sprite.name : string.Empty;
	}

	static bool OnScreen(Component c){
		return c.gameObject.activeInHierarchy && Mathf.Abs(c.transform.position.x) <= Screen.width / 2;
	}

	/// <summary>
	/// The active texts and pictures on screen, each as parent/name: text; then the pins on the map, the
	/// buttons that can be tapped and the animations that are on.
	/// </summary>
	public static string Show(){
		GameObject canvas = GameObject.Find("Canvas");
		var lines = canvas.GetComponentsInChildren<Graphic>()
			.Where(g => g.enabled && OnScreen(g) && Said(g).Length > 0)
			.Select(g => g.transform.parent.name + "/" + g.name + ": " + Said(g).Replace("\n", " / "));
		var pins = new[] { "Pin", "ProtestPin", "Event" }.SelectMany(tag => GameObject.FindGameObjectsWithTag(tag).Where(g => OnScreen(g.transform)).Select(g => tag + " " + g.name));
		var animations = canvas.GetComponentsInChildren<Animator>().Where(OnScreen)
			.SelectMany(a => new[] { "ON", "IN", "intro", "Jump" }.Where(a.GetBool).Select(p => a.name + " " + p).Append(a.GetInteger("State") > 0 ? a.name + " State " + a.GetInteger("State") : null))
			.Where(s => s != null);
		var buttons = canvas.GetComponentsInChildren<Button>().Where(b => OnScreen(b) && Pressable(b)).Select(b => b.name);
		return string.Join("\n", lines.Concat(pins).Append("tap: " + string.Join(", ", buttons)).Append("on: " + string.Join(", ", animations)));
	}
}
