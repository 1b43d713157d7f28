/*
 * Reads one attribute value from an XML node. It returns an empty string instead of null when the
 * node, its attribute collection or the attribute is missing.
 */
using System.Xml;

namespace Brirolix.LFCT.Sentinel.SupportingObjects
{
    internal static class XmlUtilities
    {
        public static string GetXmlAttribute(XmlNode node, string attributeName)
        {
            if (node == null)
                return string.Empty;

            var attrColl = node.Attributes;

            if (attrColl == null)
                return string.Empty;

            var attr = attrColl[attributeName];
            if (attr == null)
                return string.Empty;

            return attr.Value;
        }
        
    }
}
