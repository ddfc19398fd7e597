/*
 * Lets the content area of a UcCollapsePanel take child controls at design time by enabling design
 * mode on its ContentPanel. Other components get only the base parent-control behaviour.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LorraLin.App.Fix.UI
{
    public class UcCollapsePanelDesigner : ParentControlDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            if (Control is UcCollapsePanel)
            {
                this.EnableDesignMode(((UcCollapsePanel)Control).ContentPanel, "ContentPanel");
            }
        }
    }
}
