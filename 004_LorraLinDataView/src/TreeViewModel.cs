/*
 * Mirrors a tree of INode objects into a WinForms TreeView and loads child tree nodes only when a
 * node is expanded. Each TreeNode keeps its INode in Tag, and a weak table maps each INode back to
 * its TreeNode. Node update, child-added and child-removed events use that table to find the tree
 * node to change. Update events may come from other threads, so they are moved to the UI thread,
 * where names and child lists are compared and stale children are rebuilt. Refresh rebuilds the
 * top node's children and then restores the expanded and selected nodes by matching display text.
 * Context and HideRootNode should be set before RootNode, because the RootNode setter reads them.
 */
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using LorraLin.Logging;

namespace LorraLin.DataView
{
    public class TreeViewModel
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check; carries the
        /// controls that a selected IDialogBuilder node produced.
        /// </summary>
        public event Deleg<object, ICollection<Control>> DetailsControlUpdated = delegate { };

        TreeView _treeView;
        INode _rootNode;
        bool _hideRootNode = false;
        bool _printTreeNodeUpdatesToLog = false;
        /// <summary>
        /// Passed to GetName and GetChildren calls, except when children are loaded on expansion,
        /// where _contextWhenExpanding is used instead if it is not null.
        /// </summary>
        object _context = null;
        object _contextWhenExpanding = null;
        /// <summary>
        /// Weak-keyed reverse lookup from a model node to its current TreeNode; node events reach
        /// their tree node through it.
        /// </summary>
        ConditionalWeakTable<INode, TreeNode> _nodeToTreeNodeDictionary;

        /// <summary>
        /// Subscribes to the view's BeforeExpand, which drives lazy child loading, and to
        /// AfterSelect.
        /// </summary>
        public TreeViewModel(TreeView treeView)
        {
            _treeView = treeView;
            _treeView.BeforeExpand += OnTreeNodeExpand;
            _treeView.AfterSelect += OnAfterTreeNodeSelect;

            _nodeToTreeNodeDictionary = new ConditionalWeakTable<INode, TreeNode>();
        }

        /// <summary>
        /// Rebuilds the first top-level node's children from the model while keeping the user's
        /// view: expanded and selected nodes are recorded by their text path, the children are
        /// rebuilt, and the record is replayed. Any failure, including a view with no top-level
        /// node, is only logged.
        /// </summary>
        internal void Refresh()
        {
            try
            {
                NameNode selectedNode = null;
                NameNode expandedNodes = GetExpandedNodes(_treeView.Nodes[0], ref selectedNode);

                // Clears and re-adds the direct children, so all expansion state below this point
                // has to come from the snapshot taken above.
                Refresh(_treeView.Nodes[0], _context);

                ExpandNodes(_treeView.Nodes[0], expandedNodes, selectedNode);
            }
            catch (Exception ex)
            {
                Log.Exception("Error refreshing DataView's TreeView", ex);
            }
        }
      
        public INode RootNode
        {
            get { return _rootNode; }
            // Clears the view and rebuilds it from the new root. With the root shown, a
            // BuildTreeNode exception reaches the caller. With the root hidden, each failing child
            // is logged and skipped.
            set
            {
                _rootNode = value;
                _treeView.Nodes.Clear();

                if (!_hideRootNode)
                {
                    TreeNode trn = BuildTreeNode(_rootNode);
                    _treeView.Nodes.Add(trn);
                    NotifyNodeAdded(_rootNode, trn);
                }
                else
                {
                    // Hidden root: its children, fetched with _context, become the top-level tree
                    // nodes.
                    foreach (INode child in _rootNode.GetChildren(_context))
                    {
                        try
                        {
                            TreeNode trn = BuildTreeNode(child);
                            _treeView.Nodes.Add(trn);
                            NotifyNodeAdded(_rootNode, trn);
                        }
                        catch (Exception ex)
                        {
                            Log.Exception("TreeViewModel - Error generating tree for child: " + child, ex);
                        }
                    }
                }
            }
        }

        public bool HideRootNode
        {
            get { return _hideRootNode; }
            set { _hideRootNode = value; }
        }

        public object Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public object ContextWhenExpanding
        {
            get { return _contextWhenExpanding; }
            set { _contextWhenExpanding = value; }
        }

        /// <summary>
        /// Returns the Tag of the view's selection, or null when nothing is selected or the Tag is
        /// not an INode.
        /// </summary>
        public INode SelectedNode
        {
            get
            {
                TreeNode selectedNode = _treeView.SelectedNode;

                if (selectedNode != null)
                    return selectedNode.Tag as INode;
                else
                    return null;
            }
        }

        public bool PrintTreeNodeUpdatesToLog
        {
            get { return _printTreeNodeUpdatesToLog; }
            set { _printTreeNodeUpdatesToLog = value; }
        }

        public event Deleg<object, INode, TreeNode> NodeUpdated;
        public event Deleg<object, INode, TreeNode> NodeAdded;
        public event Deleg<object, INode, TreeNode> NodeSelected;

        /// <summary>
        /// Searches only tree nodes that have already been built, so a node under a parent that was
        /// never expanded is not found and the selection stays as it is.
        /// </summary>
        public void SelectNode(INode node)
        {
            SelectNode(node, _treeView.Nodes);
        }

        /// <summary>
        /// Gets the TreeNode for an INode, or null if the TreeNode wasn't found (or wasn't created yet).
        /// </summary>
        public TreeNode GetTreeNodeFor(INode node)
        {
            TreeNode treeNode;
            if (_nodeToTreeNodeDictionary.TryGetValue(node, out treeNode))
            {
                return treeNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Collects debug text only when PrintTreeNodeUpdatesToLog is set, then logs it; returns
        /// true if the name or the child list changed.
        /// </summary>
        public bool UpdateTreeNode(INode node, TreeNode treeNode)
        {
            SeparatorStringBuilder sbDebug = CheckBuildSbDebug();
            bool updated = UpdateTreeNode(node, treeNode, sbDebug);
            CheckPrintSbDebug(sbDebug);
            return updated;
        }

        /// <summary>
        /// Compares the node's current name with the tree node's text, then compares the child
        /// lists. The text is always written back, and the result is true if either one differed.
        /// </summary>
        private bool UpdateTreeNode(INode node, TreeNode treeNode, SeparatorStringBuilder sbDebug)
        {
            bool dirty = false;

            string newText = node.GetName(_context);
            dirty = (newText != treeNode.Text);

            if (dirty)
            {
                if (sbDebug == null && _printTreeNodeUpdatesToLog)
                    sbDebug = CheckBuildSbDebug();

                if (sbDebug != null)
                    sbDebug.AppendFormat("TreeNode.Text '{0}' > '{1}'. Node: [{2}] ",
                        newText, treeNode.Text, node.GetName(_context));
            }

            treeNode.Text = newText;

            // The |= keeps a changed name reported even when the children match.
            dirty |= CheckRefreshChildren(node, treeNode, sbDebug);

            return dirty;
        }

        /// <summary>
        /// Depth-first search by reference equality of Tag; the first match in display order is
        /// selected.
        /// </summary>
        private bool SelectNode(INode node, TreeNodeCollection treeNodes)
        {
            foreach (TreeNode childTreeNode in treeNodes)
            {
                if (childTreeNode.Tag == node)
                {
                    _treeView.SelectedNode = childTreeNode;
                    return true;
                }
                else if (SelectNode(node, childTreeNode.Nodes))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a TreeNode for one model node while holding the node's own SyncRoot lock,
        /// registers it in the reverse map, and subscribes to the node's update and child events.
        /// Throws when SyncRoot is null, with the node's name in the message.
        /// </summary>
        private TreeNode BuildTreeNode(INode node)
        {
            object syncRoot = node.SyncRoot;

            if (syncRoot == null)
            {
                string name = node.GetName(_context);
                throw new NullReferenceException(string.Format("INode.SyncRoot for '{0}' is null ", name));
            }

            lock (syncRoot)
            {
                TreeNode trn = new TreeNode();
                trn.Text = node.GetName(_context);

                trn.Tag = node;

                // These entries are released automatically when the node is no longer referenced from outside
                _nodeToTreeNodeDictionary.Remove(node);
                _nodeToTreeNodeDictionary.Add(node, trn);


                // A placeholder child makes the view show an expand glyph. On expansion, Refresh
                // clears it away before adding the real children.
                if (node.GetHasChildren(_context))
                {
                    TreeNode dummyNode = new TreeNode("<dummy node>");
                    trn.Nodes.Add(dummyNode);
                }

                IUpdateable nodeUpd = node as IUpdateable;
                if (nodeUpd != null)
                {
                    // Removing before adding keeps a single subscription when the same node is
                    // built again, as happens on each rebuild of its parent.
                    nodeUpd.Updated -= OnNodeUpdated_CrossThread;
                    nodeUpd.Updated += OnNodeUpdated_CrossThread;
                }

                IBindingNode nodeBinding = node as IBindingNode;
                if (nodeBinding != null)
                {
                    nodeBinding.AfterChildAdded -= OnAfterChildAdded;
                    nodeBinding.AfterChildAdded += OnAfterChildAdded;

                    nodeBinding.AfterChildRemoved -= OnAfterChildRemoved;
                    nodeBinding.AfterChildRemoved += OnAfterChildRemoved;
                }

                return trn;
            }
        }

        /// <summary>
        /// A null sequence adds nothing; each built node raises NodeAdded once it has been
        /// inserted.
        /// </summary>
        private void AddTreeNodes(TreeNodeCollection treeNodes, IEnumerable<INode> nodes)
        {
            if (nodes == null)
                return;

            foreach (INode node in nodes)
            {
                TreeNode trn = BuildTreeNode(node);
                treeNodes.Add(trn);
                NotifyNodeAdded(node, trn);
            }
        }

        private void NotifyNodeAdded(INode node, TreeNode treeNode)
        {
            NodeAdded?.Invoke(this, node, treeNode);
        }

        /// <summary>
        /// Loads the expanding node's children and also each child's own children, so the next
        /// level shows correct expand glyphs.
        /// </summary>
        private void OnTreeNodeExpand(object sender, TreeViewCancelEventArgs e)
        {
            object context = _contextWhenExpanding ?? _context;

            TreeNode treeNode = e.Node;
            Refresh(treeNode, context);

            foreach (TreeNode treeChild in treeNode.Nodes)
            {
                Refresh(treeChild, context);
            }
        }

        /// <summary>
        /// Raises NodeSelected. Then, when the selected node's Tag implements IDialogBuilder,
        /// builds its controls and passes them on through DetailsControlUpdated. A BuildDialog
        /// exception is logged and ends the handler, a null collection raises nothing, and any
        /// other error is logged.
        /// </summary>
        private void OnAfterTreeNodeSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                TreeNode treeNode = e.Node;
                NodeSelected?.Invoke(this, treeNode.Tag as INode, treeNode);

                if (treeNode == null)
                    return;

                // Update description
                IDialogBuilder iDialogBuilder = treeNode.Tag as IDialogBuilder;
                if (iDialogBuilder != null)
                {
                    ICollection<Control> controls;

                    try
                    {
                        controls = iDialogBuilder.BuildDialog();
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("Error building Details Control for '" + treeNode.Name + "'", ex);
                        return;
                    }

                    if (controls != null)
                        DetailsControlUpdated(this, controls);
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error processing TreeNode's selection in DataView", ex);
            }
        }

        /// <summary>
        /// The sender must be the parent INode, or the cast throws. Parents that were never built
        /// into the tree are ignored. The model's index is used directly as the TreeNode position,
        /// so child order in the model and the tree must line up.
        /// </summary>
        private void OnAfterChildAdded(object sender, INode node, int index)
        {
            INode parentNode = (INode)sender;

            TreeNode parentTreeNode;
            if (!_nodeToTreeNodeDictionary.TryGetValue(parentNode, out parentTreeNode))
            {
                return;
            }

            parentTreeNode.Nodes.Insert(index, BuildTreeNode(node));
        }

        /// <summary>
        /// Removes the tree child at the index the model reports; parents without a tree node are
        /// ignored.
        /// </summary>
        private void OnAfterChildRemoved(object sender, int index)
        {
            INode parentNode = (INode)sender;

            TreeNode parentTreeNode;
            if (!_nodeToTreeNodeDictionary.TryGetValue(parentNode, out parentTreeNode))
                return;

            parentTreeNode.Nodes.RemoveAt(index);
        }

        /// <summary>
        /// Replaces all tree children with freshly built nodes; null children leave the node empty.
        /// The loop that follows only writes pairs of tree text and model name into the debug text.
        /// Exceptions are logged with the parent's name.
        /// </summary>
        private void Refresh(TreeNode treeNode, IList<INode> children, object context, SeparatorStringBuilder sbDebug)
        {
            treeNode.Nodes.Clear();
            try
            {
                AddTreeNodes(treeNode.Nodes, children);

                if (children == null)
                    return;

                int len = Math.Max(treeNode.Nodes.Count, children.Count);

                for (int i = 0; i < len; i++)
                {
                    string strTree = "";
                    string strCurr = "";

                    if (treeNode.Nodes.Count > i)
                        strTree = treeNode.Nodes[i].Text;

                    if (children.Count > i)
                        strCurr = children[i].GetName(_context);

                    if (sbDebug != null)
                        sbDebug.AppendFormat("added '{0}' - '{1}'", strTree, strCurr);
                }
            }
            catch (Exception ex)
            {
                INode treeNodeTag = (INode)treeNode.Tag;
                Log.Exception("Error processing DataView's TreeNode (" + treeNodeTag.GetName(_context) + ") childen ", ex);
            }
        }

        private void Refresh(TreeNode treeNode, object context)
        {
            INode node = (INode)treeNode.Tag;
            SeparatorStringBuilder sbDebug = CheckBuildSbDebug();
            Refresh(treeNode, node.GetChildren(context), context, sbDebug);
        }

        /// <summary>
        /// Treats tree children as stale when the counts differ or when any position's Tag is not
        /// the same model object, and then rebuilds them all. Null model children count as an empty
        /// list. Example: model [X, Y] against tree [X, Z] passes the count check, fails at index
        /// 1, and rebuilds both. A node still holding only its placeholder is normally rebuilt as
        /// well, because the placeholder's Tag is null.
        /// </summary>
        private bool CheckRefreshChildren(INode node, TreeNode treeNode, SeparatorStringBuilder sbDebug)
        {
            var children = node.GetChildren(_context);

            if (children == null)
                children = new List<INode>();

            int treeNodeChildrenCount = treeNode.Nodes.Count;

            if (children.Count != treeNodeChildrenCount)
            {
                Refresh(treeNode, children, _context, sbDebug);
                return true;
            }
            else
            {
                bool dirty = false;
                sbDebug = CheckBuildSbDebug();

                for (int i = 0; i < children.Count; i++)
                {
                    if (treeNode.Nodes[i].Tag != children[i])
                    {
                        Refresh(treeNode, children, _context, sbDebug);
                        dirty = true;
                        break;
                    }
                }

                return dirty;
            }
        }

        /// <summary>
        /// Snapshot of one tree node: its display text and, only if it was expanded, its children
        /// keyed by text.
        /// </summary>
        class NameNode
        {
            public string Name;
            public Dictionary<string, NameNode> Children;

            public NameNode(string name)
            {
                Name = name;
                Children = new Dictionary<string, NameNode>();
            }
        }

        /// <summary>
        /// Records the expanded subtree by text and points selectedNode at the record of the
        /// selected tree node. Collapsed nodes are recorded without children. Siblings with the
        /// same text share one entry, and the last one wins. Example: A expanded, with B expanded
        /// and C collapsed under it, gives A{B{...}, C{}}.
        /// </summary>
        private NameNode GetExpandedNodes(TreeNode treeNode, ref NameNode selectedNode)
        {
            NameNode nameNode = new NameNode(treeNode.Text);

            if (_treeView.SelectedNode == treeNode)
                selectedNode = nameNode;

            if (!treeNode.IsExpanded)
                return nameNode;

            foreach (TreeNode child in treeNode.Nodes)
            {
                nameNode.Children[child.Text] = GetExpandedNodes(child, ref selectedNode);
            }

            return nameNode;
        }

        /// <summary>
        /// Replays a snapshot onto rebuilt nodes, matching children by text. Nodes with no recorded
        /// children are left collapsed.
        /// </summary>
        private void ExpandNodes(TreeNode treeNode, NameNode node, NameNode selectedNode)
        {
            if (node.Children.Count != 0)
                treeNode.Expand();

            // Matching by reference against the record chosen in GetExpandedNodes restores the
            // selection.
            if (node == selectedNode)
                _treeView.SelectedNode = treeNode;

            foreach (TreeNode child in treeNode.Nodes)
            {
                NameNode expandedNode;
                if (node.Children.TryGetValue(child.Text, out expandedNode))
                    ExpandNodes(child, expandedNode, selectedNode);
            }
        }

        /// <summary>
        /// Posts the update to the UI thread with BeginInvoke, or runs it directly when already on
        /// that thread. Nothing happens while the view is being disposed.
        /// </summary>
        private void OnNodeUpdated_CrossThread(object sender)
        {
            if (_treeView.Disposing)
            {
                return;
            }

            if (_treeView.InvokeRequired)
            {
                _treeView.BeginInvoke(new Deleg<object>(OnNodeUpdated), sender);
            }
            else
            {
                OnNodeUpdated(sender);
            }
        }


        /// <summary>
        /// Runs on the UI thread. Nodes without a tree node are ignored; otherwise the text and
        /// children are refreshed and NodeUpdated is raised.
        /// </summary>
        private void OnNodeUpdated(object sender)
        {
            if (!_treeView.Created)
            {
                Log.Error("TreeView was dealocated on TreeViewModel.");
                return;
            }

            INode node = (INode)sender;

            TreeNode treeNode;
            if (!_nodeToTreeNodeDictionary.TryGetValue(node, out treeNode))
            {
                return;
            }

            UpdateTreeNode(node, treeNode);

            NodeUpdated?.Invoke(this, node, treeNode);
        }

        /// <summary>
        /// Returns a builder that joins entries with "; " only when update logging is on; null
        /// means no debug text is collected.
        /// </summary>
        private SeparatorStringBuilder CheckBuildSbDebug()
        {
            if (_printTreeNodeUpdatesToLog)
                return new SeparatorStringBuilder("; ");
            else
                return null;
        }

        private void CheckPrintSbDebug(SeparatorStringBuilder sbDebug)
        {
            if (sbDebug != null)
                Log.Debug("TreeViewModel Debug: " + sbDebug);
        }
    }
}
