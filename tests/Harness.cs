using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for the tests: a fresh scene, frames, the mouse and keys.
/// </summary>
static class Harness
{
	public const float Step = 1f / 30f;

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
		Run(Step);
	}

	/// <summary>Runs frames for that much game time.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += Step)
		{
			Engine.Frame(Step);
		}
	}
}
