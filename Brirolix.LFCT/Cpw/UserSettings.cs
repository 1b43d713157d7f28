/*
 * Holds a mutable set of public settings fields and fills them with fixed defaults: the
 * constructor calls setDefaults, which can be called again later to reset an existing instance.
 */
using System;

namespace Brirolix.LFCT.Cpw
{
    public class UserSettings
    {
        public SelectionAlgorithmType SelectionAlgorithm;
        public int ResolutionValue;
        public int RangeMinValue;
        public int RangeMaxValue;
        /// <summary>
        /// Window and step sizes are unsigned, so they can never be negative, unlike the signed
        /// Int64 fields that follow.
        /// </summary>
        public UInt64 SelectionWindow;
        public UInt64 WindowStepSize;
        public Int64 NSamples;
        public Int64 BandDelayLower;
        public Int64 BandDelayUpper;
        public double BandPercentageLower;
        public double BandPercentageUpper;
        public Int64 ClusterAnchor;
        public Int64 ClusterWidth;
        public Boolean FilterBandwidthEnabled;
        public UInt64 FilterWindow;
        public UInt64 FilterWindowStepSize;
        public double ScaleFactor;
        
        public UserSettings()
        {
            setDefaults();
        }
        
        /// <summary>
        /// Assigns every field, so a later call discards any changes made since construction.
        /// </summary>
        public void setDefaults()
        {
            SelectionAlgorithm = SelectionAlgorithmType.BandPercentage;
            ResolutionValue = 0;
            RangeMinValue = -1;
            RangeMaxValue = -1;
            // This default window is ten times the step size set below.
            SelectionWindow = 200000000000;
            WindowStepSize = 20000000000;
            NSamples = 1;
            BandDelayLower = 0;
            BandDelayUpper = 1000;
            BandPercentageLower = 0.00;
            BandPercentageUpper = 0.25;
            ClusterAnchor = 1000;
            ClusterWidth = 500;
            // By default, the filter window and its step size are equal.
            FilterWindow = 100000000000;
            FilterWindowStepSize = 100000000000;
            ScaleFactor = 1;
            FilterBandwidthEnabled=true;
        }
    }
}
