/*
 * Lazily creates one FIX order server that shares the registry context, and at startup opens it
 * when user settings and a permission allow. Set Context before the server is first used or
 * CheckAutoInit runs.
 */
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.LocalServer
{
    internal class FixServerManager
    {		
        private FixOrdersServer _fixOrdersServer=null;

        private IRegistry _context=null;
		
		public FixOrdersServer FixOrdersServer
		{ get {
				if (_fixOrdersServer == null) {
					_fixOrdersServer = new FixOrdersServer ();
					// Copied only at creation, so a later Context change does not reach an
					// existing server.
					_fixOrdersServer.Context = _context;
					if (_context == null)
						Log.Error ("No Context assigned to FixServerManager when intializing FIX Order Server.");
				}
				return _fixOrdersServer;
		} }

		public bool IsFixOrdersServerStarted
		{ get { return _fixOrdersServer != null && _fixOrdersServer.Status == ClientServer.ConnectionStatus.Active; } }

		public IRegistry Context
		{ 
			get { return _context; }
			set { _context = value; }
		}

		public void CheckAutoInit()
		{			
			var perms = _context.Get<PermissionSet> ();
			var autoOpen = Config.User.FixOrderServerEnabled && Config.User.DdeAutoActivateWhenAppStarted && perms != null && perms.Has ("Interface.Server.FixOrders.Enabled");
			if (autoOpen) {
				var server=FixOrdersServer;
				server.Init ();
				// Reopen only when Init left the server inactive.
				if (server.Status != ClientServer.ConnectionStatus.Active)
					server.ReopenPort ();
			}
		}
    }
}
