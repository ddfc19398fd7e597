/*
 * Holds one subscribed DDE item: the shared client conversation it belongs to, the item name and
 * its latest value as text. Disposing it hands the link back to DdeLinkManager.RemoveLink.
 */
using System;
using LorraLin.Common.Utils;
using NDde.Server;
using NDde.Client;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.LocalServer
{
    class DdeLink : ILink, IDisposable
    {
        string _item;
        string _value;

        DdeClient _client;
        public DdeClient Client
        {
            get { return _client; }
            set { _client = value; }
        }
        public string Item
        {
            get { return _item; }
            set { _item = value; }
        }

        void IDisposable.Dispose()
        {
            Exception ex;
            // Any error RemoveLink reports through ex is dropped, so Dispose never surfaces a
            // failed removal.
            DdeLinkManager.RemoveLink(this, out ex); // ignore errors
        }

        public string ValueAsString
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
