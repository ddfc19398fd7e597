namespace IxnoZa.Structures
{
    /// <summary>
    /// Two values held together; InterfacePermissions.PermissionRenames lists permission renames
    /// (old name, new name) as pairs.
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
    }
}
