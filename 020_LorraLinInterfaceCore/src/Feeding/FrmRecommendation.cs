using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Recommendations window. The robot server sends no recommendation message, so the window
    /// only says that none is available.
    /// </summary>
    public class FrmRecommendation : FrmBase
    {
        public FrmRecommendation(IRegistry context)
        {
            Label lblNone = new Label();
            lblNone.Dock = DockStyle.Fill;
            lblNone.Text = "Nenhuma recomendação disponível.";
            lblNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            ClientSize = new System.Drawing.Size(360, 120);
            Controls.Add(lblNone);
            Name = "FrmRecommendation";
            Text = "Recomendações";
        }
    }
}
