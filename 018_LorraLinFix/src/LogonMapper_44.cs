namespace LorraLin.Fix
{
    /// <summary>
    /// Same Logon mapping exposed as ILogon_44; Clone keeps this subtype, so copies stay ILogon_44.
    /// </summary>
    class LogonMapper_44 : LogonMapper, ILogon_44
    {
        public LogonMapper_44(IFieldSet fields)
            : base(fields)
        {
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new LogonMapper_44(fieldSet);
        }
    }
}
