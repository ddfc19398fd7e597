/*
 * Exposes the IInstrument properties over the Underlying-prefixed tags of the mapper's field set,
 * so an underlying instrument can be read and written through the same interface as a main
 * instrument. Each property reads or writes one tag in _fields directly. The typed views
 * SecurityIDSource, SecurityTypeEnum and SecurityExchange share their tag with a string view and
 * convert through Util helpers.
 */
#region Using Directives

using System;
using LorraLin.Fix;

#endregion

namespace LorraLin.Fix
{
	/// <summary>
	/// Maps the underlying instrument fields.
	/// </summary>
	public class UnderlyingInstrumentMapper : FieldMapper, IInstrument
	{
		#region Properties

		public string Symbol
		{
			get { return _fields.GetString(FieldTag.UnderlyingSymbol); }
			set { _fields.SetString(FieldTag.UnderlyingSymbol, value); }
		}

		public string SecurityID
		{
			get { return _fields.GetString(FieldTag.UnderlyingSecurityID); }
			set { _fields.SetString(FieldTag.UnderlyingSecurityID, value); }
		}

		/// <summary>
		/// Both this typed view and SecurityIDSourceString read and write the same
		/// UnderlyingSecurityIDSource tag.
		/// </summary>
		public SecurityIDSource SecurityIDSource
		{
			get { return _fields.GetCodedIntEnum<SecurityIDSource>(FieldTag.UnderlyingSecurityIDSource, LorraLin.Fix.SecurityIDSource.Undefined); }
			set { _fields.SetCodedIntEnum<SecurityIDSource>(FieldTag.UnderlyingSecurityIDSource, value, LorraLin.Fix.SecurityIDSource.Undefined); }
		}

		public string SecurityIDSourceString
		{
			get { return _fields.GetString(FieldTag.UnderlyingSecurityIDSource); }
			set { _fields.SetString(FieldTag.UnderlyingSecurityIDSource, value); }
		}

		public string CFICode
		{
			get { return _fields.GetString(FieldTag.UnderlyingCFICode); }
			set { _fields.SetString(FieldTag.UnderlyingCFICode, value); }
		}

		public string SecurityType
		{
			get { return _fields.GetString(FieldTag.UnderlyingSecurityType); }
			set { _fields.SetString(FieldTag.UnderlyingSecurityType, value); }
		}

		/// <summary>
		/// Virtual so subclasses can change the mapping. Both directions go through the
		/// SecurityType string property and therefore the UnderlyingSecurityType tag.
		/// </summary>
		public virtual SecurityType SecurityTypeEnum
		{
			get { return Util.ToSecurityType(SecurityType); }
			set { SecurityType = Util.ToSecurityTypeString ( value ); }
		}

		/// <summary>
		/// A missing exchange string yields Exchange.Unknown without calling the converter; the
		/// setter stores the converter's string form under UnderlyingSecurityExchange.
		/// </summary>
		public Exchange SecurityExchange
		{
			get
			{
				string sSecurityExchange = SecurityExchangeString;

				if (sSecurityExchange != null)
					return Util.ToSecurirtyExchange(sSecurityExchange);
				else
					return Exchange.Unknown;
			}
			set { SecurityExchangeString = Util.ToSecurityExchangeString(value); }
		}

		public string SecurityExchangeString
		{
			get { return _fields.GetString(FieldTag.UnderlyingSecurityExchange); }
			set { _fields.SetString(FieldTag.UnderlyingSecurityExchange, value); }
		}

		public DateTime MaturityDate
		{
			get { return _fields.GetDate(FieldTag.UnderlyingMaturityDate); }
			set { _fields.SetDate(FieldTag.UnderlyingMaturityDate, value); }
		}

		public double ContractMultiplier
		{
			get { return _fields.GetDoubleOrMinValue(FieldTag.UnderlyingContractMultiplier); }
			set { _fields.SetDouble(FieldTag.UnderlyingContractMultiplier, value);}
		}

		public double StrikePrice
		{
			get { return _fields.GetDoubleOrMinValue(FieldTag.UnderlyingStrikePrice); }
			set { _fields.SetDouble(FieldTag.UnderlyingStrikePrice, value);}
		}

		public IGroup<ISecurityAltID> SecurityAltIDs
		{
			get
			{
				return null;
			}
		}

		#endregion
	}
}
