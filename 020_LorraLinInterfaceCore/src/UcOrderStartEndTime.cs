/*
 * Groups the start, suspend and end time pickers and an optional end date for an order form. The
 * time setters pass values through Utils.CreateTodayDateTime, and the visibility flags are kept in
 * fields and reapplied in OnLoad. Init has to run before TimeUpdate is read: it builds a
 * TimeUpdate from the registry, hands it the start and end pickers, both checkboxes, the
 * validator, error provider and time source, updates it, adds the pickers to validation and
 * registers online help for each field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class UcOrderStartEndTime : UserControl
    {
        public UcOrderStartEndTime()
        {
            InitializeComponent();
        }

        private bool _endDateVisible;
        private bool _suspendTimeVisible;
        private TimeUpdate _timeUpdate;
        private IRegistry _context;

        internal TimeUpdate TimeUpdate { get { return _timeUpdate; } }

        /// <summary>
        /// Shows or hides the suspend label and picker together; OnLoad applies the stored value
        /// again.
        /// </summary>
        [DefaultValue(false)]
        public bool SuspendTimeVisible
        {
            get { return _suspendTimeVisible; }
            set
            {
                _suspendTimeVisible = value;
                lblSuspendTime.Visible = value;
                dtpSuspendTime.Visible = value;
            }
        }

        [DefaultValue(false)]
        public bool SuspendTimeEnabled
        {
            get { return _suspendTimeVisible; }
            set
            {
                lblSuspendTime.Enabled = value;
                dtpSuspendTime.Enabled = value;
            }
        }

        /// <summary>
        /// The setter normalizes through Utils.CreateTodayDateTime; the getter returns the picker's
        /// value unchanged.
        /// </summary>
        public DateTime StartTime
        {
            get { return dtpStartTime.Value; }
            set { dtpStartTime.Value = Utils.CreateTodayDateTime(value); }
        }

        public DateTime EndTime
        {
            get { return dtpEndTime.Value; }
            set { dtpEndTime.Value = Utils.CreateTodayDateTime(value); }
        }

        public DateTime SuspendTime
        {
            get { return dtpSuspendTime.Value; }
            set { dtpSuspendTime.Value = Utils.CreateTodayDateTime(value); }
        }

        public DateTimePicker DtpStartTime
        {
            get { return dtpStartTime; }
        }

        public DateTimePicker DtpEndTime
        {
            get { return dtpEndTime; }
        }

        public DateTimePicker DtpEndDate
        {
            get { return dtpEndDate; }
        }

        /// <summary>
        /// Kept in a field so OnLoad can apply it again after the designer has set the controls'
        /// visibility.
        /// </summary>
        public bool EndDateVisible
        {
            get
            {
                return _endDateVisible;
            }
            set
            {
                dtpEndDate.Visible = value;
                chkEndDate.Visible = value;
                _endDateVisible = value;
            }
        }
        public CheckBox ChkUseExecutionStartTime
        {
            get { return chkStartTime; }
        }

        public bool UseExecutionStartTime
        {
            get { return chkStartTime.Checked; }
            set { chkStartTime.Checked = value; }
        }

        /// <summary>
        /// TimeUpdate stays null until this runs. The suspend picker is not handed to TimeUpdate or
        /// to the validated controls.
        /// </summary>
        internal void Init(IRegistry context, OrderFormUtils utils, UcOnlineHelp onlineHelp)
        {
            _context = context;
            _timeUpdate = new TimeUpdate(_context);
            _timeUpdate.Validator = utils.ErrorValidator;
            _timeUpdate.SetChkStartTime(chkStartTime, true, false);
            _timeUpdate.DtpEndDate = dtpEndDate;
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.LblEndTime = lblEndTime;
            _timeUpdate.DtpStartTime = dtpStartTime;

            _timeUpdate.ErrorProvider = utils.ErrorProvider;
            _timeUpdate.TimeSource = _context.Get<ITimeSource>();
            _timeUpdate.SetChkEndDate(chkEndDate, true);
            // Runs only after every picker, checkbox, provider and time source has been assigned.
            _timeUpdate.Update();

            // Places the error icon to the left of each validated picker.
            utils.ErrorProvider.SetIconAlignment(dtpStartTime, ErrorIconAlignment.MiddleLeft);
            utils.ErrorProvider.SetIconAlignment(dtpEndTime, ErrorIconAlignment.MiddleLeft);
            utils.ErrorProvider.SetIconAlignment(dtpEndDate, ErrorIconAlignment.MiddleLeft);

            utils.AddValidatedControls(dtpStartTime, dtpEndTime, dtpEndDate);

            UcOnlineHelp o = onlineHelp;
            // Each picker is registered before SetRelatedControl, which only logs and returns when
            // its master has no help text.
            o.SetHelpText(dtpStartTime, OnlineHelpTexts.StartTime);
            o.SetRelatedControl(dtpStartTime, chkStartTime);

            o.SetHelpText(dtpEndTime, OnlineHelpTexts.EndTime);
            o.SetRelatedControl(dtpEndTime, lblEndTime);

            // Runs after chkStartTime received the start-time text as a related control, so this
            // replaces it; swapping the order would leave the checkbox showing the start-time
            // help.
            o.SetHelpText(chkStartTime, OnlineHelpTexts.UseExecutionStartTime);

            o.SetHelpText(dtpEndDate, OnlineHelpTexts.EndDate);
            o.SetRelatedControl(dtpEndDate, chkEndDate);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblSuspendTime.Text = Resources.SuspendTimeTitle;
            // Self-assignment pushes the stored flag into the label and picker, overriding any
            // visibility that resources set during InitializeComponent.
            SuspendTimeVisible = SuspendTimeVisible;
            chkEndDate.Visible = _endDateVisible;
            dtpEndDate.Visible = _endDateVisible;
        }

        private void UcOrderStartEndTime_Validating(object sender, CancelEventArgs e)
        {
        }
    }
}
