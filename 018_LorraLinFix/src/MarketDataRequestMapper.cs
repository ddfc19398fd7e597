/*
 * Market data request message that exposes its requested entry types and its related-symbol group,
 * both registered on the field set during construction.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.Fix
{
	internal class MarketDataRequestMapper : AllMapper, IMarketDataRequest
	{
		private IGroup<IRelatedSym> _relatedSyms;
		private IGroup _entryTypes;

		public MarketDataRequestMapper( IFieldSet fields, bool singleItemGroup )
			: base( fields, MsgType.MarketDataRequest )
		{
			_relatedSyms = InitRelatedSyms( fields );
			_entryTypes = InitMDEntryTypes( fields, singleItemGroup );
		}

		public IList<MDEntryType> MDEntryTypes
		{
			get
			{
				// When the group object also implements IList<MDEntryType> it is returned
				// directly. Otherwise a new list is read from each loaded item, with Undefined as
				// the default, and edits to that copy do not reach the message.
				var r = _entryTypes as IList<MDEntryType>;
				if ( r != null ) return r;

				int count = _entryTypes.NumLoadedGroupItems;
				r = new List<MDEntryType>( count );
				for ( int i = 0; i < count; i++ ) {
					MDEntryType entryType = _entryTypes.GetGroupItem( i ).FieldSet.GetCodedIntEnum( FieldTag.MDEntryType, MDEntryType.Undefined );
					r.Add( entryType );
				}

				return r;
			}
		}

		public IGroup<IRelatedSym> RelatedSyms
		{
			get { return _relatedSyms; }
		}

		protected virtual IGroup InitMDEntryTypes( IFieldSet fields, bool singleItemGroup )
		{
			IGroup r;
			if ( singleItemGroup ) {
				r = new CodedIntEnumSingleItemGroupMapper<MDEntryType>( FieldTag.MDEntryType, FieldTag.NoMDEntryTypes );
				fields.AddGroup( r );
			} else {
				r = fields.GetGroup( FieldTag.NoMDEntryTypes );
				InitGroup( FieldTag.NoMDEntryTypes, fields, r, null );
			}

			return r;
		}

		protected virtual IGroup<IRelatedSym> InitRelatedSyms( IFieldSet fields )
		{
			IGroup templateGroup = fields.GetGroup( FieldTag.NoRelatedSym );
			var r = new GroupMapper<RelatedSymMapper, IRelatedSym>( FieldTag.NoRelatedSym, FieldTag.Symbol );
			if ( templateGroup != null ) r.TemplateFieldSet = templateGroup.TemplateFieldSet;
			// Used when there is no existing group or it has no template: entries then map only
			// Instrument tags, with auto mapping off.
			if ( r.TemplateFieldSet == null ) r.TemplateFieldSet = new DefaultMappedFieldSet( new FieldIndexMapper( false, null, new[] { FieldIndexMapper.Instrument } ) );
			fields.AddGroup( r );
			return r;
		}
	}
}
