/*
 * Checks the mod's map components. A new map holds exactly MapComponent_ResearchUpdates and
 * MapComponent_ResearchUpdates11, and the latter's DrugList starts empty. Finishing the wall
 * reinforcement research moves the silver wall def's hit points and work from 350 and 300 to 500
 * and 600, and a later new map without the research reverts them.
 */
using System.Collections;
using RimWorld;
using Verse;
using Xunit;

public class ClutterTests : GameTest
{
	static ThingDef Wall => DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall");
	static (float, float) WallStats => (Wall.GetStatValueAbstract(StatDefOf.MaxHitPoints), Wall.GetStatValueAbstract(StatDefOf.WorkToMake));

	[Fact]
	public void ANewMapHoldsEachComponentAndTicksThemEveryTick()
	{
		var map = new Map(5, 5);
		Assert.Equal(["Clutter.MapComponent_ResearchUpdates", "Clutter.MapComponent_ResearchUpdates11"], map.components.Select(c => c.GetType().FullName).Order());
		var traffickers = map.components.Single(c => c.GetType().Name == "MapComponent_ResearchUpdates11");
		Assert.Empty((IList)traffickers.GetType().GetField("DrugList").GetValue(traffickers));
		map.MapTick();
		Find.ResearchManager.InstantFinish(ResearchProjectDef.Named("WallReinforcmentHealth"));
		// Counting the one tick before the research, these 250 ticks still leave the old stats;
		// the next tick, the 250th since the research, applies the new ones.
		for (int i = 0; i < 249; i++) map.MapTick();
		Assert.Equal((350f, 300f), WallStats);
		map.MapTick();
		Assert.Equal((500f, 600f), WallStats);
	}

	[Fact]
	public void TheResearchReinforcesSilverWallsAndANewGameWithoutItRevertsThem()
	{
		var map = new Map(5, 5);
		Spawn(Wall, 2, 2);
		Find.ResearchManager.InstantFinish(ResearchProjectDef.Named("WallReinforcmentHealth"));
		map.MapTick();
		Assert.Equal((500f, 600f), WallStats);
		new Map(5, 5).MapTick();
		Assert.Equal((350f, 300f), WallStats);
	}
}
