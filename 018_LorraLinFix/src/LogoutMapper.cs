/*
 * Marks its field set as a Logout; adds no fields or groups.
 */
namespace LorraLin.Fix
{
    class LogoutMapper : MessageMapper, ILogout
    {
        public LogoutMapper(IFieldSet fields)
            : base(fields, MsgType.Logout)
        {
        }
    }
}
