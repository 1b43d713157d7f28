/*
 * Holds the OTA cell settings read from the ota child of a channel node, all as strings.
 * OtaDataPresent marks whether they were read. Every property starts empty; InitialiseFromXml
 * fills them, and resets them to empty if reading throws.
 */
using System;
using System.Xml;

namespace Brirolix.LFCT.Sentinel.SupportingObjects
{
    /// <summary>
    /// This class represents OTA information included in data files
    /// </summary>
    public class OtaTestConfigInfo
    {
        public string CellId { get; private set; }

        public string CellMode { get; private set; }

        public string CellModeTracksEarfcn { get; private set; }
        
        public string Normalise { get; private set; }

        public string CellDistance { get; private set; }

        public string CellBand { get; private set; }

        public string CellCarrierEntryMode { get; private set; }

        public string CellFrequency { get; private set; }

        public string CellBandwidth { get; private set; }

        public string CellEarfcn { get; private set; }

        public string CellFixedOffset { get; private set; }

        /// <summary>
        /// True after InitialiseFromXml succeeds on a non-null channel node. This holds even when
        /// the node has no ota child and every string stays empty.
        /// </summary>
        public bool OtaDataPresent { get; private set; }


        /// <summary>
        /// Starts with every string empty and OtaDataPresent false.
        /// </summary>
        public OtaTestConfigInfo()
        {
            InitialiseEmptyOtaData();
        }

        public void InitialiseFromXml(XmlNode nodeChannel)
        {
            // Populate OTA information
            if (nodeChannel == null)
                return;

            // A null channel node has already returned above, leaving the current values
            // unchanged.
            try
            {
                // A missing ota child gives null, and XmlUtilities then returns empty strings
                // instead of throwing.
                var nodeOtaConfig = nodeChannel.SelectSingleNode("ota");

                CellId = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_id");
                CellMode = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_mode");
                CellModeTracksEarfcn = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_mode_tracks_earfcn");
                Normalise = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "normalise");
                CellDistance = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_distance");
                CellBand = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_band");
                CellCarrierEntryMode = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_carrier_entry_mode");
                CellFrequency = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_frequency");
                CellBandwidth = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_bandwidth");
                CellEarfcn = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_earfcn");
                CellFixedOffset = XmlUtilities.GetXmlAttribute(nodeOtaConfig, "cell_fixed_offset");

                OtaDataPresent = true;
            }
            catch (Exception)
            {
                // Any exception resets every property, so a partial read never leaves only some
                // values set.
                InitialiseEmptyOtaData();
            }
        }

        private void InitialiseEmptyOtaData()
        {
            CellId = string.Empty;
            CellMode = string.Empty;
            CellModeTracksEarfcn = string.Empty;
            Normalise = string.Empty;
            CellDistance = string.Empty;
            CellBand = string.Empty;
            CellCarrierEntryMode = string.Empty;
            CellFrequency = string.Empty;
            CellBandwidth = string.Empty;
            CellEarfcn = string.Empty;
            CellFixedOffset = string.Empty;
            OtaDataPresent = false;
        }


    }
}
