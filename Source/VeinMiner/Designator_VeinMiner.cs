/*
 * A mining designator that takes one click on a resource rock and marks the whole connected vein
 * of that same rock type for mining. CanDesignateCell decides whether the click is allowed.
 * DesignateSingleCell finds the ore at that cell and asks getVeinCells for the connected cells. It
 * then passes that list to a new Designator_Mine to do the marking.
 */
using RimWorld;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Verse;

namespace VeinMiner
{
    public class Designator_VeinMiner : Designator_Mine
    {
        public Designator_VeinMiner()
        {
            defaultLabel = "开采矿脉";
            icon = ContentFinder<Texture2D>.Get("Minepick", true);
            defaultDesc = "点击一个可见的矿石就会开采整条矿脉.";
            useMouseIcon = true;
            soundDragSustain = SoundDefOf.DesignateDragStandard;
            soundDragChanged = SoundDefOf.DesignateDragStandardChanged;
            soundSucceeded = SoundDefOf.DesignateMine;
            hotKey = KeyBindingDefOf.Misc10;
            tutorHighlightTag = "DesignatorMine";
        }

        /// <summary>
        /// Only resource rock on an unfogged cell passes. A cell with no things at all is also
        /// accepted, because the loop never runs.
        /// </summary>
        public override AcceptanceReport CanDesignateCell(IntVec3 c)
        {
            if (!c.InBounds())
            {
                return false;
            }
            if (Find.DesignationManager.DesignationAt(c, DesignationDefOf.Mine) != null)
            {
                return AcceptanceReport.WasRejected;
            }
            foreach (Thing t in Find.ThingGrid.ThingsAt(c))
            {
                if (!isOre(t.def) || c.Fogged())
                {
                    return "必须指定一个可采并且能接触到的矿石!";
                }
            }
            return AcceptanceReport.WasAccepted;
        }

        /// <summary>
        /// Zero means a single click designates, not a dragged area.
        /// </summary>
        public override int DraggableDimensions
        {
            get
            {
                return 0;
            }
        }

        public override void DesignateSingleCell(IntVec3 loc)
        {
            foreach (Thing t in Find.ThingGrid.ThingsAt(loc))
            {
                if (isOre(t.def))
                {
                    new Designator_Mine().DesignateMultiCell(getVeinCells(loc, t.def));
                }
            }
        }

        /// <summary>
        /// Starting from the clicked cell, the search spreads in all 8 directions. Diagonal rock
        /// counts, so ore at (6,6) joins a vein clicked at (5,5). The result list is also the
        /// visited set, so each cell is added only once.
        /// </summary>
        private List<IntVec3> getVeinCells(IntVec3 at, ThingDef oreType)
        {
            List<IntVec3> result = new List<IntVec3>();
            result.Add(at);
            List<IntVec3> vein = new List<IntVec3>();
            vein.Add(at);
            List<IntVec3> tmp = new List<IntVec3>();
            IntVec3 itr = new IntVec3();
            while (!vein.NullOrEmpty())
            {
                foreach (IntVec3 v in vein)
                {
                    foreach (IntVec3 adj in GenAdjFast.AdjacentCells8Way(v))
                    {
                        if (!Find.ThingGrid.ThingsListAt(adj).NullOrEmpty() && 
                            Find.ThingGrid.ThingsListAt(adj).Any(x => x.def.Equals(oreType) && !result.Contains(adj)))
                        {
                            result.Add(adj);
                            tmp.Add(adj);
                        }
                    }
                    itr = v;
                }
                // Each pass removes only the last cell processed. Any cell left behind is scanned
                // again but adds nothing new, so the loop ends once every cell has been removed.
                vein.Remove(itr);
                vein = vein.Concat(tmp).ToList();
                tmp.Clear();
            }
            return result;
        }
        public bool isOre(ThingDef def)
        {
            return def.building != null && def.building.isResourceRock;
        }
    }
}
