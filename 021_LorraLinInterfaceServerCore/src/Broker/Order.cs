using System;
using LorraLin.Fix;

namespace LorraLin.Broker
{
	/// <summary>
	/// A broker order held as execution report fields.
	/// </summary>
	public class Order : ExecutionReportMapper, IOrder, IFixOrder
	{
		public Order(IFieldSet fields)
			: base(fields)
		{
		}

		public Order(Order other)
			: base((IFieldSet)other.FieldSet.Clone())
		{
			UserData = other.UserData;
		}

		public object UserData { get; set; }

		/// <summary>
		/// Shown as a double, as robot orders hold it; the FIX field is an int.
		/// </summary>
		public new double? MaxShow
		{
			get => base.MaxShow;
			set => base.MaxShow = value.HasValue ? (int?)Math.Round(value.Value) : null;
		}

		/// <summary>
		/// TransactTime (UTC) falls on the local today.
		/// </summary>
		public bool IsTodayOrder => TransactTime.ToLocalTime().Date == DateTime.Today;

		public void CopyFrom(IOrder other)
		{
			CopyFields((IFieldMapper)other, false);
		}

		public override object Clone(IFieldSet fieldSet) => new Order(fieldSet);

		public override object Clone() => new Order(this);
	}
}
