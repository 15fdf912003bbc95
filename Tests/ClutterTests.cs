using System.Collections;
using RimWorld;
using Verse;
using Xunit;

public class ClutterTests : GameTest
{
    static readonly ThingDef Wall = DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall");
    static readonly ResearchProjectDef Reinforcement = ResearchProjectDef.Named("WallReinforcmentHealth");

    [Fact]
    public void ANewMapHoldsEachComponentAndTicksThemEveryTick()
    {
        var map = new Map(5, 5);
        Assert.Equal(["Clutter.MapComponent_ResearchUpdates", "Clutter.MapComponent_ResearchUpdates11"], map.components.Select(c => c.GetType().FullName).Order());
        var traffickers = map.components.Single(c => c.GetType().Name == "MapComponent_ResearchUpdates11");
        Assert.Empty((IList)traffickers.GetType().GetField("DrugList").GetValue(traffickers));
        map.MapTick();
        map.researchManager.InstantFinish(Reinforcement);
        for (int i = 0; i < 249; i++) map.MapTick();
        Assert.Equal(350, Wall.GetStatValueAbstract(StatDefOf.MaxHitPoints));
        map.MapTick();
        Assert.Equal(500, Wall.GetStatValueAbstract(StatDefOf.MaxHitPoints));
    }

    [Fact]
    public void TheResearchReinforcesSilverWallsAndANewGameWithoutItRevertsThem()
    {
        var map = new Map(5, 5);
        GenSpawn.Spawn(ThingMaker.MakeThing(Wall), new IntVec3(2, 0, 2));
        map.researchManager.InstantFinish(Reinforcement);
        map.MapTick();
        Assert.Equal((500f, 600f), (Wall.GetStatValueAbstract(StatDefOf.MaxHitPoints), Wall.GetStatValueAbstract(StatDefOf.WorkToMake)));
        new Map(5, 5).MapTick();
        Assert.Equal((350f, 300f), (Wall.GetStatValueAbstract(StatDefOf.MaxHitPoints), Wall.GetStatValueAbstract(StatDefOf.WorkToMake)));
    }
}
