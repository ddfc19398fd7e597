/*
 * Shares one DDE client conversation per service and topic pair among many links, and keeps a
 * single advise loop per item however many links watch it. AddLink connects through
 * GetOrCreateClientdata and starts the advise loop for an item's first link. That first link reads
 * its current value with a direct request, and later links copy the value of the newest link in
 * the list. RemoveLink drops a link and stops the item's advise loop once its list is empty.
 * SyncObject should be set before a pair's client is first created, because each client keeps the
 * object it was built with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using NDde.Server;
using NDde.Client;
using System.ComponentModel;

namespace LorraLin.Interface.Core.LocalServer
{
    static class DdeLinkManager
    {
        /// <summary>
        /// Keyed by (service, topic) and guarded by locking the dictionary itself. Entries are
        /// never removed here, so a pair keeps its client for the life of the process.
        /// </summary>
        static Dictionary<tuple<string, string>, ClientData> _clients
            = new Dictionary<tuple<string, string>, ClientData>();

        /// <summary>
        /// State for one conversation: Advices maps an item name to the links watching it. The
        /// dictionary and each list are locked separately.
        /// </summary>
        class ClientData
        {
            public DdeClient Client;
            public Dictionary<string, List<DdeLink>> Advices = new Dictionary<string, List<DdeLink>>();
        }

        static ISynchronizeInvoke _syncObject;
        public static ISynchronizeInvoke SyncObject
        {
            get { return DdeLinkManager._syncObject; }
            set { DdeLinkManager._syncObject = value; }
        }

        /// <summary>
        /// An already connected client returns true at once. Otherwise it connects and disconnects
        /// again, leaving the cached client disconnected. A failure at either step is returned in
        /// ex along with false.
        /// </summary>
        public static bool TestConnect(string service, string topic, out Exception ex)
        {
            ex = null;

            ClientData data = GetOrCreateClientdata(service, topic, connect: false, ex: out ex);
            DdeClient client = data.Client;
            if (client.IsConnected)
            {
                return true;
            }
            try
            {
                client.Connect();
            }
            catch (Exception ex2)
            {
                ex = ex2;
                return false;
            }
            try
            {
                client.Disconnect();
            }
            catch (Exception ex3)
            {
                ex = ex3;
                return false;
            }
            return true;
        }

        public static ILink AddLink(string service, string topic, string item, out Exception ex)
        {
            // A failed Connect only sets ex, and the data is still returned. So ex from here
            // reaches the caller even when a link is returned, unless StartAdvise throws below and
            // replaces it.
            ClientData data = GetOrCreateClientdata(service, topic, connect: true, ex: out ex);
            if (data == null)
            {
                return null;
            }

            DdeLink link = new DdeLink();
            link.Item = item;
            link.Client = data.Client;
            List<DdeLink> advices;
            // The dictionary lock is held only long enough to fetch or create the item's list. The
            // per item lock below serializes starting the advise loop and adding links, so two
            // first links cannot both start it.
            lock (data.Advices)
            {
                advices = data.Advices.GetOrCreate(item);
            }
            lock (advices)
            {
                if (advices.Count == 0)
                {
                    try
                    {
                        // Only the link that finds the list empty starts the advise loop, with a
                        // 5000 ms timeout and the item's list as the advise state. On failure it
                        // returns null and the link is never added.
                        data.Client.StartAdvise(item, 1, true, true, 5000, advices);
                    }
                    catch (Exception ex2)
                    {
                        ex = ex2;
                        return null;
                    }
                    // The first link takes its starting value from a synchronous request with a
                    // 5000 ms timeout. Later links copy it from the newest link instead of asking
                    // the server.
                    link.ValueAsString = data.Client.Request(item, 5000);
                }
                else
                {
                    link.ValueAsString = advices.Last().ValueAsString;
                }
                // The list holds the item's links: RemoveLink stops the advise loop with the last.
                advices.Add(link);
            }
            return link;
        }

        /// <summary>
        /// Throws for any ILink that is not a DdeLink. It returns false when the item has no list,
        /// and true otherwise, even if the link was not in it.
        /// </summary>
        public static bool RemoveLink(ILink link, out Exception ex)
        {
            DdeLink ddeLink = link as DdeLink;
            if (ddeLink == null)
            {
                throw new InvalidOperationException(string.Format("ILink of type {0} can't be cast do a DdeLink", link.GetType().Name));
            }
            DdeClient ddeClient = ddeLink.Client;
            // Looked up with connect false, so removing a link never opens a connection.
            ClientData data = GetOrCreateClientdata(ddeClient.Service, ddeClient.Topic, connect: false, ex: out ex);
            if (data == null)
            {
                return false;
            }
            List<DdeLink> advices;
            lock (data.Advices)
            {
                advices = data.Advices.Get(ddeLink.Item);
            }
            if (advices == null)
            {
                ex = null;
                return false;
            }
            lock (advices)
            {
                bool removed = advices.Remove(ddeLink);
                // Only the removal that empties the list stops the advise loop, and only while the
                // conversation is connected. A duplicate remove finds removed false and leaves the
                // loop alone.
                if (removed && advices.Count == 0)
                {
                    if (data.Client.IsConnected)
                    {
                        data.Client.StopAdvise(ddeLink.Item, 5000);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the cached data for the pair, or builds a client with the current SyncObject and
        /// stores it, all under the _clients lock. With connect true it also connects a
        /// disconnected client and puts any failure in ex instead of throwing, so the result is
        /// never null.
        /// </summary>
        private static ClientData GetOrCreateClientdata(string service,
            string topic, bool connect, out Exception ex)
        {
            lock (_clients)
            {
                tuple<string, string> key = new tuple<string, string>(service, topic);
                ClientData data = _clients.Get<tuple<string, string>, ClientData>(key);
                DdeClient client;
                if (data == null)
                {
                    data = new ClientData();
                    client = new DdeClient(service, topic, DdeLinkManager._syncObject);
                    data.Client = client;
                    _clients[key] = data;
                }
                else
                {
                    client = data.Client;
                }
                ex = null;
                if (connect && !client.IsConnected)
                {
                    try
                    {
                        client.Connect();
                    }
                    catch (Exception ex2)
                    {
                        ex = ex2;
                    }
                }
                return data;
            }
        }
    }
}
