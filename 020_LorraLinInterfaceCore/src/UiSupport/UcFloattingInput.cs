using System;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.UiSupport
{
    /// <summary>
    /// Componente que permite arma una lista de items autocompletable
    /// a partir de un textbox editable y una lista desplegable.
    /// </summary>
    public partial class UcFloattingInput : UserControl
    {
        /// <summary>
        /// Empty default handlers let these events be raised without a null check.
        /// </summary>
        public event Deleg<object, string> SymbolSet = (a, b) => { };
        public event Deleg<object, string> CmbTextChanged = (a, b) => { };

        public UcFloattingInput()
        {
            InitializeComponent();
            // Re-running the setter makes the button texts and images match the initial enabled
            // state, replacing the designer's placeholder texts.
            this.OkButtonVisible = this.OkButtonVisible;
        }

        public event Deleg<object, string> DelayedTextChanged;
        /// <summary>
        /// Created lazily and only when DelayedTextChanged has a subscriber; one instance is reused
        /// for every edit.
        /// </summary>
        System.Windows.Forms.Timer _timer;
        private int _textChangedDelay = 500;

        private bool _active = true;
        private bool _watchKeyPressAtParentForm = false;
        private Form _parentForm;
        private IButtonControl _originalAcceptButton;
        private IButtonControl _originalCancelButton;


        public int TextChangedDelay { get => _textChangedDelay; set => _textChangedDelay = value; }
        /// <summary>
        /// Indica si el control está activo
        /// </summary>
        public bool Active { get => _active;
            set { 
                _active = value;
                // Deactivating also hides the box if it is showing.
                if (!_active) this.Hide();
                MakeActive(value);
            }
        }

        public bool WatchKeyPressAtParentForm { get => _watchKeyPressAtParentForm; set => _watchKeyPressAtParentForm = value; }
    
        /// <summary>
        /// Indica si el botón OK debe estar habilitado o no.
        /// </summary>
        public bool OkButtonVisible
        {
            get { return btnOk.Enabled; }
            set
            {
                btnOk.Enabled = value;
                if (value)
                {
                    btnCancel.Image = Resources.button_cancel;
                    btnCancel.Text = Resources.CancelAction;
                    btnOk.Text = Resources.OkAction;
                }
                else
                {
                    btnCancel.Image = Resources.close;
                    btnCancel.Text = Resources.CloseAction;
                    btnOk.Text = Resources.AutomaticAbrev4;
                }
            }
        }

        /// <summary>
        /// Retorna el control ComboBox interno
        /// </summary>
        public ComboBox Cmb
        {
            get { return cmb; }
        }

        public Button BtnOk { get => btnOk; }

        /// <summary>
        /// Muestra el control y lo lleva al frente,
        /// posteriormente le da el foco.
        /// </summary>
        /// <returns>True si se le dio el foco al control</returns>
        public bool ShowAndFocus()
        {
            this.Show();
            this.BringToFront();
            if (!cmb.Focused)
            {
                cmb.Focus();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Agrega un control a la lista de controles monitoreados
        /// buscando pulsaciones apropiadas del usuario para mostrar el control.
        /// </summary>
        /// <param name="control"></param>
        public void AddWatchedControl(Control control)
        {
            // Removing before adding keeps one subscription when the same control is registered
            // more than once.
            control.KeyPress -= OnControlKeyPress;
            control.KeyPress += OnControlKeyPress;
        }

        /// <summary>
        /// Establece el texto escribiéndolo como el usuario, lo que desencadena dos eventos CmbTextChanged y DelayedTextChanged
        /// </summary>
        /// <param name="value"></param>
        public void SetTextAsUser(string value)
        {
            cmb.Text = value;
            // Setting Text in code does not raise TextUpdate, so the handler is called directly to
            // fire both change events.
            cmb_TextUpdate(this, new EventArgs());
        }

        private void cmbSymbol_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void cmb_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
            if (e.KeyCode == Keys.Return)
            {
                AcceptSymbol();
            }
        }

        private void cmb_TextUpdate(object sender, EventArgs e)
        {
            CmbTextChanged(this, cmb.Text);
            // Without a DelayedTextChanged subscriber the timer is never created or started.
            if (DelayedTextChanged != null)
            {
                var timer = GetOrCreateDelayedTextUpdatedTimer();
                timer.Interval = _textChangedDelay;
                timer.Stop();  // It starts every time. If the timer is started and the user changes, it restarts.
                timer.Start(); // When the user stops changing and stops the delay time, TextChanged is fired.
            }
        }

        private void UpdateDefaultButtons()
        {
            if (_parentForm == null) return;
            // Only a button that is not already ours is remembered, so repeated calls never
            // overwrite the saved originals with btnOk or btnCancel.
            if (_parentForm.AcceptButton != btnOk)
                _originalAcceptButton = _parentForm.AcceptButton;
            if (_parentForm.CancelButton != btnCancel)
                _originalCancelButton = _parentForm.CancelButton;
            _parentForm.AcceptButton = btnOk;
            _parentForm.CancelButton = btnCancel;
        }

        private void RestoreDefaultButtons()
        {
            if (_parentForm.AcceptButton == btnOk)
                _parentForm.AcceptButton = _originalAcceptButton;
            if (_parentForm.CancelButton == btnCancel)
                _parentForm.CancelButton = _originalCancelButton;
        }

        private void AcceptSymbol()
        {
            // Subscribers get the trimmed text before the box hides.
            SymbolSet(this, cmb.Text.Trim());
            Hide();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            AcceptSymbol();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        void MakeActive(bool active)
        {
            var parent = this.ParentForm;
            if (parent != null)
            {
                // KeyPreview lets the form's KeyPress see keys before the focused child does.
                parent.KeyPreview = true;
                _parentForm = parent;
                if (active)
                    UpdateDefaultButtons();
                else
                    RestoreDefaultButtons();
                // Unsubscribing first keeps a single handler across the calls from Load and
                // ParentChanged, and turning the flag off removes it.
                parent.KeyPress -= OnControlKeyPress;
                if (_watchKeyPressAtParentForm)
                    parent.KeyPress += OnControlKeyPress;
            }
        }

        void OnControlKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only a letter or digit typed while the box is hidden and active opens it, and that
            // character becomes the first text. Handled stops the source control from also
            // receiving it.
            if (!Visible && _active && Char.IsLetterOrDigit(e.KeyChar))
            {
                ShowAndFocus();
                e.Handled = true;
                cmb.Text = e.KeyChar.ToString();
                // The caret goes after the first character so the next keystroke appends instead
                // of replacing it.
                cmb.Select(cmb.Text.Length, 0);
            }
            // Escape arrives here as KeyPress character 27.
            if ((e.KeyChar == (char)Keys.Escape) && Visible && cmb.Focused)
                Hide();
        }

        private void UcFloattingInput_ParentChanged(object sender, EventArgs e)
        {
            if (_active)
                MakeActive(true);
        }

        private void UcFloattingInput_Load(object sender, EventArgs e)
        {
            MakeActive(_active);
        }

        private void UcFloattingInput_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
                cmb.Focus();
        }

        private System.Windows.Forms.Timer GetOrCreateDelayedTextUpdatedTimer()
        {
            if (_timer == null)
            {
                _timer = new System.Windows.Forms.Timer();
                _timer.Tick += OnDelayedTextUpdatedTimer;
            }
            return _timer;
        }

        private void OnDelayedTextUpdatedTimer(object sender, EventArgs e)
        {
            _timer.Stop(); // Important because Tick is fired forever every time.
            DelayedTextChanged(this, cmb.Text);
        }
    }
}
