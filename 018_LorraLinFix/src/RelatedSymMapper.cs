namespace LorraLin.Fix
{
	public class RelatedSymMapper : AllMapper, IRelatedSym
	{
		private IGroup<ISecurityAltID> _securityAltIDs;

		public RelatedSymMapper() : base( MsgType.Undefined ) { }

		public RelatedSymMapper( IFieldSet fieldSet ) : base( fieldSet, MsgType.Undefined ) { }

		IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
		{
			get { return _securityAltIDs; }
		}

		protected override void InitGroups( IFieldSet fieldSet )
		{
			base.InitGroups( fieldSet );

			_securityAltIDs = InitSecurityAltIDGroup( fieldSet );
		}

		/// <summary>
		/// Reuses a template already registered on the field set when one exists. Otherwise it
		/// builds a fixed leg layout with auto-mapping off.
		/// </summary>
		protected IGroup<ISecurityAltID> InitSecurityAltIDGroup( IFieldSet fs )
		{
			IGroup templateGroup = fs.GetGroup( FieldTag.NoLegSecurityAltID );
			var r = new GroupMapper<SecurityAltID, ISecurityAltID>( FieldTag.NoLegSecurityAltID, FieldTag.LegSecurityAltID );
			if ( templateGroup != null && templateGroup.TemplateFieldSet != null )
				r.TemplateFieldSet = templateGroup.TemplateFieldSet;
			else
				r.TemplateFieldSet = new DefaultMappedFieldSet( new FieldIndexMapper( false, null, new[] { FieldIndexMapper.InstrumentLeg, FieldIndexMapper.LegSecurityAltId, new[] {(int)FieldTag.LegAllocAccount,(int)FieldTag.LegIndividualAllocID,(int)FieldTag.LegAllocQty,(int)FieldTag.LegAllocAcctIDSource,(int)FieldTag.LegSettlCurrency} } ) );
			TryAddGroup( r );
			return r;
		}
	}
}
