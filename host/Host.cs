using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: builds the scenes, runs the frames and hands on the player's
/// clicks, taps and keys, read as commands from standard input.
/// </summary>
public static class Host
{
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Boot("playerprefs.txt");
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
			Run(line);
		if (!Application.isPlaying)
			Console.WriteLine("the game has quit");
	}

	/// <summary>
	/// Starts the game as the player does: prefs read from the file, scene 0 loaded.
	/// </summary>
	public static void Boot(string prefsFile)
	{
		Scenes.Register();
		Engine.Reset(prefsFile);
		SceneManager.LoadScene(0);
		Engine.Load();
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null:
				break;
			case "wait":
				for (double t = double.Parse(words[1], CultureInfo.InvariantCulture); t > 0.01 && Application.isPlaying; t -= 0.02)
					Engine.Step();
				break;
			case "click":
				Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
				break;
			case "key":
				Engine.Press(Enum.Parse<KeyCode>(words[1]));
				Engine.Step();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("commands: wait S, click METHOD [N], key K, show");
				break;
		}
	}

	/// <summary>
	/// What a button or the touch panel does: calls the public method on the active behaviour that
	/// has it.
	/// </summary>
	static void Click(string method, object[] args)
	{
		var types = args.Select(a => a.GetType()).ToArray();
		var target = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().GetMethod(method, types) != null);
		if (target == null)
			Console.WriteLine("nothing active has " + method);
		else
			try
			{
				target.GetType().GetMethod(method, types).Invoke(target, args);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
	}

	static void Show()
	{
		var scene = SceneManager.GetActiveScene();
		Console.WriteLine($"scene {scene.buildIndex} {scene.name} screen {(GameEvents.CurScreen)GameEvents.Instance.CurrentScreen} timeScale {Time.timeScale}");
		if (RenderSettings.skybox != null)
			Console.WriteLine($"  skybox _FadeRate {RenderSettings.skybox.GetFloat("_FadeRate"):0.##}");
		foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			var text = o.GetComponent<Text>();
			var image = o.GetComponent<Image>();
			Console.WriteLine("  " + o.name + (text == null ? "" : $" text \"{text.text}\" alpha {text.color.a:0.##}") + (image == null ? "" : $" sprite {image.sprite?.name} alpha {image.color.a:0.##}") + $" scale {o.transform.lossyScale} pos {o.transform.position}" + (o.transform.eulerAngles.z == 0 ? "" : $" rotation {o.transform.eulerAngles}"));
		}
	}
}
