using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Configuration panel of the grids' row colours (odd and even rows), kept in the user config.
    /// Each button shows its colour and opens the colour dialog.
    /// </summary>
    internal class FrmConfigAppearance : Form
    {
        public FrmConfigAppearance()
        {
            Text = "Aparência";
            AddColorChoice("Cor das linhas ímpares", 12, () => Config.User.OddRowBackColor, c => Config.User.OddRowBackColor = c);
            AddColorChoice("Cor das linhas pares", 44, () => Config.User.EvenRowBackColor, c => Config.User.EvenRowBackColor = c);
        }

        private void AddColorChoice(string text, int top, Func<Color> read, Action<Color> write)
        {
            Controls.Add(new Label { Text = text, Location = new Point(12, top + 5), Size = new Size(160, 20) });
            Button btn = new Button { Location = new Point(176, top), Size = new Size(60, 26), BackColor = read() };
            btn.Click += (s, e) =>
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    dlg.Color = read();
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    write(dlg.Color);
                    btn.BackColor = dlg.Color;
                }
            };
            Controls.Add(btn);
        }
    }
}
