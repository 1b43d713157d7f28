using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Brirolix.LFCT
{
    /// <summary>
    /// The header of a text file, read line by line. Labels match case-insensitively: a
    /// "label: value," line is read by GetAttribute, a "label,value,..." line by
    /// GetCommaAttribute.
    /// </summary>
    public abstract class CsvBaseHeader : BaseFileHeader
    {
        /// <summary>
        /// Sample period in seconds, as the file writes it.
        /// </summary>
        public string SamplePeriod = string.Empty;

        public bool IsDetected;

        public double SamplePeriodDouble
        {
            get
            {
                double value;
                double.TryParse(SamplePeriod, NumberStyles.Float, BasePacketFile.UkCulture, out value);
                return value;
            }
        }

        public abstract void RecognizeLine(TextReader reader, string s);

        /// <summary>
        /// Called with the first data line; returns the number of data lines to skip.
        /// </summary>
        public virtual int AfterHeader(TextReader reader, string s)
        {
            return 0;
        }

        /// <summary>
        /// Reads the value of a "label: value," line: the text after colon number index (the
        /// first by default), with one trailing comma dropped.
        /// </summary>
        protected static bool GetAttribute(string s, string label, ref string value, int index = 1, bool trim = true)
        {
            var fields = s.Split(new[] { ':' }, index + 1);
            if (!IsLabel(fields[0], label))
                return false;
            if (fields.Length > index)
            {
                value = trim ? fields[index].Trim() : fields[index];
                if (value.EndsWith(","))
                    value = value.Substring(0, value.Length - 1);
            }
            return true;
        }

        protected static bool GetAttribute(string s, string label, ref int value)
        {
            var text = string.Empty;
            int number;
            if (!GetAttribute(s, label, ref text))
                return false;
            if (int.TryParse(text, NumberStyles.Integer, BasePacketFile.UkCulture, out number))
                value = number;
            return true;
        }

        protected static bool GetAttribute(string s, string label, ref double value)
        {
            var text = string.Empty;
            double number;
            if (!GetAttribute(s, label, ref text))
                return false;
            if (double.TryParse(text, NumberStyles.Float, BasePacketFile.UkCulture, out number))
                value = number;
            return true;
        }

        /// <summary>
        /// Reads field index of a "label,value,..." line.
        /// </summary>
        protected static bool GetCommaAttribute(string s, string label, ref string value, int index = 1, bool trim = true)
        {
            var fields = s.Split(',');
            if (!IsLabel(fields[0], label))
                return false;
            if (fields.Length > index)
                value = trim ? fields[index].Trim() : fields[index];
            return true;
        }

        /// <summary>
        /// Reads field index of a "label,..." line after putting back a missing comma before
        /// nextLabel.
        /// </summary>
        protected static bool GetAttributeWithMissingComma(string s, string label, string nextLabel, ref string value, int index)
        {
            return GetCommaAttribute(s.Replace("," + nextLabel, nextLabel).Replace(nextLabel, "," + nextLabel), label, ref value, index);
        }

        /// <summary>
        /// Reads the period of an "Inter-packet Timestamp (5ns clocks)" line.
        /// </summary>
        protected static void GetInterPacketTimestamp(string s, ref int value)
        {
            var match = Regex.Match(s, @"^\s*Inter-packet Timestamp \((\d+)ns clocks\)", RegexOptions.IgnoreCase);
            if (match.Success)
                value = int.Parse(match.Groups[1].Value, BasePacketFile.UkCulture);
        }

        private static bool IsLabel(string field, string label)
        {
            return string.Equals(field.Trim(), label, StringComparison.OrdinalIgnoreCase);
        }
    }
}
