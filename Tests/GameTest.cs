using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the mod once from the repository root, as the game does; each test then makes its own map.
public abstract class GameTest
{
    static GameTest()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "About", "About.xml"))) root = Path.GetDirectoryName(root);
        LoadedModManager.LoadMod(root);
    }
}
