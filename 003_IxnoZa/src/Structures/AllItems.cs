/*
 * Three-state check value: undetermined, unchecked or checked.
 */
namespace IxnoZa.Structures
{
    public enum AllItems
    {
        Undetermined = -1,
        /// <summary>
        /// An uninitialized AllItems field defaults to Uncheked, since it holds zero.
        /// </summary>
        Uncheked = 0,
        Checked = 1
    }
}
