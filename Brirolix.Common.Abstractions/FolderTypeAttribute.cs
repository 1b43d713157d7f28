using System;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// Defines a folder used to store files.
    /// For each folder specifies its the name and the name of parent folder (if applicable).
    /// </summary>
    public class FolderTypeAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTypeAttribute"/> class.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="forStandaloneCat">If set to <c>true</c> then this is the path is for stand along CAT.</param>
        public FolderTypeAttribute(string folderName, FolderType parentFolder, bool forStandaloneCat = false)
        {
            // Folder name is relative to the parent folder's path; an empty name, as on
            // UserFolder, resolves to the parent path itself.
            FolderName = folderName;
            // Parent must be another FolderType, so the path is built by walking parents;
            // UserFolder names itself as parent, which marks the root.
            ParentFolder = parentFolder;
            // Defaults to false; only the CAT and PFV application subfolders pass true.
            ForStandaloneCat = forStandaloneCat;
        }

        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>
        /// The name of the folder.
        /// </value>
        public string FolderName { get; set; }

        /// <summary>
        /// Gets or sets the parent folder.
        /// </summary>
        /// <value>
        /// The parent folder.
        /// </value>
        public FolderType ParentFolder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FolderTypeAttribute" /> is for standalone CAT.
        /// </summary>
        /// <value>
        ///   <c>true</c> if for standalone CAT; otherwise, <c>false</c>.
        /// </value>
        public bool ForStandaloneCat { get; set; }
    }
}
