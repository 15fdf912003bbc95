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

// VeinMiner: a vein of silver (one cell joined only by a corner), a separate silver cell and plain granite.
map = new Map(7, 7);
var silver = new ThingDef { defName = "MineableSilver", mineable = true, passability = Traversability.Impassable, building = new() { isResourceRock = true } };
var granite = new ThingDef { defName = "Granite", mineable = true, passability = Traversability.Impassable, building = new() };
foreach (var (x, z) in new[] { (1, 1), (2, 1), (2, 2), (3, 3), (5, 5) }) GenSpawn.Spawn(ThingMaker.MakeThing(silver), new IntVec3(x, 0, z));
GenSpawn.Spawn(ThingMaker.MakeThing(granite), new IntVec3(0, 0, 4));
var veinMiner = DefDatabase<DesignationCategoryDef>.GetNamed("Orders").AllResolvedDesignators.Single();
foreach (var cell in new[] { new IntVec3(2, 0, 1), new IntVec3(0, 0, 4) })
{
    var report = veinMiner.CanDesignateCell(cell);
    if (report.Accepted) veinMiner.DesignateSingleCell(cell);
    Console.WriteLine($"{veinMiner.defaultLabel} at {cell}: " + (report.Accepted ? "designated " + string.Join(", ", map.designationManager.allDesignations.Select(d => d.target)) : "refused, " + report.Reason));
}
