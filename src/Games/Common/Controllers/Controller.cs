/*
 * Evaluates a chain of checks read from the Controller child elements of a game's XML node and
 * produces a pass or fail result with short and long messages. The constructor only collects those
 * elements. Update then runs them in document order, gathering each one's File paths, dispatching
 * on its action attribute and stopping at the first failure. Messages come from the failing
 * element's false texts, or, when every check passes, from the last element's true texts.
 */
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.CommonApp.XML.Functional;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.Common.Controllers
{
    internal class Controller : VALBERIO.GUI.Games.GameControl.BaseAll
    {
        public string Action; 
        List<string> Files = new List<string>();
        public bool Result;
        public string MsgShort;
        public string MsgLong;
        List<XElement> xControllers = new List<XElement>();
        public Controller(BaseControl baseControl, XElement xElement) : base(baseControl) 
        {
            foreach (XElement xcontroller in xElement.Elements("Controller"))
            {
                xControllers.Add(xcontroller);
            }
        }

        public void Update()
        {
            // Files is emptied only here, so within one Update each check sees its own File
            // entries appended to those of the checks before it.
            Files.Clear();
            
            // With no checks, Result and both messages keep whatever the previous call left.
            if (xControllers == null || xControllers.Count <= 0)
                return;

            foreach(XElement xcontroller in xControllers)
            {
                GetControllerFiles(xcontroller);
                Result = ControllerActions(xcontroller);
                if(!Result)
                {
                    MsgShort = xcontroller?.Element("MsgShortFalse")?.Value.TrimMultiString(BaseControl.GameData);
                    MsgLong = xcontroller?.Element("MsgLongFalse")?.Value.TrimMultiString(BaseControl.GameData);
                    return;
                }
            }
            
            MsgShort = xControllers.Last()?.Element("MsgShortTrue")?.Value.TrimMultiString(BaseControl.GameData);
            MsgLong = xControllers.Last()?.Element("MsgLongTrue")?.Value.TrimMultiString(BaseControl.GameData);

        }

        private bool ControllerActions(XElement xcontroller)
        {
            Action = xcontroller.Attribute("action")?.Value;

            // A missing or unrecognised action counts as a failed check.
            return Action switch
            {
                "FileExists" => FileExists(),
                "GameVersion" => BaseControl.GameData.GameVersionMatch,
                "FilesCompare" => FilesActions.FilesCompare(Files.ToArray().ReplacerArray(BaseControl.GameData)),
                _ => false,
            };
        }
        private void GetControllerFiles(XElement? xcontroller)
        {
            foreach (XElement xFile in xcontroller.Descendants("File"))
            {
                Files.Add(xFile.Value.Trim());
            }
        }
        private bool FileExists()
        {
            return FilesActions.FilesExists((from file in Files select file.ReplacerString(BaseControl.GameData)).ToArray());

        }
    }
}
