/*
 * Translates FIX field tags to dense integer indexes and back. A mapper is built once from ordered
 * tag lists. The in-order tags take indexes 0..N-1, then comes a block of maxAutoFieldTag+1
 * indexes in which tag t sits at N+t, and the trailer tags follow that block. TryFromField and
 * FromField go from tag to index, and ToField goes from index to tag. Both directions read the two
 * arrays that the private Init fills from the constructors, and nothing changes those arrays
 * afterwards. The static arrays are shared tag sequences that callers concatenate into their
 * in-order lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace LorraLin.Fix
{

	#region field_index_mapper callsses


	/// <summary>
	/// Worked layout: in-order tags {5, 2}, trailer {7} and maxAutoFieldTag 10 give
	/// _firstAutoFieldIndex 2 and _firstTrailerFieldIndex 2+11=13. Tag 5 maps to 0, tag 2 to 1 and
	/// tag 7 to 13, and with auto mapping tag 3 maps to 2+3=5. ToField reverses these: 0 gives 5, 5
	/// gives 3 and 13 gives 7, while 14 throws because only one trailer exists.
	/// </summary>
	public sealed class FieldIndexMapper: IFieldIndexMapper
	{

		/// <summary>
		/// There are no explicit or trailer tags and the auto block covers 40000 tags. With auto
		/// mapping on, each tag t from 0 to 40000 maps to index t; with it off, every lookup
		/// misses.
		/// </summary>
		public FieldIndexMapper( bool autoMapUnknownFields )
			: this( autoMapUnknownFields, 40000, null, null )
		{ }

		/// <summary>
		/// The auto block is fixed at 40000 tags whatever autoMapUnknownFields is. The inner arrays
		/// are concatenated in the order given, so the first tag of the second array comes right
		/// after the last tag of the first.
		/// </summary>
		public FieldIndexMapper( bool autoMapUnknownFields, int[] trailerFieldsInOrder, params int[][] fieldsInOrder )
		{
			_maxAutoFieldTag = 40000;
			_autoMapUnknownFields = autoMapUnknownFields;
			IList<int> trailerFields = trailerFieldsInOrder;
			ICollection<int>[] assignFields = fieldsInOrder; // need to reassign array of arrays to workaround .NMock's inability to handle params properly
			Init( trailerFields, assignFields );
		}

		/// <summary>
		/// Same, with the field lists given as tags.
		/// </summary>
		public FieldIndexMapper( bool autoMapUnknownFields, int[] trailerFieldsInOrder, params FieldTag[][] fieldsInOrder )
			: this( autoMapUnknownFields, trailerFieldsInOrder, Array.ConvertAll( fieldsInOrder, tags => Array.ConvertAll( tags, tag => (int)tag ) ) )
		{ }

		/// <summary>
		/// Create a FieldIndexMapper that has no pre-defined fields implicitly defined
		/// </summary>
		/// <param name="autoMapUnknownFields">if set to <c>true</c> [auto map unknown fields].</param>
		/// <param name="maxAutoFieldTag">Creates mapping for all fields starting from <value>0</value> to <paramref name="maxAutoFieldTag"/></param>
		public FieldIndexMapper( bool autoMapUnknownFields, int maxAutoFieldTag )
			: this( autoMapUnknownFields, maxAutoFieldTag, null, null )
		{
		}

		/// <summary>
		/// maxAutoFieldTag sets both the size of the auto block and the largest tag that auto
		/// mapping accepts. Each element of fieldsInOrder must be null, which is skipped, or an
		/// actual int[], because Init enumerates the elements with an int[] cast.
		/// </summary>
		public FieldIndexMapper( bool autoMapUnknownFields, int maxAutoFieldTag, IList<int> trailerFieldsInOrder, params ICollection<int>[] fieldsInOrder )
		{
			_maxAutoFieldTag = maxAutoFieldTag;
			_autoMapUnknownFields = autoMapUnknownFields;
			Init( trailerFieldsInOrder, fieldsInOrder );
		}

		/// <summary>
		/// Holds only the concatenated in-order tags, in index order; trailer tags are not
		/// included.
		/// </summary>
		public int[] FieldsInOrder
		{
			get { return _fieldsInOrder; }
		}

		/// <summary>
		/// This is the larger of the auto limit and the largest in-order tag. Trailer tags are not
		/// considered, and with no in-order tags the result is the auto limit, because
		/// _maxManualFieldTag stays 0.
		/// </summary>
		public int MaxTagNumber
		{
			get { return Math.Max( _maxAutoFieldTag, _maxManualFieldTag ); }
		}

		/// <summary>
		/// Explicit indexes win: the lookup array covers tags up to the largest in-order or trailer
		/// tag and holds -1 for gaps. On a miss with auto mapping on, tag t goes to
		/// _firstAutoFieldIndex + t, and an ArgumentException is thrown when t exceeds the auto
		/// limit. On a miss with auto mapping off, the result is -1. A tag that is explicit and
		/// also inside the auto range still gets its explicit index.
		/// </summary>
		public int TryFromField( FieldTag fieldTag )
		{
			int r = -1;
			int tagNo = ( int )fieldTag;
			// Tags beyond the end of the array are not explicit, so they take the miss path
			// instead of indexing past the array.
			if ( tagNo < _fieldToIndexMap.Length ) {
				r = _fieldToIndexMap[tagNo];
			}
			if ( r == -1 ) {
				if ( _autoMapUnknownFields ) {
					if ( tagNo > _maxAutoFieldTag )
						throw new ArgumentException( string.Format
							( "Field {0} ({1}) is not supported by message or group. Automatic field mapping is ENABLED but FieldTag exceeds maximum allowed tag number of {2}.",
							  fieldTag.ToString(), ( int )fieldTag, _maxAutoFieldTag ) );
					// Example: with the 30-tag header as the in-order list, tag 100 lands at 130.
					r = tagNo + _firstAutoFieldIndex;
				} else {
					return -1;
				}
			}
			return r;
		}

		/// <summary>
		/// Same lookup, but a miss with auto mapping off returns int.MinValue instead of -1; a tag
		/// over the auto limit still throws.
		/// </summary>
		public int FromField( FieldTag fieldTag )
		{
			var r = TryFromField( fieldTag );
			if ( r == -1 )
				return int.MinValue;
			return r;
		}

		/// <summary>
		/// The index range decides the case. Below _firstAutoFieldIndex is an in-order index read
		/// from _indexToFieldMap, and negative indexes return FieldTag.Unknown. From
		/// _firstTrailerFieldIndex on is a trailer index, and anything in between is the auto
		/// block, where the tag is the offset into the block. An auto-block index is not checked
		/// against the explicit map, so it can return a tag that FromField places at a different
		/// index.
		/// </summary>
		public FieldTag ToField( int index )
		{
			int tagNo;
			try {
				if ( index < _firstAutoFieldIndex ) { // fields in order
					if ( index < 0 )
						return FieldTag.Unknown;
					tagNo = ( int )_indexToFieldMap[index];
				} else if ( index >= _firstTrailerFieldIndex ) { // trailer fields; the code below this condition works too well, as it would implicitly map fields in this range as well, hence the check for trailer
					// Trailers are stored right after the in-order tags in _indexToFieldMap, so
					// the offset is moved back by the size of the auto block. For example, with 30
					// in-order tags and limit 10000, index 10031 reads element 30.
					tagNo = ( int )_indexToFieldMap[index - _firstTrailerFieldIndex + _firstAutoFieldIndex];
				} else {
					tagNo = index - _firstAutoFieldIndex;
				}
				return ( FieldTag )tagNo;
			} catch ( IndexOutOfRangeException iex ) {
				throw new IndexOutOfRangeException(
					string.Format
						( "FieldIndexMapper.ToField( index={0} ) failed with _firstAutoFieldIndex={1} _firstTrailerFieldIndex={2} _indexToFieldMap.Length={3}",
						  index, _firstAutoFieldIndex, _firstTrailerFieldIndex, _indexToFieldMap.Length ), iex );
			}
		}

		/// <summary>
		/// Returns true only for in-order and trailer tags. A tag reachable only through auto
		/// mapping returns false, even when auto mapping is on.
		/// </summary>
		public bool ExplicitlyContainsField( FieldTag fieldTag )
		{
			var f = ( int )fieldTag;
			return _fieldToIndexMap.Length > f && _fieldToIndexMap[f] != -1;
		}

		/// <summary>
		/// Largest in-order tag, left at 0 when there are none.
		/// </summary>
		private int _maxManualFieldTag;
		private readonly int _maxAutoFieldTag;
		/// <summary>
		/// _firstAutoFieldIndex equals the number of in-order tags, and _firstTrailerFieldIndex is
		/// that number plus _maxAutoFieldTag + 1.
		/// </summary>
		private int _firstAutoFieldIndex;
		private int _firstTrailerFieldIndex;
		private readonly bool _autoMapUnknownFields;
		/// <summary>
		/// Indexed by tag number, with -1 where a tag has no explicit index. _indexToFieldMap holds
		/// the in-order tags and then the trailer tags, with no entries for the auto block.
		/// </summary>
		private int[] _fieldToIndexMap;
		private FieldTag[] _indexToFieldMap;
		private int[] _fieldsInOrder;


		/// <summary>
		/// Flattens the lists into a single new array so the next step sees one in-order sequence.
		/// Null lists are skipped. A non-array ICollection&lt;int&gt; element throws
		/// InvalidCastException at the int[] cast. Because the tags are copied, the mapper keeps no
		/// reference to the caller's arrays.
		/// </summary>
		private void Init( IList<int> trailingFields, params ICollection<int>[] fieldsInOrder )
		{
			int fieldsInOrderCount = 0;
			if ( fieldsInOrder != null )
				foreach ( int[] array in fieldsInOrder )
					if ( array != null )
						fieldsInOrderCount += array.Length;

			int idx = 0;
			var allFieldsInOrderArr = new int[fieldsInOrderCount];
			if ( fieldsInOrder != null )
				foreach ( int[] arr in fieldsInOrder )
					if ( arr != null )
						foreach ( int i in arr )
							allFieldsInOrderArr[idx++] = i;

			Init( trailingFields, allFieldsInOrderArr );
		}

		/// <summary>
		/// Sizes _fieldToIndexMap by the largest in-order or trailer tag and _indexToFieldMap by
		/// their combined count. In-order tags then get consecutive indexes from 0, the auto block
		/// is skipped, and trailer tags get consecutive indexes after it. A tag listed twice keeps
		/// the index of its last occurrence in _fieldToIndexMap, while each occurrence still takes
		/// an index.
		/// </summary>
		private void Init( IList<int> trailingFields, IList<int> fieldsInOrder )
		{
			var maxMandatoryFieldTag = Int32.MinValue;
			int maxIdx; // will also be used to get count of _indexToFieldMap
			if ( fieldsInOrder != null && fieldsInOrder.Count != 0 ) {
				maxMandatoryFieldTag = fieldsInOrder.Max();
				maxIdx = fieldsInOrder.Count;
				_maxManualFieldTag = maxMandatoryFieldTag;
			} else {
				maxMandatoryFieldTag = Int32.MinValue;
				maxIdx = 0;
			}

			_fieldsInOrder = new int[maxIdx];
			if ( fieldsInOrder != null )
				fieldsInOrder.CopyTo( _fieldsInOrder, 0 );


			if ( trailingFields != null && trailingFields.Count > 0 ) {
				maxIdx += trailingFields.Count;
				maxMandatoryFieldTag = Math.Max( maxMandatoryFieldTag, trailingFields.Max() );
			}

			// With no tags at all the maximum stays Int32.MinValue, so the map is zero-length and
			// every TryFromField takes the miss path.
			if ( maxMandatoryFieldTag > 0 ) {
				_fieldToIndexMap = new int[maxMandatoryFieldTag + 1];
			} else {
				_fieldToIndexMap = new int[0];
			}
			_indexToFieldMap = new FieldTag[maxIdx];

			// -1 marks tags with no explicit index, and TryFromField and ExplicitlyContainsField
			// test for it.
			for ( int i = 0; i < _fieldToIndexMap.Length; i++ ) _fieldToIndexMap[i] = -1;
			for ( int i = 0; i < _indexToFieldMap.Length; i++ ) _indexToFieldMap[i] = FieldTag.Unknown;


			// assign fields in order
			int fullIdx = 0;
			foreach ( int i in fieldsInOrder ) {
				_fieldToIndexMap[i] = fullIdx;
				_indexToFieldMap[fullIdx] = ( FieldTag )i;
				fullIdx++;
			}

			// trailingIdx tracks the trailer's position in _indexToFieldMap, which has no auto
			// block, while fullIdx tracks its index after the block.
			var trailingIdx = fullIdx;
			_firstAutoFieldIndex = fullIdx;

			// leave space for auto-mapped fields (.net won't let us resize our arrays in real-time)
			fullIdx += _maxAutoFieldTag + 1;

			_firstTrailerFieldIndex = fullIdx;

			if ( trailingFields != null && trailingFields.Count > 0 )
				foreach ( int i in trailingFields ) {
					_fieldToIndexMap[i] = fullIdx;
					_indexToFieldMap[trailingIdx] = ( FieldTag )i;
					trailingIdx++;
					fullIdx++;
				}
		}

		#region reusable field sequences

		/// <summary>
		/// Standard header sequence of 30 tags, which FixFactory_42.CreateMsgIndexMapper uses as
		/// the in-order list, so BeginString gets index 0. readonly only fixes the reference:
		/// changing an element would affect mappers built afterwards but not existing ones, because
		/// Init copies the tags.
		/// </summary>
		public static readonly int[] MessageHeader =
		{
			( int )FieldTag.BeginString,
			( int )FieldTag.BodyLength,
			( int )FieldTag.MsgType,
			( int )FieldTag.MsgSeqNum,
			( int )FieldTag.SenderCompID,
			( int )FieldTag.TargetCompID,
			( int )FieldTag.OnBehalfOfCompID,
			( int )FieldTag.DeliverToCompID,
			( int )FieldTag.SecureDataLen,
			( int )FieldTag.SecureData,
			( int )FieldTag.SenderSubID,
			( int )FieldTag.SenderLocationID,
			( int )FieldTag.TargetSubID,
			( int )FieldTag.TargetLocationID,
			( int )FieldTag.OnBehalfOfSubID,
			( int )FieldTag.OnBehalfOfLocationID,
			( int )FieldTag.DeliverToSubID,
			( int )FieldTag.DeliverToLocationID,
			( int )FieldTag.PossDupFlag,
			( int )FieldTag.PossResend,
			( int )FieldTag.SendingTime,
			( int )FieldTag.OrigSendingTime,
			( int )FieldTag.XmlDataLen,
			( int )FieldTag.XmlData,
			( int )FieldTag.MessageEncoding,
			( int )FieldTag.LastMsgSeqNumProcessed,
			( int )FieldTag.NoHops,
			( int )FieldTag.HopCompID,
			( int )FieldTag.HopSendingTime,
			( int )FieldTag.HopRefID
		};


		/// <summary>
		/// Passed as the trailer list, so these three tags sit after the auto block rather than
		/// before it.
		/// </summary>
		public static readonly int[] MessageTrailer =
		{
			( int )FieldTag.SignatureLength,
			( int )FieldTag.Signature,
			( int )FieldTag.CheckSum
		};

		/// <summary>
		/// The sequences from here on are building blocks for the constructors' params lists. Where
		/// a block lands in the index space depends on which blocks come before it.
		/// </summary>
		public static readonly int[] LegStipulations =
		{
			( int )FieldTag.NoLegStipulations,
			( int )FieldTag.LegStipulationType,
			( int )FieldTag.LegStipulationValue,
		};

		public static readonly int[] InstrumentLeg =
		{
			( int )FieldTag.LegSymbol,
			( int )FieldTag.LegSymbolSfx,
			( int )FieldTag.LegSecurityID,
			( int )FieldTag.LegSecurityIDSource,
			( int )FieldTag.NoLegSecurityAltID,
			( int )FieldTag.LegSecurityAltID,
			( int )FieldTag.LegSecurityAltIDSource,
			( int )FieldTag.LegProduct,
			( int )FieldTag.LegCFICode,
			( int )FieldTag.LegSecurityType,
			( int )FieldTag.LegSecuritySubType,
			( int )FieldTag.LegMaturityMonthYear,
			( int )FieldTag.LegMaturityDate,
			( int )FieldTag.LegCouponPaymentDate,
			( int )FieldTag.LegIssueDate,
			( int )FieldTag.LegRepoCollateralSecurityType,
			( int )FieldTag.LegRepurchaseTerm,
			( int )FieldTag.LegRepurchaseRate,
			( int )FieldTag.LegFactor,
			( int )FieldTag.LegCreditRating,
			( int )FieldTag.LegInstrRegistry,
			( int )FieldTag.LegCountryOfIssue,
			( int )FieldTag.LegStateOrProvinceOfIssue,
			( int )FieldTag.LegLocaleOfIssue,
			( int )FieldTag.LegRedemptionDate,
			( int )FieldTag.LegStrikePrice,
			( int )FieldTag.LegStrikeCurrency,
			( int )FieldTag.LegOptAttribute,
			( int )FieldTag.LegContractMultiplier,
			( int )FieldTag.LegCouponRate,
			( int )FieldTag.LegSecurityExchange,
			( int )FieldTag.LegIssuer,
			( int )FieldTag.EncodedLegIssuerLen,
			( int )FieldTag.EncodedLegIssuer,
			( int )FieldTag.LegSecurityDesc,
			( int )FieldTag.EncodedLegSecurityDescLen,
			( int )FieldTag.EncodedLegSecurityDesc,
			( int )FieldTag.LegRatioQty,
			( int )FieldTag.LegSide,
			( int )FieldTag.LegCurrency,
			( int )FieldTag.LegPool,
			( int )FieldTag.LegDatedDate,
			( int )FieldTag.LegContractSettlMonth,
			( int )FieldTag.LegInterestAccrualDate
		};

		public static readonly int[] PositionAmountData =
		{
			( int )FieldTag.PosAmtType,
			( int )FieldTag.PosAmt,
		};

		public static readonly int[] SpreadOrBenchmarkCurveData =
		{
			( int )FieldTag.Spread,
			( int )FieldTag.BenchmarkCurveCurrency,
			( int )FieldTag.BenchmarkCurveName,
			( int )FieldTag.BenchmarkCurvePoint,
			( int )FieldTag.BenchmarkPrice,
			( int )FieldTag.BenchmarkPriceType,
			( int )FieldTag.BenchmarkSecurityID,
			( int )FieldTag.BenchmarkSecurityIDSource,
		};

		public static readonly int[] UnderlyingInstrument =
		{
			( int )FieldTag.UnderlyingSymbol,
			( int )FieldTag.UnderlyingSymbolSfx,
			( int )FieldTag.UnderlyingSecurityID,
			( int )FieldTag.UnderlyingSecurityIDSource,
			( int )FieldTag.NoUnderlyingSecurityAltID,
			( int )FieldTag.UnderlyingSecurityAltID,
			( int )FieldTag.UnderlyingSecurityAltIDSource,
			( int )FieldTag.UnderlyingProduct,
			( int )FieldTag.UnderlyingCFICode,
			( int )FieldTag.UnderlyingSecurityType,
			( int )FieldTag.UnderlyingSecuritySubType,
			( int )FieldTag.UnderlyingMaturityMonthYear,
			( int )FieldTag.UnderlyingMaturityDate,
			( int )FieldTag.UnderlyingCouponPaymentDate,
			( int )FieldTag.UnderlyingIssueDate,
			( int )FieldTag.UnderlyingRepoCollateralSecurityType,
			( int )FieldTag.UnderlyingRepurchaseTerm,
			( int )FieldTag.UnderlyingRepurchaseRate,
			( int )FieldTag.UnderlyingFactor,
			( int )FieldTag.UnderlyingCreditRating,
			( int )FieldTag.UnderlyingInstrRegistry,
			( int )FieldTag.UnderlyingCountryOfIssue,
			( int )FieldTag.UnderlyingStateOrProvinceOfIssue,
			( int )FieldTag.UnderlyingLocaleOfIssue,
			( int )FieldTag.UnderlyingRedemptionDate,
			( int )FieldTag.UnderlyingStrikePrice,
			( int )FieldTag.UnderlyingStrikeCurrency,
			( int )FieldTag.UnderlyingOptAttribute,
			( int )FieldTag.UnderlyingContractMultiplier,
			( int )FieldTag.UnderlyingCouponRate,
			( int )FieldTag.UnderlyingSecurityExchange,
			( int )FieldTag.UnderlyingIssuer,
			( int )FieldTag.EncodedUnderlyingIssuerLen,
			( int )FieldTag.EncodedUnderlyingIssuer,
			( int )FieldTag.UnderlyingSecurityDesc,
			( int )FieldTag.EncodedUnderlyingSecurityDescLen,
			( int )FieldTag.EncodedUnderlyingSecurityDesc,
			( int )FieldTag.UnderlyingCPProgram,
			( int )FieldTag.UnderlyingCPRegType,
			( int )FieldTag.UnderlyingCurrency,
			( int )FieldTag.UnderlyingQty,
			( int )FieldTag.UnderlyingPx,
			( int )FieldTag.UnderlyingDirtyPrice,
			( int )FieldTag.UnderlyingEndPrice,
			( int )FieldTag.UnderlyingStartValue,
			( int )FieldTag.UnderlyingCurrentValue,
			( int )FieldTag.UnderlyingEndValue,
		};


		public static readonly int[] YieldData =
		{
			( int )FieldTag.YieldType,
			( int )FieldTag.Yield,
			( int )FieldTag.YieldCalcDate,
			( int )FieldTag.YieldRedemptionDate,
			( int )FieldTag.YieldRedemptionPrice,
			( int )FieldTag.YieldRedemptionPriceType,
		};

		public static readonly int[] OrderQtyData =
		{
			( int )FieldTag.OrderQty,
			( int )FieldTag.CashOrderQty,
			( int )FieldTag.OrderPercent,
			( int )FieldTag.RoundingDirection,
			( int )FieldTag.RoundingModulus,
		};

		public static readonly int[] FinancingDetails =
		{
			( int )FieldTag.AgreementDesc,
			( int )FieldTag.AgreementID,
			( int )FieldTag.AgreementDate,
			( int )FieldTag.AgreementCurrency,
			( int )FieldTag.TerminationType,
			( int )FieldTag.StartDate,
			( int )FieldTag.EndDate,
			( int )FieldTag.DeliveryType,
			( int )FieldTag.MarginRatio,
		};

		/// <summary>
		/// Used as a block in the order mappers and, on its own, as the fallback template for
		/// NoRelatedSym entries.
		/// </summary>
		public static readonly int[] Instrument =
		{
			( int )FieldTag.Symbol,
			( int )FieldTag.SymbolSfx,
			( int )FieldTag.SecurityID,
			( int )FieldTag.SecurityIDSource,
			( int )FieldTag.NoSecurityAltID,
			( int )FieldTag.SecurityAltID,
			( int )FieldTag.SecurityAltIDSource,
			( int )FieldTag.Product,
			( int )FieldTag.CFICode,
			( int )FieldTag.SecurityType,
			( int )FieldTag.SecuritySubType,
			( int )FieldTag.MaturityMonthYear,
			( int )FieldTag.MaturityDate,
			( int )FieldTag.CouponPaymentDate,
			( int )FieldTag.IssueDate,
			( int )FieldTag.RepoCollateralSecurityType,
			( int )FieldTag.RepurchaseTerm,
			( int )FieldTag.RepurchaseRate,
			( int )FieldTag.Factor,
			( int )FieldTag.CreditRating,
			( int )FieldTag.InstrRegistry,
			( int )FieldTag.CountryOfIssue,
			( int )FieldTag.StateOrProvinceOfIssue,
			( int )FieldTag.LocaleOfIssue,
			( int )FieldTag.RedemptionDate,
			( int )FieldTag.StrikePrice,
			( int )FieldTag.StrikeCurrency,
			( int )FieldTag.OptAttribute,
			( int )FieldTag.ContractMultiplier,
			( int )FieldTag.CouponRate,
			( int )FieldTag.SecurityExchange,
			( int )FieldTag.Issuer,
			( int )FieldTag.EncodedIssuerLen,
			( int )FieldTag.EncodedIssuer,
			( int )FieldTag.SecurityDesc,
			( int )FieldTag.EncodedSecurityDescLen,
			( int )FieldTag.EncodedSecurityDesc,
			( int )FieldTag.Pool,
			( int )FieldTag.ContractSettlMonth,
			( int )FieldTag.CPProgram,
			( int )FieldTag.CPRegType,
			( int )FieldTag.NoEvents,
			( int )FieldTag.DatedDate,
			( int )FieldTag.InterestAccrualDate,
		};


		public static readonly int[] InstrumentExtension =
		{
			( int )FieldTag.DeliveryForm,
			( int )FieldTag.PctAtRisk,
			( int )FieldTag.NoInstrAttrib,
			( int )FieldTag.InstrAttribType,
			( int )FieldTag.InstrAttribValue
		};

		public static readonly int[] Events =
		{
			( int )FieldTag.EventType,
			( int )FieldTag.EventDate,
			( int )FieldTag.EventPx,
			( int )FieldTag.EventText,
		};

		public static readonly int[] SecurityAltId =
		{
			( int )FieldTag.SecurityAltID,
			( int )FieldTag.SecurityAltIDSource,
		};

		public static readonly int[] LegSecurityAltId =
		{
			( int )FieldTag.LegSecurityAltID,
			( int )FieldTag.LegSecurityAltIDSource,
		};

		#endregion
	}
	#endregion
}
