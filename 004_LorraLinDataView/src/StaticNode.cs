/*
 * A tree node with a fixed name and a child list that callers or subclasses fill directly.
 * Children are returned as the same list object on each call, and that list also serves as
 * SyncRoot. A dialog builder callback, when set, supplies the controls for BuildDialog, which
 * otherwise returns null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    public class StaticNode : INode
    {
        protected IList<INode> _children;
        protected string _name;
        private object _userData;
        private RetDeleg<ICollection<Control>, INode> _buildDialogCallback;
        
        public StaticNode(string name)
        {
           _name = name;
           _children = new List<INode>();
        }


        /// <summary>
        /// Leaves _name and _children unset. A subclass must assign _children before GetHasChildren
        /// or GetChildren is called, as BindingStaticNode does.
        /// </summary>
        protected StaticNode()
        {
        }

        public bool GetHasChildren(object context)
        {
           return _children.Count != 0;
        }

        /// <summary>
        /// Ignores the context and returns the live list, so additions made through it are seen by
        /// later calls.
        /// </summary>
        public virtual IList<INode> GetChildren(object context)
        {
            return _children;
        }

        public string GetName(object context)
        {
            return _name;
        }

        public object UserData
        {
           get { return _userData; }
           set { _userData = value; }
        }

        public ICollection<Control> BuildDialog()
        {
            if (_buildDialogCallback != null)
            {
                return _buildDialogCallback(this);
            }
           return null;
        }
        
        public object SyncRoot
        {
            get { return _children; }
        }
        
        public RetDeleg<ICollection<Control>, INode> BuildDialogCallback
        {
            get { return _buildDialogCallback; }
            set { _buildDialogCallback = value; }
        }
    }
}
