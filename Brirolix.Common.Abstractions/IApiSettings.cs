using Brirolix.Common.Enums;
using System.Collections.Generic;

namespace Brirolix.Common.Abstractions
{
    /// <summary>
    /// A collection of settings that are generally used by IPM applicaitons (PCAT and PFV)
    /// </summary>
    public interface IApiSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether [show dialogs].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show dialogs]; otherwise, <c>false</c>.
        /// </value>
        bool ShowDialogs { get; set; }

        /// <summary>
        /// Gets or sets the resolution - i.e. apply resolution on a measurement if > 0
        /// </summary>
        /// <value>
        /// The resolution.
        /// </value>
        int Resolution { get; set; }

        /// <summary>
        /// Gets or sets the x axes mode.
        /// </summary>
        /// <value>
        /// The x axes mode.
        /// </value>
        XAxesModes XAxesMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we should show 
        /// the functionality to calculate an overall percentage.
        /// </summary>
        /// <value>
        /// <c>true</c> if [any to calculate]; otherwise, <c>false</c>.
        /// </value>
        bool AnyToCalculate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the couple mask state - if true, couple min and max of mask limits.
        /// </summary>
        /// <value>
        /// <c>true</c> if [couple mask]; otherwise, <c>false</c>.
        /// </value>
        bool CoupleMask { get; set; }

        /// <summary>
        /// Gets or sets the decimal separator.
        /// </summary>
        /// <value>The currently selected decimal separator.</value>
        string DecimalSeparator { get; set; }

        /// <summary>
        /// Gets or sets the list separator.
        /// </summary>
        /// <value>The currently selected list separator.</value>
        string ListSeparator { get; set; }

        /// <summary>
        /// The currently selected pdf report edit field font.
        /// </summary>
        /// <value>The PDF report edit field font.</value>
        string PdfReportEditFieldFontFamily { get; set; }

        /// <summary>
        /// The currently selected edit field font file.
        /// </summary>
        /// <value>The PDF report edit field font file.</value>
        string PdfReportEditFieldFontFile { get; set; }

        /// <summary>
        /// List of development features which are enabled, users can set this with a text file
        /// </summary>
        string DevelopmentFeatures { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether live analysis should be participated in or not
        /// </summary>
        bool ParticipateInLiveMode { get; set; }
    }
}
