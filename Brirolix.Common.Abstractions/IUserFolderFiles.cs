using System.Collections.Generic;
using System.IO;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// An abstraction provider for providing access
    /// to user files.
    /// </summary>
    public interface IUserFolderFiles
    {
        /// <summary>
        /// Uploads a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileStream">The file stream to upload.</param>
        /// <param name="overwrite">If true then will overwrite an existing file.</param>
        /// <param name="autorename">If true then will attempt to auto re-name duplicate files.</param>
        /// <returns>
        /// The name of the file. Can be different from the name provided depending on renameDuplicates
        /// and presence of similar files.
        /// </returns>
        string UploadFile(string fileName, Stream fileStream, bool overwrite, bool autorename);

        /// <summary>Gets list of files, their size and status.</summary>
        /// <returns>List of filenames.</returns>
        List<string> GetListOfFiles();

        /// <summary>
        /// Gets capacity of the filesystem in Mb.
        /// </summary>
        /// <returns>Number of Mb the filesystem can hold.</returns>
        uint GetCapacity();

        /// <summary>Gets the full path of the filename.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Full path of the file.</returns>
        string GetFilePath(string fileName);

        /// <summary>Deletes the file.</summary>
        /// <param name="fileName">Name of the file.</param>
        void RemoveFile(string fileName);

        /// <summary>Creates the file.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="overwrite">If file already exists then if set to <c>true</c> [overwrite].</param>
        /// <param name="autorename">If file already exists then if set to <c>true</c> [autorename].</param>
        /// <returns>
        /// File stream to the created file.
        /// </returns>
        FileStream CreateFile(string fileName, bool overwrite, bool autorename);

        /// <summary>Open file for reading.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>File stream to the file.</returns>
        FileStream ReadFile(string fileName);

        /// <summary>
        /// Checks if file exist
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns> true if file exist otherwise false</returns>
        bool CheckIfFileExist(string fileName);
    }
}
