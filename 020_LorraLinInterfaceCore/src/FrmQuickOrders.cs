/*
 * Edits a tree of quick order templates in a dialog. The tree is shown in a TreeView built from a
 * working copy of the user's template preferences, and the selected template's order ticket is
 * shown as a live preview beside it. Before the selection moves on, and when saving, renaming or
 * closing, the order read back from that preview is compared with the snapshot taken when the
 * preview was built, and the user is asked whether to write the changes into the template. Each
 * edit changes both the TreeView nodes and the VoQuickOrderNode model, and many edits then rebuild
 * the view from the model and reselect the template by Id. The working tree reaches
 * Config.User.QuickOrderPrefs only through Save, while keyboard shortcuts are stored as soon as
 * they are typed.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Holds one working tree (_quickOrdersTree), at most one template with pending edits
	/// (_loadedQuickOrder), and the preview form built for the selected node.
	/// </summary>
	public class FrmQuickOrders : Form
	{
		#region CONSTRUCTOR

		/// <summary>
		/// The constructor fills the tree right away but builds no preview, because no node is
		/// selected until the user picks one.
		/// </summary>
		public FrmQuickOrders(IRegistry context)
		{
			InitializeComponent();
			_context = context;

            // Edits go to the tree returned by Clone, and they reach Config.User.QuickOrderPrefs
            // only when Save assigns it back.
            _quickOrdersTree = (VoQuickOrderNode)Config.User.QuickOrderPrefs.Clone();
            _shortCut = Config.User.ShortCuts;

            LoadQuickOrders();

            // The shortcut box stays hidden until UpdatePreview shows a preview for a leaf
            // template.
            txtShortCut.Visible = false;
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Lists every node below and including the root in pre-order, so it needs the tree to have
        /// at least one root node.
        /// </summary>
        protected IList<TreeNode> AllTreeNodes
        {
            get
            {
                var tree = new List<TreeNode>();
                GetRecursiveNodes(treeView.Nodes[0], tree);
                return tree;
            }
        }

        public bool PreviewVisible
        {
            get
            {
                return !spl.Panel2Collapsed;
            }
            // Changing this property resizes the window around the tree panel, so the preview area
            // is added to the width or taken away from it.
            set
            {
                // The tree panel's width is the splitter's distance: Panel1 fills the container once
                // Panel2 collapses, and under Mono reads 0 until the window is shown.
                int w = spl.SplitterDistance;
                spl.Panel2Collapsed = !value;
                // When the preview is hidden, UpdatePreview returns right after it clears
                // _newQuickOrder, so no preview form is built.
                UpdatePreview();
                if (!value)
                {
                    ClientSize = new Size(w, ClientSize.Height);
                }
                else
                {
                    ClientSize = new Size(w + spl.Panel2.Width, ClientSize.Height);
                }
            }
        }

        /// <summary>
        /// Seeds _loadedQuickOrder with an unnamed template that carries the given order, strategy,
        /// hidden spread methods, symbol types and ticket parameters. A later Save with a node
        /// selected then offers to write these into the selected template. orderForm must not be
        /// null, because it is read straight away.
        /// </summary>
        public void AskToSaveQuickOrder(IxnoZa.Structures.VirtualOrder vo, UiStrategy uiStategy, IOrderForm orderForm )
        {
            Log.Trace("FrmQuickOrders.AskToSaveQuickOrder( vo=[{0}], strategy={1}, form='{2}' )", vo, uiStategy, orderForm);
            _orderForm = orderForm;

            _loadedQuickOrder = new VoQuickOrderNode("", vo, uiStategy);
            _loadedQuickOrder.HiddenSpreadMethods = _orderForm.HiddenSpreadMethods;
            _loadedQuickOrder.SymbolTypes = _orderForm.SymbolTypes;

            var ticket = _loadedQuickOrder.TicketParams;
            // The parameter dictionary is emptied before copying, so the result holds exactly the
            // order form's entries.
            ticket.Clear();
            foreach (var e in _orderForm.TicketParams)
            {
                ticket.Add(e.Key, e.Value);
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Rebuilds the whole TreeView from _quickOrdersTree and then reselects the template that
        /// was selected before. Setting SelectedNode here is not locked, so it runs the selection
        /// handlers unless the caller holds _selfUpdate.
        /// </summary>
        private void LoadQuickOrders()
        {
            // retail previously selected tree node from the options window,
            // so it can be restored after updating the tree
            VoQuickOrderNode previousQo = null;
            if (this.treeView.SelectedNode != null)
            {
                previousQo = (VoQuickOrderNode)this.treeView.SelectedNode.Tag;
            }

            this.treeView.Nodes.Clear();
            // Mono keeps a removed node selected (Windows clears it): restoring the selection below
            // would ask to save the template just saved again, rebuilding its preview each time.
            this.treeView.SelectedNode = null;
            LoadQuickOrders(_quickOrdersTree, this.treeView.Nodes);

            if (this.treeView.Nodes.Count > 0)
            {
                // Only the root is expanded, so deeper groups open collapsed after every rebuild.
                this.treeView.Nodes[0].Expand();
            }

            // restore previous selected node
            if (previousQo != null)
            {
                // Matched by Id rather than by reference, because a rebuild may have replaced the
                // node object, for example when Show or Reset swaps in the factory copy. A header
                // kept for a factory group without permission has no Tag and is passed over.
                foreach (var treenode in AllTreeNodes)
                {
                    var qo = (VoQuickOrderNode)treenode.Tag;
                    if (qo != null && qo.Id == previousQo.Id)
                    {
                        this.treeView.SelectedNode = treenode;
                        treenode.EnsureVisible();
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Only VoQuickOrderNode entries are shown. Any other IQuickOrderNode, together with
		/// everything under it, is left out of the view.
		/// </summary>
		private void LoadQuickOrders(IQuickOrderNode node, System.Windows.Forms.TreeNodeCollection tree)
		{
            VoQuickOrderNode voOrderNode = node as VoQuickOrderNode;
            if (voOrderNode != null)
                LoadQuickOrders(voOrderNode, tree);
        }

        /// <summary>
        /// Adds one TreeNode for the template and recurses into its children. A template whose
        /// strategy is disabled, and that is not Base, is skipped along with its whole subtree. The
        /// colour shows the state: gray for hidden, midnight blue for user-made and black for
        /// factory templates.
        /// </summary>
        private void LoadQuickOrders(VoQuickOrderNode node, TreeNodeCollection tree)
        {
            var aoNoPermission = false;

            TreeNode aux = new TreeNode();
            aux.Tag = node;

            if (!Config.Application.IsStrategyEnabled(node.UiStrategy) && node.UiStrategy != UiStrategy.Base)
            {
                return;
            }

            var db = _context.Get<PermissionSet>();
            aux.Text = node.Name;
            // Hidden templates get only the hidden suffix. The permission check below is not made
            // for them.
            if (!node.Visible)
            {
                aux.Text += " (" + Resources.HiddenOrder.ToLower() + ")";
                aux.ForeColor = Color.Gray;
            }
            else if (!node.FromFactory)
            {
                aux.ForeColor = Color.MidnightBlue;
                // A user-made template without TraderRobot permission is still added to the tree,
                // only labelled as having no permission.
                if (node.UiStrategy != UiStrategy.Base && !db.Has(node.UiStrategy, StrategyType.TraderRobot))
                {
                    aux.Text += " (" + Resources.NoPermission8.ToLower() + ")";
                }
            }
            else
            {
                aux.ForeColor = Color.Black;
                if (node.UiStrategy != UiStrategy.Base && !db.Has(node.UiStrategy, StrategyType.TraderRobot))
                {
                    // A factory template without permission is marked here and decided on after
                    // its children are loaded.
                    aoNoPermission = true;
                    aux.Text += " (" + Resources.NoPermission8.ToLower() + ")";
                }
            }

            // The template marked CategoryDefault is drawn in bold using the form's own font
            // family and size.
            if (node.CategoryDefault)
            {
                var currentFontStyle = aux.NodeFont;
                aux.NodeFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            }

            // Children are loaded first, because whether a no-permission factory node is kept
            // depends on how many child nodes survive.
            foreach (IQuickOrderNode nodeChild in node.Children)
            {
                LoadQuickOrders(nodeChild, aux.Nodes);
            }

            // A no-permission factory template is dropped unless some child node survived. In that
            // case it stays as a header whose Tag is null, and ModelOf finds its template through
            // the first child.
            if (!aoNoPermission || aux.Nodes.Count != 0)
            {
                if (aoNoPermission)
                {
                    aux.Tag = null;
                }
                tree.Add(aux);
            }
        }

        /// <summary>
        /// The window closes only when Save returns true, which is false when the user answers
        /// Cancel at the template prompt.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
		{
            bool shouldCloseWindow = Save();
            if(shouldCloseWindow)
            {
                Close();
            }
        }

		private bool Save()
        {
            // With a template loaded and a node selected, the pending edits are offered first. A
            // hidden preview makes SaveLoadedQuickOrder use _loadedQuickOrder's own order and
            // parameters instead of reading the preview.
            if (_loadedQuickOrder != null && treeView.SelectedNode != null)
            {
                DialogResult answer = SaveLoadedQuickOrder(PreviewVisible);
                Log.Trace("FrmQuickOrders.Save() - User answered '{0}' to QuickOrder save request.", answer);
                if (answer == DialogResult.Cancel)
                    return false;
            }
            else
            {
                Log.Trace("FrmQuickOrders.Save() - No QuickOrder save request shown.");
            }

            // Commits the whole working tree. Setting _saved makes FrmQuickOrders_FormClosing skip
            // all prompts.
            Config.User.QuickOrderPrefs = _quickOrdersTree;
            _saved = true;
            return true;
        }

        /// <summary>
        /// Adds nodes depth-first with each parent before its children. For a root with children A
        /// (holding B) and C, the order is root, A, B, C.
        /// </summary>
        public void GetRecursiveNodes(TreeNode treeNode, IList<TreeNode> children)
        {
            children.Add(treeNode);
            foreach (TreeNode tn in treeNode.Nodes)
            {
                GetRecursiveNodes(tn, children);
            }
        }

        /// <summary>
        /// btnCancel also acts as the form's CancelButton, so Esc comes here too. Closing still
        /// runs the save prompts in FrmQuickOrders_FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Creates a template named by the user. It starts from the loaded template's order and
		/// strategy, or from the root's when nothing is loaded, and gets a fresh Id from
		/// GenerateQuickOrderId.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
        {
            VoQuickOrderNode parentQO;
            if (_loadedQuickOrder != null)
            {
                parentQO = _loadedQuickOrder;
            }
            else
            {
                parentQO = _quickOrdersTree;
            }
            var frmLineInput = new FrmLineInput2();
            frmLineInput.ItemTitle = Resources.Name;
            frmLineInput.FormTitle = Resources.TypeAName;
            DialogResult response = frmLineInput.ShowDialog(this);
            if (response != DialogResult.OK)
            {
                Log.Trace("FrmQuickOrders.btnNew_Click() - User selected " + response.ToString());
                return;
            }

            Log.Trace("FrmQuickOrders.btnNew_Click() - Typed name: '{0}'.", frmLineInput.TextValue);
            var qOrder = new VoQuickOrderNode(frmLineInput.TextValue, parentQO.VirtualOrder, parentQO.UiStrategy);
            qOrder.Name = frmLineInput.TextValue;
            qOrder.Id = Config.User.GenerateQuickOrderId();
            TreeNode nodeAux = new TreeNode();
            nodeAux.Text = frmLineInput.TextValue;
            nodeAux.Tag = qOrder;
            // With nothing selected (as the dialog opens) the new order goes under the root, whose
            // order it starts from.
            TreeNode selectedNode = this.treeView.SelectedNode ?? this.treeView.Nodes[0];
            // With a leaf selected, the new order becomes the sibling right after it and records
            // the leaf's Id as its position anchor. With a group selected, it becomes the group's
            // last child.
            if (selectedNode.Nodes.Count == 0)
            {
                VoQuickOrderNode parent = (VoQuickOrderNode)selectedNode.Parent.Tag;
                IQuickOrderNode qon = (IQuickOrderNode)selectedNode.Tag;
                // Example: with siblings [A, B, C] and B selected, the index is 2 and the result
                // is [A, B, new, C]. With C selected, the index is 3, which equals Count, so the
                // node is appended.
                int selectedNodeIndex = selectedNode.Parent.Nodes.IndexOf(selectedNode) + 1;
                qOrder.PositionBeforeIds.Add(qon.Id);

                if (selectedNodeIndex < selectedNode.Parent.Nodes.Count)
                    selectedNode.Parent.Nodes.Insert(selectedNodeIndex, nodeAux);
                else
                    selectedNode.Parent.Nodes.Add(nodeAux);
                // The model gets the same placement: right after the selected template in its
                // parent's children.
                parent.InsertChild(parent.Children.IndexOf(qon) + 1, qOrder);
            }
            else
            {
                selectedNode.Nodes.Add(nodeAux);
                VoQuickOrderNode parent = (VoQuickOrderNode)selectedNode.Tag;
                parent.AddChild(qOrder);
            }

            // Selecting the new node runs BeforeSelect, which may prompt about the previous
            // template, and AfterSelect, which builds the new preview through UpdatePreview and
            // clears _newQuickOrder.
            treeView.SelectedNode = nodeAux;

            // These two are set after the selection because UpdatePreview resets _newQuickOrder.
            // The next comparison is then made against a blank order, and answering No at that
            // prompt removes the new template.
            _originalPreviewVirtualOrder = new IxnoZa.Structures.VirtualOrder();
            _newQuickOrder = true;
        }

		/// <summary>
		/// The root cannot be removed. For other nodes the action depends on the template: a
		/// user-made one is deleted, a visible factory one is hidden, and a hidden factory one is
		/// shown again.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
            if (treeView.SelectedNode.Parent == null)
                return;

            TreeNode selectedNode = this.treeView.SelectedNode;
            TreeNode parentNode = this.treeView.SelectedNode.Parent;
            VoQuickOrderNode orderNode = (VoQuickOrderNode)selectedNode.Tag;
            VoQuickOrderNode parentOrder = (VoQuickOrderNode)parentNode.Tag;

            string msg;
            if( !orderNode.FromFactory)
            {
                msg = Resources.Remove;
            }
            else if (orderNode.Visible)
            {
                msg = Resources.Hide;
            }
            else
            {
                msg = Resources.Show;
            }

            // The question reuses the same Remove, Hide or Show wording that treeView_AfterSelect
            // puts on the button.
            DialogResult choice = MessageBox.Show(this, msg + " '" + this.treeView.SelectedNode.Text + "'?", FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (choice == DialogResult.No)
            {
                Log.Trace("FrmQuickOrders.btnRemove_Click() - User selected " + choice.ToString());
                return;
            }

            if (!orderNode.FromFactory)
            {
                Log.Trace("FrmQuickOrders.btnRemove_Click() - orderNode.FromFactory=N, removing: [{0}]", orderNode);

                //remove from tree
                parentOrder.RemoveChild(orderNode);
                _anyModified = true;
            }
            else if (orderNode.Visible)
            {
                Log.Trace("FrmQuickOrders.btnRemove_Click() - orderNode.FromFactory=Y, setting Visible=N: [{0}]", orderNode);

                //set visible to false
                orderNode.Visible = false;
            }
            else
            {
                bool replaced = false;
                // Only a leaf factory template is swapped for the copy from FindFactoryQuickOrder.
                // A group is just made visible again with its current children kept.
                if (orderNode.Children.Count == 0 && orderNode.FromFactory)
                {
                    VoQuickOrderNode factoryOrder = Config.User.FindFactoryQuickOrder(orderNode.Id);
                    if (factoryOrder != null)
                    {
                        parentOrder.ReplaceChild(orderNode, factoryOrder);
                        replaced = true;
                        Log.Trace("FrmQuickOrders.btnRemove_Click() - orderNode.FromFactory=Y, setting Visible=Y: Replacing [{0}] with [{1}].", orderNode, factoryOrder);
                    }
                }
                if (!replaced)
                {
                    Log.Trace("FrmQuickOrders.btnRemove_Click() - orderNode.FromFactory=Y, setting Visible=Y: [{0}].", orderNode);
                }

                // just set visible, no need to replace from factory
                orderNode.Visible = true;
            }

            // The rebuild refreshes labels and colours and reselects by Id, so a replaced template
            // is still found.
            LoadQuickOrders();
        }

		/// <summary>
		/// Renames both the TreeNode text and the model, then offers the preview's pending changes
		/// for the same template.
		/// </summary>
		private void btnRename_Click(object sender, EventArgs e)
		{
            TreeNode selectedNode = this.treeView.SelectedNode;
            VoQuickOrderNode orderNode = (VoQuickOrderNode)selectedNode.Tag;

            var frmLineInput = new FrmLineInput2();
            frmLineInput.ItemTitle = Resources.Name;
            frmLineInput.TextValue = orderNode.Name;
            DialogResult response = frmLineInput.ShowDialog(this);
            if (response != DialogResult.OK)
                return;

            selectedNode.Text = frmLineInput.TextValue;
            orderNode.Name = frmLineInput.TextValue;

            _anyModified = true;

            SaveLoadedQuickOrder(true);
        }

		/// <summary>
		/// Does nothing while _selfUpdate is locked, as it is during up and down moves. The loaded
		/// template and the buttons are only refreshed while the preview is shown.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
            if (_selfUpdate.Locked)
                return;

            if (PreviewVisible)
            {
                // A no-permission header has a null Tag, so selecting it leaves nothing loaded and
                // disables btnRemove.
                _loadedQuickOrder = e.Node != null ? (VoQuickOrderNode)e.Node.Tag : null;
                if (_loadedQuickOrder != null)
                {
                    this.btnRemove.Enabled = true;
                    if (!_loadedQuickOrder.FromFactory)
                    {
                        this.btnRemove.Text = Resources.Remove;
                        this.btnRemove.Image = Resources.close;
                    }
                    else if (_loadedQuickOrder.Visible)
                    {
                        this.btnRemove.Text = Resources.Hide;
                        this.btnRemove.Image = Resources.reciclebin;
                    }
                    else
                    {
                        this.btnRemove.Text = Resources.Show;
                        this.btnRemove.Image = Resources.refresh;
                    }
                }
                else
                {
                    this.btnRemove.Enabled = false;
                }

                // Reset to factory is offered only for a user-made template with a factory
                // counterpart. An Id of int.MinValue keeps it disabled without a lookup.
                this.btnResetToFactory.Enabled = (_loadedQuickOrder != null && 
                    _loadedQuickOrder.Id != int.MinValue && 
                    !_loadedQuickOrder.FromFactory &&
                    Config.User.FindFactoryQuickOrder(_loadedQuickOrder.Id) != null);
                UpdatePreview();
            }
        }

        /// <summary>
        /// Puts the factory copy in place of the selected template, or in place of the whole
        /// working tree when the root is selected, while keeping the user's children.
        /// </summary>
        private void btnResetToFactory_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.treeView.SelectedNode;
            VoQuickOrderNode orderNode = (VoQuickOrderNode)selectedNode.Tag;

            DialogResult response = MessageBox.Show(this, string.Format(Resources.RestoreDefaultTo + "?", this.treeView.SelectedNode.Text), FrmMain.Instance.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (response == DialogResult.No)
                return;

            var factoryOrder = Config.User.FindFactoryQuickOrder(orderNode.Id);

            if (selectedNode.Parent != null)
            {
                VoQuickOrderNode parentOrder = (VoQuickOrderNode)selectedNode.Parent.Tag;
                parentOrder.ReplaceChild(orderNode, factoryOrder);
            }
            else
            {
                _quickOrdersTree = factoryOrder;
            }

            // For each current child, the first factory child with the same name is removed.
            // Example: current [A', X] and factory [A, B] give [B] here and [B, A', X] after the
            // next loop. So on a name match the user's child wins and is placed after the
            // remaining factory children.
            foreach (var child in orderNode.Children)
            {
                foreach (var factoryChild in factoryOrder.Children)
                {
                    if (factoryChild.Name == child.Name)
                    {
                        factoryOrder.RemoveChild(factoryChild);
                        break;
                    }
                }
            }
            foreach (var child in orderNode.Children)
            {
                factoryOrder.AddChild(child);
            }

            // The tree is rebuilt before the preview so that the node reselected by Id carries the
            // factory copy as its Tag.
            LoadQuickOrders();
            _anyModified = true;
            UpdatePreview();
            
        }

		/// <summary>
		/// Builds the ticket preview for the selected node inside the right panel of the splitter.
		/// It records the order the preview starts with as the baseline for CompareVos, then sizes
		/// the window around it.
		/// </summary>
		private void UpdatePreview()
		{
            // This always runs first, so _newQuickOrder survives only when set after a preview has
            // been built, as btnNew_Click does.
            _newQuickOrder = false;

            if (!this.PreviewVisible)
                return;

			try
			{
                if (this.treeView.SelectedNode == null)
                    return;

                // guardar o quickOrder no form, para recarregar, alterando o preview form
                // sem modificar o quickorder atual
				IQuickOrderNode node = (IQuickOrderNode)this.treeView.SelectedNode.Tag;

                var col = OrderFormBuilder.Options.QuickOrderEditing;

                FrmOrder frm = OrderFormBuilder.BuildFrmOrder(
                    node, IxnoZa.Structures.OrderSide.Both, _context,
                    col);
                if (frm == null)
                {
                    // A node with no ticket (a group) leaves no preview behind to compare or save.
                    this.spl.Panel2.Controls.Clear();
                    _previewFrmOrder = null;
                    _originalPreviewVirtualOrder = null;
                    return;
                }

                // force bottons to be there
                frm.EnableControl("BuySell", Resources.QuickOrder, false);

                // setup for QuickOrderEditing
                this.spl.Panel2.Controls.Clear();
                _previewFrmOrder = frm;
                frm.IsEditingQuickOrder = true;
                frm.StartPosition = FormStartPosition.Manual;
                frm.FormBorderStyle = FormBorderStyle.FixedSingle;
                frm.Anchor = AnchorStyles.None;

                frm.TopLevel = false;
                frm.ExecuteEnabled = false;
                frm.CloseEnabled = false;
                frm.CanBeClosed = false;
                frm.Resize += OnResize;

                // Shortcuts belong to leaf templates only, so the box is shown only when the node
                // has no children. An unassigned leaf shows a gray placeholder.
                txtShortCut.Visible = node.Children.Count == 0;
                string shortCut;
                if (_shortCut.TryGetValue(node.Id, out shortCut))
                {
                    txtShortCut.ForeColor = Color.Black;
                    txtShortCut.Text = shortCut;
                }
                else
                {
                    txtShortCut.ForeColor = Color.Gray;
                    txtShortCut.Text = "< Def. atalho >";
                }

                // remove dependence of server time
                if (frm.ActiveOrderForm != null && frm.ActiveOrderForm.OrderUtils != null && frm.ActiveOrderForm.OrderUtils.TimeUpdate != null)
                {
                    // Starts a new order and runs OnNew on the time updater. Both happen before
                    // the baseline snapshot below, so the snapshot reflects them.
                    frm.NewVirtualOrder();
                    frm.ActiveOrderForm.OrderUtils.TimeUpdate.OnNew();
                    frm.ActiveOrderForm.OrderUtils.ForceUnrestrictedAccount = true;
                }

                this.spl.Panel2.Controls.Add(frm);
                if (frm.ActiveOrderForm != null)
                    frm.ActiveOrderForm.Visible = true;
                frm.FocusControlsOnClick();

                // The baseline is taken only after Show, so the comparison sees just the edits the
                // user makes afterwards.
                OrderFormBuilder.Show(frm, null);

                try
                {
                    _originalPreviewVirtualOrder = frm.BuildVirtualOrderForQuickOrders();
                }
                catch (Exception ex)
                {
                    Log.Exception("Error building original preview Algorithm Order", ex);
                    // Without a baseline, SaveLoadedQuickOrder(true) returns No at once, so this
                    // template's edits are never offered.
                    _originalPreviewVirtualOrder = null;
                }

                // necessary to allow control.Width to be updated after OnNew, 
                // so OnResize handler will work properly
                Application.DoEvents();

                // Example: a 400x300 preview with MARGIN 60 and a client height of 500 keeps
                // height 500. With Panel1 250 wide, the window becomes 250 + 400 + 60 = 710 wide.
                int height = frm.Height + FrmQuickOrders.MARGIN;
                if (height < this.ClientSize.Height)
                    height = this.ClientSize.Height;

                int panel1Width = spl.Panel1.Width;

                this.ClientSize = new Size(panel1Width + frm.Width + FrmQuickOrders.MARGIN, height);
                // The splitter is set back to Panel1's old width so that the resize widens only
                // the preview side.
                this.spl.SplitterDistance = panel1Width;
                frm.ForceUpdateSize();
				OnResize(frm, null);
			}
			catch (Exception ex)
			{
                // Any failure is logged here, so a faulty template does not stop the selection
                // from changing.
                Log.Exception(Log.Level.Error, "Unexpected error updating quick order preview", ex);
			}
		}

		/// <summary>
		/// Offers to write pending edits into the selected template and returns the user's answer.
		/// It returns No without asking when there is no preview, no baseline or no difference.
		/// With updateFromPreviewForm false, _loadedQuickOrder's own order and parameters are used.
		/// </summary>
		private DialogResult SaveLoadedQuickOrder( bool updateFromPreviewForm )
		{
			TreeNode selectedNode = this.treeView.SelectedNode;
            IxnoZa.Structures.VirtualOrder vo = _loadedQuickOrder.VirtualOrder;
			VoQuickOrderNode orderNode = (VoQuickOrderNode)selectedNode.Tag;
            string diff = "";
            Dictionary<string, string> ticketParams;
            if ( updateFromPreviewForm )
            {
                if( _previewFrmOrder == null || _originalPreviewVirtualOrder == null )
                    return DialogResult.No;
                vo = _previewFrmOrder.BuildVirtualOrderForQuickOrders();
                if (_previewFrmOrder.ActiveOrderForm != null)
                    ticketParams = _previewFrmOrder.ActiveOrderForm.TicketParams;
                else
                    ticketParams = new Dictionary<string,string>();

                diff = CompareVos(vo, _originalPreviewVirtualOrder, _previewFrmOrder.ActiveOrderForm, orderNode);

                // Hidden or user-made templates count as modified whenever they are checked, even
                // when no difference is found.
                if (!orderNode.Visible || !orderNode.FromFactory)
                    _anyModified = true;

                if (String.IsNullOrEmpty(diff))
                    return DialogResult.No;

                // The preview's strategy, symbol types and hidden spread methods are staged on
                // _loadedQuickOrder and copied to the node only on Yes.
                _loadedQuickOrder.UiStrategy = _previewFrmOrder.Strategy;
                _loadedQuickOrder.SymbolTypes = _previewFrmOrder.ActiveOrderForm.SymbolTypes;
                _loadedQuickOrder.HiddenSpreadMethods = new List<IxnoZa.Structures.SpreadMethod>(_previewFrmOrder.ActiveOrderForm.HiddenSpreadMethods);
            }
            else
            {
                ticketParams = _loadedQuickOrder.TicketParams;
            }
            
            DialogResult result = MessageBox.Show(this, 
                string.Format(Resources.SaveChangesTo, orderNode.Name) + "?",
				FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            
            if (result != DialogResult.Yes)
            {
                // Only No removes a template created by btnNew_Click and not yet saved. Cancel
                // keeps it and returns to the caller, which keeps the selection.
                if (_newQuickOrder && result == DialogResult.No)
                {
                    // If user declined to save, get rid of previewed not-saved new order
                    _loadedQuickOrder.Parent.RemoveChild(_loadedQuickOrder);
                    LoadQuickOrders();
                }
                return result;
            }

            // The node written is the selected TreeNode's Tag. When the loaded template came from
            // AskToSaveQuickOrder, its values go into whichever template is selected.
            orderNode.VirtualOrder = vo;
            orderNode.HiddenSpreadMethods = _loadedQuickOrder.HiddenSpreadMethods;
            orderNode.UiStrategy = _loadedQuickOrder.UiStrategy;
            orderNode.SymbolTypes = _loadedQuickOrder.SymbolTypes;
            orderNode.TicketParams = ticketParams;
            // Saving turns the template and all its ancestors into user templates, so they are
            // drawn as user-made and can be reset to factory.
            orderNode.FromFactory = false;
            orderNode.UpdatePositionIds(0, 0);

            foreach (VoQuickOrderNode ancestor in orderNode.Ancestors)
            {
                ancestor.FromFactory = false;
                ancestor.UpdatePositionIds(0, 0);
            }

            LoadQuickOrders();

            return DialogResult.Yes;
		}

        /// <summary>
        /// Returns a non-empty reason string at the first difference found, or null when nothing
        /// differs. Both orders are normalised in place by ResetVo before they are compared. Symbol
        /// types may be a prefix of the stored list, while hidden spread methods and ticket
        /// parameters are compared as sets.
        /// </summary>
        public static string CompareVos(IxnoZa.Structures.VirtualOrder vo, IxnoZa.Structures.VirtualOrder prevVo, IOrderForm frm, VoQuickOrderNode prevQuickOrder)
        {
            ResetVo(vo);
            ResetVo(prevVo);
            if (!prevVo.Equals(vo))
            {
                for (int i = 0; i < vo.PriceLimits.Count; i++)
                {
                    // When the orders differ, price limits equal to double.MinValue in the new
                    // order are changed to 0.0 before returning, which also changes the order that
                    // is saved.
                    if (vo.PriceLimits[i] == double.MinValue)
                        vo.PriceLimits[i] = 0.0;
                }
                return "Different VOs";
            }

            if( frm != null )
            {
                var validLegCount = frm.NumValidLegs;

                if (prevQuickOrder != null)
                {
                    // These checks run only when both a ticket form and a previous template are
                    // given.
                    if (!EqualOrSmaller(frm.SymbolTypes, prevQuickOrder.SymbolTypes))
                        return "Different SymbolTypes";

                    if (!HasSameElements(frm.HiddenSpreadMethods, prevQuickOrder.HiddenSpreadMethods))
                        return "Different HiddenSpreadMethods";

                    if (!HasSameElements(frm.TicketParams, prevQuickOrder.TicketParams))
                        return "Different TicketParams";
                }
            }

            return null;
        }

        /// <summary>
        /// Normalises an order before comparison: it clears TraderID, turns empty account strings
        /// into null and trims trailing default entries from the per-leg lists.
        /// </summary>
        private static void ResetVo(IxnoZa.Structures.VirtualOrder vo)
        {
            vo.TraderID = null;
            if (vo.Period == IxnoZa.Structures.StrategyPeriod.NotInitialized)
                vo.Period = IxnoZa.Structures.StrategyPeriod.NotInitialized;
            if (vo.BVSPAccount == "")
                vo.BVSPAccount = null;
            if (vo.BMFAccount == "")
                vo.BMFAccount = null;
            vo.SpreadMethod = vo.SpreadMethod;
            vo.DifferenceTol = vo.DifferenceTol;
            vo.DivisionTol = vo.DivisionTol;
            vo.DivisionTol2 = vo.DivisionTol2;
            vo.SigmaTol = vo.SigmaTol;
            vo.BVSPAccount = vo.BVSPAccount;
            vo.BMFAccount = vo.BMFAccount;
            vo.Proclaim = vo.Proclaim;
            vo.ChangeInterval = vo.ChangeInterval;
            vo.ForceCompletion = vo.ForceCompletion;
            vo.MaxReplacement = vo.MaxReplacement;
            vo.BookDepth1 = vo.BookDepth1;
            vo.BookDepth2 = vo.BookDepth2;
            vo.ResetVolume = vo.ResetVolume;
            vo.SellPriceTol = vo.SellPriceTol;
            vo.BuyPriceTol = vo.BuyPriceTol;
            vo.OrderBuyDif = vo.OrderBuyDif;
            vo.OrderSellDif = vo.OrderSellDif;
            vo.AddDirects = vo.AddDirects;

            RemoveLastElements(vo.OrderQtys, 0);
            RemoveLastElements(vo.MaxShows, 0);
            RemoveLastElements(vo.Adders, 0);
            // The multipliers are trimmed of trailing 1s, while quantities, shows, adders and
            // jumps are trimmed of trailing 0s.
            RemoveLastElements(vo.AMult, 1);
            RemoveLastElements(vo.BMult, 1);
            RemoveLastElements(vo.JumpQtys, 0);
            RemoveLastElements(vo.Symbols, "");

            // work days cannot be bigger than longest list
            int maxListSize = Utils.Max(vo.Symbols.Count, vo.OrderQtys.Count);
            // Trailing -1 entries are removed while the index is above maxListSize, stopping at
            // the first other value. Example: with maxListSize 3 and WorkDays [5, -1, -1, -1, -1,
            // -1], indexes 5 and 4 are removed, leaving 4 entries.
            for (int i = vo.WorkDays.Count-1; i > maxListSize; i--)
            {
                if (vo.WorkDays[i] != -1)
                {
                    break;
                }
                vo.WorkDays.RemoveAt(i);
            }

            RemoveLastElements(vo.BookDepths, 0);
            if (vo.PartialQty == 0)
                vo.PartialQty = 0;
        }

        /// <summary>
        /// Strips trailing entries equal to elem. Example: [3, 0, 5, 0, 0] with 0 becomes [3, 0,
        /// 5]. An all-zero list becomes empty, and an empty list is left as it is.
        /// </summary>
        private static void RemoveLastElements<T>(IList<T> list, T elem)
            where T: IEquatable<T>
        {
            while (list.Count > 0)
            {
                if (elem.Equals(list[list.Count - 1]))
                    list.RemoveAt(list.Count - 1);
                else
                    break;
            }
        }

		/// <summary>
		/// Centres the preview in the right panel. When the preview is larger than the panel on an
		/// axis, it is placed at 30 on that axis instead. Example: a panel 300 wide and a form 400
		/// wide give -50, so X becomes 30. AutoScrollMinSize lets the panel scroll over the
		/// oversized part.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
        {
            var c = (Control)sender;
            var location = new Point((spl.Panel2.Width - c.Width) / 2, (spl.Height - c.Height) / 2);
            if (location.X < 0)
                location.X = 30;
            if (location.Y < 0)
                location.Y = 30;
            spl.Panel2.AutoScrollMinSize = new Size(c.Width + MARGIN - 10, c.Height + MARGIN - 2);
            c.Location = location;
        }

		/// <summary>
		/// Before the selection leaves a template, its pending preview edits are offered. Cancel
		/// keeps the current node selected. Errors are logged and the move goes ahead.
		/// </summary>
		private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
            if (_selfUpdate.Locked)
                return;

            try
            {
                if (!CheckSaveCurrentPreview())
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Log.Exception("Error saving previous preview state", ex);
            }
        }

        /// <summary>
        /// Returns false only when the user answers Cancel. Every call that returns true sets
        /// _anyModified, so FrmQuickOrders_FormClosing goes on to the changes prompt whenever it
        /// gets past this check.
        /// </summary>
        private bool CheckSaveCurrentPreview()
        {
            if (this.PreviewVisible && _loadedQuickOrder != null && 
                this.treeView.SelectedNode != null)
            {
                DialogResult result = SaveLoadedQuickOrder(true);
                // Cancel keeps the template loaded, so it is asked about again.
                if (result == DialogResult.Cancel)
                    return false;
                // Clearing the template keeps the same edits from being offered again when the
                // next prompt comes, for example the one on close.
                _loadedQuickOrder = null;
            }
            _anyModified = true;
            return true;
        }

		/// <summary>
		/// Moves the template one place up among its siblings. A first child moves out instead, to
		/// sit just before its parent in the grandparent. The lock keeps the selection handlers
		/// from prompting or rebuilding the preview during the move.
		/// </summary>
		private void btnMoveUp_Click(object sender, EventArgs e)
        {
            using ( _selfUpdate.CreateLock())
            {
                TreeNode aux = treeView.SelectedNode;
                // Nothing chosen (as the window opens), or the root: there is nothing to move.
                TreeNode parent = aux?.Parent;
                if (parent == null)
                    return;

                int selectedNodeIndex = parent.Nodes.IndexOf(aux);
                var qon = (VoQuickOrderNode)ModelOf(aux);
                if (selectedNodeIndex > 0)
                {
                    parent.Nodes.Remove(aux);
                    parent.Nodes.Insert(selectedNodeIndex - 1, aux);
                    // Swapped at their own indexes among the model's children, which also hold
                    // templates the view leaves out (disabled strategy, no permission).
                    var siblings = qon.Parent.Children;
                    // Example: view [A, B, C] with C selected becomes [A, C, B], and the model
                    // swaps C with the template of the node now below it.
                    qon.Parent.SwapChildren(siblings.IndexOf(qon), siblings.IndexOf(ModelOf(parent.Nodes[selectedNodeIndex])));
                }
                else
                {
                    TreeNode gparent = parent.Parent;
                    if (gparent == null)
                        return;
                    parent.Nodes.Remove(aux);

                    selectedNodeIndex = gparent.Nodes.IndexOf(parent);
                    gparent.Nodes.Insert(selectedNodeIndex, aux);

                    var parentOrder = qon.Parent;
                    var gparentOrder = parentOrder.Parent;
                    parentOrder.RemoveChild(qon);
                    gparentOrder.InsertChild(gparentOrder.Children.IndexOf(parentOrder), qon);
                    // Only the move into the grandparent updates the grandparent's position Ids
                    // for the moved template.
                    gparentOrder.UpdateChildPositionIds(qon, 1, 1);
                }
                treeView.SelectedNode = aux;
                treeView.Invalidate();
                qon.UpdatePositionIds(1, 2);
                // A moved factory template becomes a user template, and the rebuild redraws its
                // colour.
                if (qon.FromFactory)
                {
                    qon.FromFactory = false;
                    LoadQuickOrders();
                }
                Log.Trace("FrmQuickOrders.btnMoveUp_Click() - node.Id={0} node.PositionBeforeIds={1}", qon.Id, qon.PositionBeforeIds.PrintEnumerable(';'));
            }
		}

        /// <summary>
        /// Mirrors btnMoveUp_Click: the template moves one place down among its siblings, or a last
        /// child moves to just after its parent in the grandparent.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            using ( _selfUpdate.CreateLock() )
            {
                TreeNode aux = treeView.SelectedNode;
                // Nothing chosen (as the window opens), or the root: there is nothing to move.
                TreeNode parent = aux?.Parent;
                if (parent == null)
                    return;

                int selectedNodeIndex = parent.Nodes.IndexOf(aux);
                // The next sibling is captured before removal, because after Remove the indexes
                // shift.
                TreeNode next = null;
                if (selectedNodeIndex + 1 < parent.Nodes.Count)
                    next = parent.Nodes[selectedNodeIndex + 1];
                var qon = ModelOf(aux);
                if (selectedNodeIndex < parent.Nodes.Count - 1)
                {
                    parent.Nodes.Remove(aux);
                    // Example: [A, B, C, D] with B selected becomes [A, C, D] after Remove, and 1
                    // < 2 puts B at 2, giving [A, C, B, D]. For [A, B, C], 1 < 1 fails and B is
                    // appended, giving [A, C, B].
                    if (selectedNodeIndex < parent.Nodes.Count - 1)
                        parent.Nodes.Insert(selectedNodeIndex + 1, aux);
                    else
                        parent.Nodes.Add(aux);

                    var siblings = qon.Parent.Children;
                    qon.Parent.SwapChildren(siblings.IndexOf(qon), siblings.IndexOf(ModelOf(next)));
                }
                else
                {
                    TreeNode gparent = parent.Parent;
                    if (gparent == null)
                        return;
                    parent.Nodes.Remove(aux);

                    selectedNodeIndex = gparent.Nodes.IndexOf(parent);
                    if (selectedNodeIndex + 1 < gparent.Nodes.Count)
                        gparent.Nodes.Insert(selectedNodeIndex + 1, aux);
                    else
                        gparent.Nodes.Add(aux);

                    var parentOrder = qon.Parent;
                    var gparentOrder = parentOrder.Parent;
                    parentOrder.RemoveChild(qon);
                    gparentOrder.InsertChild(gparentOrder.Children.IndexOf(parentOrder) + 1, qon);
                }
                treeView.SelectedNode = aux;
                treeView.Invalidate();
                qon.UpdatePositionIds(2, 1);
                if (qon.FromFactory)
                {
                    qon.FromFactory = false;
                    LoadQuickOrders();
                }
                Log.Trace("FrmQuickOrders.btnMoveDown_Click() - node.Id={0} node.PositionBeforeIds={1}", qon.Id, qon.PositionBeforeIds.PrintEnumerable(';') );
            }
        }

        /// <summary>
        /// Makes the template the last child of its previous sibling. A first child cannot move
        /// right and only logs a warning. This runs without the _selfUpdate lock, so setting
        /// SelectedNode goes through the selection handlers, which may prompt to save and rebuild
        /// the preview.
        /// </summary>
        private void btnMoveRight_Click(object sender, EventArgs e)
        {
            TreeNode aux = treeView.SelectedNode;
            // Nothing chosen (as the window opens), or the root: there is nothing to move.
            TreeNode parent = aux?.Parent;
            if (parent == null)
                return;

            int selectedNodeIndex = parent.Nodes.IndexOf(aux);
            TreeNode previous = null;
            if (selectedNodeIndex - 1 >= 0)
                previous = parent.Nodes[selectedNodeIndex - 1];

            if (previous == null)
            {
                Log.Warning("QuickOrders - Selected item's ({0}) parent {1} has no previous item to Move Right", aux.Text, parent.Text);
                return;
            }

            parent.Nodes.Remove(aux);
            previous.Nodes.Add(aux);

            var qon = ModelOf(aux);
            var parentOrder = qon.Parent;
            var prevOrder = ModelOf(previous);
            parentOrder.RemoveChild(qon);
            prevOrder.AddChild(qon);

            // Every ancestor after the move is turned into a user template and has its position
            // Ids updated. The tree is not rebuilt, so the colours stay as they were.
            foreach (var ancestor in qon.Ancestors)
            {
                ancestor.FromFactory = false;
                ancestor.UpdatePositionIds(1, 1);
            }

            this.treeView.SelectedNode = aux;
            Log.Trace("FrmQuickOrders.btnMoveRight_Click() - node.Id={0}", qon.Id );
        }

        /// <summary>
        /// The template a tree node shows. A header kept for a group without permission has no
        /// Tag: its template is the parent of its first child's.
        /// </summary>
        private static IQuickOrderNode ModelOf(TreeNode node)
        {
            // The recursion follows first children until it reaches a node with a Tag. A header is
            // kept only when it has children, so Nodes[0] exists.
            return (IQuickOrderNode)node.Tag ?? ModelOf(node.Nodes[0]).Parent;
        }

		/// <summary>
		/// Compares as sets, so order and duplicates are ignored: [1, 2, 2] matches [2, 1]. A null
		/// first argument counts as an empty set.
		/// </summary>
		private static bool HasSameElements<T>(IEnumerable<T> a, IEnumerable<T> b)
		{
			var setA = (a == null ? new HashSet<T>() : new HashSet<T>(a));
			return setA.SetEquals(b);
		}

        /// <summary>
        /// True when a is null, or when each element of a equals the element at the same index in
        /// b. Example: [X] against [X, Y] is true, while [Y] against [X, Y] is false.
        /// </summary>
        private static bool EqualOrSmaller<T>(IList<T> a, IList<T> b)
        {
            if (a == null)
                return true;
            if (a.Count > b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (!a[i].Equals(b[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Asks about the loaded template first and then about the whole tree. Yes saves it, No
        /// closes without writing _quickOrdersTree to the user config, and Cancel or any other
        /// answer keeps the window open. Shortcuts were already stored when they were typed.
        /// </summary>
        private void FrmQuickOrders_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Mono validates every child before closing and cancels on the preview ticket's empty
            // fields; Windows validates the focused control only. The prompts below decide.
            e.Cancel = false;
            if (_saved)
                return;
            // Cancel at the template's own prompt keeps the window open too.
            if (!CheckSaveCurrentPreview())
            {
                e.Cancel = true;
                return;
            }
            
            if (!_anyModified)
                return;
            DialogResult result = MessageBox.Show(this, Resources.ChangesWereMadeSave,
                FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
                case DialogResult.No:
                    break;
                case DialogResult.Yes:
                    bool allSaved = Save();
                    if (!allSaved)
                        e.Cancel = true;
                    break;
                default:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Gives the text that the Keys type converter produces for the key together with its
        /// modifiers, which is the form stored and compared as a shortcut.
        /// </summary>
        private string ShortCutKeyToString( KeyEventArgs e )
        {
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Keys));
            return converter.ConvertToString(e.KeyData);
        }

        /// <summary>
        /// The box is read-only, so keys are not typed into it. Each valid key press replaces the
        /// selected template's shortcut and is written to the user config at once, whether or not
        /// the dialog is saved later.
        /// </summary>
        private void txtShortCut_KeyDown(object sender, KeyEventArgs e)
        {
            IQuickOrderNode node = (IQuickOrderNode)this.treeView.SelectedNode.Tag;
            string shortCut = ShortCutKeyToString(e);

            // A bare Ctrl, Alt or Shift press is ignored, so the user can hold a modifier before
            // pressing the key.
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu || e.KeyCode == Keys.ShiftKey)
            {
                return;
            }

            if (!ValidShortCuts(e.KeyCode, e.Control))
            {
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this,
                    string.Format(Resources.InvalidShortCuts, shortCut), 
                    Resources.CreatingShortcutError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            if (InvalidSystemShortCuts(e.KeyData))
            {
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this, 
                    string.Format(Resources.ShortCutUsedBySystem, shortCut), 
                    Resources.CreatingShortcutError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Another template using the same text blocks the assignment. The same template
            // reassigning its own shortcut passes.
            if (VerifyShortcutAreUsed(shortCut, node.Id))
                return;

        txtShortCut.Text = shortCut;
            _shortCut[node.Id] = shortCut;
            Config.User.ShortCuts = _shortCut;
            Config.User.SaveQuickOrdersShortCuts();
        }

        /// <summary>
        /// Scans Config.User.ShortCuts and shows an error for each other template already using
        /// key. It returns true if any was found.
        /// </summary>
        private bool VerifyShortcutAreUsed(string key, int id)
        {
            Dictionary<int, string> shortcuts = Config.User.ShortCuts;
            bool anyShortcut = false;
            foreach (var quickorderId in shortcuts.Keys)
            {
                string icut;
                shortcuts.TryGetValue(quickorderId, out icut);
                if (icut == key && quickorderId != id)
                {
                    anyShortcut = true;
                    var quickOrder = Config.User.FindQuickOrder(quickorderId);
                    FrmMain.Instance.ShowMsgBoxOnWin_UI(this, string.Format(Resources.ShortCutAlreadyUsed, icut, quickOrder.Name),
                        Resources.CreatingShortcutError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            return anyShortcut;
        }

        /// <summary>
        /// Accepts F1 to F12 with or without modifiers, and a letter or top-row digit only with
        /// Ctrl held. Example: F3 and Ctrl+7 pass, while a plain Q is rejected.
        /// </summary>
        private bool ValidShortCuts(Keys key, bool controlKey)
        {
            bool metaNumbers = key >= Keys.D0 && key <= Keys.D9;
            bool letter = key >= Keys.A && key <= Keys.Z;
            bool fKeys = key >= Keys.F1 && key <= Keys.F12;
            bool ordenou = fKeys || (controlKey && (letter || metaNumbers));
            return ordenou;
        }

        /// <summary>
        /// Matches the full key data exactly, so only these combinations are refused. Example:
        /// Ctrl+C is refused, but Ctrl+Shift+C is not matched and passes.
        /// </summary>
        private bool InvalidSystemShortCuts(Keys key)
        {
            switch (key)
            {
                case Keys.F1:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.A | Keys.Control:
                case Keys.X | Keys.Control:
                case Keys.C | Keys.Control:
                case Keys.V | Keys.Control:
                    return true;
            }
            return false;
        }

        #endregion

        #region DESIGNER

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and texts come from the form's resources. The left splitter panel is fixed, so
        /// resizing the window changes only the preview side. Enter runs Save and Esc runs Cancel,
        /// and HideSelection is false so the selected template stays marked while the preview has
        /// focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQuickOrders));
            this.spl = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtShortCut = new System.Windows.Forms.TextBox();
            this.btnMoveRight = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnResetToFactory = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spl)).BeginInit();
            this.spl.Panel1.SuspendLayout();
            this.spl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // spl
            // 
            resources.ApplyResources(this.spl, "spl");
            this.spl.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spl.Name = "spl";
            // 
            // spl.Panel1
            // 
            this.spl.Panel1.Controls.Add(this.panel1);
            this.spl.Panel1.Controls.Add(this.btnSave);
            this.spl.Panel1.Controls.Add(this.btnCancel);
            // 
            // spl.Panel2
            // 
            resources.ApplyResources(this.spl.Panel2, "spl.Panel2");
            this.spl.Panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtShortCut);
            this.panel1.Controls.Add(this.btnMoveRight);
            this.panel1.Controls.Add(this.btnMoveDown);
            this.panel1.Controls.Add(this.btnMoveUp);
            this.panel1.Controls.Add(this.btnResetToFactory);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnRename);
            this.panel1.Controls.Add(this.btnNew);
            this.panel1.Controls.Add(this.treeView);
            this.panel1.Name = "panel1";
            // 
            // txtShortCut
            // 
            resources.ApplyResources(this.txtShortCut, "txtShortCut");
            this.txtShortCut.Name = "txtShortCut";
            this.txtShortCut.ReadOnly = true;
            this.txtShortCut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShortCut_KeyDown);
            // 
            // btnMoveRight
            // 
            resources.ApplyResources(this.btnMoveRight, "btnMoveRight");
            this.btnMoveRight.Image = Resources.arrow_right;
            this.btnMoveRight.Name = "btnMoveRight";
            this.btnMoveRight.UseVisualStyleBackColor = true;
            this.btnMoveRight.Click += new System.EventHandler(this.btnMoveRight_Click);
            // 
            // btnMoveDown
            // 
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Image = Resources.black_arrow_down;
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Image = Resources.black_arrow_up;
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnResetToFactory
            // 
            resources.ApplyResources(this.btnResetToFactory, "btnResetToFactory");
            this.btnResetToFactory.Image = Resources.undo;
            this.btnResetToFactory.Name = "btnResetToFactory";
            this.btnResetToFactory.UseVisualStyleBackColor = true;
            this.btnResetToFactory.Click += new System.EventHandler(this.btnResetToFactory_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = Resources.close;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnRename
            // 
            resources.ApplyResources(this.btnRename, "btnRename");
            this.btnRename.Image = Resources.button_edit;
            this.btnRename.Name = "btnRename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Image = Resources.new_icon;
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Image = Resources.saveHS;
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = Resources.button_cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmQuickOrders
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.spl);
            this.Name = "FrmQuickOrders";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmQuickOrders_FormClosing);
            this.spl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spl)).EndInit();
            this.spl.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region DECLARATIONS

        // zoom control
        private const int MARGIN = 60;

        /// <summary>
        /// True only between btnNew_Click and the next UpdatePreview. It marks the template just
        /// created so that answering No at its save prompt deletes it.
        /// </summary>
        private bool _newQuickOrder = false;
        private IRegistry _context;
        /// <summary>
        /// Set by AskToSaveQuickOrder, which reads hidden spread methods, symbol types and ticket
        /// parameters from it.
        /// </summary>
        private IOrderForm _orderForm;
        /// <summary>
        /// The preview's starting order, which CompareVos compares against. It is null when there
        /// is no preview or the snapshot failed.
        /// </summary>
        IxnoZa.Structures.VirtualOrder _originalPreviewVirtualOrder = null;
        /// <summary>
        /// The template whose edits may still be offered for saving. It is set on selection or by
        /// AskToSaveQuickOrder and cleared after its prompt.
        /// </summary>
        private VoQuickOrderNode _loadedQuickOrder;
        /// <summary>
        /// The working tree the view is built from. Reset to factory on the root replaces it.
        /// </summary>
        private VoQuickOrderNode _quickOrdersTree;

        /// <summary>
        /// Maps template Id to shortcut text. It is replaced in the constructor by
        /// Config.User.ShortCuts.
        /// </summary>
        private Dictionary<int, string> _shortCut = new Dictionary<int, string>();
        /// <summary>
        /// While it is locked, both selection handlers return at once, so the up and down moves
        /// change the selection without prompts or preview rebuilds.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// The embedded preview whose order and ticket fields SaveLoadedQuickOrder reads back.
        /// </summary>
        private FrmOrder _previewFrmOrder = null;
        /// <summary>
        /// Makes closing ask whether to save the tree.
        /// </summary>
        private bool _anyModified = false;
        /// <summary>
        /// Set by Save, so FrmQuickOrders_FormClosing closes without asking.
        /// </summary>
        private bool _saved = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Button btnResetToFactory;
        private System.Windows.Forms.SplitContainer spl;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveRight;
        private System.Windows.Forms.TextBox txtShortCut;

        #endregion
    }
}
