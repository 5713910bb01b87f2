/*
 * Turns one Game element into a GameX. Scalar child texts become strings, and flag elements become
 * booleans through Convert.ToBoolean, where a missing element means false. Nested sections become
 * ButtonX, OptionalButtonX and WebPages objects. Optional sections leave their fields null when
 * absent, except Buttons, which starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    class GameX
    {
        public string GameName;
        public string TechnicalName;
        public string GameTitle;
        public string GameShortTitle;
        public string GameMenuID;
        public string GameVersion;
        public string[] Caption;
        public bool Gender;
        public string Icon;
        public string GameFile;
        public string GameLauncher;
        public string ScriptExtender;
        public List<ButtonX> Buttons = new();
        public string Type;

        public OptionalButtonX OptionalButton;

        public bool Enboost;

        public List<WebPages> ModpackWebPages;

        public XElement DefaultMessage;

        public bool LoadOrderTxt;

        public GameX(XElement xGame)
        {
            // FirstAttribute takes whichever attribute is written first on the Game element,
            // whatever its name, so attribute order in the XML matters.
            GameName = xGame.FirstAttribute?.Value;

            GameTitle = xGame.Element("GameTitle")?.Value;
            GameShortTitle = xGame.Element("GameShortTitle")?.Value;
            TechnicalName = xGame.Element("TechnicalName")?.Value;
            GameMenuID = xGame.Element("GameMenuID")?.Value;
            GameVersion = xGame.Element("GameVersion")?.Value;
            // Caption holds one trimmed entry per line, or null when there is no Caption element.
            Caption = xGame.Element("Caption")?.Value.Trim().Split("\n", StringSplitOptions.TrimEntries);
            Gender = Convert.ToBoolean(xGame.Element("Gender")?.Value);
            Icon = xGame.Element("Icon")?.Value;
            GameFile = xGame.Element("GameFile")?.Value;
            GameLauncher = xGame.Element("GameLauncher")?.Value;
            ScriptExtender = xGame.Element("ScriptExtender")?.Value;
            Type = xGame.Element("Type")?.Value;

            // DefaultMessage is kept as a raw element and is not parsed here.
            DefaultMessage = xGame.Element("DefaultMessage");
            LoadOrderTxt = Convert.ToBoolean(xGame.Element("LoadOrderTxt")?.Value);

            #region Buttons

            XElement xButtons = xGame.Element("Buttons");

            if (xButtons != null)
            {
                // Only direct Button children of Buttons are read, in document order, so the
                // Buttons list keeps the button order of the XML.
                foreach (XElement xButton in xButtons.Elements("Button"))
                {
                    Buttons.Add(new ButtonX(xButton));
                }
            }
            #endregion //Buttons

            #region OptionalButton

            XElement xOptionalButton = xGame.Element("OptionalButton");
            if (xOptionalButton != null)
            {
                this.OptionalButton = new OptionalButtonX(xOptionalButton);
            }

            #endregion //OptionalButton

            #region Enboost

            Enboost = Convert.ToBoolean(xGame.Element("Enboost")?.Value);

            #endregion

            #region ModpackWebPages

            // ModpackWebPages stays null without the element and is an empty list when the element
            // has no Link children. Each Link needs Name and URL children.
            XElement xWebPages = xGame.Element("ModpackWebPages");
            if (xWebPages != null)
            {
                this.ModpackWebPages = new();
                foreach (XElement xLink in xWebPages.Elements("Link"))
                {
                    this.ModpackWebPages.Add(new(xLink));
                }
            }

            #endregion
        }
    }
}
