/*
 * Base for game control parts: the constructor takes a BaseControl and copies references to its
 * GameData and GameX, so subclasses reach both directly.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GamesXMLData;

namespace VALBERIO.GUI.Games.GameControl
{
    abstract class BaseAll
    {
        public GamesData GameData;
        public GameX GameX;
        public BaseControl.BaseControl BaseControl;

        public BaseAll(BaseControl.BaseControl baseControl)
        {
            this.BaseControl = baseControl;
            this.GameData = this.BaseControl.GameData;
            GameX = this.BaseControl.GameX;
        }
    }
}
