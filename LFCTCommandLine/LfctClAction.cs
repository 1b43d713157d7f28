using System;
using System.Collections.Generic;
using System.IO;
using Brirolix.LFCT;

namespace LFCTCommandLine
{
    internal class LfctClAction
    {
        /// <summary>
        /// Check that the input source file exists.  This class throws an exception if the
        /// source file isn't found.
        /// </summary>
        /// <param name="sourceFile">The source file to check.</param>
        /// <param name="verbose">Enable verbose operation.</param>
        protected static void CheckSourceFile(string sourceFile, bool verbose)
        {
            if (verbose)
                Console.WriteLine("Checking whether source file exists: " + sourceFile);

            if (!File.Exists(sourceFile))
            {
                throw new LfctClException("Source file not found:  " + sourceFile, LfctClError.FileNotFound);
            }
        }

        /// <summary>
        /// Handle updates to a file to do most conversions.  A conversion type is supplied by the caller.
        /// There are constraints about which conversions are allowed to allow this method to be used.
        /// </summary>
        /// <param name="sourceFile">The name of the file to convert.</param>
        /// <param name="targetFile">The target file name.</param>
        /// <param name="conversionType">The required conversion type (must exist within the DLL).</param>
        /// <param name="verbose">Enable verbose operation.</param>
        /// <param name="conversionOptions">Options (currently only required for TIE data files).</param>
        /// <returns></returns>
        public static int DoUpdate(string sourceFile, string targetFile,
                                    LFCTConversionType conversionType, bool verbose,
                                    LFCConversionOptions conversionOptions = null)
        {
            // Every exception in this block, including LfctClException, is reported as
            // UnspecifiedException (-1). FileNotFound is therefore never returned as an exit code
            // by this method.
            try
            {
                if (verbose)
                    Console.WriteLine(string.Format("{0} Starting Update", DateTime.Now));

                CheckSourceFile(sourceFile, verbose);

                // Only the TIE verbs pass options; every other conversion uses the Latest target.
                if (conversionOptions == null) // Create default options
                    conversionOptions = new LFCConversionOptions { ConversionTarget = LFCConversionTarget.Latest };

                // Exactly one item is queued, so a successful run must report one processed file.
                var items = new List<LFCTData>
                {
                    new LFCTData
                    {
                        ConversionType = conversionType,
                        FileName = sourceFile,
                        TargetFileName = targetFile
                    }
                };
                
                LFCTConverter converter = new LFCTConverter(items);

                // Returns 0 when exactly one file was converted. Any other count, including zero,
                // gives -3.
                int processedFiles = converter.Convert(false, conversionOptions);

                return processedFiles == 1 ? 0 : (int)LfctClError.UnexpectedNumberOfFilesConverted;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("{0} Unexpected error occurred:", DateTime.Now));
                Console.WriteLine(ex.ToString());
                return (int)LfctClError.UnspecifiedException;
            }
        }
    }

    /// <summary>
    /// The values are negative so that they never collide with the success exit code of 0.
    /// </summary>
    internal enum LfctClError
    {
        UnspecifiedException = -1,
        FileNotFound = -2,
        UnexpectedNumberOfFilesConverted = -3
    }

    /// <summary>
    /// The message is kept twice: once in ErrorMessage and once in the base Exception.Message.
    /// </summary>
    internal class LfctClException : Exception
    {
        public string ErrorMessage { get; }
        public LfctClError ErrorCode { get; }

        public LfctClException(string message, LfctClError code) : base(message)
        {
            ErrorMessage = message;
            ErrorCode = code;
        }
    }
}
