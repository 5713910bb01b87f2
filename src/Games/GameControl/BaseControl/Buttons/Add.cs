/*
 * Builds the game panel's button column: for each ButtonX in GameX.Buttons it creates a
 * ButtonLabel, adds it to the panel and to BaseControl.ButtonsList, and stacks it directly below
 * the previous entry. Afterwards all buttons get one width, the widest plus 20 pixels.
 */
using VALBERIO.GUI.Games.GameControl.ButtonLabel;
using VALBERIO.GUI.Games.GamesXMLData;
using System.Linq;

namespace VALBERIO.GUI.Games.GameControl.BaseControl.Buttons
{
    internal class Add : BaseAll
    {
        public Add(VALBERIO.GUI.Games.GameControl.BaseControl.BaseControl baseControl) : base(baseControl)
        {
            VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonLabel buttonLast = null;
            foreach (ButtonX button in GameX.Buttons)
            {
                VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonLabel buttonLabel = new VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonLabel(button, BaseControl);
                BaseControl?.panelButtons.Controls.Add(buttonLabel);
                // The first label keeps its default location; later ones are placed at the last
                // list entry's bottom edge.
                if (BaseControl.ButtonsList.Count != 0)
                {
                    buttonLast = BaseControl.ButtonsList[BaseControl.ButtonsList.Count - 1];
                    buttonLabel.Location = new System.Drawing.Point(0, buttonLast.Location.Y + buttonLast.Height);
                }
                BaseControl.ButtonsList.Add(buttonLabel);
                buttonLabel.btnButton.Text = button.Text;
            }
            int maxBtnSize = BaseControl.ButtonsList.Max(t => t.btnButton.Width);
            BaseControl.ButtonsList.ForEach(button =>
            {
                button.btnButton.Width = maxBtnSize + 20;
            });
        }
    }
}
