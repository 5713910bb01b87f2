/*
 * Reads an Installation element: ModPackFilesNames as a line list, and an optional After section
 * describing post-install steps. Within After, the Copy, Exists and IniMerge blocks become line
 * arrays, and each one sets a matching flag so callers can test for it without checking list
 * sizes.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System;
using System.Linq;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    public class InstallationX
    {
        public string[] ModPackFilesNames;
        public bool Standard;
        public bool AfterInstallation;
        public List<string[]> AfterCopy = new();
        public List<string[]> AfterIniMerge = new();
        public List<string> ExistsList;
        public List<string[]> ExistsCopyList = new();

        public bool Exists;
        public bool Copy;
        public bool IniMerge;

        public InstallationX(XElement installationX)
        {
            XElement xAfter = installationX.Element("After");
            this.AfterInstallation = xAfter != null;
            if (this.AfterInstallation)
            {
                IEnumerable<XElement> xCopy = xAfter?.Elements("Copy");
                // Copy uses only direct children of After, unlike the Exists lookup and IniMerge,
                // which search at any depth.
                if (xCopy.Count() > 0)
                {
                    this.Copy = true;
                    foreach (var el in xCopy)
                    {
                        this.AfterCopy.Add(el.Value.Trim().Split("\n", StringSplitOptions.TrimEntries));
                    }
                }

                this.Standard = Convert.ToBoolean(xAfter?.Element("Standard")?.Value);
                XElement xExists = xAfter?.Element("Exists");
                if (xExists != null)
                {
                    this.Exists = true;
                    // The action attribute is required and names the element type to collect. With
                    // action="Copy", every Copy element under After also lands in ExistsCopyList,
                    // including the ones already in AfterCopy.
                    string xCopyActionName = xExists.Attribute("action").Value;
                    string text = xExists.Value;
                    // ExistsList stays null unless an Exists element is present.
                    this.ExistsList = text.Trim().Split("\n", StringSplitOptions.TrimEntries).ToList();

                    xCopy = xAfter?.Descendants(xCopyActionName);
                    foreach (XElement xCopyEl in xCopy)
                    {
                        this.ExistsCopyList.Add(xCopyEl.Value.Trim().Split("\n", StringSplitOptions.TrimEntries));
                    }
                }

                IEnumerable<XElement> iniMerge = xAfter?.Descendants("IniMerge");
                if (iniMerge.Count() > 0)
                {
                    this.IniMerge = true;
                    foreach (var el in iniMerge)
                    {
                        this.AfterIniMerge.Add(el.Value.Trim().Split("\n", StringSplitOptions.TrimEntries));
                    }
                }
            }

            // This is read whether or not After exists, and it is null when the element is
            // missing.
            this.ModPackFilesNames = installationX.Element("ModPackFilesNames")?.Value.Trim().Split("\n", StringSplitOptions.TrimEntries);
        }
    }
}
