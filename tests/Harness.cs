using System.IO;
using VELRALIX;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene for each test; frames, the mouse and keys go through the example's Program.
/// </summary>
static class Harness
{
	/// <summary>Empties the engine and builds the example's scene, run from the repository's root so
	/// the data files resolve, then runs its first frame.</summary>
	public static void Build()
	{
		string dir = Directory.GetCurrentDirectory();
		while (!File.Exists(Path.Combine(dir, "VELRALIX.sln")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		Directory.SetCurrentDirectory(dir);
		Scene.Build();
		Program.Frame();
	}

	/// <summary>Builds the scene and plays the opening until the player has control.</summary>
	public static void Start()
	{
		Build();
		Program.Wait(9);
	}

	/// <summary>Runs an event as a cutscene runs it, for the given seconds of game time.</summary>
	public static void Run(GameEvent e, float seconds)
	{
		CutsceneController.ii.StartCoroutine(e.IExecute());
		Program.Wait(seconds);
	}

	/// <summary>Clicks the scene object: the mouse over it, button 0 down and up.</summary>
	public static void Click(string name)
	{
		Program.Point(name);
		Program.Click();
	}
}
