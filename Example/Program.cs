// Plays the game's part: loads the mod from the repository root as the game does and uses what it adds.
using RimWorld;
using UnityEngine;
using Verse;

// Climbs from the build output to the first folder holding About/About.xml, the repository root.
var root = AppContext.BaseDirectory;
while (!File.Exists(Path.Combine(root, "About", "About.xml"))) root = Path.GetDirectoryName(root);
Console.WriteLine("Loaded mod: " + LoadedModManager.LoadMod(root));
Thing Spawn(ThingDef def, int x, int z) => GenSpawn.Spawn(ThingMaker.MakeThing(def), new IntVec3(x, 0, z));

// Clutter: two silver walls, before and after the reinforcement research.
var map = new Map(7, 7);
Console.WriteLine("Map components: " + string.Join(", ", map.components.Select(c => c.GetType().FullName)));
var wall = DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall");
Spawn(wall, 0, 0);
Spawn(wall, 1, 0);
void PrintWall() => Console.WriteLine($"Silver wall: {wall.GetStatValueAbstract(StatDefOf.MaxHitPoints)} hit points, {wall.GetStatValueAbstract(StatDefOf.WorkToMake)} work");
// The counter starts at zero, so this tick already runs the research check; the next one runs 250
// ticks on.
map.MapTick();
PrintWall();
Find.ResearchManager.InstantFinish(ResearchProjectDef.Named("WallReinforcmentHealth"));
for (int i = 0; i < 250; i++) map.MapTick();
PrintWall();

// VeinMiner: a silver vein, (3, 3) joined to it by a corner only; separate silver at (5, 5); plain rock at (0, 4).
map = new Map(7, 7);
var silver = new ThingDef { mineable = true, building = new() { isResourceRock = true } };
foreach (var (x, z) in new[] { (1, 1), (2, 1), (2, 2), (3, 3), (5, 5) }) Spawn(silver, x, z);
Spawn(new ThingDef { mineable = true, building = new() }, 0, 4);
var veinMiner = DefDatabase<DesignationCategoryDef>.GetNamed("Orders").AllResolvedDesignators.Single();
foreach (var cell in new IntVec3[] { new(2, 0, 1), new(0, 0, 4) })
{
	var report = veinMiner.CanDesignateCell(cell);
	if (report.Accepted) veinMiner.DesignateSingleCell(cell);
	// Corners join the vein, so (3, 3) is marked with it; (5, 5) and the plain rock are not.
	Console.WriteLine($"{veinMiner.defaultLabel} at {cell}: " + (report.Accepted ? "designated " + string.Join(", ", Find.DesignationManager.allDesignations.Select(d => d.target)) : "refused, " + report.Reason));
}

// Snappy Dresser: a colonist in a shirt and a hat is ordered to the dresser and types a colour for the shirt.
map = new Map(7, 7);
var colonistDef = new ThingDef { thingClass = typeof(Pawn) };
var colonist = (Pawn)Spawn(colonistDef, 0, 0);
foreach (var (label, layer) in new[] { ("shirt", ApparelLayer.OnSkin), ("hat", ApparelLayer.Overhead) })
	colonist.apparel.WornApparel.Add((Apparel)ThingMaker.MakeThing(new ThingDef { label = label, thingClass = typeof(Apparel), apparel = new() { layers = [layer] } }));
var dresser = Spawn(DefDatabase<ThingDef>.GetNamed("Dresser"), 3, 3);
var order = dresser.GetFloatMenuOptions(colonist).Single();
// Queues the job and reserves the dresser, so a second colonist gets CannotUseReserved.
order.action();
Console.WriteLine($"The colonist chose {order.Label}; a second colonist gets {dresser.GetFloatMenuOptions((Pawn)Spawn(colonistDef, 6, 0)).Single().Label}");
int ticks = 0;
for (; Find.WindowStack.Windows.Count == 0; ticks++) map.MapTick();
Console.WriteLine($"{ticks} ticks later the colonist is at {colonist.Position} and the dresser window is open; R 200, G 20, B 25 typed for the shirt");
void Input(EventType type, float x, float y, char key = ' ') => Find.WindowStack.WindowStackOnGUI(new Event { type = type, mousePosition = new(x, y), character = key });
Input(EventType.MouseDown, 430, 125); // the shirt's edit icon
// Each field starts at 255 because the shirt is white: two backspaces and 00 give 200, two and 0
// give 20, and one gives 25.
foreach (var (x, keys) in new[] { (20, "\b\b00"), (70, "\b\b0"), (120, "\b") }) // its colour window's R, G and B fields
	foreach (var key in keys) Input(EventType.KeyDown, x, 245, key);
while (Find.WindowStack.Windows.Count > 0) Find.WindowStack.TryRemove(Find.WindowStack.Windows.Last());
// Closing applied the shirt's colour and rebuilt the graphics, which stop at the hat's Overhead
// layer.
Console.WriteLine("Apparel: " + string.Join(", ", colonist.apparel.WornApparel.Select(a => $"{a.Label} {a.DrawColor}")) + "; graphics: " + string.Join(", ", colonist.drawer.renderer.graphics.apparelGraphics.Select(g => g.sourceApparel.Label)));
var save = Scribe.Save(dresser);
Scribe.Load(dresser, save);
Console.WriteLine("Dresser saved and loaded: " + string.Join(", ", save.Keys));
