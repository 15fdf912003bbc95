/*
 * Per-map component that only holds state: a counter, a boolean flag and a list of
 * ClutterModule.DrugTrafficer entries.
 */
using System.Collections.Generic;
using Verse;

namespace Clutter
{
	public class MapComponent_ResearchUpdates11 : MapComponent
	{
		private int updateCounter;

		private bool ReinforcedResearchFlag = false;

		public List<ClutterModule.DrugTrafficer> DrugList = new List<ClutterModule.DrugTrafficer>();
	}
}
