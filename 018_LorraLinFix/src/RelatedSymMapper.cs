/*
 * Mapper for one entry of the related-symbol group; it adds a security-alt-ID subgroup to the base
 * mapper's groups.
 */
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

		/// <summary>
		/// Runs the base group setup first, then adds the subgroup. The subgroup is exposed only
		/// through the explicit IInstrument.SecurityAltIDs implementation.
		/// </summary>
		protected override void InitGroups( IFieldSet fieldSet )
		{
			base.InitGroups( fieldSet );

			_securityAltIDs = InitSecurityAltIDGroup( fieldSet );
		}

		/// <summary>
		/// Reuses a template already registered on the field set when one exists. Otherwise it
		/// builds a fixed layout with auto-mapping off.
		/// </summary>
		protected IGroup<ISecurityAltID> InitSecurityAltIDGroup( IFieldSet fs )
		{
			IGroup templateGroup = fs.GetGroup( FieldTag.NoSecurityAltID );
			var r = new GroupMapper<SecurityAltID, ISecurityAltID>( FieldTag.NoSecurityAltID, FieldTag.SecurityAltID );
			if ( templateGroup != null && templateGroup.TemplateFieldSet != null )
				r.TemplateFieldSet = templateGroup.TemplateFieldSet;
			else
				r.TemplateFieldSet = new DefaultMappedFieldSet( new FieldIndexMapper( false, null, new[] { new[] {(int)FieldTag.SecurityAltID,(int)FieldTag.SecurityAltIDSource} } ) );
			TryAddGroup( r );
			return r;
		}
	}
}
