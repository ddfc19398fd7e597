/*
 * A dialog that browses an INode tree through a TreeViewModel on its tree view and shows details
 * in the right-hand panel of the split container. The model raises DetailsControlUpdated with the
 * controls to display, and OnDetailsControlUpdated embeds the first of them. The Refresh button
 * and F5 both ask the model to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.DataView
{
    public partial class FrmDataView : Form
    {
        private TreeViewModel _treeViewModel;

        public FrmDataView()
        {
            InitializeComponent();

            _treeViewModel = new TreeViewModel(trv);

            _treeViewModel.DetailsControlUpdated += OnDetailsControlUpdated;
        }

        public INode RootNode
        {
            get { return _treeViewModel.RootNode; }
            set { _treeViewModel.RootNode = value; }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _treeViewModel.Refresh();
        }

        /// <summary>
        /// Only the first control is embedded. A Form must have TopLevel false before it can be
        /// added as a child control, and its border is removed so it fits the panel. The panel is
        /// left untouched when it already holds exactly this control; otherwise the control is
        /// swapped in and the previous ones are hidden. Any failure, including the empty-collection
        /// exception below, is logged rather than propagated.
        /// </summary>
        private void OnDetailsControlUpdated(object sender, ICollection<Control> controls)
        {
            try
            {
                if (controls.Count == 0)
                {
                    throw new InvalidOperationException("Empty control collection passed to FrmDataView.OnDetailsControlUpdated");
                }
                else
                {
                    Control details = controls.First();
                    Form detailsAsForm = details as Form;
                    
                    if (detailsAsForm != null)
                    {
                        detailsAsForm.TopLevel = false;
                        detailsAsForm.FormBorderStyle = FormBorderStyle.None;
                    }
                    
                    // The controls are copied before Clear so they can still be hidden after being
                    // removed from the panel.
                    List<Control> currentControls = new List<Control>();
                    foreach (Control control in spl.Panel2.Controls)
                    {
                        currentControls.Add(control);
                    }
                    
                    if(currentControls.Count != 1 || currentControls[0] != details)
                    {
                        spl.Panel2.Controls.Clear();
                        spl.Panel2.Controls.Add(details);
                        details.Dock = DockStyle.Fill;
                        details.Show();
                        
                        foreach (Control control in currentControls)
                        {
                            control.Hide();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error updating DataView's details control", ex);
            }
        }

        /// <summary>
        /// This works whichever control has focus, because the designer sets KeyPreview on the
        /// form.
        /// </summary>
        private void FrmDataView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                _treeViewModel.Refresh();
            }
        }
    }
}
