/*
 * Holds plain data for one branch: its path, the items drawn along it, the deciding and merging
 * decisions, and a horizontal offset.
 */
using System.Collections.Generic;
using DataLayer;

namespace Diagrams
{
    public class BranchMerge
    {        
        public Path BranchPath { get; set; }
        public List<IDrawable> PathDrawableList { get; set; }
        public Decision BranchDecision { get; set; }
        public Decision MergeDecision { get; set; }

        public float XOffset { get; set; }
    }
}
