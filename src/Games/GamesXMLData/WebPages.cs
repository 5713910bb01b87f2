/*
 * Holds one modpack link. Both the Name and URL children are required, since a missing one throws
 * when Value is read.
 */
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    internal class WebPages
    {
        public string Name;
        public string Url;

        public WebPages(XElement xElement)
        {
            this.Name = xElement.Element("Name").Value;
            this.Url = xElement.Element("URL").Value;
        }
    }
}
