using System;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Used to abstact access to folder paths.
    /// </summary>
    public interface IUserFolderPath : IEquatable<IUserFolderPath>
    {
        /// <summary>Gets the path specified by folder type.</summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <returns></returns>
        string this[FolderType folderType] { get; }
    }
}
