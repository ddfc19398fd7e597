using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// A list of "host:port" addresses separated by ',' or ';', tried in turn: FailMoveNext goes to
    /// the next one and reports false, back at the first, once all have failed.
    /// </summary>
    public class MultiAddressSource : IAddressSource
    {
        readonly List<AddressSource> _sources;
        int _current;

        MultiAddressSource(List<AddressSource> sources)
        {
            _sources = sources;
        }

        /// <summary>
        /// Host names are resolved now (IPv4 first). An address without ":port" takes defaultPort.
        /// </summary>
        public static MultiAddressSource Parse(string addresses, int defaultPort)
        {
            var sources = new List<AddressSource>();
            foreach (string item in addresses.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string text = item.Trim();
                string host = text;
                int port = defaultPort;
                int colon = text.LastIndexOf(':');
                if (colon > 0)
                {
                    host = text.Substring(0, colon);
                    port = int.Parse(text.Substring(colon + 1));
                }
                IPAddress ip;
                if (!IPAddress.TryParse(host, out ip))
                {
                    IPAddress[] found = Dns.GetHostAddresses(host);
                    ip = found.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? found[0];
                }
                sources.Add(new AddressSource(ip, host, port));
            }
            if (sources.Count == 0) throw new FormatException("No address in '" + addresses + "'");
            return new MultiAddressSource(sources);
        }

        public IPAddress Address => _sources[_current].Address;
        public int Port => _sources[_current].Port;

        public bool FailMoveNext()
        {
            _current = (_current + 1) % _sources.Count;
            return _current != 0;
        }

        public override string ToString()
        {
            return string.Join(",", _sources);
        }
    }
}
