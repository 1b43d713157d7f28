/*
 * Runs one conversion from the command line: the first argument names a conversion type, parsed by
 * its enum name, and the other two are the source and target paths handed to the converter with
 * the latest target version.
 */
using System;
using System.Collections.Generic;
using Brirolix.LFCT;

namespace LfctExample
{
    /// <summary>
    /// Calls the LFCT library for one file: LfctExample conversion-type input-file output-file,
    /// for example CpdToCpw or CpdToRaw.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: LfctExample conversion-type input-file output-file");
                return -1;
            }

            var items = new List<LFCTData>
            {
                new LFCTData
                {
                    // Enum.Parse matches the name case-sensitively and throws for an unknown name,
                    // so a misspelt type ends the program with an exception.
                    ConversionType = (LFCTConversionType)Enum.Parse(typeof(LFCTConversionType), args[0]),
                    FileName = args[1],
                    TargetFileName = args[2]
                }
            };

            int converted = new LFCTConverter(items).Convert(false, new LFCConversionOptions { ConversionTarget = LFCConversionTarget.Latest });
            Console.WriteLine("{0} file(s) converted", converted);
            return 0;
        }
    }
}
