/*
 * Exposes one stored UCModel version with its number, description, creator and insertion time.
 */
using System;

namespace DataLayer
{
    public interface IModelVersion
    {
        int VersionNumber { get; }
        string VersionDescription { get; }
        DateTime InsertionDate { get; }
        string Creator { get; }
        UCModel Model { get; }
    }
}
