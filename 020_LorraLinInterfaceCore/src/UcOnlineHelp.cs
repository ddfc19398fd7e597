/*
 * Shows context help in a read-only rich text box for the control under the mouse or, failing
 * that, for the focused control of a form. Callers register help per control with SetHelpText,
 * which turns a title, body, tags and warning into an RTF document stored in a dictionary;
 * SetRelatedControl copies a registered entry to further controls. Init must supply the owner
 * form, because a 250 ms timer polls the cursor against that form and rewrites the box only when
 * the resolved control changes. The timer runs while this control is visible and switches itself
 * off once this control or the form can no longer be used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class UcOnlineHelp : UserControl
    {
        /// <summary>
        /// Starts read-only with the generic prompt, which the timer replaces as soon as it
        /// resolves a registered control.
        /// </summary>
        public UcOnlineHelp()
        {
            InitializeComponent();
            rtbMessage.ReadOnly = true;
            ShowHelpText(Resources.ClickOrPassMouseOverFieldForHelp);

            var borderPainter = new BorderPainter(this);
            borderPainter.Color = System.Drawing.Color.FromArgb(0xC0, 0xC0, 0xC0);
            rtbMessage.AllowDrop = false;
        }

        /// <summary>
        /// Last controls whose text was shown, one found by focus and one by cursor; the timer
        /// compares against them so the box is rewritten only on a change.
        /// </summary>
        private Control _curActiveControl;
        private Control _curAtPointControl;
        /// <summary>
        /// Maps each control to a complete RTF document; registering the same control again
        /// replaces its entry.
        /// </summary>
        private readonly Dictionary<Control, string> _helpTextDic = new Dictionary<Control, string>();
        private Form _ownerForm;
        private int _maxHeight = 200;

        public int MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        /// <summary>
        /// Help appears only after this call, since with no owner form the first tick turns the
        /// timer off. The timer starts here only if already visible; otherwise VisibleChanged
        /// starts it later.
        /// </summary>
        public void Init(Form ownerForm)
        {
            _ownerForm = ownerForm;
            tmTick.Enabled = Visible;
        }

        public void ShowHelpText(string text)
        {
            ShowHelpRtf(ToRtf(text));
        }

        /// <summary>
        /// Forgets both trackers so the next tick shows the current control's text again, even if
        /// that control has not changed.
        /// </summary>
        public void RefreshText()
        {
            _curActiveControl = null;
            _curAtPointControl = null;
        }

        public void SetHelpText(Control control, HelpText helpText)
        {
            // A null helpText passes all nulls on, which still yields an entry with an empty bold
            // title and a line break.
            var text = helpText == null ? null : helpText.Text;
            var title = helpText == null ? null : helpText.Title;
            var endTags = helpText == null ? null : helpText.EndTags;
            var warning = helpText == null ? null : helpText.Warning;

            SetHelpText(control, title, text, endTags, warning);
        }

        public void SetHelpText(Control control, string title, string text, string endTags)
        {
            SetHelpText(control, title, text, endTags, null);
        }

        public void SetHelpText(Control control, string title, string text, string endTags, string warning)
        {
            // Builds an RTF fragment by hand. For title "Start", text "a" + newline + "b" and
            // endTags "x" the result is \b Start\b0 \line a\line b \i x\i0 . Because it always
            // contains \line, ToRtf only wraps it and does not convert it again.
            if (text != null)
                text = text.Replace(Environment.NewLine, "\\line ");

            var resultText = "";
            resultText += "\\b " + title + "\\b0 \\line " + text;
            if (!string.IsNullOrEmpty(endTags))
                resultText += " \\i " + endTags + "\\i0 ";

            if (!string.IsNullOrEmpty(warning))
                resultText += " \\line \\b Atenção:\\b0 " + warning;

            SetHelpText(control, resultText);
        }

        private void ShowHelpRtf(string text)
        {
            rtbMessage.Rtf = text;
        }

        public void SetHelpText(Control control, string helpText)
        {
            SetHelpRtf(control, ToRtf(helpText));
        }

        /// <summary>
        /// Copies the master's stored RTF, so the master must be registered first; otherwise this
        /// only logs and returns. The copy is taken now, so later changes to the master's text do
        /// not reach these controls.
        /// </summary>
        public void SetRelatedControl(Control master, params Control[] controls)
        {
            string initialText;
            if (!_helpTextDic.TryGetValue(master, out initialText))
            {
                string formText = "";
                Form form = ControlUtils.GetTopLevelForm(master);

                if (form != null)
                    formText = form.Text;

                Log.Error("DEBUG: Help related control can't be set. No help text set on master control '{0}' of Form '{1}' - {2}.",
                    master.Name, formText, ThreadTracker.GetCurThreadStackTraceString());
                return;
            }
            foreach (Control control in controls)
            {
                _helpTextDic[control] = initialText;
            }
        }

        /// <summary>
        /// Text that contains \line is treated as a ready RTF body; any other text goes through
        /// OnlineHelpTexts.ToRtf first. Both are wrapped in a minimal rtf1/ansi header before
        /// reaching the box's Rtf setter.
        /// </summary>
        private static String ToRtf(string text)
        {
            if (!text.Contains("\\line"))
                text = OnlineHelpTexts.ToRtf(text);
            return @"{\rtf1\ansi " + text + @" }";
        }

        private void SetHelpRtf(Control control, String helpText)
        {
            _helpTextDic[control] = helpText;
        }

        private void tmTick_Tick(object sender, EventArgs e)
        {
            // Stops polling once this control or the owner form is unusable; only Init or a
            // visibility change turns it back on.
            if (!Created || IsDisposed || _ownerForm == null || _ownerForm.IsDisposed)
            {
                tmTick.Enabled = false;
                return;
            }

            Point curPos = Cursor.Position;
            Control control = GetChildAtPoint(_ownerForm, curPos);
            // Unnamed inner controls are attributed to their nearest named ancestor, which is the
            // control that gets registered.
            while (control != null && String.IsNullOrEmpty(control.Name))
            {
                control = control.Parent;
            }

            if (control == null)
                return;

            string text;
            // The cursor wins: a newly hovered registered control is shown and the focus check is
            // skipped for this tick.
            if (_helpTextDic.TryGetValue(control, out text))
            {
                if (control != _curAtPointControl)
                {
                    _curAtPointControl = control;
                    ShowHelpRtf(text);
                    return;
                }
            }
            else
            {
                // Leaving registered controls clears the tracker, so hovering the same one again
                // shows its text again.
                _curAtPointControl = null;
            }

            // Reached when the cursor brings nothing new; focused-control text is shown only when
            // focus has moved to a different registered control.
            control = GetActiveControl(_ownerForm);
            if (control != null && _helpTextDic.TryGetValue(control, out text) && control != _curActiveControl)
            {
                if (_curActiveControl != null)
                    ShowHelpRtf(text);
                _curActiveControl = control;
            }
        }

        /// <summary>
        /// Descends through visible children, converting the screen point at each level, and
        /// returns the deepest control under it, or the given control when no child is there.
        /// </summary>
        private Control GetChildAtPoint(Control control, Point pointInScreen)
        {
            Point pointInControl = control.PointToClient(pointInScreen);
            Control child = control.GetChildAtPoint(pointInControl, GetChildAtPointSkip.Invisible);
            if (child == null)
                return control;
            return GetChildAtPoint(child, pointInScreen);
        }

        /// <summary>
        /// Follows ActiveControl through nested containers down to the innermost focused control;
        /// the result can be null.
        /// </summary>
        private Control GetActiveControl(IContainerControl form)
        {
            Control control = form.ActiveControl;
            IContainerControl formControl = control as IContainerControl;
            if (formControl == null)
                return control;
            return GetActiveControl(formControl);
        }

        /// <summary>
        /// Ties polling to visibility, so a hidden help panel does no work.
        /// </summary>
        private void UcOnlineHelp_VisibleChanged(object sender, EventArgs e)
        {
            if (DesignMode || Disposing || !Created)
                return;

            tmTick.Enabled = Visible;
        }

        private void UpdateSize()
        {
            if (!Visible || !VScrollVisible || Height >= _maxHeight)
                return;

            const int stepHeight = 10;
            Height += stepHeight;

            Refresh();
            rtbMessage.PerformLayout();

            if (Visible && VScrollVisible && Height < _maxHeight)
                UpdateSize();
        }
        /// <summary>
        /// True when the box's client area is narrower than its bounds by at least one scrollbar
        /// width, which means a vertical scrollbar is shown.
        /// </summary>
        private bool VScrollVisible
        {
            get
            {
                var rect = rtbMessage.ClientRectangle;
                var sizeDif = rtbMessage.Size.Width - rect.Width; 
                return sizeDif >= SystemInformation.VerticalScrollBarWidth;
            }
        }

        /// <summary>
        /// Needed because ShortcutsEnabled is off in the designer, which turns off the built-in
        /// Ctrl+C.
        /// </summary>
        private void rtbMessage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.C && e.Control)
                rtbMessage.Copy();
        }

        /// <summary>
        /// Copies the selection, or the whole text when nothing is selected, as both RTF and
        /// Unicode text.
        /// </summary>
        private void tsiCopy_Click(object sender, EventArgs e)
        {
            var text = rtbMessage.SelectedText;
            var rtf = rtbMessage.SelectedRtf;

            if (string.IsNullOrEmpty(text)) 
            {
                text = rtbMessage.Text;
                rtf = rtbMessage.Rtf;
            }

            // Bare \n breaks become \r\n for plain-text pastes; text that already holds any \r is
            // left unchanged.
            if(!text.Contains('\r')) 
                text = text.Replace("\n", "\r\n");

            var dataObj = new DataObject();
            dataObj.SetText(rtf, TextDataFormat.Rtf);
            dataObj.SetText(text, TextDataFormat.UnicodeText);
            Clipboard.Clear();
            Clipboard.SetDataObject(dataObj);
        }

        /// <summary>
        /// Parts of one help entry, turned into RTF by SetHelpText(Control, HelpText).
        /// </summary>
        public class HelpText
        {
            public string Title;
            public string Text;
            public string EndTags;
            public string Warning;

            public HelpText(HelpText other)
            {
                Title = other.Title;
                Text = other.Text;
                EndTags = other.EndTags;
                Warning = other.Warning;
            }

            public HelpText(string title, string text, string endTags = null)
                : this(title, text, endTags, null)
            { }

            public HelpText(string title, string text, string endTags, string warning)
            {
                // Every '&' is removed, so a caption such as "&Copiar" becomes the title "Copiar".
                Title = title == null ? null : title.Replace("&", "");
                Text = text;
                EndTags = endTags;
                Warning = warning;
            }

            /// <summary>
            /// The new title is assigned directly and so keeps any '&amp;' characters.
            /// </summary>
            public HelpText MakeCopyWithDifTitle(string title)
            {
                HelpText result = new HelpText(this);
                result.Title = title;
                return result;
            }

        }
    }
}
