/*
 * A condition leaf holding a constant number, returned by EvalDouble, with a lazily built edit
 * widget that PendingEditString and AcceptEdit forward to, giving null and false while no widget
 * exists.
 */
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding.Condition
{
	class DoubleValue : BaseStatament, IStatement {

		public double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		double IStatement.EvalDouble() {
			return _value;
		}

		public override string ToString() {
			return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string PendingEditString
		{
			get {
				var control = _control;
				return control == null ? null : control.EditString;
			}
		}

		public override bool AcceptEdit()
		{
			var control = _control;
			return control == null ? false : control.AcceptEdit();
		}

		public override Control BuildControl() {
			// An existing widget is reused only while it is created; otherwise a new one is made
			// and bound to this statement.
			var control = _control;
			if ((control != null) && control.Created)
				return control;

			control = new DoubleValueWidget();
			control.Statement = this;
			_control = control;
			return control;
		}

		/// <summary>
		/// Copies only the number; the clone has no widget until BuildControl is called on it.
		/// </summary>
		public override object Clone() {
			var statement = new DoubleValue();
			statement.Value = this.Value;
			return statement;
		}

		private double _value = double.MinValue;
		private DoubleValueWidget _control;
	}
}
