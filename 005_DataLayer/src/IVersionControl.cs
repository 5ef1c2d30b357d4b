/*
 * Enumerable model version store: fetch by number, read the latest number, or add a described
 * version.
 */
using System.Collections.Generic;

namespace DataLayer
{
    public interface IVersionControl : IEnumerable<IModelVersion>
    {
        IModelVersion GetModel(int version);
        int LatestVersionNumber { get; }
        IModelVersion AddModel(UCModel proposed, string description, string creator);
    }
}
