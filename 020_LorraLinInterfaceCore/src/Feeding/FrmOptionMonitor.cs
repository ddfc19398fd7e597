using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Window of the option monitor: hosts one UcOptionMonitor filling the form, whose title the
    /// control sets, and whose state is saved and loaded with the window.
    /// </summary>
    public class FrmOptionMonitor : FrmBase
    {
        UcOptionMonitor _ucOptionMonitor;

        public FrmOptionMonitor(IRegistry context)
        {
            _ucOptionMonitor = new UcOptionMonitor(context);
            _ucOptionMonitor.Dock = DockStyle.Fill;
            _ucOptionMonitor.UpdateTabTitle += OnUpdateTabTitle;

            ClientSize = new System.Drawing.Size(900, 500);
            Controls.Add(_ucOptionMonitor);
            Name = "FrmOptionMonitor";
            Text = Properties.Resources.TypeASymbol + "...";
        }

        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            base.SaveState(doc, elem);
            // The control writes its own geometry too, so it gets an element of its own.
            _ucOptionMonitor.SaveState(doc, Xml.GetOrCreateElement(elem, "UcOptionMonitor"));
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            base.LoadState(doc, elem);
            XmlElement ucElem = elem["UcOptionMonitor"];
            if (ucElem != null)
                _ucOptionMonitor.LoadState(doc, ucElem);
        }

        void OnUpdateTabTitle(string title)
        {
            Text = title;
        }
    }
}
