// Stand-in for RimWorld's RimWorld namespace: vanilla defs, research, mining, apparel and dates.
using UnityEngine;
using Verse;
using Verse.Sound;

namespace RimWorld
{
// The game's own defs: the loader makes one for each field, named as the field.
public static class StatDefOf { public static StatDef MaxHitPoints, WorkToMake; }
public static class DamageDefOf { public static DamageDef Bullet; }
public static class DesignationDefOf { public static DesignationDef Mine; }
public static class SoundDefOf { public static SoundDef DesignateDragStandard, DesignateDragStandardChanged, DesignateMine; }
public static class KeyBindingDefOf { public static KeyBindingDef Misc10; }
public static class EffecterDefOf { public static EffecterDef Research; }
public class ResearchProjectDef : Def { public static ResearchProjectDef Named(string defName) => DefDatabase<ResearchProjectDef>.GetNamed(defName); }
public class ResearchManager
{
	HashSet<ResearchProjectDef> finished = new();
	public bool IsFinished(ResearchProjectDef proj) => finished.Contains(proj);
	public void InstantFinish(ResearchProjectDef proj) => finished.Add(proj);
}
public class DesignationCategoryDef : Def
{
	public List<Type> specialDesignatorClasses;
	List<Designator> resolvedDesignators;
	public List<Designator> AllResolvedDesignators => resolvedDesignators ??= specialDesignatorClasses.Select(t => (Designator)Activator.CreateInstance(t)).ToList();
}
public class Designator_Mine : Designator
{
	public override AcceptanceReport CanDesignateCell(IntVec3 c) => c.InBounds() && !c.Fogged()
		&& Find.DesignationManager.DesignationAt(c, DesignationDefOf.Mine) == null && Find.ThingGrid.ThingsAt(c).Any(t => t.def.mineable);
	public override void DesignateSingleCell(IntVec3 c) => Find.DesignationManager.AddDesignation(new(c, DesignationDefOf.Mine));
}
public enum ApparelLayer { OnSkin, Overhead }
public class ApparelProperties { public List<ApparelLayer> layers; public ApparelLayer LastLayer => layers.Last(); }
public class Apparel : Thing
{
	public Color DrawColor { get; private set; } = Color.white;
	/// <summary>
	/// reportFailure is ignored and any apparel takes the colour; RimWorld stores it in the thing's
	/// colourable comp and, when there is none, reports a failure only if reportFailure is set.
	/// </summary>
	public void SetColor(Color color, bool reportFailure) => DrawColor = color;
}
public class Pawn_ApparelTracker
{
	public List<Apparel> WornApparel = new();
	public int WornApparelCount => WornApparel.Count;
	public IEnumerable<Apparel> WornApparelInDrawOrder => WornApparel.OrderBy(a => a.def.apparel.LastLayer);
}
public enum BodyType { Male }
public class Pawn_StoryTracker { public BodyType BodyType; }
public struct ApparelGraphicRecord { public Apparel sourceApparel; }
public static class ApparelGraphicRecordGetter
{
	/// <summary>
	/// Always true here; RimWorld returns false for apparel with no worn graphic path.
	/// </summary>
	public static bool TryGetGraphicApparel(Apparel apparel, BodyType bodyType, out ApparelGraphicRecord rec) { rec = new() { sourceApparel = apparel }; return true; }
}
public static class StoreUtility { public static Building StoringBuilding(this Thing t) => null; }
public static class GenDate { public static int SecondsToTicks(float numSeconds) => Mathf.RoundToInt(numSeconds * 60f); }
}
