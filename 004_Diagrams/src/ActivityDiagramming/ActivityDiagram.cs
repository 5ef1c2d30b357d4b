using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataLayer;

namespace Diagrams.ActivityDiagramming
{
	/// <summary>
	/// This control displays a collection of boxes connected as an activity diagram.
	/// Creation of the diagram is based on the content of the use case assigned to this control
	/// by the UseCase property.
	/// </summary>
	public class ActivityDiagram : UserControl
	{
		#region Constants
		private const float vertMargin = 32;	// Space around the diagram content from the edge to the right and bottom.
		private const float horizMargin = 32;	// Space around the diagram content from the edge to the left and top.
		private const float columnSep = 224;	// Spacing between center points of adjacent columns.
		private const float minArrowLength = 8; // Arrows should be at least 8 pixels wide.
		private const int RenderingZoom = 4;	// For image generation, the amount of extra size.
		private const int RenderingMargin = 48;	// Margin in pixels around generated images.
		#endregion Constants
		#region Fields
		private List<IDrawable> drawList;		// The list of diagram items in arranged order.
		private List<IDrawable> selectedList = new List<IDrawable>();	// The list of currently selected drawable items.
		private DataLayer.UseCase currUseCase;	// The use case currently shown in this control.
		private DateTime prevClickTime = DateTime.MinValue;	// Record of last click time for detection of double click.
		public EventHandler ActivityChanged;	// This is the single central invokation of a changed event for the activity diagram.
		public EventHandler Changing;			// This event occurs just before dragging or autolayout begins to change something.
		private int gridSpacing;				// The underlying grid spacing for guiding item layout.
		private bool drawingListModified;		// True if the drawing reference list needs redrawing because paint is called.
		#region Drawing Object References
		private System.Windows.Forms.PictureBox pbxDiagram;
		private Point ctxMenuClickPosition;
		private System.Windows.Forms.ContextMenuStrip ctxMenu;
		private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem insertBendToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeBendToolStripMenuItem;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem autoLayoutToolStripMenuItem;
		private ToolTip ttActivityDiagram;
		#endregion
		#endregion Fields

		#region Initialization

		/// <summary>
		/// Constructor automatically creates object components.
		/// </summary>
		public ActivityDiagram()
		{
			// Initialize the field values before the designer code, which may raise Resize.
			drawList = new List<IDrawable>();
			// Call the component designer generated code.
			InitializeComponent();
			}		// End of Activity Diagram constructor.

		#endregion Initialization

		#region Accessor methods

		/// <summary>
		/// The use case to be edited and displayed in this control's diagram.
		/// </summary>
		public UseCase UseCase
			{
			get
				{
				return currUseCase;
				}

			set
				{
				currUseCase = value;
				PopulateDrawingList(false);
				Invalidate();
				}
			}	// End of UseCase property.

		/// <summary>
		/// This procedure saves the current layout information about the shapes and
		/// connectors currently laid out in this diagram below itself.
		/// </summary>
		public void SaveDiagram()
			{
			// Every saved point for this diagram is keyed by "U\" plus the use case name, so
			// renaming the use case leaves earlier points unreachable under the new key.
			DataLayer.DrawingPoints dps = new DataLayer.DrawingPoints(currUseCase.Model);
			// All points under this key are deleted first and then rewritten from drawList, so
			// items no longer drawn leave nothing behind.
			dps.DeleteByName("U\\" + currUseCase.Name);
			foreach (IDrawable d in drawList)
				{
				// Save shape location data.
				IGraphicalItem gi = d as IGraphicalItem;
				// Text blocks are skipped here because each one is saved below under its flow's
				// "T" key, not under its own Text.
				if (gi != null && !(gi is TextBlock))
					dps.Create("U\\" + currUseCase.Name, gi.Text, String.Empty, 0, gi.Location);
				else
					{
					// Save connector location data.
					IConnector c = d as IConnector;
					if (c != null)
						{
						// Only the inner bends are stored, from index 1 to Count - 2. The two ends
						// follow the source and destination items, so they are never saved. Each
						// bend keeps its index p, and loading inserts it back at that position.
						for (int p = 1; p < c.Ends.Count - 1; p ++)
							dps.Create("U\\" + currUseCase.Name, c.Source.Text, c.Destination.Text, p, c.Ends[p]);
						// If there is a connection text block, save the text block location data.
						Flow f = c as Flow;
						if (f != null && f.TextBlock != null)
							dps.Create("U\\" + currUseCase.Name, "T" + c.Source.Text + c.Destination.Text, String.Empty, 0, f.TextBlock.Location);
						}
					}
				}
			}	// End of SaveDiagram method.

		/// <summary>
		/// This property must keep the same value as the GridSpacing property on rectangle selections which are associated
		/// with this diagram.
		/// 
		/// It also is used to space the items' locations in the drawing list when they are being lined up for layout.
		/// </summary>
		public int GridSpacing
			{
			get
				{
				return gridSpacing;
				}
			set
				{
				// Negative values are ignored and the previous spacing is kept. Zero is accepted,
				// and painting then draws no grid.
				if (value >= 0)
					gridSpacing = value;
				}
			}	// End of GridSpacing property.

		/// <summary>
		/// True if the current use case being shown is already laid out.
		/// </summary>
		public bool HasBeenLaidOut
			{
			get
				{
				// With no use case there is nothing to lay out, so this reports true.
				if (currUseCase == null)
					return true;
				// A stored "Start" point is the marker for a finished layout, because only the
				// first step of the primary path creates the start blob and it is always saved
				// with the rest.
				return new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "Start") != null;
				}
			}	// End of HasBeenLaidOut property.

		#endregion Accessor methods

		#region Layout methods

		/// <summary>
		/// After a Primary, Alternate or Extension path has been specified for this diagram control,
		/// this method sets up the base objects of the diagram accordingly.
		/// When the layout is reset, the newly calculated placement is saved.
		/// </summary>
		/// <param name="resetLayout">True if the flow chart should ignore the stored flow chart points file.</param>
		public void PopulateDrawingList(bool resetLayout)
			{
			List<BranchMerge> branchMergeList = new List<BranchMerge>();			// Holds the start-end block references for each path.
			drawingListModified = true;
			// The list is replaced before the null check, so a null use case leaves an empty,
			// editable diagram and not the previous one. The selection held items of the old list.
			drawList = new List<IDrawable>();					// Always draw, even for an empty use case, so it can be edited.
			selectedList.Clear();
			if (currUseCase == null)							// Shouldn't happen, but just in case...
				return;
			// This Graphics is used only to measure bounding boxes while items are placed.
			Graphics g = pbxDiagram.CreateGraphics();

			// If the use case has parallel activities that can conclude, split the window into columns to show them.
			DataLayer.Path primaryPath = currUseCase.PrimaryPath;
			List<DataLayer.Path> columns = new List<DataLayer.Path>();
			foreach (DataLayer.Path child in primaryPath.Family)
				columns.Add(child);
			foreach (DataLayer.Path pth in columns)				// For each column.
				{
				// Find an existing or new set of branch/merge points for this path.
				float xOffset = horizMargin + columnSep * columns.IndexOf(pth) + 104 + 8;
				float yOffset = vertMargin + 8;
				List<IDrawable> pathDrawableList = new List<IDrawable>();
				// A BranchMerge may already exist because an earlier column's step created it as a
				// branch or merge target. In that case it is reused, so its decisions and
				// drawables stay together, and it gets this column's offset too.
				BranchMerge bm = branchMergeList.Find(bmp => bmp.BranchPath.Equals(pth));
				if (bm == null)
					{
					bm = new BranchMerge();
					bm.BranchPath = pth;
					branchMergeList.Add(bm);
					}
				bm.XOffset = xOffset;
				// Begin tracking the set of drawing items generated for this path.
				bm.PathDrawableList = pathDrawableList;

				// Create the activities and connections for this path.
				IDrawable previousItem = null;
				foreach (Step stp in pth.Steps)						// For each step in this worked path...
					{
					// Create the step's own entry for the drawing list.
					List<IDrawable> pathStepItems = new List<IDrawable>();
					// The activity starts at the running yOffset and is then moved down by half
					// its measured height, so its top edge sits at that offset.
					Activity act = new Activity(RectTracker.GridRound(new PointF(xOffset, yOffset), GridSpacing), stp);
					// Move down the height of an activity box in addition to the offset given.
					RectangleF actBounds = act.BoundingBox(g);
					float stepItemHeight = actBounds.Height;
					// The move has to come after BoundingBox, because the box height is only known
					// once the activity has been measured with g.
					act.MoveBy(new PointF(0, GridSpacing + stepItemHeight / 2), GridSpacing);
					// See if the previous run left behind layout details for the steps and connectors...
					if (!resetLayout)
						{
						// Read the earlier location values, and set the opening step's location to match.
						DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "S" + stp.ID);
						if (dp != null)
							act.Location = dp.Location;
						}
					pathStepItems.Add(act);

					// If there are merge paths after this step, do them now.
					foreach (DataLayer.Path mergePath in stp.MergePaths)
						{
						float jiggleMove;
						// Parallel (fork/join) merges shift by 12 and plain decisions by 6. For
						// example, with GridSpacing 16 a parallel merge pushes the step down 16 +
						// 12 + 8 = 36.
						if (mergePath.Parallel)
							jiggleMove = 12;
						else
							jiggleMove = 6;
						// Jiggle up or down so the next connector will not overlap with the preceding one.
						PointF moveData = new PointF(0, GridSpacing + jiggleMove + 8);
						// The push is applied only on a reset. A stored layout takes its locations
						// from the saved points instead.
						if (resetLayout)
							foreach (IDrawable d in pathStepItems)
								d.MoveBy(moveData, GridSpacing);
						// Create a decision point object for connecting the merge path.
						Decision dc;
						if (mergePath.Parallel)
							dc = new ForkJoin((RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset), GridSpacing)), "S" + stp.ID + "M" + stp.MergePaths.IndexOf(mergePath), act, false, false);
						else
							dc = new Decision((RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset), GridSpacing)), "S" + stp.ID + "M" + stp.MergePaths.IndexOf(mergePath), act, false);
						if (!resetLayout)
							{
							// Read the earlier location values, and set the decision's location to match.
							DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "S" + stp.ID + "M" + stp.MergePaths.IndexOf(mergePath));
							if (dp != null)
								dc.Location = dp.Location;
							}
						// Create a connection from the decision to the action.
						Flow f = new Flow(dc, pathStepItems[0] as IGraphicalItem);
						if (!resetLayout)
							{
							// Adjust the line to be placed at external coordinates.
							List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
							foreach (DataLayer.DrawingPoint dp in dps)
								f.Ends.Insert(dp.Index, dp.Location);
							}
						// Insert the decision and its flow at the beginning of the current path.
						pathStepItems.Insert(0, f);
						pathStepItems.Insert(0, dc);
						// Track the end of the merge path.
						BranchMerge mp = branchMergeList.Find(bmp => bmp.BranchPath.Equals(mergePath));
						if (mp == null)
							{
							mp = new BranchMerge();
							mp.BranchPath = mergePath;
							branchMergeList.Add(mp);
							}
						// Only the last decision that merges a given path is kept.
						mp.MergeDecision = dc;
						}

					// Is this the first step in the primary path?  If so, the opening circle should come before it.
					if (pth.IsPrimary && pth.Steps.IndexOf(stp) == 0)
						{
						// Restore the step to its default location before jiggling it.
						if (resetLayout)
							foreach (IDrawable d in pathStepItems)
								d.MoveBy(new PointF(0, GridSpacing + 5 + 8), GridSpacing);
						// Create a start blob for connecting the beginning of the use case chain.
						StartBlob st = new StartBlob(RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset), GridSpacing), pth);
						if (!resetLayout)
							{
							// Read the earlier location values, and set the start blob's location to match.
							DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "Start");
							if (dp != null)
								st.Location = dp.Location;
							}
						// Create a connection from the circle to the action.
						Flow f = new Flow(st, pathStepItems[0] as IGraphicalItem);
						if (!resetLayout)
							{
							// Adjust the line to be placed at external coordinates.
							List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
							foreach (DataLayer.DrawingPoint dp in dps)
								f.Ends.Insert(dp.Index, dp.Location);
							}
						// Insert the start blob and its flow at the beginning of the current path.
						pathStepItems.Insert(0, f);
						// As with merges, this leaves the start blob at index 0, ahead of its
						// flow.
						pathStepItems.Insert(0, st);
						}

					// Move the baseline to the bottom of this last node in
					// preparation for the branch diagramming code.
					PointF loc = act.Location;
					// The box is measured again because a stored location, or a reset shift, may
					// have moved the activity since it was first measured.
					actBounds = act.BoundingBox(g);
					// yOffset now marks the bottom edge of the activity, and the branch decisions
					// are stacked below it.
					yOffset = loc.Y + actBounds.Height / 2;

					// For every path branching off this step, generate the branch path.
					foreach (DataLayer.Path branchPath in stp.BranchPaths)
						{
						float jiggleMove;
						if (branchPath.Parallel)
							jiggleMove = 12;
						else
							jiggleMove = 6;
						// Create a decision point object for connecting the branch path.
						Decision side;
						if (branchPath.Parallel)
							side = new ForkJoin(RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset + 8 + jiggleMove), GridSpacing), "S" + stp.ID + "B" + stp.BranchPaths.IndexOf(branchPath), act, true, false);
						else
							side = new Decision(RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset + 8 + jiggleMove), GridSpacing), "S" + stp.ID + "B" + stp.BranchPaths.IndexOf(branchPath), act, false);
						if (!resetLayout)
							{
							// Read the earlier location values, and set the decision's location to match.
							DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "S" + stp.ID + "B" + stp.BranchPaths.IndexOf(branchPath));
							if (dp != null)
								side.Location = dp.Location;
							}
						// Create a connection from the action to the decision.
						Flow f = new Flow(pathStepItems[pathStepItems.Count - 1] as IGraphicalItem, side);
						if (!resetLayout)
							{
							// Adjust the line to be placed at external coordinates.
							List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
							foreach (DataLayer.DrawingPoint dp in dps)
								f.Ends.Insert(dp.Index, dp.Location);
							}
						// Insert the decision and its flow subsequent to the current path.
						pathStepItems.Add(f);
						pathStepItems.Add(side);
						// Keep a record of this branch path.
						BranchMerge bp = branchMergeList.Find(bmp => bmp.BranchPath.Equals(branchPath));
						if (bp == null)
							{
							bp = new BranchMerge();
							bp.BranchPath = branchPath;
							branchMergeList.Add(bp);
							}
						bp.BranchDecision = side;
						// Move the y offset for the next path branch to somewhere below this one.
						if (side is ForkJoin)
							yOffset = side.Location.Y + 12F;
						else
							yOffset = side.Location.Y + 6F;
						}

					// If this step is the last step in its path and does not loop, ensure there is an ending circle if no such path point exists yet.
					if (pth.Steps.IndexOf(stp) == pth.Steps.Count - 1)
						{
						// End the path.
						if (pth.MrgStepID == 0 || pth.IsPrimary)
							{
							// Place the last blob after room below the current one.
							EndBlob blob = new EndBlob(RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset + 8 + 8), GridSpacing), "P" + pth.ID, pth);
							if (!resetLayout)
								{
								// Read the earlier location values, and set the End's location to match.
								DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "P" + pth.ID);
								if (dp != null)
									blob.Location = dp.Location;
								}
							// Create a connection with the previous drawable item.
							Flow f = new Flow(pathStepItems[pathStepItems.Count - 1] as IGraphicalItem, blob);
							if (!resetLayout)
								{
								// Adjust the line to be placed at external coordinates.
								List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
								foreach (DataLayer.DrawingPoint dp in dps)
									f.Ends.Insert(dp.Index, dp.Location);
								}
							// Insert the end blob and its flow subsequent to the current path.
							pathStepItems.Add(f);
							pathStepItems.Add(blob);
							// Move the y offset lower so the next path will not overlap it.
							yOffset = blob.Location.Y + 8 + 8;
							}
						}

					// If there was a previous step, make a connection between this step and the one before it.
					if (previousItem != null)
						{
						// Place an arrow from the end of the previous path to this step at its own column.
						Flow f = new Flow(previousItem as IGraphicalItem, pathStepItems[0] as IGraphicalItem);
						if (!resetLayout)
							{
							// Adjust the line to be placed at external coordinates.
							List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
							foreach (DataLayer.DrawingPoint dp in dps)
								f.Ends.Insert(dp.Index, dp.Location);
							}
						// Insert the flow at the beginning of the current path.
						pathStepItems.Insert(0, f);
						}
					// Add the path step items to the path drawing list.
					pathDrawableList.AddRange(pathStepItems);
					// Track that the last drawable isn't the first drawable block of the next step chain.
					previousItem = pathStepItems[pathStepItems.Count - 1];
					// Leave a space beneath the step stuff for the next step.
					yOffset += 8;
					} // Go to the next step in this worked path.

				// There might have been a path with no steps, so show one terminating blob in that case.
				if (!pth.IsPrimary && pth.Steps.Count == 0 && pth.MrgStepID == 0)
					{
					// Place the blob after room below the current one.
					EndBlob blob = new EndBlob(RectTracker.GridRound(new PointF(xOffset, GridSpacing + yOffset + 8 + 8), GridSpacing), "P" + pth.ID, pth);
					if (!resetLayout)
						{
						// Read the earlier location values, and set the End's location to match.
						DataLayer.DrawingPoint dp = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "P" + pth.ID);
						if (dp != null)
							blob.Location = dp.Location;
						}
					// Add the blob to the path drawing list.
					pathDrawableList.Add(blob);
					// Move the y offset lower so the next path will not overlap it.
					yOffset = blob.Location.Y + 8 + 8;
					}
				} // Go to the next path in the family.

			// If the layout should be reset, turn all the item locations back to their calculated layout default values.
			if (resetLayout)
				AdjustPathPositions(branchMergeList, currUseCase.PrimaryPath, g);

			// Now that layout positions are not conflicting, move the branch/merge paths around.
			foreach (var p in branchMergeList)
				{
				// If this is a nonprimary path and there are no path items, then connect the path's branching connectors.
				if (!p.BranchPath.IsPrimary && p.PathDrawableList.Count == 0)
					{
					// Create the simplest possible flow chart from corner to corner.
					Flow f = new Flow(p.BranchDecision.SideConnection, p.MergeDecision.SideConnection, p.BranchPath.Precondition);
					// Joins into a fork/join bar are drawn without an arrowhead, and plain
					// decisions with one.
					f.HasArrowHead = !(p.MergeDecision is ForkJoin);
					// Record whether the flow is on the right or left for layout.
					p.BranchDecision.Sinister = p.XOffset < p.BranchDecision.Location.X;
					p.MergeDecision.Sinister = p.BranchDecision.Sinister;
					List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
					// Saved bends are used only when some exist. Otherwise two default bends run
					// the line down the path's column at x = XOffset.
					if (!resetLayout && (dps != null && dps.Count > 0))
						foreach (DataLayer.DrawingPoint dp in dps)
							f.Ends.Insert(dp.Index, dp.Location);
					else
						{
						f.Ends.Insert(1, new PointF(p.XOffset, p.BranchDecision.Location.Y));
						f.Ends.Insert(2, new PointF(p.XOffset, p.MergeDecision.Location.Y));
						}
					// Make sure the connection has a text object for its caption.
					DataLayer.DrawingPoint dt = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "T" + f.Source.Text + f.Destination.Text);
					if (f.TextBlock != null)
						{
						// On a reset, or when no caption point was stored, the caption position is
						// recalculated from the flow.
						if (resetLayout || dt == null)
							f.AutoSetTextLocation(g);
						else
							f.TextBlock.Location = dt.Location;
						}
					drawList.Add(f);
					// Only add the text block once the main connection is added, because it has to be visible on top of the connector.
					if (f.TextBlock != null)
						drawList.Add(f.TextBlock);
					}
				// If this is a nonprimary path with drawable items, then connect to the first and last items on the branch decision path.
				if (!p.BranchPath.IsPrimary && p.PathDrawableList.Count > 0)
					{
					IGraphicalItem gi = p.PathDrawableList[0] as IGraphicalItem;
					// Record whether the flow is on the right or left for layout.
					p.BranchDecision.Sinister = p.BranchDecision.Location.X > gi.Location.X;
					Flow f = new Flow(p.BranchDecision.SideConnection, gi, p.BranchPath.Precondition);
					// Adjust the line to be placed at external coordinates.
					if (!resetLayout)
						{
						List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
						foreach (DataLayer.DrawingPoint dp in dps)
							f.Ends.Insert(dp.Index, dp.Location);
						// Adjust the text block to be placed at external coordinates.
						DataLayer.DrawingPoint dt = new DataLayer.DrawingPoints(currUseCase.Model).SelectGraphicalItem("U\\" + currUseCase.Name, "T" + f.Source.Text + f.Destination.Text);
						if (dt != null && f.TextBlock != null)
							f.TextBlock.Location = dt.Location;
						}
					else
						{
						// One bend makes an L shape: across at the decision's height, then down
						// into the first item.
						f.Ends.Insert(1, new PointF(gi.Location.X, p.BranchDecision.Location.Y));
						f.AutoSetTextLocation(g);
						}
					drawList.Add(f);
					// Only add the text block once the main connection is added, because it has to be visible on top of the connector.
					if (f.TextBlock != null)
						drawList.Add(f.TextBlock);
					}
				// If this is a path with a merge decision and that path has drawable items, then connect the merge decision to it.
				if (p.MergeDecision != null && p.PathDrawableList.Count > 0)
					{
					IGraphicalItem gi = p.PathDrawableList[p.PathDrawableList.Count - 1] as IGraphicalItem;
					// Record whether the flow is on the right or left for layout.
					p.MergeDecision.Sinister = gi.Location.X < p.MergeDecision.Location.X;
					Flow f = new Flow(gi, p.MergeDecision.SideConnection);
					f.HasArrowHead = !(p.MergeDecision is ForkJoin);
					// Adjust the line to be placed at external coordinates.
					if (!resetLayout)
						{
						List<DataLayer.DrawingPoint> dps = new DataLayer.DrawingPoints(currUseCase.Model).SelectPointSet("U\\" + currUseCase.Name, f.Source.Text, f.Destination.Text);
						foreach (DataLayer.DrawingPoint dp in dps)
							f.Ends.Insert(dp.Index, dp.Location);
						}
					else
						// If the endpoint is not level with the merge decision, bring it around through the outside border of the loop.
						if (gi.Location.Y != p.MergeDecision.Location.Y)
							{
							RectangleF firstBox = p.PathDrawableList[0].BoundingBox(g);
							// When the top of the path is too high to clear the merge decision, route the loop outside the merge decision.
							if (firstBox.Top - 8 <= p.MergeDecision.Location.Y)
								{
								// The loop must be brought around outside the extremity on its side.
								if (p.MergeDecision.Sinister)
									{
									float leftSide = p.MergeDecision.Location.X - (104 + 8);
									// Each column of horizontal distance adds 16 pixels, so nested
									// loops take separate lanes. For example, a last item 224
									// right of the merge gives (-224) × 16 / 224 = -16, so the
									// lane sits at mergeX − 112 − 16.
									float routing = (p.MergeDecision.Location.X - gi.Location.X) * 16 / columnSep;
									float offset = leftSide + routing;
									f.Ends.Insert(1, new PointF(offset, gi.Location.Y));
									f.Ends.Insert(2, new PointF(offset, p.MergeDecision.Location.Y));
									}
								else
									{
									float rightSide = p.MergeDecision.Location.X + (104 + 8);
									float routing = (p.MergeDecision.Location.X - gi.Location.X) * 16 / columnSep;
									float offset = rightSide + routing;
									f.Ends.Insert(1, new PointF(offset, gi.Location.Y));
									f.Ends.Insert(2, new PointF(offset, p.MergeDecision.Location.Y));
									}
								}
							else
								// Ahh, the convenient case for lining up the arrows between column centers.
								if (p.MergeDecision.Sinister)
									{
									float routing = (p.MergeDecision.Location.X - gi.Location.X) * 16 / columnSep;
									// Here the lane is measured from the last item's own column,
									// one half-column (112) to its side, with the same
									// 16-per-column spread.
									float offset = gi.Location.X - (104 + 8) + routing;
									f.Ends.Insert(1, new PointF(offset, gi.Location.Y));
									f.Ends.Insert(2, new PointF(offset, p.MergeDecision.Location.Y));
									}
								else
									{
									float routing = (p.MergeDecision.Location.X - gi.Location.X) * 16 / columnSep;
									float offset = gi.Location.X + (104 + 8) + routing;
									f.Ends.Insert(1, new PointF(offset, gi.Location.Y));
									f.Ends.Insert(2, new PointF(offset, p.MergeDecision.Location.Y));
									}
							}
					drawList.Add(f);
					}
				// A path's own items are added after its connector flows, so they draw above them.
				drawList.AddRange(p.PathDrawableList);
				}
			g.Dispose();
			// Save the newly generated diagram.
			if (resetLayout)
				SaveDiagram();
			// Draw the diagram.
			pbxDiagram.Invalidate();
			}	// End of PopulateDrawingList method.

		/// <summary>
		/// Once there is a good approximation of where a particular group of path objects will be placed,
		/// move the objects in that path beyond the horizontal extremities of their predecessor boxes.
		/// </summary>
		/// <param name="bmList">The complete list of branch-merge points and their paths connected by diagram.</param>
		/// <param name="p">The path remaining to be checked within this run of the method.</param>
		/// <param name="g">A graphical reference for defining measurements within the diagram.</param>
		public void AdjustPathPositions(List<BranchMerge> bmList, DataLayer.Path p, Graphics g)
			{
			// Make a determination of how much to move the path to avoid overlap, then move them.
			if (!p.IsPrimary)
				{
				// This expects every non-primary path to have a BranchMerge entry from
				// PopulateDrawingList.
				BranchMerge branchMergePoints = bmList.Find(pth => pth.BranchPath.Equals(p));
				if (branchMergePoints.PathDrawableList.Count <= 0)
					return;
				IGraphicalItem firstDrawable = branchMergePoints.PathDrawableList[0] as IGraphicalItem;
				PointF refPoint = branchMergePoints.BranchDecision.Location;
				float deltaY = refPoint.Y - firstDrawable.Location.Y;
				// The path's first item is moved so that its top sits 8 below the branch decision.
				// Because MoveBy also receives GridSpacing, an extra GridSpacing is added to the
				// vertical shift.
				deltaY += firstDrawable.BoundingBox(g).Height / 2 + 8;		// Position one below the bottom of the box directly above it.
				foreach (IDrawable d in branchMergePoints.PathDrawableList)
					d.MoveBy(new PointF(0, GridSpacing + deltaY), GridSpacing);
				}
			// Recurse for child paths.
			foreach (DataLayer.Path p1 in p.Children)
				AdjustPathPositions(bmList, p1, g);
			}	// End of AdjustPathPositions method.

		/// <summary>
		/// Generate a standalone diagram work with caption for display in certain contexts.
		/// </summary>
		/// <param name="imgSize">Returns the dimensions of the generated diagram.</param>
		/// <returns>The path and filename of the diagram.</returns>
		public string DrawToImageFile(out Size imgSize)
			{
			// An earlier file with the same name is deleted first, so an empty diagram returns an
			// empty string and leaves no stale image behind.
			string commonName = SafeFileNames.SafeEncode("A#" + currUseCase.Name);
			string diaFile = System.IO.Path.GetTempPath() + commonName + ".png";
			if (File.Exists(diaFile))
				File.Delete(diaFile);
			imgSize = Size.Empty;
			if (drawList == null || drawList.Count == 0)
				return String.Empty;
			// Calculate the total area of the diagram to define image size.
			RectangleF totalBounds = GetDrawnRect();
			// The bitmap size is the drawn area × 4 plus a 48-pixel margin on each side. For
			// example, 100 × 50 gives 496 × 296.
			Bitmap bm = new Bitmap((int)(totalBounds.Width * RenderingZoom + RenderingMargin * 2), (int)(totalBounds.Height * RenderingZoom + RenderingMargin * 2));
			imgSize = bm.Size;
			Graphics g = Graphics.FromImage(bm);
			g.FillRectangle(Brushes.White, 0, 0, bm.Width, bm.Height);
			// Shift the drawing so that its top left corner lies just inside the image margin.
			g.TranslateTransform(-totalBounds.X * RenderingZoom + RenderingMargin, - totalBounds.Y * RenderingZoom + RenderingMargin);
			// Enlarge the drawing by the rendering zoom factor.
			g.ScaleTransform(RenderingZoom, RenderingZoom);
			// Run the shapes through the draw method.
			foreach (IDrawable d in drawList)
				d.Draw(g, Color.White, DrawMode.Normal);
			// Take the completed image.
			bm.Save(diaFile, System.Drawing.Imaging.ImageFormat.Png);
			g.Dispose();
			bm.Dispose();
			// Return the path and filename of the file.
			return diaFile;
			}

		#endregion Layout methods

		#region Event handlers and methods

		private void pbxDiagram_Paint(object sender, PaintEventArgs e)
			{
			// If the window has been resized by the user, make sure there are enough cells to stretch to at least the entire width of the window canvas plus a 32 pixel border.
			if (drawingListModified)
				{
				// The canvas is resized at most once after each repopulation. Paint is the first
				// point where the new items can be measured.
				ActivityDiagram_Resize(null, EventArgs.Empty);
				drawingListModified = false;
				}
			pbxDiagram.BackColor = BackColor;
			// Draw the set of grid lines.
			Pen gridColor = new Pen(Color.FromArgb(32, Color.Black));
			// The grid is drawn only when the spacing is above 1. A spacing of 0 would never
			// advance the loops, and a spacing of 1 would fill the canvas.
			if (gridSpacing > 1)
				{
				for (int x = 0; x < pbxDiagram.Width; x += gridSpacing)
					e.Graphics.DrawLine(gridColor, x, 0, x, pbxDiagram.Height);
				for (int y = 0; y < pbxDiagram.Height; y += gridSpacing)
					e.Graphics.DrawLine(gridColor, 0, y, pbxDiagram.Width, y);
				}
			gridColor.Dispose();
			// Draw all in the current list of drawable items.
			foreach (IDrawable d in drawList)
				{
				DrawMode m = DrawMode.Normal;
				if (selectedList.Contains(d))
					m = DrawMode.Highlight;
				// Selected items are drawn highlighted. Items are drawn in list order, so later
				// items appear on top.
				d.Draw(e.Graphics, pbxDiagram.BackColor, m);
				}
			}	// End of pbxDiagram_Paint method.

		private void ActivityDiagram_Resize(object sender, EventArgs e)
			{
			// If the window has been resized by the user, make sure there are enough cells to stretch to at least the entire width of the window canvas plus a 32 pixel border.
			RectangleF totalBounds = GetDrawnRect();
			// The canvas stays at least as large as the client area. It grows to the content plus
			// the 32 margin, so AutoScroll can reach everything.
			if (totalBounds.Right + horizMargin > ClientRectangle.Width)
				pbxDiagram.Width = (int)(totalBounds.Right + horizMargin);
			else
				pbxDiagram.Width = ClientRectangle.Width;
			if (totalBounds.Bottom + vertMargin > ClientRectangle.Height)
				pbxDiagram.Height = (int)(totalBounds.Bottom + vertMargin);
			else
				pbxDiagram.Height = ClientRectangle.Height;
			}	// End of ActivityDiagram_Resize method.

		public RectangleF GetDrawnRect()
			{
			// An empty diagram reports a zero rectangle at the origin.
			if (drawList.Count <= 0)
				return new RectangleF(0, 0, 0, 0);
			// Calculate the total area drawn for figuring out the usable path canvas area.
			Graphics g = pbxDiagram.CreateGraphics();
			RectangleF totalBounds = drawList[0].BoundingBox(g);
			for (int i = 1; i < drawList.Count; i++)
				totalBounds = RectangleF.Union(totalBounds, drawList[i].BoundingBox(g));
			g.Dispose();
			return totalBounds;
			}		// End of GetDrawnRect method.

		public object SelectedItem
			{
			get
				{
				// A value is returned only when exactly one item is selected, and it is that
				// item's Tag. Zero or several selected items give null.
				if (selectedList != null && selectedList.Count == 1)
					return selectedList[0].Tag;
				return null;
				}
			}	// End of SelectedItem property.

		private void pbxDiagram_MouseDown(object sender, MouseEventArgs e)
			{
			DateTime clickTime = DateTime.Now;
			// Double clicks are detected here from MouseDown times, using a 333 ms window.
			bool isDoubleClick = (clickTime - prevClickTime < TimeSpan.FromSeconds(0.333));
			prevClickTime = clickTime;

			using (Graphics g = pbxDiagram.CreateGraphics())
				{
				// Begin edit on the chosen item if this is a double click.
				if (isDoubleClick && selectedList.Count == 1 && ItemAt(g, e.X, e.Y) == selectedList[0])
					{
					if (ActivityChanged != null)
						ActivityChanged(this, new EventArgs());
					return;
					}
				// Check for percentage points and intermediate points for moving them.
				foreach (IDrawable d in selectedList)
					{
					IConnector c = d as IConnector;
					PointF where = new PointF(e.X, e.Y);
					if (c != null)
						{
						// First look for user operations on corners.
						int cornerNum = (c as Flow).SelectedCorner(where);
						// SelectedCorner returns a bend index above 0 when the mouse is on a bend.
						// Bends are dragged only on flows that are already selected.
						if (cornerNum > 0)
							{
							// Make the points for allowed drag range of this point.
							Point prevPoint = Point.Empty;
							// The previous neighbour of bend 1 is the source item. Otherwise it is
							// the bend before this one.
							if (cornerNum == 1)
								{
								prevPoint.X = (int)c.Source.Location.X;
								prevPoint.Y = (int)c.Source.Location.Y;
								}
							else
								{
								prevPoint.X = (int)c.Ends[cornerNum - 1].X;
								prevPoint.Y = (int)c.Ends[cornerNum - 1].Y;
								}
							Point nextPoint = Point.Empty;
							// The next neighbour of the last inner bend, at Count - 2, is the
							// destination item.
							if (cornerNum == c.Ends.Count - 2)
								{
								nextPoint.X = (int)c.Destination.Location.X;
								nextPoint.Y = (int)c.Destination.Location.Y;
								}
							else
								{
								nextPoint.X = (int)c.Ends[cornerNum + 1].X;
								nextPoint.Y = (int)c.Ends[cornerNum + 1].Y;
								}
							Point[] neighbours = new Point[2];
							neighbours[0] = prevPoint;
							neighbours[1] = nextPoint;
							RectTracker rt = new RectTracker(pbxDiagram, gridSpacing);
							Rectangle offs = rt.TrackLines((int)c.Ends[cornerNum].X, (int)c.Ends[cornerNum].Y, neighbours);
							// Use the rectangle to define a new position for the percentage point, but round to the nearest grid.
							PointF newLoc = RectTracker.GridRound(new PointF(c.Ends[cornerNum].X + offs.Width, c.Ends[cornerNum].Y + offs.Height), gridSpacing);
							// Changing is raised only when the snapped bend actually moves.
							if (c.Ends[cornerNum].X != newLoc.X || c.Ends[cornerNum].Y != newLoc.Y)
								{
								if (Changing != null)
									Changing(this, new EventArgs());
								(c as Flow).Ends[cornerNum] = newLoc;
								}
							pbxDiagram.Invalidate();
							SaveDiagram();
							return;
							}
						}
					}
				// See what the user has clicked on.
				IDrawable item = ItemAt(g, e.X, e.Y);
				bool alreadySelected = item != null && selectedList.Contains(item);
				// If the user is not holding shift, deselect all items unless the clicked item is already selected.
				if (ModifierKeys != Keys.Shift && !alreadySelected)
					{
					while (selectedList.Count > 0)
						{
						IDrawable i = selectedList[0];
						selectedList.RemoveAt(0);
						// Deselected items are redrawn normally at once, so the highlight
						// disappears before the drag tracking starts.
						i.Draw(g, pbxDiagram.BackColor, DrawMode.Normal);
						}
					}
				// If clicked on an item, drag it.  Otherwise, select a bunch of things according to an area rectangle.
				if (item != null)
					{
					if (!alreadySelected)
						{
						// Add the item to the currently selected list and highlight it.
						selectedList.Add(item);
						item.Draw(g, pbxDiagram.BackColor, DrawMode.Highlight);
						}
					// Now that the dragged item was added to the end of the selected list, if dragged just size the item.
					RectTracker tracker = new RectTracker(pbxDiagram, gridSpacing);
					// The whole selection is dragged as one rectangle made from the union of the
					// selected items' boxes.
					RectangleF combinedRect = selectedList[0].BoundingBox(g);
					for (int j = 1; j < selectedList.Count; j++)
						combinedRect = RectangleF.Union(combinedRect, selectedList[j].BoundingBox(g));
					Point movement = tracker.DragRect(e.X, e.Y, new Rectangle((int)combinedRect.X, (int)combinedRect.Y, (int)combinedRect.Width, (int)combinedRect.Height));
					// Changing is raised even when the drag ends with no movement.
					if (Changing != null)
						Changing(this, new EventArgs());
					foreach (IDrawable d in selectedList)
						d.MoveBy(new PointF(movement.X, movement.Y), gridSpacing);
					}
				else
					{
					// Track out a selection rectangle and add items to the current list based on if they are enclosed.
					RectTracker tracker = new RectTracker(pbxDiagram, gridSpacing);
					Rectangle area = tracker.TrackRect(e.X, e.Y);
					RectangleF areaRect = new RectangleF(area.X, area.Y, area.Width, area.Height);
					foreach (IDrawable d in drawList)
						if (areaRect.Contains(d.BoundingBox(g)))
							if (!selectedList.Contains(d))
								selectedList.Add(d);
					}
				// Every click saves the layout, including a click that only changes the selection.
				SaveDiagram();
				pbxDiagram.Invalidate();
				}
			}	// End of pbxDiagram_MouseDown method.

		private IDrawable ItemAt(Graphics g, int x, int y)
			{
			foreach (IDrawable d in drawList)
				if (d.HitTest(g, new PointF(x, y)))
					return d;
			return null;
			}	// End of ItemAt method.

		private void ctxMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
			{
			// Remember where the context menu was clicked.
			ctxMenuClickPosition = pbxDiagram.PointToClient(MousePosition);
			// Hide the context menu items that should not be displayed in certain contexts.
			insertBendToolStripMenuItem.Visible = false;
			removeBendToolStripMenuItem.Visible = false;
			// Search for where the menu was at.
			Graphics g = pbxDiagram.CreateGraphics();
			foreach (IDrawable d in drawList)
				{
				IConnector c = d as IConnector;
				if (c != null)
					{
					PointF loc = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
					// See what the user has clicked on.
					if ((c as Flow).SelectedCorner(loc) > 0)
						{
						removeBendToolStripMenuItem.Visible = true;
						break;
						}
					if (c.HitTest(g, loc))
						{
						insertBendToolStripMenuItem.Visible = true;
						break;
						}
					}
				}
			g.Dispose();
			}		// End of ctxMenu_Opening method.

		private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
			{
			foreach (IDrawable d in drawList)
				if (!selectedList.Contains(d))
					selectedList.Add(d);
			pbxDiagram.Invalidate();
			}	// End of selectAllToolStripMenuItem_Click method.

		private void insertBendToolStripMenuItem_Click(object sender, EventArgs e)
			{
			foreach (IDrawable d in drawList)
				{
				IConnector c = d as IConnector;
				if (c != null)
					{
					PointF loc = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
					// CloseLineIndex gives the segment from Ends[index] to Ends[index + 1]. The
					// new bend goes at its midpoint.
					int index = (c as Flow).CloseLineIndex(loc);
					if (index >= 0)
						{
						PointF newBend = new PointF((c.Ends[index + 1].X + c.Ends[index].X) / 2, (c.Ends[index + 1].Y + c.Ends[index].Y) / 2);
						if (Changing != null)
							Changing(this, new EventArgs());
						c.Ends.Insert(index + 1, newBend);
						// The stored click is moved far off the canvas, so a second use of the
						// menu without reopening it matches nothing.
						ctxMenuClickPosition = new Point(-1000, -1000);
						pbxDiagram.Invalidate();
						break;
						}
					}
				}
			}		// End of insertBendToolStripMenuItem_Click method.

		private void removeBendToolStripMenuItem_Click(object sender, EventArgs e)
			{
			foreach (IDrawable d in drawList)
				{
				IConnector c = d as IConnector;
				if (c != null)
					{
					PointF loc = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
					int index = (c as Flow).SelectedCorner(loc);
					// Index 0 is the source end, so only inner bends can be removed.
					if (index > 0)
						{
						if (Changing != null)
							Changing(this, new EventArgs());
						c.Ends.RemoveAt(index);
						ctxMenuClickPosition = new Point(-1000, -1000);
						pbxDiagram.Invalidate();
						break;
						}
					}
				}
			}		// End of removeBendToolStripMenuItem_Click method.

		private void mnuAutoLayout_Click(object sender, EventArgs e)
			{
			if (Changing != null)
				Changing(this, new EventArgs());
			// The layout is rebuilt from defaults, and PopulateDrawingList saves it, replacing
			// every stored point.
			PopulateDrawingList(true);
			Invalidate();
			}		// End of mnuAutoLayout_Click method.

		#endregion Event handlers and methods

		#region Control generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}		// End of Dispose method.

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				this.pbxDiagram = new System.Windows.Forms.PictureBox();
				this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
				this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.insertBendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.removeBendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.autoLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.ttActivityDiagram = new System.Windows.Forms.ToolTip(this.components);
				((System.ComponentModel.ISupportInitialize)(this.pbxDiagram)).BeginInit();
				this.ctxMenu.SuspendLayout();
				this.SuspendLayout();
				// 
				// pbxDiagram
				// 
				this.pbxDiagram.ContextMenuStrip = this.ctxMenu;
				this.pbxDiagram.Location = new System.Drawing.Point(0, 0);
				this.pbxDiagram.Name = "pbxDiagram";
				this.pbxDiagram.Size = new System.Drawing.Size(100, 50);
				this.pbxDiagram.TabIndex = 0;
				this.pbxDiagram.TabStop = false;
				this.ttActivityDiagram.SetToolTip(this.pbxDiagram, "View of the UML activity diagram\r\nfor this use case.\r\n\r\nSelect items and drag the" +
						"m to rearrange\r\nthe layout.\r\n\r\nDouble click activities to edit the written\r\nde" +
						"tails of the use case steps.");
				this.pbxDiagram.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxDiagram_Paint);
				this.pbxDiagram.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxDiagram_MouseDown);
				// 
				// ctxMenu
				// 
				this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.insertBendToolStripMenuItem,
            this.removeBendToolStripMenuItem,
            this.autoLayoutToolStripMenuItem});
				this.ctxMenu.Name = "ctxMenu";
				this.ctxMenu.Size = new System.Drawing.Size(153, 114);
				this.ctxMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenu_Opening);
				// 
				// selectAllToolStripMenuItem
				// 
				this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
				this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
				this.selectAllToolStripMenuItem.ShowShortcutKeys = false;
				this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
				this.selectAllToolStripMenuItem.Text = "Select &All";
				this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
				// 
				// insertBendToolStripMenuItem
				// 
				this.insertBendToolStripMenuItem.Name = "insertBendToolStripMenuItem";
				this.insertBendToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
				this.insertBendToolStripMenuItem.Text = "&Insert Bend";
				this.insertBendToolStripMenuItem.Click += new System.EventHandler(this.insertBendToolStripMenuItem_Click);
				// 
				// removeBendToolStripMenuItem
				// 
				this.removeBendToolStripMenuItem.Name = "removeBendToolStripMenuItem";
				this.removeBendToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
				this.removeBendToolStripMenuItem.Text = "&Remove Bend";
				this.removeBendToolStripMenuItem.Click += new System.EventHandler(this.removeBendToolStripMenuItem_Click);
				// 
				// autoLayoutToolStripMenuItem
				// 
				this.autoLayoutToolStripMenuItem.Name = "autoLayoutToolStripMenuItem";
				this.autoLayoutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
				this.autoLayoutToolStripMenuItem.ShowShortcutKeys = false;
				this.autoLayoutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
				this.autoLayoutToolStripMenuItem.Text = "Auto Layout";
				this.autoLayoutToolStripMenuItem.Click += new System.EventHandler(this.mnuAutoLayout_Click);
				// 
				// ttActivityDiagram
				// 
				this.ttActivityDiagram.ShowAlways = true;
				// 
				// ActivityDiagram
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.AutoScroll = true;
				this.Controls.Add(this.pbxDiagram);
				this.Name = "ActivityDiagram";
				this.Resize += new System.EventHandler(this.ActivityDiagram_Resize);
				((System.ComponentModel.ISupportInitialize)(this.pbxDiagram)).EndInit();
				this.ctxMenu.ResumeLayout(false);
				this.ResumeLayout(false);

			}		// End of InitializeComponent method.

		#endregion Control generated code
		}	// End of ActivityDiagram class.
	}	// End of Namespace.
