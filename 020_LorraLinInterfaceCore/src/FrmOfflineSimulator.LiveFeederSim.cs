/*
 * Feeds the offline simulator a fixed trading-party template. The XML is built inline, passed
 * through the client's serialization filter, and then handed to Receive as a template-definitions
 * notification.
 */
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Logging;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    public partial class FrmOfflineSimulator : Form
    {
        public void InitLiveFeederSim()
        {
            // The literal nests Party elements, each with a numeric code and a name, inside
            // AllExchanges under a TradingParties root.
            string xmlToSerialize = "<TradingParties>  <AllExchanges>    <Party code=\"1\" name=\"Magliano\"/>    <Party code=\"2\" name=\"Souza Barros\"/>    <Party code=\"3\" name=\"XP\"/>    <Party code=\"5\" name=\"Isoldi\"/>    <Party code=\"8\" name=\"Link\"/>    <Party code=\"9\" name=\"Deutsche Bank\"/>    <Party code=\"10\" name=\"Spinelli\"/>    <Party code=\"13\" name=\"Merrill Lynch\"/>    <Party code=\"14\" name=\"Cruzeiro do Sul\"/>    <Party code=\"15\" name=\"Indusval\"/>    <Party code=\"16\" name=\"JP Morgan\"/>  </AllExchanges></TradingParties>";
            // The message carries this filtered text, not the raw literal.
            xmlToSerialize = LorraLin.ClientServer.EFFix.EFFixClient.FilterXmlToSerialize(xmlToSerialize);
            Receive(new EFNotifyMsg(NotifyCodes.TemplateDefinitions, xmlToSerialize));
        }
    }
}
