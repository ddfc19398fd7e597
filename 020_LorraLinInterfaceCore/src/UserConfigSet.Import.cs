/*
 * Maps user settings held in the _config tree onto typed properties of UserConfigSet, each keyed
 * by an XPath-like location under //Configuration. Most properties read and write _config on every
 * access and use a fixed default when the key is absent. Others return a cached field that their
 * setter updates alongside the stored value, so a saved value reaches those getters only once the
 * field has been set. The client, group and site index properties cast _config to XmlConfig and
 * build or rebuild XML subtrees by hand. A few members, such as TraderId or IsRestricted, live
 * only in memory and never touch _config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using LorraLin.Common.Config;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    public partial class UserConfigSet : IConfigSet
    {
        #region Import

        /// <summary>
        /// The import column flags in this region share one pattern. The getter returns the stored
        /// boolean under Import/Columns, or false when the key is absent. The setter writes
        /// straight to _config with no cached copy, so a change shows on the next read.
        /// </summary>
        public bool ImportReductionTriggerPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportReductionTriggerPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportReductionTriggerPx", value);
            }
        }

        public bool ImportReductionPerc
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportReductionPerc", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportReductionPerc", value);
            }
        }

        public bool ImportEntryTriggerPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportEntryTriggerPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportEntryTriggerPx", value);
            }
        }

        public bool ImportEntrySendPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportEntrySendPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportEntrySendPx", value);
            }
        }

        public bool ImportGainTriggerPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportGainTriggerPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportGainTriggerPx", value);
            }
        }

        public bool ImportGainSendPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportGainSendPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportGainSendPx", value);
            }
        }

        public bool ImportStopSendPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportStopSendPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportStopSendPx", value);
            }
        }

        public bool ImportStopTriggerPx
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/ImportStopTriggerPx", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/ImportStopTriggerPx", value);
            }
        }

        /// <summary>
        /// The stored key drops the Import prefix (PriceInitOrderLossInc). Renaming the property
        /// does not move the setting, but editing the path string makes values already saved under
        /// the old key unreachable, and the getter falls back to false.
        /// </summary>
        public bool ImportPriceInitOrderLossInc
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/PriceInitOrderLossInc", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/PriceInitOrderLossInc", value);
            }
        }

        public bool ImportOrderLossInc
        {
            get
            {
                return _config.GetBool("//Configuration/Import/Columns/OrderLossInc", false);
            }
            set
            {
                _config.SetBool("//Configuration/Import/Columns/OrderLossInc", value);
            }
        }

        public bool ImportSpreadStopTrigger
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ImportSpreadStopTrigger", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ImportSpreadStopTrigger", value);
            }
        }

        public bool ImportSpreadStopSend
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ImportSpreadStopSend", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ImportSpreadStopSend", value);
            }
        }

        public bool ImportPartialQty
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ImportPartialQty", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ImportPartialQty", value);
            }
        }

        public bool ImportMinQty
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ImportMinQty", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ImportMinQty", value);
            }
        }

        /// <summary>
        /// From here, several keys are plain names such as ClientAccount, Issuer or RobotID rather
        /// than the property name. To locate a saved value, search for the path string, not the
        /// property name.
        /// </summary>
        public bool ImportClientAccount
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ClientAccount", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ClientAccount", value);
            }
        }

        public bool ImportClientAccount2
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ClientAccount2", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ClientAccount2", value);
            }
        }

        public bool ImportIssuer
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/Issuer", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/Issuer", value);
            }
        }

        public bool ImportRobotID
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/RobotID", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/RobotID", value);
            }
        }

        public bool ImportDivisionTol
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/DivisionTol", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/DivisionTol", value);
            }
        }

        public bool ImportRate
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/Rate", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/Rate", value);
            }
        }

        public bool ImportPartialMissLegQty
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/PartialMissLegQty", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/PartialMissLegQty", value);
            }
        }

        public bool ImportPartialQtys
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/PartialQtys", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/PartialQtys", value);
            }
        }

        public bool ImportSpreadCloseInterval
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/SpreadCloseInterval", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/SpreadCloseInterval", value);
            }
        }

        public bool ImportMaxReplacement
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/MaxReplacement", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/MaxReplacement", value);
            }
        }

        public bool ImportMarketMCoefBuy
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/MarketMCoefBuy", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/MarketMCoefBuy", value);
            }
        }

        public bool ImportMarketMCoefSell
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/MarketMCoefSell", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/MarketMCoefSell", value);
            }
        }

        public bool ImportIssuer1
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/Issuer1", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/Issuer1", value);
            }
        }

        public bool ImportMaxShow
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/ImportMaxShow", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/ImportMaxShow", value);
            }
        }

        public bool ImportMissLegQty
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/Columns/MissLegQty", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/Columns/MissLegQty", value);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this flag lives directly under Import, not Import/Columns. It
        /// defaults to true, so an absent key reads as enabled.
        /// </summary>
        public bool ImportInvertSellPercentage
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/ImportInvertSellPercentage", true);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/ImportInvertSellPercentage", value);
            }
        }

        /// <summary>
        /// The boolean flags from here to ImportJumpQty sit directly under //Configuration/Import,
        /// not under Columns. Each reads false when its key is missing.
        /// </summary>
        public bool ImportBiOrderId
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/BiOrderId", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/BiOrderId", value);
            }
        }

        public bool ImportUserText
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/UserText", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/UserText", value);
            }
        }

        public bool ImportOnBehalfOfTrader
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/ImportOnBehalfOfTrader", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/ImportOnBehalfOfTrader", value);
            }
        }

        public bool ImportMaxTimeSpan
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/MaxTimeSpan", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/MaxTimeSpan", value);
            }
        }

        public bool ImportStartTime
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/StartTime", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/StartTime", value);
            }
        }

        public bool ImportEndTime
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/EndTime", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/EndTime", value);
            }
        }

        public bool ImportEndDate
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/EndDate", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/EndDate", value);
            }
        }

        public bool ImportUserMemo
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/UserMemo", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/UserMemo", value);
            }
        }

        public bool ImportLastPriceMaxPercentVar
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/LastPriceMaxPercentVar", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/LastPriceMaxPercentVar", value);
            }
        }

        public bool ImportAskBidMaxPercentVar
        {
            get
            {
                return _config.GetBool(@"//Configuration/Import/AskBidMaxPercentVar", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Import/AskBidMaxPercentVar", value);
            }
        }

        public bool ImportJumpQty
        {
            get
            {
               return _config.GetBool(@"//Configuration/Import/JumpQty", false);
            }
            set
            {
               _config.SetBool(@"//Configuration/Import/JumpQty", value);
            }
        }

        /// <summary>
        /// This is the only integer setting in the region. An absent NumLegs key yields 3, and the
        /// setter accepts any int without range checks.
        /// </summary>
        public int ImportNumLegs
        {
            get
            {
                return _config.GetInt(@"//Configuration/Import/NumLegs", 3);
            }
            set
            {
                _config.SetInt(@"//Configuration/Import/NumLegs", value);
            }
        }

        #endregion

        /// <summary>
        /// Defaults to TimeSpan.MaxValue when the key is absent, so an unconfigured delay is the
        /// largest value a TimeSpan can hold.
        /// </summary>
        internal TimeSpan MaxSystemStatusTimeDelay
        {
            get { return _config.GetTime("//Configuration/Connection/MaxSystemStatusTimeDelay", TimeSpan.MaxValue); }
            set
            {
                _config.SetTime("//Configuration/Connection/MaxSystemStatusTimeDelay", value); 
            }
        }

        /// <summary>
        /// The stored key is Connection/PrintDebug, not PrintNetworkDebug. It reads false when
        /// absent.
        /// </summary>
        internal bool PrintNetworkDebug
        {
            get { return _config.GetBool("//Configuration/Connection/PrintDebug", false); }
            set
            {
                _config.SetBool("//Configuration/Connection/PrintDebug", value); 
            }
        }
         /// <summary>
         /// Stored one level deeper, under Connection/Binary/PrintDecoded. It defaults to false.
         /// </summary>
         internal bool PrintDecodedBinaryMessage
         {
             get { return _config.GetBool("//Configuration/Connection/Binary/PrintDecoded", false); }
             set
             {
                 _config.SetBool("//Configuration/Connection/Binary/PrintDecoded", value);
             }
         }

         /// <summary>
         /// Read through GetEnum, with FrmImport.PortfolioSource.Robot as the fallback when the key
         /// is absent.
         /// </summary>
         public FrmImport.PortfolioSource ImportPortfolioSource
        {
            get
            {
                return _config.GetEnum<FrmImport.PortfolioSource>(
                    "//Configuration/Import/PortfolioSource", FrmImport.PortfolioSource.Robot);
            }
            set
            {
                _config.SetEnum<FrmImport.PortfolioSource>("//Configuration/Import/PortfolioSource", value); 
            }
        }

        /// <summary>
        /// The highlight and order-side properties below read only their backing field. The setter
        /// assigns the field first and then writes _config, so a get never consults the stored
        /// value and returns whatever the field currently holds.
        /// </summary>
        public bool HighlightVirtualOrderQtyChange
        {
            get { return _highlightVirtualOrderQtyChange; }
            set
            {
                _highlightVirtualOrderQtyChange = value;
                _config.SetBool("//Configuration/Orders/Highlight/OrderQtyChange/Enabled", value);
            }
        }

        public bool HighlightVirtualOrderQtyChangeFullRow
        {
            get { return _highlightVirtualOrderQtyChangeFullRow; }
            set
            {
                _highlightVirtualOrderQtyChangeFullRow = value;
                _config.SetBool("//Configuration/Orders/Highlight/OrderQtyChange/FullRow", value);
            }
        }

        /// <summary>
        /// Stored as a double under OrderQtyChange/Time. The getter returns the cached field, not
        /// the stored value.
        /// </summary>
        public double HighlightVirtualOrderQtyChangeTime
        {
            get { return _highlightVirtualOrderQtyChangeTime; }
            set
            {
                _highlightVirtualOrderQtyChangeTime = value;
                _config.SetDouble("//Configuration/Orders/Highlight/OrderQtyChange/Time", value);
            }
        }

        /// <summary>
        /// MarketCoefChange and SelCoefChange each keep their own Enabled and Time keys. Toggling
        /// one kind of highlight does not change the other's flag or duration.
        /// </summary>
        public bool HighlightVirtualOrderMarketCoefChange
        {
            get { return _highlightVirtualOrderMarketCoefChange; }
            set
            {
                _highlightVirtualOrderMarketCoefChange = value;
                _config.SetBool("//Configuration/Orders/Highlight/MarketCoefChange/Enabled", value);
            }
        }


        public bool HighlightVirtualOrderSelCoefChange
        {
            get { return _highlightVirtualOrderSelCoefChange; }
            set
            {
                _highlightVirtualOrderSelCoefChange = value;
                _config.SetBool("//Configuration/Orders/Highlight/SelCoefChange/Enabled", value);
            }
        }

        public double HighlightVirtualOrderMarketCoefChangeTime
        {
            get { return _highlightVirtualOrderMarketCoefChangeTime; }
            set
            {
                _highlightVirtualOrderMarketCoefChangeTime = value;
                _config.SetDouble("//Configuration/Orders/Highlight/MarketCoefChange/Time", value);
            }
        }

        public double HighlightVirtualOrderSelCoefChangeTime
        {
            get { return _highlightVirtualOrderSelCoefChangeTime; }
            set
            {
                _highlightVirtualOrderSelCoefChangeTime = value;
                _config.SetDouble("//Configuration/Orders/Highlight/SelCoefChange/Time", value);
            }
        }

        public bool UseGainColorScale
        {
            get { return _useGainColorScale; }
            set
            {
                _useGainColorScale = value;
                _config.SetBool("//Configuration/Orders/UseGainColorScale", value);
            }
        }

        public bool UseOrderSideForeColor
        {
            get { return _useOrderSideForeColor; }
            set
            {
                _useOrderSideForeColor = value;
                _config.SetBool("//Configuration/Orders/UseOrderSideForeColor", value);
            }
        }

        public bool UseOrderSideBackColor
        {
            get { return _useOrderSideBackColor; }
            set
            {
                _useOrderSideBackColor = value;
                _config.SetBool("//Configuration/Orders/UseOrderSideBackColor", value);
            }
        }

        public bool UseOrderSideInSymbolColumn
        {
            get { return _useOrderSideInSymbolColumn; }
            set
            {
                _useOrderSideInSymbolColumn = value;
                _config.SetBool("//Configuration/Orders/UseOrderSideInSymbolColumn", value);
            }
        }

        /// <summary>
        /// Colours are written through SetColor. As with the flags above, the getter returns only
        /// the cached Color held in the field.
        /// </summary>
        public Color OrderSideBuyForeColor
        {
            get { return _orderSideBuyForeColor; }
            set
            {
                _orderSideBuyForeColor = value;
                _config.SetColor("//Configuration/Orders/OrderSideBuyForeColor", value);
            }
        }

        public Color OrderSideSellForeColor
        {
            get { return _orderSideSellForeColor; }
            set
            {
                _orderSideSellForeColor = value;
                _config.SetColor("//Configuration/Orders/OrderSideSellForeColor", value);
            }
        }

        public Color OrderSideBuyBackColor
        {
            get { return _orderSideBuyBackColor; }
            set
            {
                _orderSideBuyBackColor = value;
                _config.SetColor("//Configuration/Orders/OrderSideBuyBackColor", value);
            }
        }

        public Color OrderSideSellBackColor
        {
            get { return _orderSideSellBackColor; }
            set
            {
                _orderSideSellBackColor = value;
                _config.SetColor("//Configuration/Orders/OrderSideSellBackColor", value);
            }
        }

        /// <summary>
        /// Reads and writes _config directly on every access, with a default of false. No field
        /// mirrors it.
        /// </summary>
        public bool NewManualLeftOverAtCounteroffer
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/NewManual/LeftOverAtCounteroffer", false);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/NewManual/LeftOverAtCounteroffer", value);
            }
        }

        /// <summary>
        /// The key repeats the NewManual prefix: NewManual/NewManualLeftOverAt2PercFromLast. It
        /// reads false when missing.
        /// </summary>
        public bool NewManualLeftOverAt2PercFromLast
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/NewManual/NewManualLeftOverAt2PercFromLast", false);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/NewManual/NewManualLeftOverAt2PercFromLast", value);
            }
        }

        /// <summary>
        /// Defaults to true when the VoContextMenu/Delay key is absent.
        /// </summary>
        public bool ContextMenuDelay
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/VoContextMenu/Delay", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/VoContextMenu/Delay", value);
            }
        }

        /// <summary>
        /// Follows the cached-field pattern: the getter returns
        /// _intradayPositionReversionUseCounterPx, and the setter writes the field, then the
        /// Reversion/UseCounterPx key.
        /// </summary>
        public bool IntradayPositionReversionUseCounterPx
        {
            get { return _intradayPositionReversionUseCounterPx; }
            set
            {
                _intradayPositionReversionUseCounterPx = value;
                _config.SetBool("//Configuration/Orders/IntradayPosition/Reversion/UseCounterPx", value);
            }
        }

        /// <summary>
        /// Builds a fresh BindingList from XML on every get. Edits to a returned list are not
        /// stored until the list is assigned back through the setter.
        /// </summary>
        public BindingList<TradingClient> ClientsFromConfig
        {
            get
            {
                // With no config attached, callers get null rather than an empty list and must
                // check for it.
                if (_config == null)
                {
                    return null;
                }
                BindingList<TradingClient> list = new BindingList<TradingClient>();
                
                XmlConfig config = (XmlConfig)_config;
                // Looks first under TradingClients/Clients and falls back to
                // //Configuration/Clients only when that element is not found. When neither
                // exists, the result is an empty list.
                XmlElement clients = config.GetXmlElement("//Configuration/TradingClients/Clients", true);
                if (clients == null)
                {
                    clients = config.GetXmlElement("//Configuration/Clients", true);
                }

                if (clients != null)
                {
                    foreach (XmlNode node in clients.ChildNodes)
                    {
                        // Child nodes not named Client are skipped without a log entry. This also
                        // drops XML comment and text nodes, whose names are #comment and #text.
                        if (node.Name != "Client")
                        {
                            continue;
                        }
                        // Each client is parsed on its own. A failure logs and skips only that
                        // node, so one bad entry does not empty the whole list.
                        try
                        {
                            TradingClient client = new TradingClient();
                            // Name and Visible are required. A missing Name element makes
                            // node["Name"] null, so the InnerText access throws, and the catch
                            // below turns that into a skipped client.
                            client.Name = node["Name"].InnerText;
                            // Id and IdBmf are optional. When either element is absent, the
                            // matching account keeps whatever value TradingClient starts with.
                            if (node["Id"] != null)
                            {
                                client.BvspAccount = node["Id"].InnerText;
                            }
                            if (node["IdBmf"] != null)
                            {
                                client.BmfAccount = node["IdBmf"].InnerText;
                            }
                            // bool.Parse accepts True or False in any letter case, with
                            // surrounding whitespace. The setter writes Visible via bool.ToString,
                            // giving "True" or "False", which parses back. Any other text, such as
                            // "1", throws FormatException and the client is skipped.
                            client.Visible = bool.Parse(node["Visible"].InnerText);
                            // Marks every client built here as not coming from the server.
                            client.FromServer = false;
                            list.Add(client);
                        }
                        catch (Exception e)
                        {
                            // Only the exception message is logged, not the node, so the log does
                            // not identify which Client entry failed.
                            Log.Error("Unable to read item: " + e.Message);
                        }
                    }
                }

                return list;
            }

            set
            {
                // Requires _config to be an XmlConfig. Any other IConfig implementation makes this
                // cast throw InvalidCastException.
                XmlConfig config = (XmlConfig)_config;

                // Always writes to TradingClients/Clients. A list loaded from the
                // //Configuration/Clients fallback is saved to this location, and the fallback
                // element is not touched.
                XmlElement clients = (XmlElement) config.GetOrCreateXmlElement("//Configuration/TradingClients/Clients");

                // Existing children are removed before writing, so the setter replaces the whole
                // stored list. Clients missing from value are dropped from the config.
                config.ClearChildren(clients);

                foreach (TradingClient client in value)
                {
                    XmlElement node = config.XmlDocument.CreateElement("Client");
                    XmlElement nameNode = config.XmlDocument.CreateElement("Name");
                    // Id and IdBmf elements are written for every client, even when an account is
                    // null. On reload the getter finds both elements and takes their text as the
                    // account.
                    XmlElement idNode = config.XmlDocument.CreateElement("Id");
                    XmlElement idBmfNode = config.XmlDocument.CreateElement("IdBmf");
                    XmlElement visibleNode = config.XmlDocument.CreateElement("Visible");

                    nameNode.InnerText = client.Name;
                    idNode.InnerText = client.BvspAccount;
                    idBmfNode.InnerText = client.BmfAccount;
                    visibleNode.InnerText = client.Visible.ToString();

                    // Children are appended in the order Name, Id, IdBmf, Visible. The getter
                    // looks them up by name, so this order does not matter to reading.
                    node.AppendChild(nameNode);
                    node.AppendChild(idNode);
                    node.AppendChild(idBmfNode);
                    node.AppendChild(visibleNode);

                    // Each Client is appended only after it is fully built, so the stored entries
                    // follow the order of value.
                    clients.AppendChild(node);
                }
            }
        }

        /// <summary>
        /// Rebuilds groups from XML on each get. Each listed client is obtained from
        /// DataManager.GetClient using the two account attributes rather than built from XML, so
        /// group members are whatever objects DataManager returns.
        /// </summary>
        internal IList<TradingGroup> TradingGroups
        {
            get
            {
                // Returns null when no config is attached, the same contract as ClientsFromConfig.
                if (_config == null)
                {
                    return null;
                }
                List<TradingGroup> list = new List<TradingGroup>();
                
                XmlConfig config = (XmlConfig)_config;
                XmlElement groups = config.GetXmlElement("//Configuration/TradingClients/Groups", true);
                if (groups != null)
                {
                    // Every child node becomes a group regardless of its name, while the setter
                    // writes only Group elements. Any other node here, including an XML comment,
                    // produces an extra group.
                    foreach (XmlNode node in groups.ChildNodes)
                    {
                        TradingGroup tradingGroup = new TradingGroup();
                        // Name and Visible are attributes here, unlike ClientsFromConfig, which
                        // uses child elements. A missing Visible attribute reads as true.
                        tradingGroup.Name = Xml.GetAttributeText(node, "Name");
                        tradingGroup.Visible = Xml.GetAttributeBool(node, "Visible", true);
                        
                        // A group without a Clients element gets an empty client collection. The
                        // foreach below is the if's only statement.
                        XmlElement clientsElem = Xml.GetElement(node, "Clients");
                        if (clientsElem != null)
                        foreach (XmlNode client in clientsElem.ChildNodes)
                        {    
                            // Either account attribute may be absent, because the setter omits
                            // null accounts. Both values are passed to GetClient exactly as read.
                            string bvspAccount = Xml.GetAttributeText(client, "BvspAccount");
                            string bmfAccount = Xml.GetAttributeText(client, "BmfAccount");
                            // This loop has no try/catch, so an exception from GetClient or the
                            // Xml helpers propagates out of the getter and no partial list is
                            // returned.
                            TradingClient tradingClient = DataManager.GetClient(bvspAccount, bmfAccount, true, true);
                            tradingGroup.Clients.Add(tradingClient);
                        }
                        list.Add(tradingGroup);
                    }
                }
                return list;
            }

            set
            {
                XmlConfig config = (XmlConfig)_config;


                // Requires _config to be an XmlConfig, under the same cast rule as the
                // ClientsFromConfig setter.
                XmlElement groups = (XmlElement)config.GetOrCreateXmlElement("//Configuration/TradingClients/Groups");

                // Clears the stored groups first, so an assignment replaces every group. The value
                // passed in must hold all groups that should remain.
                config.ClearChildren(groups);

                foreach (TradingGroup tradingGroup in value)
                {
                    // The group element is created detached and appended to Groups only at the
                    // end, after its name, visibility and clients are set.
                    XmlElement groupElem = config.XmlDocument.CreateElement("Group");
                    Xml.SetAttributeText(groupElem, "Name", tradingGroup.Name);
                    Xml.SetAttributeBool(groupElem, "Visible", tradingGroup.Visible);

                    foreach (TradingClient tradingClient in tradingGroup.Clients)
                    {
                        // A client with neither account set still gets a Client element with no
                        // account attributes. The getter reads that element back and passes both
                        // missing values to GetClient.
                        XmlElement clientElem = Xml.CreateElement(groupElem, "Clients/Client");
                        // Null accounts are left out rather than written as empty attributes. An
                        // absent account therefore stays distinguishable from an empty-string one.
                        if (tradingClient.BvspAccount != null)
                        {
                            Xml.SetAttributeText(clientElem, "BvspAccount", tradingClient.BvspAccount);
                        }
                        if (tradingClient.BmfAccount != null)
                        {
                            Xml.SetAttributeText(clientElem, "BmfAccount", tradingClient.BmfAccount);
                        }
                    }
                    groups.AppendChild(groupElem);
                }
            }
        }

        /// <summary>
        /// Both issuer listing flags are stored on the same Accounts/Issuer/List path and told
        /// apart by the second key argument. This one defaults to true; ListAllIssuers defaults to
        /// false.
        /// </summary>
        internal bool ListIssuersOnPartialAccountMatch
        {
            get
            {
                return _config.GetBool("//Configuration/Accounts/Issuer/List", "OnPartialAccountMatch", true);
            }
            set
            {
                _config.SetBool("//Configuration/Accounts/Issuer/List", "OnPartialAccountMatch", value);
            }
        }

        internal bool ListAllIssuers
        {
            get
            {
                return _config.GetBool("//Configuration/Accounts/Issuer/List", "AllRemaining", false);
            }
            set
            {
                _config.SetBool("//Configuration/Accounts/Issuer/List", "AllRemaining", value);
            }
        }

        /// <summary>
        /// Stored under the AutomaticallySetSymbolType key. When that key is absent, the getter
        /// falls back to _automaticallySetSymbolType. The setter updates that field after writing,
        /// so the fallback follows the last value set through this property.
        /// </summary>
        internal bool ManualSymbolTypeAssignment
        {
            get
            {
                return _config.GetBool(@"//Configuration/Orders/RobotOrders/AutomaticallySetSymbolType", _automaticallySetSymbolType);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/RobotOrders/AutomaticallySetSymbolType", value);
                _automaticallySetSymbolType = value;
            }
        }

        /// <summary>
        /// Uses the same fallback pattern: a missing key reads as _limitNumberOfOrdersInMultiEdit,
        /// which the setter refreshes after writing the key.
        /// </summary>
        internal bool LimitNumberOfOrdersInMultiEdit
        {
            get
            {
                return _config.GetBool(@"//Configuration/Orders/RobotOrders/LimitNumberOfOrdersInMultiEdit", _limitNumberOfOrdersInMultiEdit);
            }

            set
            {
                _config.SetBool("//Configuration/Orders/RobotOrders/LimitNumberOfOrdersInMultiEdit", value);
                _limitNumberOfOrdersInMultiEdit = value;
            }
        }

        /// <summary>
        /// Replacing _config redirects every config-backed property in this class to the new store.
        /// Cached fields, such as the highlight flags and colours, keep their current values.
        /// </summary>
        public IConfig InternalConfig
        {
            get { return _config; }
            set { _config = value; }
        }

        /// <summary>
        /// Each read calls GetQuickOrdersShortCuts before returning _shortCut.
        /// </summary>
        public Dictionary<int, string> ShortCuts
        {
            get { GetQuickOrdersShortCuts(); return _shortCut; }
            set { _shortCut = value; }
        }

        /// <summary>
        /// Returns "native" when no SoundEngine string is stored. The setter stores any string
        /// without checking it.
        /// </summary>
        public string SoundEngine
        {
            get
            {
                return _config.GetString("//Configuration/SoundEngine", "native");
            }
            set
            {
                _config.SetString("//Configuration/SoundEngine", value);
            }
        }

        /// <summary>
        /// Read as an enum, with ExecutionOption.Index as the default when the key is absent.
        /// </summary>
        public ExecutionOption SymbolIndexerExecutionOption
        {
            get
            {
                return _config.GetEnum<ExecutionOption>("//Configuration/Ticket/SymbolIndexer/ExecutionOption", ExecutionOption.Index);
            }
            set
            {
                _config.SetEnum<ExecutionOption>("//Configuration/Ticket/SymbolIndexer/ExecutionOption", value);
            }
        }

        /// <summary>
        /// A read-only pass-through of the store's PendingSave flag, with no setter on this class.
        /// </summary>
        public bool PendingSave
        {
            get { return _config.PendingSave; }
        }

        /// <summary>
        /// Recomputed on every read. It is false while there is no robot client or the client has
        /// no logon response yet. Otherwise it is true only if SubscribedMsgs contains the value
        /// CodedIntData.ToCoded builds from 67.
        /// </summary>
        public bool OrderMassRequestEnabled
        {
            get
            {
                if (ClientManager.RobotClient == null || ClientManager.RobotClient.LogonResp == null)
                {
                    return false;
                }
                return ClientManager.RobotClient.LogonResp.SubscribedMsgs.Contains(CodedIntData.ToCoded(67));
            }
        }

        /// <summary>
        /// Defaults to true when the CopyColumnsHeader key is absent.
        /// </summary>
        public bool CopyColumnsHeader
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/CopyColumnsHeader", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/CopyColumnsHeader", value);
            }
        }

        /// <summary>
        /// Read and written directly on _config, with a default of false.
        /// </summary>
        public bool KeepPendingNewLineForNewRobotOrder
        {
            get
            {
                return _config.GetBool(@"//Configuration/Orders/KeepPendingNewLineForNewRobotOrder", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Orders/KeepPendingNewLineForNewRobotOrder", value);
            }
        }

        public bool PendingLegGroupOrders
        {
            get
            {
                return _config.GetBool(@"//Configuration/Orders/PendingLeg/GroupOrders", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Orders/PendingLeg/GroupOrders", value);
            }
        }

        /// <summary>
        /// Stored under the Maintenance section rather than Orders. It defaults to false.
        /// </summary>
        public bool InitialPositionShown
        {
            get
            {
                return _config.GetBool(@"//Configuration/Maintenance/InitialPositionShown", false);
            }
            set
            {
                _config.SetBool(@"//Configuration/Maintenance/InitialPositionShown", value);
            }
        }

        /// <summary>
        /// A free-form string with a default of "TheoreticalQty". The setter performs no
        /// validation, so any text is stored as given.
        /// </summary>
        public string CashCarryImportTarget
        {
            get
            {
                return _config.GetString(@"//Configuration/Import/CashCarryTarget", "TheoreticalQty");
            }
            set
            {
                _config.SetString(@"//Configuration/Import/CashCarryTarget", value);
            }
        }

        /// <summary>
        /// Falls back to _maxDiff when MaxDiff is not stored. The setter writes the key and then
        /// updates _maxDiff, so the fallback matches the last value set.
        /// </summary>
        public double MaxDifIndex
        {
            get
            {
                return _config.GetDouble(@"//Configuration/CashAndCarryIndex/MaxDiff", _maxDiff);
            }
            set
            {
                _config.SetDouble(@"//Configuration/CashAndCarryIndex/MaxDiff", value);
                _maxDiff = value;
            }
        }

        /// <summary>
        /// The getter builds a new IndexComposition from SiteIndex on each call. UpdateDate is set
        /// to the time of reading, not to a stored date.
        /// </summary>
        public IndexComposition SiteIndexComposition
        {
            get
            {
                XmlConfig config = (XmlConfig)_config;

                XmlElement indexElem = config.GetXmlElement("//Configuration/CashAndCarryIndex/SiteIndex", true);
                // A missing SiteIndex or IndexCode element yields null. Otherwise every stock
                // field (Code, Found, Symbol, TheoricalQty, Weight) must be present and
                // parseable, or the getter throws; nothing here catches it.
                if (indexElem == null)
                {
                    return null;
                }

                XmlElement indexCode = indexElem["IndexCode"];
                if (indexCode == null)
                {
                    return null;
                }
                // An IndexCode with no stock children gives a composition with an empty
                // IndexStocks list.
                XmlElement indexStocks = Xml.GetOrCreateElement(indexElem, "IndexStocks");

                IndexComposition siteIndexComposition = new IndexComposition();
                siteIndexComposition.IndexCode = indexCode.InnerText;
                siteIndexComposition.UpdateDate = DateTime.Now;

                foreach (XmlNode xnStock in indexStocks.ChildNodes)
                {
                    IndexStock indexStock = new IndexStock();
                    indexStock.Code = xnStock["Code"].InnerText;
                    // Found is written as True or False by the setter and read back with
                    // bool.Parse.
                    indexStock.Found = bool.Parse(xnStock["Found"].InnerText);
                    indexStock.Symbol = xnStock["Symbol"].InnerText;
                    // Double.Parse here and the setter's Double.ToString both use the current
                    // culture, so values round-trip only when saved and read under the same
                    // culture. For example, 0.25 saved as "0,25" under a comma-decimal culture
                    // reads as a different number, or throws, under a dot-decimal one.
                    indexStock.TheoricalQty = Double.Parse(xnStock["TheoricalQty"].InnerText);
                    indexStock.Weight = Double.Parse(xnStock["Weight"].InnerText);
                    siteIndexComposition.IndexStocks.Add(indexStock);
                }

                return siteIndexComposition;
            }
            set
            {
                // Requires _config to be an XmlConfig, like the other XML-backed properties in
                // this class.
                XmlConfig config = (XmlConfig)_config;

                XmlElement indexElem = (XmlElement)config.GetOrCreateXmlElement("//Configuration/CashAndCarryIndex/SiteIndex");
                XmlElement indexStocks = Xml.GetOrCreateElement(indexElem, "IndexStocks");
                
                // A null value returns before any stocks are cleared, so the previously stored
                // stocks and IndexCode stay as they were.
                if (indexElem == null || value == null)
                {
                    return;
                }
                
                // Existing stocks are removed before writing, so the stored list then holds
                // exactly the stocks in value.IndexStocks.
                if (indexStocks.ChildNodes.Count > 0)
                {
                    indexStocks.RemoveAll();
                }

                XmlElement indexCode = Xml.GetOrCreateElement(indexElem, "IndexCode");
                // IndexCode's text is replaced with the new code before any stock is written.
                indexCode.InnerText = value.IndexCode;
                foreach (IndexStock stock in value.IndexStocks)
                {
                    // Each stock becomes an IndexStock element with the five children the getter
                    // reads by name: Code, Found, Symbol, TheoricalQty and Weight.
                    XmlElement indexStock = Xml.CreateElement(indexStocks, "IndexStock");

                    XmlElement codeElem = Xml.CreateElement(indexStock, "Code");
                    codeElem.InnerText = stock.Code;

                    XmlElement foundElem = Xml.CreateElement(indexStock, "Found");
                    foundElem.InnerText = stock.Found.ToString();

                    XmlElement simboloElem = Xml.CreateElement(indexStock, "Symbol");
                    simboloElem.InnerText = stock.Symbol;

                    XmlElement theoricalQtyElem = Xml.CreateElement(indexStock, "TheoricalQty");
                    // Uses current-culture ToString for the double, subject to the same round-trip
                    // rule as the getter's Double.Parse.
                    theoricalQtyElem.InnerText = stock.TheoricalQty.ToString();

                    XmlElement weightElem = Xml.CreateElement(indexStock, "Weight");
                    weightElem.InnerText = stock.Weight.ToString();
                }
            }
        }

        #region IConfigSet Members

        /// <summary>
        /// The same _config instance that InternalConfig exposes, offered here read-only.
        /// </summary>
        public IConfig ConfigSource
        {
            get { return _config; }
        }

        /// <summary>
        /// Returns the cached _quickOrderPrefs when it is set; otherwise returns whatever
        /// LoadQuickOrderPrefs produces.
        /// </summary>
        public VoQuickOrderNode QuickOrderPrefs
        {
            get
            {
                VoQuickOrderNode result = _quickOrderPrefs;
                if (result == null)
                {
                    result = LoadQuickOrderPrefs();
                }
                return result;
            }
            set 
            { 
                // The field is assigned first, then SaveQuickOrderPrefs and LoadQuickOrderPrefs
                // run in that order. The result of LoadQuickOrderPrefs is discarded here.
                _quickOrderPrefs = value;
                SaveQuickOrderPrefs();
                LoadQuickOrderPrefs();
            }
        }

        /// <summary>
        /// The getter returns the cached field; only the setter touches the ShowServerStatusChanges
        /// key.
        /// </summary>
        public bool ShowServerStatusChanges
        {
            get
            {
                return _showServerStatusChanges;
            }
            set
            {
                _showServerStatusChanges = value;
                _config.SetBool("//Configuration/ShowServerStatusChanges", value);
            }
        }

        /// <summary>
        /// In contrast with ShowServerStatusChanges, this reads _config on each access and defaults
        /// to false.
        /// </summary>
        public bool ShowSymbolStatusChanges
        {
            get
            {
                return _config.GetBool("//Configuration/ShowSymbolStatusChanges", false);
            }
            set
            {
                _config.SetBool("//Configuration/ShowSymbolStatusChanges", value);
            }
        }

        /// <summary>
        /// ShowRejections, TraderId, UserId, UserRole and IsRestricted are memory-only. Their
        /// accessors never write to _config.
        /// </summary>
        public bool ShowRejections
        {
            get
            {
                return _showRejections;
            }
            set
            {
                _showRejections = value;
            }
        }

        public String TraderId
        {
            get
            {
                return _traderId;
            }
            set
            {
                _traderId = value;
            }
        }

        public int UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }

        public String UserRole
        {
            get
            {
                return _userRole;
            }
            set
            {
                _userRole = value;
            }
        }

        /// <summary>
        /// Read and written directly on _config, with a default of false.
        /// </summary>
        public bool GraphOrthographicLines
        {
            get { return _config.GetBool("//Configuration/Graph/OrthographicLines", false); }
            set { _config.SetBool("//Configuration/Graph/OrthographicLines", value); }
        }
        
        public bool IsRestricted
        {
            get { return _isRestricted; }
            set { _isRestricted = value; }
        }
        #endregion

        /// <summary>
        /// A cached Color with write-through to RobotOrders/List/Style/Row/BackColor. The getter
        /// returns only the field.
        /// </summary>
        public Color DtgRowBackColor
        {
            get { return _dtgRowBackColor; }
            set 
            { 
                _dtgRowBackColor = value;
                _config.SetColor("//Configuration/Orders/RobotOrders/List/Style/Row/BackColor", value);
            }
        }

        /// <summary>
        /// A cached Color stored under Bi/List/Style/Row/BackColor. The getter returns only
        /// _dtgBiRowBackColor.
        /// </summary>
        public Color DtgBiRowBackColor
        {
            get { return _dtgBiRowBackColor; }
            set 
            { 
                _dtgBiRowBackColor = value;
                _config.SetColor("//Configuration/Bi/List/Style/Row/BackColor", value);
            }
        }

        public Color DtgBiBuyRowBackColor
        {
            get { return _dtgBiBuyRowBackColor; }
            set { _dtgBiBuyRowBackColor = value;
            _config.SetColor("//Configuration/Bi/List/Style/Row/BackColor", value);
            }
        }

        public Color DtgBiSellRowBackColor
        {
            get { return _dtgBiSellRowBackColor; }
            set { _dtgBiSellRowBackColor = value;
            _config.SetColor("//Configuration/Bi/List/Style/Row/BackColor", value);
            }
        }
    }
}
