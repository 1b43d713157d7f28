/*
 * Parses the command line as one of six verbs and runs the matching conversion through
 * LfctClAction.DoUpdate, whose integer result becomes the process exit code. Each Run method turns
 * its verb's options into a LFCTConversionType and, for TIE verbs, a LFCConversionOptions target.
 * DoUpdate returns 0 when exactly one file was converted and a negative LfctClError value
 * otherwise.
 */
using CommandLine;
using System;
using Brirolix.LFCT;

namespace LFCTCommandLine
{
    public static class LfctCL
    {
        private static int Main(string[] args)
        {
            // MapResult calls the lambda for whichever verb type was parsed; an unknown verb or a
            // missing required Input or Output goes to the errs branch instead.
            return Parser.Default.ParseArguments<Update, TieListToCsv, TieListToCpd,
                                                                NtpClientToServices, NtpServerToServices,
                                                                WiresharkToServices>(args)

                .MapResult(
                    (Update opts) => RunUpdate(opts),
                    (TieListToCsv opts) => RunTieListToCsv(opts),
                    (TieListToCpd opts) => RunTieListToCpd(opts),
                    (NtpClientToServices opts) => RunNtpClientToServices(opts),
                    (NtpServerToServices opts) => RunNtpServerToServices(opts),
                    (WiresharkToServices opts) => RunWiresharkToServices(opts),
                    errs => HandleErrors()
                    );
        }

        private static int HandleErrors()
        {
            Console.WriteLine("An error occurred");
            // -4 lies outside the LfctClError values -1 to -3, so a parse failure can be told
            // apart from a conversion failure by exit code alone.
            return -4;
        }

        private static int RunUpdate(Update opts)
        {
            // No options are passed, so DoUpdate creates its default options with the Latest
            // conversion target.
            return LfctClAction.DoUpdate(opts.Input, opts.Output, LFCTConversionType.ToNewest, opts.Verbose);
        }

        private static int RunTieListToCsv(TieListToCsv opts)
        {
            var conversionOptions = new LFCConversionOptions();

            // Without --neo the output uses the P-X target, which the option's help text gives as
            // 5ns resolution.
            conversionOptions.ConversionTarget = opts.Neo ? LFCConversionTarget.TieNeo : LFCConversionTarget.TiePx;

            LFCTConversionType conversionType;

            // The message type selects a Sync, Delay or generic variant of the CSV conversion,
            // with Undefined (the default) mapping to the generic one.
            switch (opts.MessageType)
            {
                case LFCPtpMessageType.Sync:
                    conversionType = LFCTConversionType.TieListToCsvSync;
                    break;
                case LFCPtpMessageType.DelayRequest:
                    conversionType = LFCTConversionType.TieListToCsvDelay;
                    break;
                case LFCPtpMessageType.Undefined:
                    conversionType = LFCTConversionType.TieListToCsv;
                    break;
                default:
                    // This is thrown before DoUpdate is called, so DoUpdate's catch does not turn
                    // it into an exit code.
                    throw new ArgumentException("Unrecognised message type requested");
            }

            return LfctClAction.DoUpdate(opts.Input, opts.Output, conversionType, opts.Verbose, conversionOptions);
        }

        private static int RunTieListToCpd(TieListToCpd opts)
        {
            var conversionOptions = new LFCConversionOptions();

            conversionOptions.ConversionTarget = opts.Neo ? LFCConversionTarget.TieNeo : LFCConversionTarget.TiePx;

            LFCTConversionType conversionType;

            // Same mapping as the CSV case, but onto the CPD conversion types.
            switch (opts.MessageType)
            {
                case LFCPtpMessageType.Sync:
                    conversionType = LFCTConversionType.TieListToCpdSync;
                    break;
                case LFCPtpMessageType.DelayRequest:
                    conversionType = LFCTConversionType.TieListToCpdDelay;
                    break;
                case LFCPtpMessageType.Undefined:
                    conversionType = LFCTConversionType.TieListToCpd;
                    break;
                default:
                    throw new ArgumentException("Unrecognised message type requested");
            }

            return LfctClAction.DoUpdate(opts.Input, opts.Output, conversionType, opts.Verbose, conversionOptions);
        }

        private static int RunNtpClientToServices(NtpClientToServices opts)
        {
            // Like the other non-TIE verbs, this passes a fixed conversion type and leaves
            // DoUpdate to supply default options.
            return LfctClAction.DoUpdate(opts.Input, opts.Output, LFCTConversionType.NtpClientToServices, opts.Verbose);
        }

        private static int RunNtpServerToServices(NtpServerToServices opts)
        {
            return LfctClAction.DoUpdate(opts.Input, opts.Output, LFCTConversionType.NtpServerToServices, opts.Verbose);
        }

        private static int RunWiresharkToServices(WiresharkToServices opts)
        {
            return LfctClAction.DoUpdate(opts.Input, opts.Output, LFCTConversionType.WiresharkToServices, opts.Verbose);
        }
    }
}
