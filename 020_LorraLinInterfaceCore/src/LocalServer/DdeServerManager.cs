/*
 * Holds a single PlugDdeServer, created lazily on the first read of the property and returned on
 * every later read; nothing here starts or stops it.
 */
using LorraLin.Common.Utils;
using LorraLin.Logging;
using NDde.Server;

namespace LorraLin.Interface.Core.LocalServer
{
    static class DdeServerManager
    {
        static PlugDdeServer _plugDdeServer;

        internal static PlugDdeServer PlugDdeServer
        {
            get
            {
                if (_plugDdeServer == null)
                {
                    _plugDdeServer = new PlugDdeServer();
                }
                return _plugDdeServer;
            }
        }

        static DdeServerManager()
        {
        }
    }
}
