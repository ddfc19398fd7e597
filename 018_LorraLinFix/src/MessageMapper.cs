/*
 * Base class for whole messages. It adds message-type handling on top of AllMapper and supplies a
 * shared fallback layout, built from the listed tags, that subclasses use for instrument alternate
 * security ID groups.
 */
using System.Collections.Generic;

namespace LorraLin.Fix
{
    public class MessageMapper : AllMapper, IMessage
    {
        private static readonly FieldIndexMapper s_hardcodedInstrumentSecurityAltIDs = new FieldIndexMapper(false, null,
                new[] { 455, 456 });

        public MessageMapper(IFieldSet fieldSet, MsgType msgType)
            :base(fieldSet, msgType)
        {
            // MsgType.Unknown leaves the field set's existing type untouched, so only a known type
            // overwrites it.
            if(msgType != MsgType.Unknown)
                MsgType = msgType;
        }

        public MessageMapper(MessageMapper other)
            :base(other)
        {
        }

        /// <summary>
        /// The complement that the base class returns has the message-type tag removed.
        /// </summary>
        public override IFieldMapper GetComplement(IFieldMapper b)
        {
            var result = base.GetComplement(b);
            result.FieldSet.Remove(FieldTag.MsgType);
            return result;
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new MessageMapper(fieldSet, MsgType);
        }

        protected static DefaultMappedFieldSet CreateHardcodedInstrumentSecurityAltIDs()
        {
            return new DefaultMappedFieldSet(s_hardcodedInstrumentSecurityAltIDs);
        }
    }
}
