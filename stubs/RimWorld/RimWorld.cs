// Stand-in for RimWorld's RimWorld namespace: the vanilla defs that the mod names, research, mining, apparel and dates.
using System.Collections.Generic;
using System.Linq;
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
    readonly HashSet<ResearchProjectDef> finished = new();
    public bool IsFinished(ResearchProjectDef proj) => finished.Contains(proj);
    public void InstantFinish(ResearchProjectDef proj) => finished.Add(proj);
}
public class DesignationCategoryDef : Def
{
    public List<System.Type> specialDesignatorClasses = new();
    List<Designator> resolvedDesignators;
    // The architect menu makes one designator of each listed class, when it is first shown.
    public List<Designator> AllResolvedDesignators => resolvedDesignators ??= specialDesignatorClasses.Select(t => (Designator)System.Activator.CreateInstance(t)).ToList();
}
public class Designator_Mine : Designator
{
    public override AcceptanceReport CanDesignateCell(IntVec3 c) => c.InBounds() && !c.Fogged()
        && Find.DesignationManager.DesignationAt(c, DesignationDefOf.Mine) == null && Find.ThingGrid.ThingsAt(c).Any(t => t.def.mineable);
    public override void DesignateSingleCell(IntVec3 c) => Find.DesignationManager.AddDesignation(new Designation(c, DesignationDefOf.Mine));
}
public enum ApparelLayer { OnSkin, Middle, Shell, Overhead }
public class ApparelProperties { public List<ApparelLayer> layers = new(); public ApparelLayer LastLayer => layers.Last(); }
public class Apparel : Thing
{
    public Color DrawColor { get; private set; } = Color.white;
    public void SetColor(Color color, bool reportFailure = true) => DrawColor = color;
}
public class Pawn_ApparelTracker
{
    public readonly List<Apparel> WornApparel = new();
    public int WornApparelCount => WornApparel.Count;
    public IEnumerable<Apparel> WornApparelInDrawOrder => WornApparel.OrderBy(a => a.def.apparel.LastLayer);
    public void Wear(Apparel newApparel) => WornApparel.Add(newApparel);
}
public enum BodyType { Male, Female }
public class Pawn_StoryTracker { public BodyType BodyType; }
public struct ApparelGraphicRecord { public Apparel sourceApparel; }
public static class ApparelGraphicRecordGetter
{
    public static bool TryGetGraphicApparel(Apparel apparel, BodyType bodyType, out ApparelGraphicRecord rec)
    {
        rec = new ApparelGraphicRecord { sourceApparel = apparel };
        return true;
    }
}
public static class StoreUtility { public static Building StoringBuilding(this Thing t) => null; }
public static class GenDate { public static int SecondsToTicks(float numSeconds) => Mathf.RoundToInt(numSeconds * 60f); }
}
