/*
 * Reads network adapter MAC addresses on the local Windows machine, mostly through WMI queries on
 * Win32_NetworkAdapterConfiguration, and returns them as lists or comma-separated strings. The WMI
 * methods differ only in their filter on IPEnabled (none, TRUE or FALSE), and each skips adapters
 * whose MacAddress is null. GetMAC2 uses NetworkInterface instead and only counts interfaces that
 * are up. ValidateMAC turns a bare 12-character address into colon-separated pairs and reports
 * whether any adapter has exactly that address. No state is kept between calls; each call runs its
 * own query.
 */
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace WELTERIX.Common.Util
{
    public static class MAC
    {
        //***********************************
        // Returns MAC Addresses of all Network Cards in Computer
        //***********************************
        public static string DiscoverMachineMAC()
        {
            StringBuilder sbMachineMac = new StringBuilder();

            // Win32 Class for MAC Address from Win32_NetworkadapterConfiguration 
            var strClassMAC = new ObjectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration");

            var strSearcher = new ManagementObjectSearcher(strClassMAC);
            foreach (ManagementObject strMgtObj in strSearcher.Get())
            {
                if (strMgtObj["MacAddress"] != null)
                {
                    sbMachineMac.Append(strMgtObj["MacAddress"].ToString());
                    sbMachineMac.Append(", ");
                }
            }
            // Each address is followed by ", ", so dropping the last two characters removes the
            // trailing separator; e.g. "AA, BB, " becomes "AA, BB". With no addresses the builder
            // stays empty and "" is returned.
            if (sbMachineMac.Length > 1)
            {
                sbMachineMac.Length -= 2;
            }
            return sbMachineMac.ToString();
        }        

        public static List<string> GetEnabledMACs()
        {
            List<string> enabledMACs = new List<string>();
            // Only adapters whose IPEnabled is TRUE are kept; the list is empty, not null, when
            // none match.
            var searchQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE' ";
            var searcher = new ManagementObjectSearcher(searchQuery);
            var managementObjects = searcher.Get();
            foreach (ManagementObject networkAdapter in managementObjects)
            {
                if (networkAdapter["MacAddress"] != null)
                {
                    enabledMACs.Add(networkAdapter["MacAddress"].ToString());
                }
            }
            return enabledMACs;
        }

        public static string GetEnabledMACsStr()
        {
            var enabledMACs = GetEnabledMACs();
            StringBuilder macs = new StringBuilder();
            foreach (string mac in enabledMACs)
            {
                // The separator is written before every address except the first, so there is no
                // trailing ", " to trim as in DiscoverMachineMAC.
                if(macs.Length > 0)
                {
                    macs.Append(", ");
                }
                macs.Append(mac);
            }
            return macs.ToString();
        }

        public static List<string> GetDisabledMACs()
        {
            List<string> disabledMACs = new List<string>();
            // The counterpart of GetEnabledMACs: adapters with IPEnabled FALSE that still report a
            // MAC address.
            var searchQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'FALSE' ";
            var searcher = new ManagementObjectSearcher(searchQuery);
            var managementObjects = searcher.Get();
            foreach (ManagementObject networkAdapter in managementObjects)
            {
                if (networkAdapter["MacAddress"] != null)
                {
                    disabledMACs.Add(networkAdapter["MacAddress"].ToString());
                }
            }
            return disabledMACs;
        }        

        public static string GetMAC2()
        {
            string physicalAddress = string.Empty;
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                //We only count it if it is alive.
                if (networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives hex digits without separators, and nothing is
                    // put between interfaces, so all addresses end up in one continuous string.
                    physicalAddress += networkInterface.GetPhysicalAddress().ToString();
                }
            }            
            return physicalAddress;
        }

        public static bool ValidateMAC(string MAC)
        {
            string modified_mac = string.Empty;
            // Only a 12-character input is rewritten; e.g. "001A2B3C4D5E" becomes
            // "00:1A:2B:3C:4D:5E". Any other length leaves modified_mac empty, the regex then
            // fails and false is returned, so an input that already contains colons is rejected as
            // well.
            if(MAC.Length == 12)
            {
                for(int index = 0; index < 12; index = index + 2)
                {
                    modified_mac += MAC.Substring(index, 2) + ":";
                }
                modified_mac = modified_mac.Remove(modified_mac.Length - 1);
            }
            // Validated
            var isValid = Regex.IsMatch(modified_mac, "^((([0-9A-F]{2}[:-]{1}){5})[0-9A-F]{2})");
            // The pattern accepts only uppercase hex digits, so lowercase input returns false here
            // before any adapter is queried.
            if (!isValid)
            {
                return false;
            }
            var searchQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration";
            var searcher = new ManagementObjectSearcher(searchQuery);
            var managementObjects = searcher.Get();
            foreach (ManagementObject mo in managementObjects)
            {
                if (mo["MacAddress"] != null)
                {
                    // The match is an exact, case-sensitive string comparison against the colon
                    // form built above.
                    if (mo["MacAddress"].ToString().Equals(modified_mac))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
