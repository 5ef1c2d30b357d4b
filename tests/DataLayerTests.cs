/*
 * Checks the DataLayer wrappers against a small sample model: each test builds a fresh copy with
 * SampleModel.Build, changes it through wrappers such as Actors, UseCases or Paths, and reads the
 * result back through new wrappers over the same UCModel. The tests cover file round trips,
 * renames that follow to references, name clashes, deletion of children, undo snapshots, an
 * on-disk version store, merging from a second model, reordering and wrapper equality. Each
 * DataLayerTests instance owns a temporary folder for the files it writes and deletes it with its
 * contents afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataLayer;
using Xunit;
using Path = DataLayer.Path;

namespace UCEditor.Tests
{
    // A small model built through the DataLayer's wrappers, shared by the tests of every part.
    public static class SampleModel
    {
        /// <summary>
        /// Returns a new model on each call, so changes made by one test never reach another. The
        /// tests count on these contents: package Sales; actors Clerk and Customer; use cases "Sell
        /// item" (initiated by Clerk, two primary-path steps, linked to requirement Fast) and
        /// "Refund item"; classes Order and Item; attribute Total on Order; association Order
        /// contains Item; glossary entry Clerk.
        /// </summary>
        public static UCModel Build()
        {
            UCModel m = new UCModel();
            new ClassOrTypes(m).EstablishAtomicTypes();
            Package pkg = new Packages(m).Create("Sales", "Selling things");
            Actor clerk = new Actors(m).Create("Clerk", "Works the counter");
            new Actors(m).Create("Customer", "Buys things");
            // Sell item's brief description is left empty here and set through the property below,
            // while Refund item gets its own through Create.
            UseCase sell = new UseCases(m).Create("Sell item", "", pkg, "Item sold", "Nothing lost");
            sell.BriefDescription = "The clerk sells an item";
            sell.InitiatingActor = clerk;
            Steps steps = new Steps(m);
            steps.NewStepInPath(sell.PrimaryPath).Description = "Clerk scans the item";
            steps.NewStepInPath(sell.PrimaryPath).Description = "Customer pays";
            new UseCases(m).Create("Refund item", "The clerk refunds", pkg, "", "");
            ClassOrTypes cts = new ClassOrTypes(m);
            cts.Create("Order", "An order", true);
            cts.Create("Item", "A thing for sale", true);
            new ClassAttributes(m).Create("Total", "Order", "Integer");
            new Associations(m).Create("Order", "contains", "Item");
            NFRequirement fast = new NFRequirements(m).Create("Fast", "Answers within a second");
            // The link is made by use case name and requirement ID; NFRequirements.All(sell) then
            // finds exactly this one.
            new NFRequirements(m).MakeLink("Sell item", fast.ID);
            new GlossaryEntries(m).Create("Clerk", "A person at the till");
            return m;
        }
    }

    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test writes into a folder of its
        /// own.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dl" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Runs once per ending, so WriteModel and ReadModel must accept both .xml and .xz.
        /// </summary>
        [Theory]
        [InlineData("model.xml")]
        [InlineData("model.xz")]
        public void SavedModelReadsBackWithTheSameContent(string file)
        {
            UCModel m = SampleModel.Build();
            string p = System.IO.Path.Combine(dir, file);
            DataIO.WriteModel(m, p);
            UCModel back = DataIO.ReadModel<UCModel>(p);
            UseCase sell = new UseCases(back).Find("Sell item");
            Assert.Equal("Clerk", sell.InitiatingActor.Name);
            Assert.Equal(new[] { "Clerk scans the item", "Customer pays" }, sell.PrimaryPath.Steps.Select(s => s.Description));
            Assert.Equal("Item", new ClassOrTypes(back).Find("Order").Associations[0].TargetName);
            Assert.Single(new NFRequirements(back).All(sell));
            Assert.Equal("The clerk refunds", new UseCases(back).Find("Refund item").BriefDescription);
            // New rows continue the numbering of the rows read back.
            Path alt = new Paths(back).NewPath("Sell item", false);
            Assert.True(alt.ID > sell.PrimaryPath.ID);
        }

        [Fact]
        public void OtherFileEndingsAreRefused()
        {
            // The write throws, so m.txt never exists; the read must still fail on its ending with
            // ArgumentException, since Assert.Throws matches the exact exception type.
            Assert.Throws<ArgumentException>(() => DataIO.WriteModel(new UCModel(), System.IO.Path.Combine(dir, "m.txt")));
            Assert.Throws<ArgumentException>(() => DataIO.ReadModel<UCModel>(System.IO.Path.Combine(dir, "m.txt")));
        }

        [Fact]
        public void RenamesFollowToReferences()
        {
            UCModel m = SampleModel.Build();
            // Renames go only through the Name setters; the checks below show that the use case's
            // actor, steps, package and requirement link follow them.
            new Actors(m).Find("Clerk").Name = "Cashier";
            new UseCases(m).Find("Sell item").Name = "Sell goods";
            new Packages(m).Find("Sales").Name = "Shop";
            UseCase uc = new UseCases(m).Find("Sell goods");
            Assert.Equal("Cashier", uc.InitiatingActor.Name);
            Assert.Equal(2, uc.PrimaryPath.Steps.Count);
            Assert.Equal("Shop", uc.Package.Name);
            Assert.Single(new NFRequirements(m).All(uc));
            // A class's rename follows to the attributes typed by it and to both ends of a
            // self-association.
            new ClassAttributes(m).Create("Lines", "Order", "Item");
            Association self = new Associations(m).Create("Item", "replaces", "Item");
            new ClassOrTypes(m).Find("Item").Name = "Product";
            Assert.Equal("Product", new ClassAttributes(m).Find("Order", "Lines").ClassOrTypeName);
            Assert.Equal("Product", new ClassOrTypes(m).Find("Order").Associations[0].TargetName);
            // self was created before the rename, yet it reports the new name at both ends.
            Assert.Equal(new[] { "Product", "Product" }, new[] { self.SourceName, self.TargetName });
        }

        [Fact]
        public void DuplicateNamesAreRefusedIgnoringCase()
        {
            UCModel m = SampleModel.Build();
            // "customer" and "Refund Item" differ from existing names only in case, so both
            // renames must throw.
            Assert.Throws<ArgumentException>(() => new Actors(m).Find("Clerk").Name = "customer");
            Assert.Throws<ArgumentException>(() => new UseCases(m).Find("Sell item").Name = "Refund Item");
            Assert.Equal("Clerk", new Actors(m).Find("CLERK").Name);
        }

        [Fact]
        public void NewItemsGetUniqueNames()
        {
            UCModel m = SampleModel.Build();
            Assert.NotEqual(new Actors(m).NewActor().Name, new Actors(m).NewActor().Name);
            ClassAttribute a1 = new ClassAttributes(m).NewClassAttribute("Order");
            ClassAttribute a2 = new ClassAttributes(m).NewClassAttribute("Order");
            Assert.NotEqual(a1.Name, a2.Name);
            // Sell item has only its primary path, so alternatives are numbered from 1 in creation
            // order.
            Path p1 = new Paths(m).NewPath("Sell item", false);
            Path p2 = new Paths(m).NewPath("Sell item", false);
            Assert.Equal("Alt path 1", p1.ExtensionPoint);
            Assert.Equal("Alt path 2", p2.ExtensionPoint);
        }

        [Fact]
        public void DeletesRemoveChildren()
        {
            UCModel m = SampleModel.Build();
            Path alt = new Paths(m).NewPath("Sell item", false);
            alt.Delete();
            Assert.Equal("", alt.ToString());
            // Sales holds both use cases, so deleting it must leave no use case, no DTSteps row
            // and no DTLinkActorUseCase row; Select("") applies no filter.
            new Packages(m).Find("Sales").Delete();
            Assert.Empty(new UseCases(m).All());
            Assert.Empty(m.DTSteps.Select(""));
            Assert.Empty(m.DTLinkActorUseCase.Select(""));
            // Order owns the only attribute and is the source of the only association, so both
            // must go with it.
            new ClassOrTypes(m).Find("Order").Delete();
            Assert.Empty(new ClassAttributes(m).All());
            Assert.Empty(new Associations(m).All());
        }

        [Fact]
        public void UndoSnapshotPopsTheModelAndTheSelectedNode()
        {
            UCModel m = SampleModel.Build();
            Stack<MemoryStream> undo = new Stack<MemoryStream>();
            // The snapshot carries the model and the text "Clerk" for the selected node; PopModel
            // hands both back.
            DataIO.PushModel(m, "Clerk", undo);
            new Actors(m).Find("Clerk").Delete();
            Assert.True(DataIO.CanUndo(undo));
            string selected;
            // back is the model as it was pushed, so Clerk is there although it was deleted from
            // m; one push and one pop leave the stack empty.
            UCModel back = DataIO.PopModel<UCModel>(out selected, undo);
            Assert.Equal("Clerk", selected);
            Assert.NotNull(new Actors(back).Find("Clerk"));
            Assert.False(DataIO.CanUndo(undo));
        }

        [Fact]
        public void VersionStoreChecksInReopensAndChecksOut()
        {
            UCModel m = SampleModel.Build();
            // The two-argument form makes a store folder named Shop inside dir; the one-argument
            // form below reopens it by that folder.
            VersionControl vc = new VersionControl(dir, "Shop");
            vc.AddModel(m, "first", "ann");
            new Actors(m).Find("Clerk").Description = "Changed";
            vc.AddModel(m, "second", "bob");
            VersionControl reopened = new VersionControl(System.IO.Path.Combine(dir, "Shop"));
            Assert.Equal(2, reopened.LatestVersionNumber);
            Assert.Equal("first", reopened.GetModel(1).VersionDescription);
            string dest = Directory.CreateDirectory(System.IO.Path.Combine(dir, "out")).FullName;
            // Version 1 comes back with the Clerk description from before the change and is also
            // written as Shop.xz into dest.
            UCModel v1 = reopened.CheckOutModel(1, dest);
            Assert.Equal("Works the counter", new Actors(v1).Find("Clerk").Description);
            UCModel copy = DataIO.ReadModel<UCModel>(System.IO.Path.Combine(dest, "Shop.xz"));
            Assert.Equal("Works the counter", new Actors(copy).Find("Clerk").Description);
            // A second store named Shop in the same folder is refused.
            Assert.Throws<ArgumentException>(() => new VersionControl(dir, "Shop"));
            // A folder whose name only ends with the model's name still gets the model's folder.
            new VersionControl(System.IO.Path.Combine(dir, "WorkShop"), "Shop");
            Assert.True(Directory.Exists(System.IO.Path.Combine(dir, "WorkShop", "Shop")));
        }

        [Fact]
        public void ItemsMergeFromAnotherModel()
        {
            UCModel other = SampleModel.Build();
            UCModel m = SampleModel.Build();
            // other is an identical copy, so the merged package, actor and class clash and must
            // come back under new names; the package keeps both use cases with their primary
            // paths.
            Package merged = new Packages(m).MergePackage(new Packages(other).Find("Sales"));
            Assert.NotEqual("Sales", merged.Name);
            Assert.Equal(2, merged.UseCases.Count);
            Assert.All(merged.UseCases, uc => Assert.NotNull(uc.PrimaryPath));
            Assert.NotEqual("Clerk", new Actors(m).MergeActor(new Actors(other).Find("Clerk")).Name);
            Assert.NotEqual("Order", new ClassOrTypes(m).MergeClassOrType(new ClassOrTypes(other).Find("Order")).Name);
            new NFRequirements(m).MergeNFRequirement(new NFRequirements(other).All()[0]);
            Assert.Equal(2, new NFRequirements(m).All().Count);
            Assert.NotNull(new GlossaryEntries(m).MergeGlossaryEntry(new GlossaryEntries(other).Find("Clerk")));
            // A merged step's include is renamed through the table of renamed use cases.
            Step including = new UseCases(other).Find("Sell item").PrimaryPath.Steps[0];
            including.Include = "Refund item";
            Dictionary<string, string> renamed = new Dictionary<string, string> { { "Refund item", "Refund item1" } };
            // The step is copied into the merged package's first use case, and its Include "Refund
            // item" is mapped through renamed to "Refund item1".
            Assert.Equal("Refund item1", new Steps(m).MergeStepPath(including, merged.UseCases[0].PrimaryPath, renamed).Include);
        }

        [Fact]
        public void RepositionReordersPathsAndNFRequirements()
        {
            UCModel m = SampleModel.Build();
            Paths paths = new Paths(m);
            Path a = paths.NewPath("Sell item", false);
            Path b = paths.NewPath("Sell item", false);
            // Reposition(moved, target) puts moved just above target: with a then b, moving b onto
            // a gives b, a.
            Paths.Reposition(b, a);
            Assert.Equal(new[] { b, a }, new UseCases(m).Find("Sell item").OtherPaths);
            // Moving down, a path lands just above its target too.
            Path c = paths.NewPath("Sell item", false);
            // Here the order is b, a, c; moving b onto c gives a, b, c.
            Paths.Reposition(b, c);
            Assert.Equal(new[] { a, b, c }, new UseCases(m).Find("Sell item").OtherPaths);
            NFRequirements nfrs = new NFRequirements(m);
            NFRequirement second = nfrs.Create("Safe", "No data lost");
            // second was created last; moved onto the first requirement, it becomes first and is
            // renumbered 1.
            NFRequirements.Reposition(second, nfrs.All()[0]);
            Assert.Equal("Safe", nfrs.All()[0].Title);
            Assert.Equal(1, nfrs.All()[0].Number);
            // Select takes a filter and a sort; sorted by title descending, Safe comes before
            // Fast.
            Assert.Equal(new[] { "Safe", "Fast" }, nfrs.Select("", "Title DESC").Select(n => n.Title));
            // A requirement made after a deletion in the middle takes a position of its own.
            nfrs.Create("Small", "Fits a phone");
            nfrs.All()[1].Delete();
            nfrs.Create("Cheap", "Costs little");
            Assert.Equal(3, nfrs.All().Select(n => n.AuxData).Distinct().Count());
        }

        [Fact]
        public void APathKnowsThePathsThatMergeIntoIt()
        {
            UCModel m = SampleModel.Build();
            Path primary = new UseCases(m).Find("Sell item").PrimaryPath;
            Assert.False(primary.HasBranchersOrMergers);
            // Pointing a new alternative path's MrgStepID at the primary's second step makes that
            // path a merger into the primary.
            new Paths(m).NewPath("Sell item", false).MrgStepID = primary.Steps[1].ID;
            Assert.True(primary.HasBranchersOrMergers);
        }

        [Fact]
        public void WrappersOfOneRowHashAlike()
        {
            UCModel m = SampleModel.Build();
            Func<UseCase> sell = () => new UseCases(m).Find("Sell item");
            Func<object>[] lookups = {
                () => new Actors(m).Find("Clerk"), sell, () => new ClassOrTypes(m).Find("Order"),
                () => new ClassAttributes(m).Find("Order", "Total"), () => new ClassOrTypes(m).Find("Order").Associations[0],
                () => sell().PrimaryPath, () => sell().PrimaryPath.Steps[0], () => new NFRequirements(m).All()[0],
                () => new GlossaryEntries(m).Find("Clerk") };
            // Each lookup runs twice, giving two separate wrappers of one row; the HashSet must
            // hold only one, so Equals and GetHashCode have to treat them as equal.
            Assert.All(lookups, find => Assert.Single(new HashSet<object> { find(), find() }));
        }
    }
}
