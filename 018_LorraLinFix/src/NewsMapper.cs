/*
 * Maps a news message with two repeating groups, text lines and related instruments, plus the
 * entry mappers for each group. The constructor gives each group a fixed layout, sets the line
 * count to zero and adds both groups to the field set. Each InstrumentMapper owns its own new,
 * empty alt ID group.
 */
namespace LorraLin.Fix
{
    public class NewsMapper : MessageMapper, INews
    {
        /// <summary>
        /// These static layouts are shared by every NewsMapper, but each group still gets its own
        /// DefaultMappedFieldSet built over them.
        /// </summary>
        private static readonly FieldIndexMapper s_newsLinesIndexMapper = new FieldIndexMapper(false, null,
                new[] { 58, 354, 355 });
        private static readonly FieldIndexMapper s_instrumentIndexMapper = new FieldIndexMapper(false, null, FieldIndexMapper.Instrument);
       
        private GroupMapper<NewsLineMapper, INewsLine> _newsLines;
        private GroupMapper<InstrumentMapper, IInstrument> _instruments;

        public NewsMapper(IFieldSet fields)
            : base(fields, MsgType.News)
        {
            _newsLines = new GroupMapper<NewsLineMapper, INewsLine>(FieldTag.LinesOfText, FieldTag.Text);
            _newsLines.TemplateFieldSet = new DefaultMappedFieldSet(s_newsLinesIndexMapper);
            
            _instruments = new GroupMapper<InstrumentMapper, IInstrument>(FieldTag.NoRelatedSym, FieldTag.Symbol);
            _instruments.TemplateFieldSet = new DefaultMappedFieldSet(s_instrumentIndexMapper);

            // Only the line count is reset; the instrument count keeps whatever value the field
            // set already had.
            fields.SetInt(FieldTag.LinesOfText, 0);
            fields.AddGroup(_newsLines);
            fields.AddGroup(_instruments);
        }

        public IGroup<INewsLine> Lines { get { return _newsLines; } }

        public IGroup<IInstrument> Instruments { get { return _instruments; } }

        public override object Clone(IFieldSet fieldSet)
        {
            return new NewsMapper(fieldSet);
        }
    }

    public class NewsLineMapper : AllMapper, INewsLine
    {
        public NewsLineMapper()
            :base(MsgType.Unknown)
        {
        }
    }

    /// <summary>
    /// Related instrument entry, read through AllMapper with no message type. Its alt ID group is
    /// reachable only through IInstrument.
    /// </summary>
    public class InstrumentMapper : AllMapper, IInstrument
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public InstrumentMapper()
            : base(MsgType.Unknown)
        {
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }
    }
}
