/*
 * Checks the mod's single Orders designator. One clicked ore cell designates its whole vein,
 * joined through corners as well as sides, but not fogged cells. Plain rock (mineable but not a
 * resource rock), fogged, already designated and off-map cells are refused with a fixed reason.
 */
using RimWorld;
using Verse;
using Xunit;

public class VeinMinerTests : GameTest
{
	const string Reason = "必须指定一个可采并且能接触到的矿石!";
	readonly Designator veinMiner;

	// A vein of gold, (3, 3) joined to it by a corner only; separate gold at (5, 5); plain rock at (0, 4).
	public VeinMinerTests()
	{
		veinMiner = DefDatabase<DesignationCategoryDef>.GetNamed("Orders").AllResolvedDesignators.Single();
		new Map(6, 6);
		var gold = new ThingDef { mineable = true, building = new() { isResourceRock = true } };
		foreach (var (x, z) in new[] { (1, 1), (2, 1), (2, 2), (3, 3), (5, 5) }) Spawn(gold, x, z);
		Spawn(new ThingDef { mineable = true, building = new() }, 0, 4);
	}

	/// <summary>
	/// Asserts the click is accepted, then returns every designated cell as sorted (x, z) pairs, so
	/// the order of designation does not matter.
	/// </summary>
	IEnumerable<(int, int)> ClickAndListDesignated(int x, int z)
	{
		Assert.True(veinMiner.CanDesignateCell(new IntVec3(x, 0, z)).Accepted);
		veinMiner.DesignateSingleCell(new IntVec3(x, 0, z));
		return Find.DesignationManager.allDesignations.Select(d => (d.target.x, d.target.z)).Order();
	}

	[Fact]
	public void AClickOnOneOreCellDesignatesTheWholeVein() => Assert.Equal([(1, 1), (2, 1), (2, 2), (3, 3)], ClickAndListDesignated(1, 1));

	[Fact]
	public void AFoggedCellOfTheVeinStaysUndesignated()
	{
		Find.Map.fogGrid.Add(new IntVec3(3, 0, 3));
		// With (3, 3) fogged, a click on (2, 2) designates the rest of the vein but not (3, 3),
		// and (5, 5), which touches no vein cell, is not designated either.
		Assert.Equal([(1, 1), (2, 1), (2, 2)], ClickAndListDesignated(2, 2));
	}

	[Fact]
	public void PlainRockFoggedDesignatedAndOffMapCellsAreRefused()
	{
		Assert.Equal(Reason, veinMiner.CanDesignateCell(new IntVec3(0, 0, 4)).Reason);
		Find.Map.fogGrid.Add(new IntVec3(5, 0, 5));
		Assert.Equal(Reason, veinMiner.CanDesignateCell(new IntVec3(5, 0, 5)).Reason);
		ClickAndListDesignated(1, 1);
		Assert.False(veinMiner.CanDesignateCell(new IntVec3(2, 0, 1)).Accepted);
		Assert.False(veinMiner.CanDesignateCell(new IntVec3(-1, 0, 2)).Accepted);
	}
}
