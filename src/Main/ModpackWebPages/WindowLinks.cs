namespace VALBERIO.GUI.Main.ModpackWebPages
{
    /// <summary>
    /// The dialog that holds one button per modpack web page; ModpackWebPages fills it.
    /// </summary>
    internal class WindowLinks : Form
    {
        public WindowLinks()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Padding = new Padding(0, 0, 3, 3);
        }
    }
}
