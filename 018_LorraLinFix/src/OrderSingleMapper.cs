/*
 * Exposes an order message's fields through order and instrument interfaces, and adds two
 * repeating groups for parties and security alternate IDs. InitGroups builds each group from an
 * overridable factory plus a fixed list of member tags, then registers it with the field set.
 * Assigning FieldSet later re-fetches both groups from the new set by their count tags, so
 * InitGroups must have run first. Party lookups, inserts and replacements run inside the party
 * group's internal lock and match entries by role and, where given, ID source.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;
using FMap = LorraLin.Fix.FieldIndexMapper;

namespace LorraLin.Fix
{
    public class OrderSingleMapper : MessageMapper, IInstrument, IOrder
    {
        /// <summary>
        /// Party repeating group, assigned in InitGroups and replaced whenever FieldSet is set.
        /// </summary>
        private IGroup<IParty> _parties;
        private IGroup<ISecurityAltID> _securityAltIDs;

        public OrderSingleMapper(IFieldSet fields, MsgType msgType)
            : base(fields, msgType)
        {}
        public OrderSingleMapper(OrderSingleMapper other)
            : base(other)
        {}

        public override IFieldSet FieldSet
        {
            set
            {
                base.FieldSet = value;
                // The count tag is read from the current group, so a group must already exist; the
                // new set's group with that tag then replaces it.
                _parties = (value.GetGroup(_parties.GroupCountTag) as GroupMapper<PartyMapper, IParty>);
                _securityAltIDs = (value.GetGroup(_securityAltIDs.GroupCountTag) as GroupMapper<SecurityAltID, ISecurityAltID>);
            }
        }

        public IGroup<IParty> Parties
        {
            get { return _parties; }
        }

        /// <summary>
        /// Linear scan that returns the first party matching both role and ID source, or null when
        /// none matches or the group is empty.
        /// </summary>
        public IParty GetParty(PartyRole partyRole, PartyIDSource partyIdSource)
        {
            using (_parties.LockInternal())
            {
                foreach (IParty party in _parties)
                {
                    if (party.PartyRole == partyRole && party.PartyIDSource == partyIdSource) return party;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches on role alone, so when one role has several ID sources the first in group order
        /// wins.
        /// </summary>
        public IParty GetParty(PartyRole partyRole)
        {
            using (_parties.LockInternal())
            {
                foreach (IParty party in _parties)
                {
                    if (party.PartyRole == partyRole) return party;
                }
            }

            return null;
        }

        public IParty GetOrCreateParty(PartyRole partyRole, PartyIDSource partyIdSource)
        {
            using (_parties.LockInternal())
            {
                // Lookup and insert run in the same lock scope; a match is returned unchanged,
                // otherwise a new item with the given role and source is appended.
                IParty party = GetParty(partyRole, partyIdSource);
                if (null == party)
                {
                    party = _parties.NewItem();
                    party.PartyRole = partyRole;
                    party.PartyIDSource = partyIdSource;
                    ((ICollection<IParty>)_parties).Add(party);
                }
                return party;
            }
        }
        public IParty GetOrCreateParty(PartyRole partyRole)
        {
            using (_parties.LockInternal())
            {
                // Only the role is set on a new party; its ID source stays as NewItem left it.
                IParty party = GetParty(partyRole);
                if (null == party)
                {
                    party = _parties.NewItem();
                    party.PartyRole = partyRole;
                    ((ICollection<IParty>)_parties).Add(party);
                }
                return party;
            }
        }

        /// <summary>
        /// Overwrites, at the same index, the first party whose role and source both equal the
        /// argument's and returns true; otherwise appends it and returns false. For example, with
        /// [A/X, B/Y], passing B/Y replaces index 1 and returns true, while B/Z is appended at
        /// index 2 and returns false.
        /// </summary>
        public bool SetParty(IParty party)
        {
            using (_parties.LockInternal())
            {
                int count = _parties.Count;
                for (int i = 0; i < count; ++i)
                {
                    IParty existingParty = _parties[i];
                    if (existingParty.PartyRole == party.PartyRole && existingParty.PartyIDSource == party.PartyIDSource)
                    {
                        ((IList<IParty>)_parties)[i] = party;
                        return true;
                    }
                }

                // not found - add instead
                ((ICollection<IParty>)_parties).Add(party);
                return false;
            }
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        /// <summary>
        /// Base initialisation runs first, then both groups are built and added to _fields; the
        /// FieldSet setter depends on these groups existing.
        /// </summary>
        protected override void InitGroups(IFieldSet fields)
        {
            base.InitGroups(fields);

            _parties = InitGroup<IParty>(FieldTag.NoPartyIDs, fields, CreatePartyIDsGroup(fields), CreatePartyIDsHardcodedFields);
            _securityAltIDs = InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields, CreateSecurityAltIDsGroup(fields), CreatePartySecurityAltIDsHardcodedFields);

            _fields.AddGroup(_parties);
            _fields.AddGroup(_securityAltIDs);
        }

        /// <summary>
        /// Virtual so a subclass can supply a different party group; the default pairs the
        /// NoPartyIDs count tag with PartyID.
        /// </summary>
        protected virtual IGroup<IParty> CreatePartyIDsGroup(IFieldSet fields)
        {
            return new GroupMapper<PartyMapper, IParty>(FieldTag.NoPartyIDs, FieldTag.PartyID);
        }

        protected virtual IGroup<ISecurityAltID> CreateSecurityAltIDsGroup(IFieldSet fields)
        {
            return new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        protected IFieldSet CreatePartyIDsHardcodedFields()
        {
            return new DefaultMappedFieldSet(s_hardcodedPartyIdFieldMapper);
        }

        protected IFieldSet CreatePartySecurityAltIDsHardcodedFields()
        {
            return new DefaultMappedFieldSet(s_partySecurityAltIdFieldMapper);
        }

        /// <summary>
        /// Tags mapped for each party entry, including the nested party sub-ID tags; one static map
        /// is shared by every instance through CreatePartyIDsHardcodedFields.
        /// </summary>
        private static FMap s_hardcodedPartyIdFieldMapper = new FMap(
            false,
            null,
            new[] { new[]{
                        FieldTag.PartyID,
                        FieldTag.PartyIDSource,
                        FieldTag.PartyRole,
                        FieldTag.NoPartySubIDs,
                        FieldTag.PartySubID,
                        FieldTag.PartySubIDType}});

        private static FMap s_partySecurityAltIdFieldMapper = new FMap(
            false,
            null,
            new[] { new[]{
                        FieldTag.SecurityAltID,
                        FieldTag.SecurityAltIDSource }});
    }
}
