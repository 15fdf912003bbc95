using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the mod once, from the repository root, as the game does.
public abstract class GameTest
{
	/// <summary>
	/// Runs once for all tests; they share static game state, so parallelization is disabled.
	/// </summary>
	static GameTest()
	{
		var root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "About", "About.xml"))) root = Path.GetDirectoryName(root);
		LoadedModManager.LoadMod(root);
	}

	protected static Thing Spawn(ThingDef def, int x, int z) => GenSpawn.Spawn(ThingMaker.MakeThing(def), new IntVec3(x, 0, z));
}
