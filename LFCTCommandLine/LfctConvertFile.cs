/*
 * Converts one file to the newest format from a two-argument command line and returns 0 on success
 * or -1 on any failure. CheckParameters validates the arguments and yields the input path.
 * DoConversion then runs a single ToNewest conversion and returns the number of files converted.
 * Exceptions from the conversion are printed and mapped to -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brirolix.LFCT;

namespace LFCTCommandLine
{
    internal class LfctConvertFile
    {
        private static int Main(string[] args)
        {
            string inputFile;
            // Any nonzero result from CheckParameters has already printed its reason, so only the
            // exit code is left to set.
            if (CheckParameters(args, out inputFile) != 0)
                return -1;

            try
            {
                // Success requires exactly one converted file; a count of 0 exits with -1.
                return DoConversion(inputFile) == 1 ? 0 : -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("{0} Unexpected error occurred:", DateTime.Now));
                Console.WriteLine(ex.ToString());
                return -1;
            }
        }

        private static int CheckParameters(string[] args, out string inputFile)
        {
            inputFile = string.Empty;
            
            // Exactly two arguments are required, for example "ToNewest" followed by the input
            // path.
            if (args.Length != 2)
            {
                DisplayCommandLine(args);
                return -1;
            }

            // The comparison ignores case, so "tonewest" or "TONEWEST" is also accepted.
            if (string.Compare("ToNewest", args[0], StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                DisplayCommandLine(args);
                return -1;
            }

            inputFile = args[1];
            if (!File.Exists(inputFile))
            {
                Console.WriteLine("Error: input file doesn't exist " + inputFile);
                return -1; 
            }

            return 0;
        }



        private static int DoConversion(string inputFile)
        {
            var items = new List<LFCTData> 
            {
                new LFCTData
                {
                    // No TargetFileName is set here, unlike in DoUpdate.
                    ConversionType = LFCTConversionType.ToNewest,
                    FileName = inputFile
                }
            };

            LFCTConverter converter = new LFCTConverter(items);

            return converter.Convert(false, new LFCConversionOptions { ConversionTarget = LFCConversionTarget.Latest});
        }

        private static void DisplayCommandLine(string[] args)
        {
            Console.WriteLine("Usage: LfctConvertFile ToNewest input-file");
            Console.WriteLine("    input-file specification must include path");
        }
    }
}
