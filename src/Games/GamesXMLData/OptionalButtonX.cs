/*
 * Reads an OptionalButton element's text, its action attribute and its tooltip.
 */
using System;
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    class OptionalButtonX
    {
        public string Text;
        public string ToolTipText;
        public string Action;

        public OptionalButtonX(XElement xElement)
        {
            Text = xElement.Element("Text")?.Value;
            Action = xElement.Attribute("action")?.Value;

            // ToolTip lines are trimmed and rejoined with CRLF; a missing ToolTip yields an empty
            // string.
            ToolTipText = string.Join("\r\n", xElement.Element("ToolTip")?.Value?.Split("\n", StringSplitOptions.TrimEntries) ?? Array.Empty<string>()).Trim();
        }
    }
}
