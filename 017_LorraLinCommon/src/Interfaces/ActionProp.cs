/*
 * Exposes one shared IActionProp instance of a private class that declares no members of its own.
 */
namespace LorraLin.Common.Interfaces
{
    public static class ActionProp
    {
        public static IActionProp IncludeCountForMultiple = new ActionPropImpl();

        private class ActionPropImpl : IActionProp
        {
            public ActionPropImpl()
            {

            }
        }
    }
}
