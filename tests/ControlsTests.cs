/*
 * Tests that the model's controls draw, store and react as expected, each built on a fresh sample
 * model. The diagram tests render the model to image files, check each file's pixel size against
 * the size the control reports, and delete the file afterwards. One test moves a use case on the
 * stored drawing points and checks that a second save keeps the move. Other tests cover glossary
 * marking in text, the linked text box's context menu, and AppData in a domain with no entry
 * assembly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataLayer;
using Diagrams.ActivityDiagramming;
using Diagrams.Class_Diagramming;
using Diagrams.Use_Case_Diagramming;
using GlossaryControls;
using VersionRetriever;
using Xunit;
using Path = DataLayer.Path;

namespace UCEditor.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// The image is disposed before the delete, since a file opened with Image.FromFile stays
        /// locked until then.
        /// </summary>
        private static void AssertImage(string file, Size size)
        {
            Assert.True(size.Width > 0 && size.Height > 0);
            using (Image img = Image.FromFile(file))
                Assert.Equal(size, img.Size);
            File.Delete(file);
        }

        [Fact]
        public void EachDiagramDrawsTheModelToAnImageFile()
        {
            UCModel m = SampleModel.Build();
            new Associations(m).Create("Item", "replaces", "Item");
            Size size;
            using (UCDiagram uc = new UCDiagram { Package = new Packages(m).Find("Sales") })
                AssertImage(uc.DrawToImageFile(out size), size);
            // The second of two branches without steps is laid out after the primary column, and
            // still runs down a column of its own, not along the left edge.
            UseCase sell = new UseCases(m).Find("Sell item");
            for (int i = 0; i < 2; i++)
            {
                // Each new branch leaves the primary path at its first step and rejoins it at its
                // second, with no steps of its own.
                Path empty = new Paths(m).NewPath("Sell item", false);
                empty.ExtStepID = sell.PrimaryPath.Steps[0].ID;
                empty.MrgStepID = sell.PrimaryPath.Steps[1].ID;
            }
            using (ActivityDiagram ad = new ActivityDiagram { UseCase = sell })
            {
                ad.PopulateDrawingList(true);
                Assert.True(ad.GetDrawnRect().Left > 0);
                AssertImage(ad.DrawToImageFile(out size), size);
            }
            using (ClassDiagram cd = new ClassDiagram { ClassList = new ClassOrTypes(m).AllClasses() })
            {
                cd.PopulateDrawingList(true);
                AssertImage(cd.DrawToImageFile(out size), size);
            }
        }

        [Fact]
        public void UseCaseDiagramKeepsAMovedPosition()
        {
            UCModel m = SampleModel.Build();
            Package pkg = new Packages(m).Find("Sales");
            DrawingPoints points = new DrawingPoints(m);
            using (UCDiagram uc = new UCDiagram { Package = pkg })
            {
                // The first save stores the layout, so the point moved next already exists.
                uc.SaveDiagram();
                points.SelectGraphicalItem("P\\Sales", "Sell item").Location = new PointF(400, 300);
                uc.Package = pkg;
                uc.SaveDiagram();
            }
            // The moved point survives a reload and a second save instead of being replaced by a
            // new layout.
            Assert.Equal(new PointF(400, 300), points.SelectGraphicalItem("P\\Sales", "Sell item").Location);
        }

        /// <summary>
        /// Subclassing exposes the protected OnMouseDown, so a right click can be simulated at a
        /// character.
        /// </summary>
        private class Box : LinkedTextBox
        {
            public void RightClick(int charIndex)
            {
                Point p = GetPositionFromCharIndex(charIndex);
                // The one-pixel offset puts the click inside the character rather than on its
                // edge.
                OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, p.X + 1, p.Y + 1, 0));
            }
        }

        [Fact]
        public void LinkedTextBoxMarksTermsAndItsMenuRaisesLinkClicked()
        {
            using (Form f = new Form())
            using (Box box = new Box())
            {
                f.Controls.Add(box);
                // Showing the form gives the box a window handle, which character-position lookups
                // need.
                f.Show();
                box.GlossaryKeys = new[] { "clerk" };
                box.Text = "The Clerk sells";
                // Index 4 with length 5 selects "Clerk", which matches the key "clerk" despite its
                // case.
                box.Select(4, 5);
                Assert.Equal(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
                box.Select(0, 3);
                Assert.NotEqual(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
                box.Select(0, 0);
                string clicked = null;
                box.LinkClicked += (s, e) => clicked = e.LinkText;
                box.RightClick(5);
                box.ContextMenuStrip.Show(box, Point.Empty);
                box.ContextMenuStrip.Items[0].PerformClick();
                // The link text is the word as written in the box, not the glossary key.
                Assert.Equal("Clerk", clicked);
                // A word that is no term is offered for adding.
                box.RightClick(11);
                box.ContextMenuStrip.Show(box, Point.Empty);
                Assert.Equal("Add 'sells' to glossary", box.ContextMenuStrip.Items[0].Text);
                box.ContextMenuStrip.Close();
            }
        }

        [Fact]
        public void ModelGlossaryMarksEntriesAtWordStarts()
        {
            ModelGlossary g = new ModelGlossary { GlossaryKeys = new[] { "order", "item" } };
            // Results are start and length pairs: "Order" at 4 for 5, "item" at 15 for 4; "order"
            // inside "reorder" is skipped because it does not start a word.
            Assert.Equal(new[] { 4, 5, 15, 4 }, g.MarkEntries("One Order, one item; reorder"));
            Assert.Empty(g.MarkEntries(""));
        }

        private static void ReadAppData()
        {
            AppData app = new AppData();
            // The result is passed back through the domain's data slots, because the callback runs
            // inside the other domain.
            AppDomain.CurrentDomain.SetData("about", app.ShortName + " " + app.Version);
        }

        [Fact]
        public void AppDataDescribesItsCallerWhenNoEntryAssemblyStartedTheProcess()
        {
            // A new application domain runs no entry assembly, so AppData falls back to its caller.
            AppDomain domain = AppDomain.CreateDomain("about", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ReadAppData);
                Assert.Equal("UCEditor.Tests 1.0.0.0", domain.GetData("about"));
            }
            finally
            {
                // Unloading in finally frees the domain even when the assertion fails.
                AppDomain.Unload(domain);
            }
        }
    }
}
