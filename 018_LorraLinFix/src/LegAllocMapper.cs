namespace LorraLin.Fix
{
    /// <summary>
    /// One allocation of a leg (NoLegAllocs group).
    /// </summary>
    public class LegAllocMapper : FieldMapper, IAlloc
    {
        public string AllocAccount
        {
            get { return _fields.GetString(FieldTag.LegAllocAccount); }
            set { _fields.SetString(FieldTag.LegAllocAccount, value); }
        }
    }
}
