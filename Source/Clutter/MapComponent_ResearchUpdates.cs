using System.Collections.Generic;
using System.Linq;
using RimWorld;
using Verse;

namespace Clutter
{
// Trigger flags and updates for wall health research
public class MapComponent_ResearchUpdates : MapComponent
{
    // Flag updated after research
    private bool ReinforcedResearchFlag;

    // Variable to make sure updates doesn't run very tick
    private int updateCounter;

    // Check if researches are updated each 4 secs
    public override void MapComponentTick()
    {
        // The counter starts at zero, so the first tick runs the check; after that, every 250th
        // tick does.
        updateCounter--;
        if (updateCounter <= 0)
        {
            ReinforcedResearch();
            updateCounter = 250;
        }
    }

    // Check if wall reinforcement health research is completed
    private void ReinforcedResearch()
    {
        ThingDef clutterSilverWall = DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall");
        if (Find.ResearchManager.IsFinished(ResearchProjectDef.Named("WallReinforcmentHealth"))
            && !ReinforcedResearchFlag)
        {
            // The flag makes this run once per component; a new map's component starts unflagged
            // and runs it again.
            clutterSilverWall.SetStatBaseValue(StatDefOf.MaxHitPoints, 500);
            clutterSilverWall.SetStatBaseValue(StatDefOf.WorkToMake, 600);
            List<Thing> silverWalls = Find.ListerThings.AllThings.Where(t => t.def.defName == clutterSilverWall.defName).ToList();
            for (int i = 0; i < silverWalls.Count; i++)
            {
                silverWalls.ElementAt(i).TakeDamage(new DamageInfo(DamageDefOf.Bullet, 0));
            }
            ReinforcedResearchFlag = true;
        } else if (clutterSilverWall.GetStatValueAbstract(StatDefOf.MaxHitPoints) == 500 && !Find.ResearchManager.IsFinished(ResearchProjectDef.Named("WallReinforcmentHealth")))
        {
            // Reverts only when the def holds 500 and the research is unfinished, as in a new game
            // without it.
            clutterSilverWall.SetStatBaseValue(StatDefOf.MaxHitPoints, 350);
            clutterSilverWall.SetStatBaseValue(StatDefOf.WorkToMake, 300);
        }

    }
}
}
