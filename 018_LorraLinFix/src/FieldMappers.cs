/*
 * Maps FIX message fields and repeating groups onto typed interface properties by reading and
 * writing tags in an underlying IFieldSet. Each message or entry mapper keeps no field values of
 * its own: property getters and setters go straight to the wrapped field set, and Clone(IFieldSet)
 * builds a new mapper of the same type over another set. Mappers whose messages carry repeating
 * groups create GroupMapper objects, keyed by a count tag and a start tag, and register them on
 * the field set. Some also attach a template field set that lists the tags an entry may hold. The
 * single-item group mappers at the end keep their values in a local list, write the count tag into
 * the parent field set on Add, and read Count back from that parent.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Linq.Expressions;

namespace LorraLin.Fix
{
    #region Parties

    /// <summary>
    /// Exposes one party entry's ID, ID source and role. The parameterless constructor creates it
    /// without a field set; the other wraps an existing one.
    /// </summary>
    public class PartyMapper : FieldMapper, IParty
    {
        public PartyMapper()
            : base()
        {
        }

        public PartyMapper(IFieldSet fieldSet)
            : base(fieldSet)
        {
        }

        /// <summary>
        /// Stored as a plain string under PartyID, with no conversion in either direction.
        /// </summary>
        string LorraLin.Fix.IParty.PartyID
        {
            get
            {
                return _fields.GetString(FieldTag.PartyID);
            }
            set
            {
                _fields.SetString(FieldTag.PartyID, value);
            }
        }

        /// <summary>
        /// The getter narrows the coded int to a byte before casting to the enum, and the setter
        /// stores the enum's byte value, so both directions use the same byte representation of
        /// PartyIDSource.
        /// </summary>
        PartyIDSource LorraLin.Fix.IParty.PartyIDSource
        {
            get
            {
                return (PartyIDSource)(byte)_fields.GetCodedInt(FieldTag.PartyIDSource).Value;
            }
            set
            {
                _fields.SetCodedInt(FieldTag.PartyIDSource, (byte)value);
            }
        }

        /// <summary>
        /// PartyRole.Undefined is the default passed to both the read and the write. The setter
        /// casts to IWriteableFieldSet, so the wrapped set must implement that interface or the
        /// cast throws InvalidCastException.
        /// </summary>
        PartyRole LorraLin.Fix.IParty.PartyRole
        {
            get
            {
                return _fields.GetIntEnum<PartyRole>(FieldTag.PartyRole, PartyRole.Undefined);
            }
            set
            {
                ((IWriteableFieldSet)_fields).SetIntEnum<PartyRole>(FieldTag.PartyRole, value, PartyRole.Undefined);
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Copies no values itself: all state lives in the field set, so the new mapper sees
        /// exactly what the passed set holds.
        /// </summary>
        public override object Clone(IFieldSet fieldSet)
        {
            return new PartyMapper(fieldSet);
        }

        #endregion       
    }

    #endregion

    #region RejectMapper

    /// <summary>
    /// Maps the Reject message; the base constructor receives MsgType.Reject along with the field
    /// set.
    /// </summary>
    internal class RejectMapper : MessageMapper, IReject
    {
        public RejectMapper(IFieldSet fields)
            : base(fields, MsgType.Reject)
        {
        }

        /// <summary>
        /// -1 stands for "absent": when GetInt yields no value, for example on a Reject without
        /// RefSeqNum, the getter returns -1 instead of throwing.
        /// </summary>
        int IRejectMessage.RefSeqNum
        {
            get
            {
                int? retVal = _fields.GetInt(FieldTag.RefSeqNum);
                if (retVal.HasValue)
                    return retVal.Value;
                else
                    return -1;
            }
            set
            {
                ((IWriteableFieldSet)_fields).SetInt(FieldTag.RefSeqNum, value);
            }
        }

        /// <summary>
        /// Falls back to FieldTag.Unknown when RefTagID is not present; the setter passes the same
        /// value as its default.
        /// </summary>
        FieldTag IReject.RefTagID
        {
            get
            {
                return _fields.GetIntEnum<FieldTag>(FieldTag.RefTagID, FieldTag.Unknown);
            }
            set
            {
                ((IWriteableFieldSet)_fields).SetIntEnum<FieldTag>(FieldTag.RefTagID, value, FieldTag.Unknown);
            }
        }
        
        /// <summary>
        /// RefMsgType is held as a coded int and read back as a MsgType, with MsgType.Unknown as
        /// the fallback for both the read and the write.
        /// </summary>
        MsgType IRejectMessage.RefMsgType
        {
            get
            {
                return _fields.GetCodedIntEnum<MsgType>(FieldTag.RefMsgType, MsgType.Unknown);
            }
            set
            {
                ((IWriteableFieldSet)_fields).SetCodedIntEnum<MsgType>(FieldTag.RefMsgType, value, MsgType.Unknown);
            }
        }

        /// <summary>
        /// Uses SessionRejectReason.Undefined as the default in both directions, following the same
        /// pattern as the other enum-valued properties.
        /// </summary>
        SessionRejectReason LorraLin.Fix.IReject.SessionRejectReason
        {
            get
            {
                return _fields.GetIntEnum<SessionRejectReason>(FieldTag.SessionRejectReason, SessionRejectReason.Undefined);
            }
            set
            {
                ((IWriteableFieldSet)_fields).SetIntEnum<SessionRejectReason>(FieldTag.SessionRejectReason, value, SessionRejectReason.Undefined);
            }
        }

        /// <summary>
        /// Free text is read and written as a raw string under the Text tag.
        /// </summary>
        string LorraLin.Fix.IReject.Text
        {
            get
            {
                return _fields.GetString(FieldTag.Text);
            }
            set
            {
                _fields.SetString(FieldTag.Text, value);
            }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new RejectMapper(fieldSet);
        }
    }

    #endregion

    #region ResendRequestMapper

    /// <summary>
    /// Declares no fields of its own, so every value comes through the MessageMapper base created
    /// with MsgType.ResendRequest.
    /// </summary>
    public class ResendRequestMapper : MessageMapper, IResendRequest
    {
        public ResendRequestMapper(IFieldSet fields)
            : base(fields, MsgType.ResendRequest)
        {
        }

        #region ICloneable Members

        public override object Clone(IFieldSet fieldSet)
        {
            return new ResendRequestMapper(fieldSet);
        }

        #endregion   
    }

    #endregion

    #region SecurityAltID

    internal sealed class SecurityAltID : AllMapper, ISecurityAltID
    {
        public SecurityAltID()
            : base(MsgType.Undefined)
        {
        }
     
        public override object Clone(IFieldSet fieldSet)
        {
            return new SecurityAltID()
            {
                FieldSet = fieldSet
            };
        }
    }

    #endregion

    #region SecurityListMapper

    /// <summary>
    /// Maps a SecurityList message whose securities form the NoRelatedSym repeating group; the
    /// group is built once in the constructor.
    /// </summary>
    internal sealed class SecurityListMapper : MessageMapper, ISecurityList
    {
        private IGroup<ISecurity> _securities;

        public SecurityListMapper(IFieldSet fields)
            : base(fields, MsgType.SecurityList)
        {
            // Runs after the base constructor, so the field set is already attached when the group
            // is registered on it.
            _securities = InitSecuritiesGroup(fields);
        }

        /// <summary>
        /// Creates a group keyed by the NoRelatedSym count and the Symbol start tag, whose entries
        /// are SecurityListRelatedSymMapper instances. If the field set already holds a
        /// NoRelatedSym group, its template is copied so new entries use the same tag layout. Then
        /// the new group is registered with AddGroup, and the same object is returned as the
        /// IGroup&lt;ISecurity&gt; view.
        /// </summary>
        private IGroup<ISecurity> InitSecuritiesGroup(IFieldSet fields)
        {
            GroupMapper<SecurityListRelatedSymMapper, ISecurity> fieldSetCreator = new GroupMapper<SecurityListRelatedSymMapper, ISecurity>(FieldTag.NoRelatedSym, FieldTag.Symbol);

            IGroup templateGroup = fields.GetGroup(FieldTag.NoRelatedSym);
            if(templateGroup != null)
                fieldSetCreator.TemplateFieldSet = templateGroup.TemplateFieldSet;

            fields.AddGroup(fieldSetCreator);

            return fieldSetCreator;
        }

        /// <summary>
        /// Returns the group built in the constructor; it is not rebuilt when this property is
        /// read.
        /// </summary>
        IGroup<ISecurity> ISecurityList.Securities
        {
            get
            {
                return _securities;
            }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new SecurityListMapper(fieldSet);
        }

      
    }

    #endregion

    #region SecurityListRelatedSymMapper

    /// <summary>
    /// Maps one security entry of a security list, together with its nested alternate-ID and
    /// underlying-instrument groups.
    /// </summary>
    public sealed class SecurityListRelatedSymMapper : AllMapper, ISecurity
    {
        /// <summary>
        /// Both group fields stay null until a field set is assigned, because only the FieldSet
        /// setter calls InitGroups.
        /// </summary>
        IGroup<ISecurityAltID> _securityAltIDs;
        IGroup<IInstrument> _underlyingInstruments;

        public SecurityListRelatedSymMapper()
            : base(MsgType.Undefined)
        {
        }

        /// <summary>
        /// Overrides only the setter. It assigns the base first so the new set is in place, then
        /// rebuilds both nested groups against it, so every assignment (including the one in Clone)
        /// binds fresh group mappers.
        /// </summary>
        public override IFieldSet FieldSet
        {
            set
            {
                base.FieldSet = value;
                InitGroups(value);
            }
        }

        public IGroup<ISecurityAltID> SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        IGroup<IInstrument> ISecurity.UnderlyingInstruments
        {
            get { return _underlyingInstruments; }
        }

        /// <summary>
        /// Checks the entry's own SecurityIDSource first, then walks the alternate IDs in order,
        /// and the first match wins. For example, if the main source differs and the second of two
        /// alternate entries has the requested source, that entry's SecurityAltID is returned. When
        /// nothing matches, the result is null.
        /// </summary>
        public string GetSecurityID(SecurityIDSource source)
        {
            if (SecurityIDSource == source)
                return SecurityID;

            foreach (ISecurityAltID item in SecurityAltIDs)
            {
                if (item.SecurityAltIDSource == source)
                {
                    return item.SecurityAltID;
                }
            }
            return null;
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new SecurityListRelatedSymMapper()
            {
                FieldSet = fieldSet
            };
        }

        /// <summary>
        /// Builds one group mapper per nested group, keyed by count tag and start tag, and passes
        /// each to the inherited InitGroup along with a method that builds a template field set for
        /// that group.
        /// </summary>
        protected override void InitGroups(IFieldSet fields)
        {

            var securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
            var underlyingInstruments = new GroupMapper<UnderlyingInstrumentMapper, IInstrument>(FieldTag.NoUnderlyings, FieldTag.UnderlyingSymbol);
            _securityAltIDs = InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields, securityAltIDs, CreateHardcodedSecurityAltIDs);
            _underlyingInstruments = InitGroup<IInstrument>(FieldTag.NoUnderlyings, fields, underlyingInstruments, CreateHardcodedUnderlyingInstruments);
        }
        /// <summary>
        /// Template index for alternate-ID entries: the two listed tags plus the InstrumentLeg and
        /// LegStipulations index lists from FieldIndexMapper.
        /// </summary>
        private IFieldSet CreateHardcodedSecurityAltIDs()
        {
            var securityAltIDsTemplateIndex = new FieldIndexMapper(false, null,
                    FieldIndexMapper.InstrumentLeg,
                    FieldIndexMapper.LegStipulations,
                    new int[] { 455, 456 });

            return new DefaultMappedFieldSet(securityAltIDsTemplateIndex);
        }

        /// <summary>
        /// Template index for underlying-instrument entries. The array order is the tag order the
        /// template holds, so new tags should be inserted where they belong in that sequence rather
        /// than appended.
        /// </summary>
        private IFieldSet CreateHardcodedUnderlyingInstruments()
        {
            var underlyingInstrumentsTemplateIndex = new FieldIndexMapper(false, null,
                     FieldIndexMapper.InstrumentLeg,
                     FieldIndexMapper.LegStipulations,
                     new int[]{
                //UnderlyingInstrument
                    311,//UnderlyingSymbol,
                    312,//UnderlyingSymbolSfx,
                    309,//UnderlyingSecurityID,
                    305,//UnderlyingSecurityIDSource,
                    457,// NoUnderlyingSecurityAltID,
                    458,// UnderlyingSecurityAltID,
                    459,// UnderlyingSecurityAltIDSource,
                    462,//UnderlyingProduct,
                    463,//UnderlyingCFICode,
                    310,//UnderlyingSecurityType,
                    763,//UnderlyingSecuritySubType,
                    313,//UnderlyingMaturityMonthYear,
                    542,//UnderlyingMaturityDate,
                    24,//IssueDate,
                    242,//UnderlyingCouponPaymentDate,
                    243,//UnderlyingIssueDate,
                    244,//UnderlyingRepoCollateralSecurityType,
                    245,//UnderlyingRepurchaseTerm,
                    246,//UnderlyingReportDate,
                    256,//UnderlyingRepurchaseRate
                    595,//UnderlyingFactor
                    592,//UnderlyingCreditRating,
                    593,//UnderlyingInstrRegistry,
                    594,//UnderlyingCountryOfIssue,
                    247,//UnderlyingStateOrProvinceOfIssue,
                    316,//UndlyingInstrumentLocale,
                    941,//UnderlyingRedemptionDate,
                    317,//UnderlyingStrikePrice,
                    436,//UnderlyingStrikeCurrency,
                    435,//UndlyStrikeMultiplier,
                    308,//UndlyStrikeValue,
                    306,//UnderlyingOptAttribute,
                    362,//UnderlyingCurrency,
                    363,//UnderlyingCurrencyMultiplier,
                    307,//UnderlyingContractMultiplier,
                    364,//UnderlyingCouponRate,
                    365,//UnderlyingFixedAmount,
                    877,//UnderlyingBenchmarkCurveCurrency,
                    878,//UnderlyingBenchmarkCurveName,
                    318,//UnderlyingBenchmarkCurvePoint,
                    879,//UnderlyingBenchmarkPrice,
                    810,//UnderlyingBenchmarkYield,
                    882,//UnderlyingBenchmarkSecurityIDSource,
                    883,//NoUnderlyingBenchmarkSecurityIDs,
                    884,//UnderlyingBenchmarkSecurityID,
                    885,//UnderlyingBenchmarkSecurityType,
                    886//UnderlyingBenchmarkCurvePoint,
                });

            return new DefaultMappedFieldSet(underlyingInstrumentsTemplateIndex);
        }

    }

    #endregion

    #region SecurityListRequestMapper

    /// <summary>
    /// Maps a SecurityListRequest. Its only repeating group is the security alternate IDs, and each
    /// constructor call registers a fresh group on the field set.
    /// </summary>
    internal class SecurityListRequestMapper : MessageMapper, ISecurityListRequest
    {
        GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;
        public SecurityListRequestMapper(IFieldSet fields)
            : base(fields, MsgType.SecurityListRequest)
        {
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
            fields.AddGroup(_securityAltIDs);
        }

        /// <summary>
        /// Implemented explicitly for IInstrument, so it is visible only through that interface and
        /// returns the group registered in the constructor.
        /// </summary>
        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new SecurityListRequestMapper(fieldSet);
        }
    }

    #endregion

    #region SecurityStatusMsg

    /// <summary>
    /// Maps a SecurityStatus message and sets up its alternate-ID group through the inherited
    /// InitGroup and the inherited template builder CreateHardcodedInstrumentSecurityAltIDs.
    /// </summary>
    public class SecurityStatusMapper : MessageMapper, ISecurityStatus
    {
        IGroup<ISecurityAltID> _securityAltIDs;

        public SecurityStatusMapper(IFieldSet fields)
            : base(fields, MsgType.SecurityStatus)
        {
            _securityAltIDs = InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields, new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID), CreateHardcodedInstrumentSecurityAltIDs);
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new SecurityStatusMapper(fieldSet);
        }
    }

    #endregion

    #region SequenceResetMsg

    /// <summary>
    /// Has no members beyond construction and cloning; all reads and writes go through the
    /// MessageMapper base with MsgType.SequenceReset.
    /// </summary>
    internal class SequenceResetMapper : MessageMapper, ISequenceReset
    {
        public SequenceResetMapper(IFieldSet fields)
            : base(fields, MsgType.SequenceReset)
        {
        }

        #region ICloneable Members

        public override object Clone(IFieldSet fieldSet)
        {
            return new SequenceResetMapper(fieldSet);
        }

        #endregion
    }

    #endregion

    #region TestRequestMapper

    internal class TestRequestMapper : MessageMapper, ITestRequest
    {
        public TestRequestMapper(IFieldSet fields)
            : base(fields, MsgType.TestRequest)
        {
        }

        /// <summary>
        /// TestReqID is stored and returned as a plain string with no conversion.
        /// </summary>
        String ITestRequest.TestReqID
        {
            get
            {
                return _fields.GetString(FieldTag.TestReqID);
            }
            set
            {
                _fields.SetString(FieldTag.TestReqID, value);
            }
        }

        #region ICloneable Members

        public override object Clone(IFieldSet fieldSet)
        {
            return new TestRequestMapper(fieldSet);
        }

        #endregion
    }

    #endregion

    #region TradeReports

    /// <summary>
    /// Extends the single-order mapping with a Sides repeating group and security alternate IDs,
    /// under MsgType.TradeCaptureReport.
    /// </summary>
    internal class TradeCaptureReportMapper : OrderSingleMapper, ITradeCaptureReport
    {
        GroupMapper<SideMapper, ISide> _sides;
        IGroup<ISecurityAltID> _securityAltIDs;

        public TradeCaptureReportMapper(IFieldSet fields)
            : base(fields, MsgType.TradeCaptureReport)
        {
            // Sides are keyed by NoSides as the count tag and Side as the start tag. The template
            // that follows lists the tags a side entry may hold, in the order given.
            _sides = new GroupMapper<SideMapper, ISide>(FieldTag.NoSides, FieldTag.Side);
            _sides.TemplateFieldSet = new DefaultMappedFieldSet(
                   new FieldIndexMapper(false, null,
                    new int[]{
                    	54,//Side,
						37,//OrderID,
						198,//SecondaryOrderID,
						11,//ClOrdID,
						526,//SecondaryClOrdID,
						
						66,//ListID,
						453,//NoPartyIDs,
						1,//Account,
						
						660,//AcctIDSource,
						581,//AccountType,
						81,//ProcessCode,						
						
						575,//OrderInputDevice,
						576,//OrdCapacity,
						635,//QuoteSource
						578,//TradeOriginationDate,
						579,//TrdType,
						821,//CrossedIndicator,
						15,//Currency,
						376,//ComplianceID,
						377,//SolicitedFlag,
						
						528,//OrderCapacity,
                        529,//OrderRestrictions,
                        582,//CustOrderCapacity,			
						40,//OrdType,
						
						18,//ExecInst,
						483,//TransBkdTime,
					336,//TradingSessionID,
					625,//TradingSessionSubID,

					943,//ContractSettlMonth,
						
						12,//Commission
						13,//CommType
						479,//CommCurrency,
						497,//FundRenewWay
						381,//GrossTradeAmt,
						157,//NumDaysInterest
						230,//ExDate
						158,//AccruedInterestRate
						159,//AccruedInterestAmt
						738,//InterestAtMaturity,
	                    920,//AccumulatedAccruedInterest,
                        921,//NetMoney
                        922,//SettlCurrencyAmt,
                        238,//Concession,
                        237,//TotalTakedown,
                        118,//NetMoney,
                        119,//SettlCurrAmt,
                        120,//SettlCurrency,
                        155,//SettlDate,
                        156,//SettlDate,
                        77,//PositionEffect,
                        58,//Text
                        354,//EncodedTextLen,
                        355,//EncodedText,
                        752,//SettlDate2,
                        518,//NoUnderlyings,
                        232,//ContractMultiplier,
                        136,//NoMiscFees,
                        825,//MiscFeeType,
                        826,//MiscFeeCurrency,
                        591,//Pool,
                        70, //AllocID
                        78, // NoAllocs
                    })
                    );

            // Set up before NoSides is written and before the sides group is added.
            _securityAltIDs = InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields, new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID), CreateHardcodedInstrumentSecurityAltIDs);

            ((IWriteableFieldSet)fields).SetInt(FieldTag.NoSides, 0);
            // Adding the group after the count is set lets later Adds update NoSides through this
            // field set; the sides of a group already there (a cloned report) move over and count again.
            TryAddGroup(_sides);
        }

        #region ITradeCaptureReport Members

        /// <summary>
        /// Public as well as part of ITradeCaptureReport. It returns the group object created in
        /// the constructor.
        /// </summary>
        public IGroup<ISide> Sides
        {
            get { return _sides; }
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        #endregion

        #region ICloneable Members

        public override object Clone(IFieldSet fieldSet)
        {
            return new TradeCaptureReportMapper(fieldSet);
        }

        #endregion
    }

    /// <summary>
    /// Entry mapper for one side of a trade report. It declares nothing itself; every field comes
    /// from AllMapper created with MsgType.Undefined.
    /// </summary>
    public class SideMapper : AllMapper, ISide
    {
        public SideMapper()
            : base(MsgType.Undefined)
        {
        }
    }

    #endregion

    #region SingleItemGroupMapper
    /// <summary>
    /// Group that has only one field as a group item. 
    /// </summary>
    internal class SingleItemGroupMapper<T> : IList<T>
    {
        /// <summary>
        /// Stays null until ParentFieldSet is set. UpdateParentCount skips the write while it is
        /// null, but Count and RemoveAt use it directly.
        /// </summary>
        IFieldSet _parentFields;
        FieldTag _groupCountTag;

        /// <summary>
        /// Only stored and returned through GroupCountTagRequired; nothing else in this class reads
        /// it.
        /// </summary>
        bool _groupCountTagRequired;
        protected FieldTag _singleItemTag;
        /// <summary>
        /// Local copy of the group values. Add, the indexer, enumeration, Contains and CopyTo all
        /// work on this list, not on the parent field set.
        /// </summary>
        protected List<T> _items = new List<T>();

        /// <summary>
        /// The item tag comes first and the count tag second.
        /// </summary>
        public SingleItemGroupMapper(FieldTag singleItemTag, FieldTag groupCountTag)
        {
            _singleItemTag = singleItemTag;
            _groupCountTag = groupCountTag;
        }

        public IFieldSet TemplateFieldSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IFieldMapper NewItemMapper()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each item holds only this one tag, so it also serves as the group's start tag.
        /// </summary>
        public FieldTag StartTag
        {
            get { return _singleItemTag; }
        }

        public FieldTag GroupCountTag
        {
            get { return _groupCountTag; }
        }

        public IList<IFieldMapper> Items
        {
            get { throw new NotImplementedException(); }
        }

        public int[] FieldsInOrder
        {
            get { throw new NotImplementedException(); }
        }

        public IFieldSet ParentFieldSet
        {
            get
            {
                return _parentFields;
            }
            set
            {
                _parentFields = value;
            }
        }

        /// <summary>
        /// Counts the local list. Count, by contrast, reads the count tag from the parent, so the
        /// two agree only after Add has written the count.
        /// </summary>
        public int NumLoadedGroupItems
        {
            get { return _items.Count; }
        }

        public bool GroupCountTagRequired
        {
            get
            {
                return _groupCountTagRequired;
            }
            set
            {
                _groupCountTagRequired = value;
            }
        }

        public IFieldSet NewItemFieldSet()
        {
            throw new NotImplementedException();
        }

        public void Add(IFieldMapper item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True only for the item tag; the count tag is not reported as part of the group.
        /// </summary>
        public bool ExplicitlyContainsField(FieldTag fieldTag)
        {
            return (fieldTag == _singleItemTag);
        }
        public void ClearGroup()
        {
            _items.Clear();
        }

        public IFieldMapper GetGroupItem(int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Edits only the local list and returns false when the index is past its end; the parent's
        /// count tag is left as it was.
        /// </summary>
        public bool RemoveGroupItem(int index)
        {
            if (_items.Count > index)
            {
                _items.RemoveAt(index);
                return true;
            }

            return false;
        }

        public object Clone()
        {
            return Clone(GroupCloneOptions.All);
        }

        /// <summary>
        /// Builds a group with the same two tags and copies the item references when options shares
        /// a bit with GroupCloneOptions.All. The parent field set is not carried over, so the clone
        /// needs ParentFieldSet set before Count or Add can reach a parent.
        /// </summary>
        public object Clone(GroupCloneOptions options)
        {
            SingleItemGroupMapper<T> group = new SingleItemGroupMapper<T>(_singleItemTag, _groupCountTag);

            if ((options & GroupCloneOptions.All) != 0)
            {
                group._items.AddRange(_items);
            }

            return group;
        }

        public T this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                _items[index] = value;
            }
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            throw new System.InvalidOperationException("GroupMapper.Insert() is not supported");
        }

        /// <summary>
        /// GetIntOrMinValue signals "absent" with int.MinValue, which is turned into 0. A parent
        /// without the count tag therefore reports an empty group, while a parent holding 3 reports
        /// 3 whatever the local list holds.
        /// </summary>
        public int Count
        {
            get
            {
                int count = _parentFields.GetIntOrMinValue(_groupCountTag);
                if (count == int.MinValue)
                    return 0;
                return count;
            }
        }

        /// <summary>
        /// Unlike RemoveGroupItem, this delegates to the parent field set, addressing the group by
        /// its count tag.
        /// </summary>
        public void RemoveAt(int index)
        {
            _parentFields.RemoveGroupItem(_groupCountTag, index);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Appends, then rewrites the parent's count tag with the new list size; for example, the
        /// third Add sets the count tag to 3.
        /// </summary>
        public void Add(T item)
        {
            _items.Add(item);
            UpdateParentCount();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Copies the local items starting at arrayIndex, so the array needs room for
        /// NumLoadedGroupItems elements from that position.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            int count = _items.Count;
            for (int i = 0; i < count; i++, arrayIndex++)
            {
                array[arrayIndex] = _items[i];
            }
        }

        public bool Remove(T item)
        {
            throw new System.InvalidOperationException("GroupMapper.Remove() is not supported");
        }

        /// <summary>
        /// Routed to ClearGroup, which empties only the local list.
        /// </summary>
        void ICollection<T>.Clear()
        {
            this.ClearGroup();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Writes the list size as the parent's count tag, and does nothing while no parent is set.
        /// </summary>
        private void UpdateParentCount()
        {
            if (_parentFields != null)
                ((IWriteableFieldSet)_parentFields).SetInt(_groupCountTag, _items.Count);
        }
    }

    /// <summary>
    /// Needed to implement it to non-generic interface. 
    /// </summary>
    internal abstract class EnumSingleItemGroupMapper
    {
        /// <summary>
        /// Lets callers add a raw integer without knowing the generic enum type.
        /// </summary>
        public abstract void AddInt(int value);
    }

    /// <summary>
    /// Same local-list group as above, but also exposed as an IGroup whose items can be turned into
    /// field mappers.
    /// </summary>
    internal class IntEnumSingleItemGroupMapper<T> : EnumSingleItemGroupMapper, IGroup, IList<T>
    {
        IFieldSet _parentFields;
        FieldTag _groupCountTag;

        bool _groupCountTagRequired;
        protected FieldTag _singleItemTag;
        protected List<T> _items = new List<T>();

        public IntEnumSingleItemGroupMapper(FieldTag singleItemTag, FieldTag groupCountTag)
        {
            _singleItemTag = singleItemTag;
            _groupCountTag = groupCountTag;
        }

        public IFieldSet TemplateFieldSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IFieldMapper NewItemMapper()
        {
            throw new NotImplementedException("EnumSingleItemGroupMapper.NewItemMapper() can't be used. If you really need it, instance this class in another way.");
        }

        public FieldTag StartTag
        {
            get { return _singleItemTag; }
        }

        public FieldTag GroupCountTag
        {
            get { return _groupCountTag; }
        }

        public IList<IFieldMapper> Items
        {
            get { throw new NotImplementedException(); }
        }

        public int[] FieldsInOrder
        {
            get { throw new NotImplementedException(); }
        }

        public IFieldSet ParentFieldSet
        {
            get
            {
                return _parentFields;
            }
            set
            {
                _parentFields = value;
            }
        }

        public int NumLoadedGroupItems
        {
            get { return _items.Count; }
        }

        public bool GroupCountTagRequired
        {
            get
            {
                return _groupCountTagRequired;
            }
            set
            {
                _groupCountTagRequired = value;
            }
        }

        public IFieldSet NewItemFieldSet()
        {
            throw new NotImplementedException();
        }

        public void Add(IFieldMapper item)
        {
            throw new NotImplementedException();
        }

        public bool ExplicitlyContainsField(FieldTag fieldTag)
        {
            return (fieldTag == _singleItemTag);
        }

        public void ClearGroup()
        {
            _items.Clear();
        }

        /// <summary>
        /// Wraps one value in a new field set whose index contains only the item tag, converting
        /// the value with DataConversion.FromObject. An index at or beyond the list size throws
        /// InvalidOperationException naming the index and the type.
        /// </summary>
        public virtual IFieldMapper GetGroupItem(int index)
        {
            if (_items.Count <= index)
                throw new System.InvalidOperationException(string.Format("Item #{0} is not present in SingleItemGroupMapper<{1}>", index, typeof(T).Name));

            T value = _items[index];
            var fieldSet = new DefaultMappedFieldSet(
                new FieldIndexMapper(false, new int[0], new int[][] { new int[] { (int)_singleItemTag } }));
            fieldSet.SetData(_singleItemTag, DataConversion.FromObject(value));

            return new FieldMapper(fieldSet);
        }

        public bool RemoveGroupItem(int index)
        {
            if (_items.Count > index)
            {
                _items.RemoveAt(index);
                return true;
            }

            return false;
        }

        public object Clone()
        {
            return Clone(GroupCloneOptions.All);
        }

        /// <summary>
        /// Same cloning rule as the non-enum group: tags are always copied, items only when options
        /// shares a bit with All.
        /// </summary>
        public object Clone(GroupCloneOptions options)
        {
            IntEnumSingleItemGroupMapper<T> group = new IntEnumSingleItemGroupMapper<T>(_singleItemTag, _groupCountTag);

            if ((options & GroupCloneOptions.All) != 0)
            {
                group._items.AddRange(_items);
            }

            return group;
        }

        public T this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                _items[index] = value;
            }
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            throw new System.InvalidOperationException("GroupMapper.Insert() is not supported");
        }

        /// <summary>
        /// Reads the parent's count tag the same way as above, with 0 when the tag is absent.
        /// </summary>
        public int Count
        {
            get
            {
                int count = _parentFields.GetIntOrMinValue(_groupCountTag);
                if (count == int.MinValue)
                    return 0;
                return count;
            }
        }

        public void RemoveAt(int index)
        {
            _parentFields.RemoveGroupItem(_groupCountTag, index);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Appends and then writes the new size into the parent's count tag when a parent is set.
        /// </summary>
        public void Add(T item)
        {
            _items.Add(item);
            UpdateParentCount();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            int count = _items.Count;
            for (int i = 0; i < count; i++, arrayIndex++)
            {
                array[arrayIndex] = _items[i];
            }
        }

        public bool Remove(T item)
        {
            throw new System.InvalidOperationException("GroupMapper.Remove() is not supported");
        }

        void ICollection<T>.Clear()
        {
            this.ClearGroup();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Enum.ToObject requires T to be an enum type and throws ArgumentException otherwise. This
        /// path adds to the list without calling UpdateParentCount, so the parent's count tag is
        /// not touched.
        /// </summary>
        public override void AddInt(int value)
        {
            //DataContainer has to be serialized to the message. Assume it is an int.
            _items.Add((T)Enum.ToObject(typeof(T), value));
        }


        /// <summary>
        /// Equal only to another IGroup with the same count tag and the same number of loaded
        /// items, whose items at each index compare equal as field mappers. For example, two groups
        /// of two items each compare GetGroupItem(0) and GetGroupItem(1) pairwise and stop at the
        /// first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            IGroup grp = obj as IGroup;
            if (grp == null || GroupCountTag != grp.GroupCountTag)
                return false;



            int count = NumLoadedGroupItems;
            if (count != grp.NumLoadedGroupItems)
                return false;

            for (int i = 0; i < count; i++)
            {
                IFieldMapper mine = GetGroupItem(i);
                IFieldMapper other = grp.GetGroupItem(i);

                if (!mine.Equals(other))
                {
                    return false;
                }

            }

            return true;
        }

        private void UpdateParentCount()
        {
            if (_parentFields != null)
                ((IWriteableFieldSet)_parentFields).SetInt(_groupCountTag, _items.Count);
        }
    }

    /// <summary>
    /// Parses coded ints, that is 0/1 to actually enum.
    /// </summary>
    internal class CodedIntEnumSingleItemGroupMapper<T> : IntEnumSingleItemGroupMapper<T>, ICodedIntEnumSingleItemGroupMapper
    {
        public CodedIntEnumSingleItemGroupMapper(FieldTag singleItemTag, FieldTag groupCountTag) 
            : base(singleItemTag, groupCountTag)
        {
        }

        /// <summary>
        /// Same bounds check and one-tag field set as the base version, but the value is converted
        /// with Convert.ToInt32 and stored as CodedIntEnumData&lt;T&gt; instead of going through
        /// DataConversion.FromObject.
        /// </summary>
        public override IFieldMapper GetGroupItem(int index)
        {
            if (_items.Count <= index)
                throw new System.InvalidOperationException(string.Format("Item #{0} is not present in SingleItemGroupMapper<{1}>", index, typeof(T).Name));

            T value = _items[index];
            var fieldSet = new DefaultMappedFieldSet(
                new FieldIndexMapper(false, new int[0], new int[][] { new int[] { (int)_singleItemTag } }));
            int intValue = Convert.ToInt32(value);
            fieldSet.SetData(_singleItemTag, new CodedIntEnumData<T>(intValue));

            return new FieldMapper(fieldSet);
        }
    }
    #endregion
}
