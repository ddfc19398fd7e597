/*
 * Sets the Logon message type on its field set; Clone keeps the Logon mapper type.
 */
namespace LorraLin.Fix
{
    class LogonMapper : MessageMapper, ILogon
    {
        public LogonMapper(IFieldSet fields)
            : base(fields, MsgType.Logon)
        {
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new LogonMapper(fieldSet);
        }
    }
}
