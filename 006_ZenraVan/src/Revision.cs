/*
 * Exposes three fixed string fields as a revision number, a date string and a modification flag,
 * each falling back to 0, null or false when the field equals its token.
 */
namespace ZenraVan
{
  public static class Revision
  {
    private static string _repositoryRevision = "27827";
    private static string _repositoryRevisionDate = "2023/08/03 14:44:24";
    private static string _localModificationsFound = "false";

    public static int RepositoryRevision
    {
      get
      {
        // Any text other than this token or a valid integer makes int.Parse throw.
        if (_repositoryRevision == "$WCREV" + "$") return 0;
        else return int.Parse(_repositoryRevision);
      }
    }

    public static string RepositoryRevisionDate
    {
      get
      {
        if (_repositoryRevisionDate == "$WC" + "DATE$") return null;
        else return _repositoryRevisionDate;
      }
    }

    public static bool LocalModificationsFound
    {
      get
      {
        // Apart from the token, only the exact, case-sensitive text "true" yields true.
        if (_localModificationsFound == "$WC" + "MODS?true:false$") return false;
        else return _localModificationsFound == "true";
      }
    }
  }
}
