/*
 * Adds a dresser building that lets a colonist recolour the apparel they are wearing. Ordering a
 * pawn to use it from the building's float menu queues the "GetDressed" job. The job's toils walk
 * the pawn to the interaction cell, wait one second, then open DresserUI for that pawn. DresserUI
 * lists the pawn's worn apparel and opens a ColourUI per item. Each ColourUI writes its chosen
 * colour when it closes, and DresserUI rebuilds the pawn's apparel graphics when it closes, so the
 * redraw picks up colours from colour windows that closed earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.AI;
using Verse.Sound;

namespace Snappy_Dresser
{

    /// <summary>
    /// A placeable building whose only interaction is the float-menu option that starts the
    /// dressing job.
    /// </summary>
    public class Building_Dresser : Building
    {
        /// <summary>
        /// Static, so every dresser reads and writes this same list during save and load rather
        /// than keeping its own copy.
        /// </summary>
        public static List<UniformItem> UniformColours = new List<UniformItem>();
        /// <summary>
        /// Deep-saves the shared list under the "Uniform" node, passing the storing building as an
        /// extra constructor argument for loaded items.
        /// </summary>
        public override void ExposeData()
        {
            base.ExposeData();
            Scribe_Collections.LookList<UniformItem>(ref UniformColours, "Uniform", LookMode.Deep, new object[]
                {
                    StoreUtility.StoringBuilding(this)
                });
            // Loading a save that lacks the node can leave the list null, so it is reset to empty
            // for later code.
            if (UniformColours == null)
            {
                UniformColours = new List<UniformItem>();
            }
        }
        /// <summary>
        /// Looked up when each dresser instance is constructed, so the job def must already be in
        /// the database by then.
        /// </summary>
        private JobDef GetDressed = DefDatabase<JobDef>.GetNamed("GetDressed");
        /// <summary>
        /// Returns a single disabled option when the dresser is reserved or unreachable from its
        /// interaction cell, otherwise one enabled option that sends the pawn to use it.
        /// </summary>
        public override IEnumerable<FloatMenuOption> GetFloatMenuOptions(Pawn myPawn)
        {
            List<FloatMenuOption> list = new List<FloatMenuOption>();
            if (!myPawn.CanReserve(this, 1))
            {
                return new List<FloatMenuOption>
                {
                    new FloatMenuOption("CannotUseReserved".Translate(), null)
                };
            }
            if (!myPawn.CanReach(this, PathEndMode.InteractionCell, Danger.Deadly, false))
            {
                return new List<FloatMenuOption>
                {
                    new FloatMenuOption("CannotUseNoPath".Translate(), null)
                };
            }
            // The job is queued before the pawn's current jobs are stopped, and the dresser is
            // reserved last.
            Action action = delegate
            {
                Job job = new Job(GetDressed, this);
                myPawn.QueueJob(job);
                myPawn.jobs.StopAll(false);
                myPawn.Reserve(this, 1);
            };
            list.Add(new FloatMenuOption("改变衣服的颜色.", action, MenuOptionPriority.Default, null, null));
            return list;
        }
        public override void SpawnSetup()
        {
            base.SpawnSetup();
        }
    }
    /// <summary>
    /// Modal colour picker for one apparel item or a set of items, offering a gradient image, a
    /// preset image and three 0–255 text fields.
    /// </summary>
    public class ColourUI : Window
    {

        protected static readonly Vector2 WinSize = new Vector2(320f, 340f);

        private Apparel apparel;

        private IEnumerable<Thing> apparels;

        private Color colour;

        private Texture2D colourPicker;

        private Texture2D colourPresets;

        /// <summary>
        /// Plain texture drawn in the swatch box, tinted by GUI.color to preview the current
        /// colour.
        /// </summary>
        private Texture2D ctex;

        public ColourUI(Apparel apparel)
        {
            this.ctex = new Texture2D(100, 20);
            this.colourPicker = ContentFinder<Texture2D>.Get("UI/Colourpicker_Texture", true);
            this.colourPresets = ContentFinder<Texture2D>.Get("UI/Presets", true);
            this.closeOnEscapeKey = true;
            this.doCloseButton = true;
            this.doCloseX = true;
            this.forcePause = true;
            this.apparel = apparel;
            this.colour = apparel.DrawColor;
            this.apparels = null;
        }

        /// <summary>
        /// Takes its starting colour from the first item, so an empty sequence makes First() throw.
        /// </summary>
        public ColourUI(IEnumerable<Thing> apparels)
        {
            this.ctex = new Texture2D(100, 20);
            this.colourPicker = ContentFinder<Texture2D>.Get("UI/Colourpicker_Texture", true);
            this.colourPresets = ContentFinder<Texture2D>.Get("UI/Presets", true);
            this.closeOnEscapeKey = true;
            this.doCloseButton = true;
            this.doCloseX = true;
            this.forcePause = true;
            this.apparel = (Apparel)apparels.First();
            this.colour = this.apparel.DrawColor;
            this.apparels = apparels;
        }

        /// <summary>
        /// All three inputs edit the same colour field, so whichever was used last in a frame wins.
        /// </summary>
        public override void DoWindowContents(Rect inRect)
        {
            float x = 0f;
            float y = 0f;
            Rect value = new Rect(x + 10f, y, 300f, 20f);
            GUI.Label(value, "选择颜色");
            value = new Rect(x, y + 20f, 300f, 20f);
            // The tint is reset to white right after the swatch so later widgets are not coloured.
            GUI.color = this.colour;
            GUI.Box(value, this.ctex);
            GUI.color = Color.white;
            Rect value2 = new Rect(0f, y + 21f + 20f, 200f, 200f);
            // RepeatButton reports true on every frame the mouse is held, so dragging across the
            // image keeps sampling new pixels.
            if (GUI.RepeatButton(value2, this.colourPicker, GUI.skin.label))
            {
                Vector2 mousePosition = Event.current.mousePosition;
                float f = mousePosition.x - value2.x;
                float f2 = mousePosition.y - value2.y;
                int x2 = (int)(f * (this.colourPicker.width / value2.width));
                // The y offset is flipped because GUI y grows downward while GetPixel row 0 is the
                // bottom. For a 256-pixel-tall texture, a click 50 units down the 200-unit rect
                // gives (200 − 50) × 256 / 200 = 192.
                int y2 = (int)((value2.height - f2) * (this.colourPicker.height / value2.height));
                this.colour = this.colourPicker.GetPixel(x2, y2);
            }
            Rect value3 = new Rect(205f, y + 21f + 20f, 100f, 200f);
            if (GUI.RepeatButton(value3, this.colourPresets, GUI.skin.label))
            {
                Vector2 mousePosition2 = Event.current.mousePosition;
                float f3 = mousePosition2.x - value3.x;
                float f4 = mousePosition2.y - value3.y;
                int x3 = (int)(f3 * (this.colourPresets.width / value3.width));
                int y3 = (int)((value3.height - f4) * (this.colourPresets.height / value3.height));
                this.colour = this.colourPresets.GetPixel(x3, y3);
            }
            GUI.BeginGroup(new Rect(0f, y + 30f + 200f, 300f, 30f));
            float num = 40f;
            try
            {
                // Each field's text is rebuilt from the colour every frame. Text that fails the
                // pattern, such as an emptied field, leaves the colour unchanged and so snaps back
                // on the next frame.
                string text = GUI.TextField(new Rect(0f, 0f, num, 20f), SillyColourConvert(this.colour.r));
                string text2 = GUI.TextField(new Rect(num + 10f, 0f, num, 20f), SillyColourConvert(this.colour.g));
                string text3 = GUI.TextField(new Rect(num * 2f + 20f, 0f, num, 20f), SillyColourConvert(this.colour.b));
                // Accepts one to three digits from 0 to 255, leading zeros allowed. For example,
                // "128" becomes 128 / 255 ≈ 0.502, while "256" and "" are rejected.
                Regex regex = new Regex("^([01]?[0-9]?[0-9]|2[0-4][0-9]|25[0-5])$");
                if (regex.IsMatch(text))
                {
                    this.colour.r = float.Parse(text) / 255f;
                }
                if (regex.IsMatch(text2))
                {
                    this.colour.g = float.Parse(text2) / 255f;
                }
                if (regex.IsMatch(text3))
                {
                    this.colour.b = float.Parse(text3) / 255f;
                }
            }
            catch (Exception)
            {
            }
            GUI.EndGroup();
        }

        /// <summary>
        /// Colour is applied only here, so closing the window by any route commits the last chosen
        /// colour, to every item in the set if one was given.
        /// </summary>
        public override void PreClose()
        {
            if (this.apparels != null)
            {
                foreach (Apparel current in this.apparels)
                {
                    current.SetColor(this.colour, true);
                }
                return;
            }
            this.apparel.SetColor(this.colour, true);
        }

        /// <summary>
        /// Maps a 0–1 channel to a 0–255 string, for example 0.2 becomes 51 and 1.0 becomes 255,
        /// with "0" returned if conversion throws.
        /// </summary>
        private string SillyColourConvert(float f)
        {
            string result = "0";
            try
            {
                result = Mathf.RoundToInt(f * 255f).ToString();
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
    /// <summary>
    /// Lists the pawn's worn apparel in 50-unit rows, each with an edit button that opens a
    /// ColourUI.
    /// </summary>
    public class DresserUI : Window
    {

        protected static readonly Vector2 WinSize = new Vector2(420f, 650f);

        public static UnityEngine.Color UniformColour = UnityEngine.Color.white;

        private const float padding = 5f;

        private const float row = 50f;

        private Pawn pawn;

        private Texture2D editIcon = ContentFinder<Texture2D>.Get("UI/Edit-icon", true);

        private Vector2 scrollPos = Vector2.zero;

        public DresserUI(Pawn pawn)
        {
            this.closeOnEscapeKey = true;
            this.doCloseButton = true;
            this.doCloseX = true;
            this.forcePause = true;
            this.pawn = pawn;
        }

        public override void DoWindowContents(Rect inRect)
        {
            Text.Font = GameFont.Small;
            GUI.Label(new Rect(0f, 0f, WinSize.y / 2f + 45f, 50f), "化妆台");
            // Opens one separate colour window per worn item, not a single window for all of them.
            if (Widgets.TextButton(new Rect(inRect.width / 2f - 75f, 50f, 150f, 50f), "改变全部", false, false))
            {
                foreach (Apparel current in this.pawn.apparel.WornApparel)
                {
                    this.ShowColourWindow(current);
                }
            }
            int num = 0;
            Rect outRect = new Rect(0f, 100f, inRect.width, inRect.height - 150f);
            // Content height is one row per worn item (five items give 250), so the view scrolls
            // once that exceeds the visible area.
            Rect viewRect = new Rect(0f, 0f, outRect.width - 16f, this.pawn.apparel.WornApparelCount * row);
            GUI.BeginGroup(outRect);
            this.scrollPos = GUI.BeginScrollView(outRect.AtZero(), this.scrollPos, viewRect);
            Color color = new Color(0.15f, 0.15f, 0.15f);
            foreach (Apparel current2 in this.pawn.apparel.WornApparel)
            {
                // Even-indexed rows get a dark background band to stripe the list.
                if (num % 2 == 0)
                {
                    GUI.color = color;
                    GUI.DrawTexture(new Rect(0f, num * row, outRect.width, row), BaseContent.WhiteTex);
                    GUI.color = Color.white;
                }
                Widgets.ThingIcon(new Rect(0f, num * row, row, row), current2);
                Text.Font = GameFont.Small;
                Widgets.Label(new Rect(row, num * row, outRect.width - 150f, row), current2.Label);
                if (Widgets.ImageButton(new Rect(outRect.width - 50f, num * row + 9f, 32f, 32f), this.editIcon))
                {
                    this.ShowColourWindow(current2);
                }
                num++;
            }
            GUI.EndScrollView();
            GUI.EndGroup();
        }

        /// <summary>
        /// Clears the renderer's cached graphics and rebuilds the apparel graphic list from worn
        /// apparel in draw order, so new colours show on the pawn.
        /// </summary>
        private void ResolveApparelGraphics(Pawn pawn)
        {
            pawn.drawer.renderer.graphics.ClearCache();
            pawn.drawer.renderer.graphics.apparelGraphics.Clear();
            foreach (Apparel current in pawn.apparel.WornApparelInDrawOrder)
            {
                if (ApparelGraphicRecordGetter.TryGetGraphicApparel(current, pawn.story.BodyType, out ApparelGraphicRecord item))
                {
                    // Stops at the first item whose last layer is Overhead, so it and any later
                    // items in draw order are not added.
                    if (current.def.apparel.LastLayer == ApparelLayer.Overhead)
                    {
                        break;
                    }
                    pawn.drawer.renderer.graphics.apparelGraphics.Add(item);
                }
            }
        }

        /// <summary>
        /// Runs when the dresser window closes, after any colour windows that were closed before it
        /// have applied their colours.
        /// </summary>
        public override void PreClose()
        {
            this.ResolveApparelGraphics(this.pawn);
        }

        protected void ShowColourWindow(Apparel apparel)
        {
            Find.WindowStack.Add(new ColourUI(apparel));
        }

        protected void ShowColourWindow(IEnumerable<Thing> apparels)
        {
            Find.WindowStack.Add(new ColourUI(apparels));
        }
    }

    /// <summary>
    /// Drives the job that walks to the dresser at target A and then opens the dresser window.
    /// </summary>
    internal class JobDriver_GetDressed : JobDriver
    {
        private const TargetIndex Tar = TargetIndex.A;

        /// <summary>
        /// Two toils run in order: pathing to the interaction cell, then the one-second use toil.
        /// </summary>
        protected override IEnumerable<Toil> MakeNewToils()
        {
            Toil toilGoto = Toils_Goto.GotoThing(TargetIndex.A, PathEndMode.InteractionCell).FailOn(delegate
            {
                return false;
            });
            yield return toilGoto;
            yield return Toils_UseDresser(pawn);
        }
        private void ShowDresserUI(Pawn pawn)
        {
            Find.WindowStack.Add(new DresserUI(pawn));
        }

        private Toil Toils_GetUniform(Pawn pawn)
        {
            Toil toil = null;
            toil = new Toil
            {
                initAction = delegate
                {
                    toil.actor.pather.StopDead();
                },
                defaultCompleteMode = ToilCompleteMode.Delay,
                defaultDuration = GenDate.SecondsToTicks(1f)
            };
            toil.WithEffect(EffecterDef.Named("Research"), TargetIndex.A);
            toil.AddFinishAction(delegate
            {
            });
            return toil;
        }

        /// <summary>
        /// Halts movement, waits one second with the "Research" effecter on target A, and opens
        /// DresserUI for the pawn in its finish action.
        /// </summary>
        private Toil Toils_UseDresser(Pawn pawn)
        {
            Toil toil = null;
            toil = new Toil
            {
                initAction = delegate
                {
                    toil.actor.pather.StopDead();
                },
                defaultCompleteMode = ToilCompleteMode.Delay,
                defaultDuration = GenDate.SecondsToTicks(1f)
            };
            toil.WithEffect(EffecterDef.Named("Research"), TargetIndex.A);
            toil.AddFinishAction(delegate
            {
                ShowDresserUI(pawn);
            });
            return toil;
        }
    }
    /// <summary>
    /// Pairs an integer ID with a colour through two public auto-properties.
    /// </summary>
    public class UniformItem
    {
        public UniformItem(int ThingID, Color c)
        {
        }
        public int ID { get; set; }
        public Color Color { get; set; }
    }
}
