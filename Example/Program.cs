// Plays the game's part: loads the mod from the repository root as the game does, makes a map and uses what the mod adds.
using RimWorld;
using Verse;

var root = AppContext.BaseDirectory;
while (!File.Exists(Path.Combine(root, "About", "About.xml"))) root = Path.GetDirectoryName(root);
Console.WriteLine("Loaded mod: " + LoadedModManager.LoadMod(root));

// Clutter: the silver wall's reinforcement research.
var map = new Map(10, 10);
Console.WriteLine("Map components: " + string.Join(", ", map.components.Select(c => c.GetType().FullName)));
var wall = DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall");
GenSpawn.Spawn(ThingMaker.MakeThing(wall), new IntVec3(0, 0, 0));
GenSpawn.Spawn(ThingMaker.MakeThing(wall), new IntVec3(1, 0, 0));
void PrintWall(string when) => Console.WriteLine($"Silver wall {when}: {wall.GetStatValueAbstract(StatDefOf.MaxHitPoints)} hit points, {wall.GetStatValueAbstract(StatDefOf.WorkToMake)} work");
map.MapTick();
PrintWall("before the research");
map.researchManager.InstantFinish(ResearchProjectDef.Named("WallReinforcmentHealth"));
for (int i = 0; i < 250; i++) map.MapTick();
PrintWall("after the research");
