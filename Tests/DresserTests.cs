/*
 * Drives the mod's Dresser, which a colonist wearing a shirt and a hat is ordered to use. The
 * tests check the dresser's single menu option and its refusals, the 61 ticks until its window
 * opens, the colours that clicks and typed keys in the window set, and the static uniform list
 * that saving and loading carry. xUnit builds a new instance for each test, so the constructor
 * gives every test a fresh map, colonist, apparel and dresser.
 */
using System.Collections;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;

public class DresserTests : GameTest
{
	const string Option = "改变衣服的颜色.";
	static readonly ThingDef ColonistDef = new() { thingClass = typeof(Pawn) };
	readonly Pawn colonist;
	readonly Apparel shirt, hat;
	readonly Thing dresser;

	public DresserTests()
	{
		new Map(7, 7);
		colonist = (Pawn)Spawn(ColonistDef, 0, 0);
		foreach (var (label, layer) in new[] { ("shirt", ApparelLayer.OnSkin), ("hat", ApparelLayer.Overhead) })
			colonist.apparel.WornApparel.Add((Apparel)ThingMaker.MakeThing(new ThingDef { label = label, thingClass = typeof(Apparel), apparel = new() { layers = [layer] } }));
		(shirt, hat) = (colonist.apparel.WornApparel[0], colonist.apparel.WornApparel[1]);
		dresser = Spawn(DefDatabase<ThingDef>.GetNamed("Dresser"), 3, 3);
	}

	string OptionFor(Pawn pawn) => dresser.GetFloatMenuOptions(pawn).Single().Label;
	void Order() => dresser.GetFloatMenuOptions(colonist).Single().action();
	void Tick(int ticks) { for (int i = 0; i < ticks; i++) Find.Map.MapTick(); }
	// Input to the top window: the shirt's edit icon is at (430, 125), 改变全部 at (232, 75), the picker at (100, 140), the R field at (20, 245).
	static void Input(EventType type, float x, float y, char key = ' ') => Find.WindowStack.WindowStackOnGUI(new Event { type = type, mousePosition = new(x, y), character = key });
	static void CloseTopWindow() => Find.WindowStack.TryRemove(Find.WindowStack.Windows.Last());

	[Fact]
	public void AnOrderedColonistGoesToTheDresserUsesItASecondAndOpensItsWindow()
	{
		Assert.Equal(Option, OptionFor(colonist));
		Order();
		Tick(1);
		Assert.Contains(dresser.Position, GenAdjFast.AdjacentCells8Way(colonist.Position));
		// The first tick both places the colonist and starts the wait, so the window opens on the
		// 61st tick, 60 after arrival, and not before.
		Tick(59);
		Assert.Empty(Find.WindowStack.Windows);
		Tick(1);
		Assert.Equal("DresserUI", Find.WindowStack.Windows.Single().GetType().Name);
	}

	[Fact]
	public void AReservedOrWalledOffDresserOffersTheReasonInstead()
	{
		Order();
		var other = (Pawn)Spawn(ColonistDef, 6, 6);
		// While the first colonist's job holds the reservation, the second pawn gets the reason as
		// its bare key, because Translate returns keys unchanged.
		Assert.Equal("CannotUseReserved", OptionFor(other));
		Tick(61);
		Assert.Equal(Option, OptionFor(other));
		var walledIn = (Pawn)Spawn(ColonistDef, 5, 1);
		// The walls on all eight neighbours must be impassable here, so the reach search finds no
		// cell beside the dresser.
		foreach (var cell in GenAdjFast.AdjacentCells8Way(walledIn.Position)) Spawn(DefDatabase<ThingDef>.GetNamed("ClutterSIlverWall"), cell.x, cell.z);
		Assert.Equal("CannotUseNoPath", OptionFor(walledIn));
	}

	[Fact]
	public void TheDresserWindowRecoloursWhatTheColonistWearsAndRebuildsItsGraphics()
	{
		Order();
		Tick(61);
		Input(EventType.MouseDown, 430, 125);
		foreach (var key in "\b\b009") Input(EventType.KeyDown, 20, 245, key); // R 200, then 2009: over 255, so it stays 200
		CloseTopWindow();
		Input(EventType.MouseDown, 232, 75);
		Input(EventType.MouseDown, 100, 140);
		CloseTopWindow();
		CloseTopWindow();
		Assert.Equal(new Color(200 / 255f, 1f, 1f), shirt.DrawColor);
		Assert.Equal(ContentFinder<Texture2D>.Get("UI/Colourpicker_Texture", true).GetPixel(32, 32), hat.DrawColor);
		CloseTopWindow();
		Assert.Equal([shirt], colonist.drawer.renderer.graphics.apparelGraphics.Select(g => g.sourceApparel));
	}

	[Fact]
	public void SavingAndLoadingADresserTakesItsUniformListThroughTheSave()
	{
		var uniforms = dresser.GetType().GetField("UniformColours");
		var save = Scribe.Save(dresser);
		// UniformColours is static, so null is passed as the instance. Clearing it between save
		// and load proves that Load restores it, as the very list object stored under "Uniform".
		// Loading a save without that entry must leave an empty list, not null.
		uniforms.SetValue(null, null);
		Scribe.Load(dresser, save);
		Assert.Same(save["Uniform"], uniforms.GetValue(null));
		Scribe.Load(dresser, new());
		Assert.Empty((IList)uniforms.GetValue(null));
	}
}
