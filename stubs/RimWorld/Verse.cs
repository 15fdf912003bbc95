// Stand-in for RimWorld's Verse: loading a mod, defs, things, the map, designators, windows and the save.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using RimWorld;
using StbImageSharp;
using UnityEngine;
using Verse.AI;

namespace Verse
{
public class Def { public string defName, label; }
public class StatDef : Def { }
public class DamageDef : Def { }
public class DesignationDef : Def { }
public class KeyBindingDef : Def { }
public class JobDef : Def { public Type driverClass; }
public class EffecterDef : Def { public static EffecterDef Named(string defName) => DefDatabase<EffecterDef>.GetNamed(defName); }
public class StatModifier { public StatDef stat; public float value; }
public class BuildingProperties { public bool isResourceRock; }
public enum Traversability { Standable, Impassable }
public class ThingDef : Def
{
	public Type thingClass = typeof(Thing);
	public Traversability passability;
	public bool mineable;
	public BuildingProperties building;
	public ApparelProperties apparel;
	public List<StatModifier> statBases = new();
	/// <summary>
	/// A stat missing from statBases gives 0 here; RimWorld falls back to the stat's default base
	/// value.
	/// </summary>
	public float GetStatValueAbstract(StatDef stat) => statBases.Find(m => m.stat == stat)?.value ?? 0f;
	public void SetStatBaseValue(StatDef stat, float value) { statBases.RemoveAll(m => m.stat == stat); statBases.Add(new() { stat = stat, value = value }); }
}
public static class DefDatabase<T> where T : Def
{
	static Dictionary<string, T> defs = new();
	public static T Add(T def) => defs[def.defName] = def;
	/// <summary>
	/// A missing name throws here; RimWorld's GetNamed logs an error and returns null.
	/// </summary>
	public static T GetNamed(string defName) => defs.TryGetValue(defName, out var def) ? def : throw new KeyNotFoundException($"No {typeof(T).Name} named {defName}");
}
// Loads a mod folder as the game does: its assemblies, the game's own DefOf defs, then the mod's defs.
public static class LoadedModManager
{
	public static string folder;
	static List<Assembly> assemblies = [typeof(Thing).Assembly];
	static IEnumerable<Type> AllTypes => assemblies.SelectMany(a => a.GetTypes());
	public static string LoadMod(string modFolder)
	{
		folder = modFolder;
		assemblies.AddRange(Directory.GetFiles(Path.Combine(folder, "Assemblies"), "*.dll").Select(Assembly.LoadFrom));
		foreach (var field in assemblies[0].GetTypes().Where(t => t.Name.EndsWith("DefOf")).SelectMany(t => t.GetFields()))
			{ var def = (Def)Activator.CreateInstance(field.FieldType); def.defName = field.Name; field.SetValue(null, Register(def)); }
		foreach (var file in Directory.GetFiles(Path.Combine(folder, "Defs"), "*.xml", SearchOption.AllDirectories))
			foreach (var e in XDocument.Load(file).Root.Elements()) Register((Def)Fill(Activator.CreateInstance(TypeNamed(e.Name.LocalName)), e));
		return XDocument.Load(Path.Combine(folder, "About", "About.xml")).Root.Element("name").Value;
	}
	static Def Register(Def def) => (Def)typeof(DefDatabase<>).MakeGenericType(def.GetType()).GetMethod("Add").Invoke(null, [def]);
	public static IEnumerable<Type> AllSubclassesNonAbstract(Type type) => AllTypes.Where(t => t.IsSubclassOf(type) && !t.IsAbstract);
	static Type TypeNamed(string name) => AllTypes.First(t => t.FullName == name || t.Name == name);
	static object Fill(object o, XElement e)
	{
		foreach (var child in e.Elements())
			{ var field = o.GetType().GetField(child.Name.LocalName); field.SetValue(o, Parse(field.FieldType, child)); }
		return o;
	}
	static object Parse(Type type, XElement e)
	{
		if (type == typeof(string)) return e.Value;
		if (type == typeof(Type)) return TypeNamed(e.Value);
		if (type.IsEnum) return Enum.Parse(type, e.Value);
		if (type.IsPrimitive) return Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
		if (type == typeof(List<StatModifier>)) return e.Elements().Select(s => new StatModifier { stat = DefDatabase<StatDef>.GetNamed(s.Name.LocalName), value = (float)Parse(typeof(float), s) }).ToList();
		if (!type.IsGenericType) return Fill(Activator.CreateInstance(type), e);
		var list = (IList)Activator.CreateInstance(type);
		foreach (var li in e.Elements("li")) list.Add(Parse(type.GetGenericArguments()[0], li));
		return list;
	}
}
public static class ContentFinder<T> where T : class
{
	public static T Get(string itemPath, bool reportFailure)
	{
		var file = Path.Combine(LoadedModManager.folder, "Textures", itemPath + ".png");
		if (File.Exists(file)) return new Texture2D(ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha)) as T;
		// Only PNG files in the mod's own Textures folder are found, and the message is written
		// even when reportFailure is false. RimWorld also searches other mods and its base
		// resources, and it reports a failure only when asked to.
		Console.Error.WriteLine($"Could not load {typeof(T).Name} at {itemPath} in any active mod or in base resources.");
		return null;
	}
}
public record struct IntVec3(int x, int y, int z)
{
	public bool InBounds() => x >= 0 && z >= 0 && x < Find.Map.Size.x && z < Find.Map.Size.z;
	public bool Fogged() => Find.Map.fogGrid.Contains(this);
	public override string ToString() => $"({x}, {y}, {z})";
}
public static class GenAdjFast
{
	public static List<IntVec3> AdjacentCells8Way(IntVec3 c) => (from dx in new[] { -1, 0, 1 } from dz in new[] { -1, 0, 1 } where dx != 0 || dz != 0 select c with { x = c.x + dx, z = c.z + dz }).ToList();
}
public static class GenCollection { public static bool NullOrEmpty<T>(this IEnumerable<T> list) => list == null || !list.Any(); }
/// <summary>
/// Returns the key itself, so callers see untranslated keys; RimWorld looks the key up in the
/// active language.
/// </summary>
public static class Translator { public static string Translate(this string key) => key; }
public struct DamageInfo(DamageDef def, int amount) { public int Amount = amount; }
public class Thing
{
	public ThingDef def;
	public IntVec3 Position;
	public int HitPoints;
	public string Label => def.label;
	public virtual void SpawnSetup() { }
	public virtual void ExposeData() { }
	public virtual IEnumerable<FloatMenuOption> GetFloatMenuOptions(Pawn selPawn) => [];
	/// <summary>
	/// Only subtracts the amount, with no armour, damage worker or destruction at zero hit points,
	/// unlike RimWorld.
	/// </summary>
	public void TakeDamage(DamageInfo dinfo) => HitPoints -= dinfo.Amount;
}
public class Building : Thing { }
public class Pawn : Thing
{
	public Pawn_JobTracker jobs;
	public Pawn_ApparelTracker apparel = new();
	public Pawn_StoryTracker story = new();
	public Pawn_DrawTracker drawer = new();
	public Pawn_PathFollower pather = new();
	public Pawn() => jobs = new(this);
	public void QueueJob(Job job) => jobs.jobQueue.Enqueue(job);
}
public class Pawn_DrawTracker { public PawnRenderer renderer = new(); }
public class PawnRenderer { public PawnGraphicSet graphics = new(); }
/// <summary>
/// ClearCache does nothing here; in RimWorld it drops the set's cached materials.
/// </summary>
public class PawnGraphicSet { public List<ApparelGraphicRecord> apparelGraphics = new(); public void ClearCache() { } }
public static class ThingMaker
{
	public static Thing MakeThing(ThingDef def)
	{
		var thing = (Thing)Activator.CreateInstance(def.thingClass);
		(thing.def, thing.HitPoints) = (def, (int)def.GetStatValueAbstract(StatDefOf.MaxHitPoints));
		return thing;
	}
}
public static class GenSpawn
{
	public static Thing Spawn(Thing newThing, IntVec3 loc) { newThing.Position = loc; Find.ListerThings.AllThings.Add(newThing); newThing.SpawnSetup(); return newThing; }
}
public abstract class MapComponent { public virtual void MapComponentTick() { } }
public class ListerThings { public List<Thing> AllThings = new(); }
public class ThingGrid
{
	public IEnumerable<Thing> ThingsAt(IntVec3 c) => ThingsListAt(c);
	public List<Thing> ThingsListAt(IntVec3 c) => Find.ListerThings.AllThings.FindAll(t => t.Position == c);
}
public class Designation(IntVec3 target, DesignationDef def) { public IntVec3 target = target; public DesignationDef def = def; }
public class DesignationManager
{
	public List<Designation> allDesignations = new();
	public Designation DesignationAt(IntVec3 c, DesignationDef def) => allDesignations.Find(d => d.target == c && d.def == def);
	public void AddDesignation(Designation newDes) => allDesignations.Add(newDes);
}
// A new map is a new game, with one of every map component that the mod defines.
public class Map
{
	public IntVec3 Size;
	public List<MapComponent> components;
	public Dictionary<Thing, Pawn> reservations = new();
	public HashSet<IntVec3> fogGrid = new();
	public Map(int sizeX, int sizeZ)
	{
		Size = new(sizeX, 1, sizeZ);
		(Find.Map, Find.ResearchManager, Find.ListerThings, Find.ThingGrid, Find.DesignationManager, Find.WindowStack) = (this, new(), new(), new(), new(), new());
		components = LoadedModManager.AllSubclassesNonAbstract(typeof(MapComponent)).Select(t => (MapComponent)Activator.CreateInstance(t)).ToList();
	}
	public void MapTick()
	{
		foreach (var pawn in Find.ListerThings.AllThings.OfType<Pawn>().ToList()) pawn.jobs.JobTrackerTick();
		components.ForEach(c => c.MapComponentTick());
	}
}
public static class Find
{
	public static Map Map;
	public static ResearchManager ResearchManager;
	public static ListerThings ListerThings;
	public static ThingGrid ThingGrid;
	public static DesignationManager DesignationManager;
	public static WindowStack WindowStack;
}
public struct AcceptanceReport
{
	public bool Accepted;
	public string Reason;
	public static AcceptanceReport WasAccepted => true;
	public static AcceptanceReport WasRejected => false;
	public static implicit operator AcceptanceReport(bool value) => new() { Accepted = value };
	public static implicit operator AcceptanceReport(string reason) => new() { Reason = reason };
}
public abstract class Designator
{
	public string defaultLabel, defaultDesc, tutorHighlightTag;
	public Texture2D icon;
	public bool useMouseIcon;
	public Sound.SoundDef soundDragSustain, soundDragChanged, soundSucceeded;
	public KeyBindingDef hotKey;
	public virtual int DraggableDimensions => 0;
	public abstract AcceptanceReport CanDesignateCell(IntVec3 loc);
	public virtual void DesignateSingleCell(IntVec3 c) { }
	public void DesignateMultiCell(IEnumerable<IntVec3> cells) { foreach (var c in cells) if (CanDesignateCell(c).Accepted) DesignateSingleCell(c); }
}
public enum MenuOptionPriority { Default }
public class FloatMenuOption(string label, Action action, MenuOptionPriority priority = 0, Action mouseoverGuiAction = null, Thing revalidateClickTarget = null)
{
	public string Label = label;
	public Action action = action;
}
public abstract class Window
{
	public bool closeOnEscapeKey, doCloseButton, doCloseX, forcePause;
	public abstract void DoWindowContents(Rect inRect);
	public virtual void PreClose() { }
}
public class WindowStack
{
	public List<Window> Windows = new();
	public void Add(Window window) => Windows.Add(window);
	public void TryRemove(Window window) { window.PreClose(); Windows.Remove(window); }
	/// <summary>
	/// Only the top window gets the event and is drawn, always in a 464 by 464 rectangle at the
	/// origin; RimWorld draws every open window in its own rectangle.
	/// </summary>
	public void WindowStackOnGUI(Event e) { Event.current = e; Windows.LastOrDefault()?.DoWindowContents(new(0f, 0f, 464f, 464f)); }
}
public enum GameFont { Small }
public static class Text { public static GameFont Font; }
public static class BaseContent { public static Texture2D WhiteTex = new(1, 1); }
public static class GenUI { public static Rect AtZero(this Rect rect) => new(0f, 0f, rect.width, rect.height); }
public static class Widgets
{
	public static void Label(Rect rect, string label) { }
	public static void ThingIcon(Rect rect, Thing thing) { }
	public static bool TextButton(Rect rect, string label, bool drawBackground, bool doMouseoverSound) => GUI.Clicked(rect);
	public static bool ImageButton(Rect butRect, Texture2D tex) => GUI.Clicked(butRect);
}
public enum LookMode { Deep }
public static class Scribe
{
	internal static Dictionary<string, object> saving, loading;
	public static Dictionary<string, object> Save(Thing thing) { saving = new(); thing.ExposeData(); (var saved, saving) = (saving, null); return saved; }
	public static void Load(Thing thing, Dictionary<string, object> saved) { loading = saved; thing.ExposeData(); loading = null; }
}
public static class Scribe_Collections
{
	public static void LookList<T>(ref List<T> list, string label, LookMode lookMode, params object[] ctorArgs)
	{
		if (Scribe.saving != null) Scribe.saving[label] = list?.ToList();
		if (Scribe.loading != null) list = Scribe.loading.GetValueOrDefault(label) as List<T>;
	}
}
}
namespace Verse.Sound
{
public class SoundDef : Def { }
}
