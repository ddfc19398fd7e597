using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;

namespace LorraLin.App.Action
{
    /// <summary>
    /// Lays out one button per visible action in a control collection (e.g. a flow panel's).
    /// Each Build replaces the buttons of the previous one; a click runs the button's action.
    /// </summary>
    public class ActionListControlFactory
    {
        private readonly Control.ControlCollection _controls;
        private readonly List<Button> _buttons = new List<Button>();

        public ActionListControlFactory(Control.ControlCollection controls)
        {
            _controls = controls;
        }

        /// <summary>
        /// Appended to the text of an action that asks for it (ActionProp.IncludeCountForMultiple)
        /// when it stands for several targets; {0} is the count, e.g. " ({0})" gives "Cancelar (3)".
        /// </summary>
        public string AppendTargetCountFormat { get; set; }

        public Padding ButtonPadding { get; set; }

        public int ButtonMinHeight { get; set; }

        public void Build(IList<IAction> actions)
        {
            foreach (var button in _buttons)
            {
                _controls.Remove(button);
                button.Dispose();
            }
            _buttons.Clear();

            foreach (var action in actions)
            {
                if (!action.Visible)
                    continue;
                var button = new Button();
                button.Text = GetText(action, AppendTargetCountFormat);
                button.Image = action.GetIcon(null, 16, 16);
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
                button.Enabled = action.Enabled;
                button.AutoSize = true;
                button.Padding = ButtonPadding;
                button.MinimumSize = new Size(0, ButtonMinHeight);
                button.Tag = action;
                button.Click += OnActionClick;
                _buttons.Add(button);
                _controls.Add(button);
            }
        }

        /// <summary>
        /// The action's text, with the target count appended when the action asks for it and
        /// stands for more than one target.
        /// </summary>
        internal static string GetText(IAction action, string appendTargetCountFormat)
        {
            var text = action.GetText(null);
            var composite = action as ICompositeAction;
            if (appendTargetCountFormat != null && composite != null && composite.NumChildActions > 1 &&
                action.HasProp(ActionProp.IncludeCountForMultiple))
            {
                text += string.Format(appendTargetCountFormat, composite.NumChildActions);
            }
            return text;
        }

        private void OnActionClick(object sender, System.EventArgs e)
        {
            ((IAction)((Control)sender).Tag).Run(null);
        }
    }
}
