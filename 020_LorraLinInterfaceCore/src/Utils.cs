/*
 * Gathers helpers shared across the interface: two schedulers and a stopwatch, fixed groups of
 * strategies and release tags, the entry points that open run, log, FIX and market data files for
 * offline analysis, price rounding to an instrument's tick grid, and display names for strategies,
 * spread methods and order sides. Most file loaders follow one pattern: switch to the offline
 * user's config, show a FrmLogLoading bound to the loader, then start the loader, mostly on a
 * thread-pool thread. EnterLogAnalysisMode builds a logon response and pushes it into the FIX
 * client's own receiver, so the main form opens its grids as it would after a real logon. The
 * rounding helpers treat -1 and float.MinValue as no-price markers, and without instrument info
 * they fall back to two decimals or a 0.01 increment. Strategy names go from UiStrategy through
 * special cases and spread method names before falling back to the server-side StrategyAlgorithm
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.ClientServer.EFFix;
using LorraLin.Fix.Text;
using LorraLin.Logging;
using LorraLin.App;
using Telerik.WinControls;
using LorraLin.App.Fix;
using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace LorraLin.Interface.Core
{
    internal static partial class Utils
    {
        /// <summary>
        /// Runs once, before Utils is first used, and ties the UI scheduler to the main form as its
        /// synchronizing object. Whatever FrmMain.Instance holds at that moment is what the
        /// scheduler keeps, so the main form should exist before Utils is first touched.
        /// </summary>
        static Utils()
        {
            // Create a "default" scheduler for the entire application
            _schedulerUI = new Scheduler();
            _schedulerUI.SynchronizingObject = FrmMain.Instance;
        }

        /// <summary>
        ///     Creates a null <see cref="Bitmap" /> image
        ///     with size 8x8 to be used when application
        ///     starts.
        /// </summary>
        public static readonly Bitmap NULL_BITMAP = new Bitmap(8, 8);

        /// <summary>
        /// Release markers in lower and upper case, each followed by an underscore, a dot or a
        /// space; this list holds the six rc markers plus the same six beta markers as
        /// AUTO_UPDATE_BETA_TAGS.
        /// </summary>
        public static readonly string[] AUTO_UPDATE_RC_BETA_TAGS = new[]
        {
            "_rc_" , "_RC_", "_rc.", "_RC.", "_rc ", "_RC ",
            "_beta_" , "_BETA_", "_beta.", "_BETA.",    "_beta ", "_BETA "
        };

        /// <summary>
        /// Only the beta markers, a subset of AUTO_UPDATE_RC_BETA_TAGS.
        /// </summary>
        public static readonly string[] AUTO_UPDATE_BETA_TAGS = new[]
        {
            "_beta_" , "_BETA_", "_beta.", "_BETA.",    "_beta ", "_BETA "
        };

        /// <summary>
        /// Built by its field initializer, which runs before the static constructor body; unlike
        /// SchedulerUI it gets no synchronizing object here.
        /// </summary>
        private static Scheduler _scheduler = new Scheduler();

        /// <summary>
        /// Both scheduler properties have public setters, so assigning one replaces the shared
        /// instance for every caller.
        /// </summary>
        public static Scheduler Scheduler
        {
            get { return _scheduler; }
            set { _scheduler = value; }
        }

        private static Scheduler _schedulerUI;

        public static Scheduler SchedulerUI
        {
            get { return _schedulerUI; }
            set { _schedulerUI = value; }
        }

        /// <summary>
        /// Nothing here assigns the stopwatch; it stays null until a caller sets Stopwatch.
        /// </summary>
        private static MultilevelStopwatch _stopwatch;

        public static MultilevelStopwatch Stopwatch
        {
            get { return _stopwatch; }
            set { _stopwatch = value; }
        }


        private static IFormatProvider _defaultFormatProvider = null;

        /// <summary>
        /// A public object callers can lock on; being static, one instance serves the whole
        /// process.
        /// </summary>
        public static object Mutex = new object();

        private static List<decimal> _decimalNegPowersOfTen;

        /// <summary>
        /// Two filter classes of the same name from different namespaces, hence the full
        /// qualification on both fields.
        /// </summary>
        private static LorraLin.Fix.Text.LogMessageFilter _lorralinFixMessageFilter = new LorraLin.Fix.Text.LogMessageFilter();
        private static LorraLin.ClientServer.EFFix.LogMessageFilter _efFixMessageFilter = new LorraLin.ClientServer.EFFix.LogMessageFilter();
        // The log view that has the log entries' actions in its row menu (a closed view is built again).
        private static FrmLogView _logViewWithActions;

        #region strategy groups

        /// <summary>
        /// Strategies grouped as two-leg spreads.
        /// </summary>
        public static readonly UiStrategy[] SpreadStrategies = new[]
        {
            UiStrategy.SpreadLongshort,
            UiStrategy.SpreadDifference,
            UiStrategy.SpreadWeightedDifference,
            UiStrategy.SpreadCashDif,
            UiStrategy.SpreadBuyFutureVol,
            UiStrategy.SpreadBuyVol,
            UiStrategy.SpreadDifference,
            UiStrategy.SpreadSellFutureVol,
            UiStrategy.SpreadSellVol,
            UiStrategy.SpreadSkew,
            UiStrategy.SpreadDifferenceDelta,
            UiStrategy.SpreadDifferenceFuture,
            UiStrategy.SpreadRateDifference,
            UiStrategy.SpreadTaxDifference,
            UiStrategy.SpreadWeightedDifferenceFuture,
            UiStrategy.SpreadStiff
        };

        /// <summary>
        /// Multi-leg spread strategies, including the two multi-leg TWAP variants.
        /// </summary>
        public static readonly UiStrategy[] MultilegStrategies = new[]
        {
            UiStrategy.SpreadMultiLeg,
            UiStrategy.SpreadMultiLegCashDif,
            UiStrategy.SpreadMultiLegCashRatio,
            UiStrategy.SpreadMultiLegDif,
            UiStrategy.SpreadMultiLegFraDif,
            UiStrategy.SpreadMultiLegManualDif,
            UiStrategy.SpreadMultiLegVol,
            UiStrategy.SpreadMultiLegStiff,
            UiStrategy.TwapMultilegCross,
            UiStrategy.TwapMultileg
        };

        /// <summary>
        /// Directional strategies that cross orders.
        /// </summary>
        public static readonly UiStrategy[] CrossDirectionalStrategies = new[]
        {
            UiStrategy.DirectOrderCross,
            UiStrategy.SniperCrossOTD,
            UiStrategy.DirectOtd,
            UiStrategy.DirectOtd2
        };


       
        /// <summary>
        /// Directional strategies on one instrument; kept private, unlike the public groups above.
        /// </summary>
        private static UiStrategy[] s_directionalStrategies = new[]
        {
            UiStrategy.Vwap,
            UiStrategy.Twap,
            UiStrategy.Vwap2,
            UiStrategy.Twap2,
            UiStrategy.VwapDynamic,
            UiStrategy.BestPrice,
            UiStrategy.Sniper,
            UiStrategy.BestOffer,
            UiStrategy.BestOfferSniper,
            UiStrategy.MarketOnClose,
            UiStrategy.MarketOnReserved,
            UiStrategy.MarketOnOpen,
            UiStrategy.VolumePartic,
            UiStrategy.ParticipateOption,
            UiStrategy.DirectOrder,
            UiStrategy.Iceberg,
            UiStrategy.OnSchedule,
            UiStrategy.Shortfall,
            UiStrategy.InvisibleOrder,
            UiStrategy.TwapBestOffer
        };

        /// <summary>
        /// The VWAP variants, held in a HashSet for constant-time membership tests.
        /// </summary>
        private static HashSet<UiStrategy> s_vwapStrategies = new HashSet<UiStrategy>
        {
            UiStrategy.Vwap,
            UiStrategy.Vwap2,
            UiStrategy.VwapDynamic
        };

        /// <summary>
        /// The TWAP variants, also a HashSet for membership tests.
        /// </summary>
        private static HashSet<UiStrategy> s_twapStrategies = new HashSet<UiStrategy>
        {
            UiStrategy.Twap,
            UiStrategy.Twap2
        };

        #endregion

        #region load files

        /// <summary>
        /// Directory of the assembly that holds Utils, taken from Assembly.GetExecutingAssembly,
        /// which need not be the directory of the started executable.
        /// </summary>
        public static string AssemblyPath
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// Lets the user pick one or more run or history files and loads them for offline review on
        /// a thread-pool thread. Returns false when the dialog is cancelled and true once the load
        /// is queued, not once it has finished.
        /// </summary>
        public static bool ShowDialogAndLoadRunFiles(IWin32Window owner, IRegistry context)
        {
            // The login and user config are switched to offline before the dialog opens, so they
            // stay switched even when the user cancels.
            ClientManager.RobotClient.Login = "offline";
            Config.LoadOrCreateUserConfig("offline");
            // postpone loading of user preferences to after file was loaded
            Config.Application.LoadUserPreferences = false;
            var dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "Arquivo Runfile e Histórico (*.run;*.hist)|*.run;*.hist|Arquivo Runfile (*.run)|*.run|Arquivo de Histórico " +
                         "(*.hist)|*.hist|Todos os Arquivos (*.*)|*.*";

            DialogResult responseFile = dlg.ShowDialog(owner);
            // Only Cancel is tested here, while the other file dialogs below accept nothing but
            // OK.
            if (responseFile == DialogResult.Cancel)
                return false;

            // The mini log is silenced while the loader and its progress form are set up, and gets
            // its earlier level back right after the load is queued.
            var prevLevel = FrmMiniLog.Instance.LevelToDisplay;
            FrmMiniLog.Instance.LevelToDisplay = Log.Level.OFF;

            var runfileLoader = new RunfileLoader(context);
            FrmLogLoading frmLoading = new FrmLogLoading();
            frmLoading.Init(runfileLoader);
            // The progress form is bound to the loader and shown before the work item is queued,
            // so it is in place when the loader starts reporting.
            frmLoading.Show(FrmMain.Instance);
            // Rejection display is switched off in the user config ahead of loading; nothing here
            // turns it back on.
            Config.User.ShowRejections = false;
            // FileNames goes in as the WaitCallback state, so Load receives the array of every
            // selected path as an object.
            ThreadPool.QueueUserWorkItem(runfileLoader.Load, dlg.FileNames);

            FrmMiniLog.Instance.LevelToDisplay = prevLevel;

            // do not store config that we just loaded into the user config file.
            // user should only store prefs explicitly by using File/Options menu.
            Config.Application.LoadUserPreferences = true;
            return true;
        }
        /// <summary>
        /// Switches the main form into offline analysis: activates the simulated server, feeds it a
        /// made-up logon response with wide permissions, then opens the windows the modes ask for.
        /// modes is a flag set and each test below checks one bit, so one call can open several
        /// windows.
        /// </summary>
        public static void EnterLogAnalysisMode(LogAnalysisModes modes)
        {
            // The analysis runs under the offline user, whose config the run and FIX order
            // loaders load first; the others (interface log, market data) come here without one.
            Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
            LorraLin.Interface.Core.Config.Application.LogAnalysisMode = true;
            FrmMain.Instance.EnterLogFileAnalysisMode();

            // The simulated server is activated before the logon response below is pushed into the
            // client.
            ClientManager.RobotClient.ActivateSimulatedServer();

            // messages from simulated server arrive immediately
            // we should not initialize (purge) the collections
            // in the main form when initializing.  otherwise all
            // data will be lost.
            if (!LorraLin.Interface.Core.Config.Application.OfflineMode)
                ClientManager.RobotClient.ClearDataOnLogonResponse = false;

            // History is turned off for the analysis session.
            HistoryManager.Enabled = false;

            // ASSUMES:  this is being executed on the UI thread.
            var response = new EFSystemLogonResponseMsg();
            response.Accepted = true;
            response.IsUnrestricted = true;
            response.VersionNumber = EFMsgs.Version.Number;
            // The list taken from RobotPermissions.AllPermissions gets both interface permission
            // lists appended, and then the mandatory emitter permission is removed from it.
            response.Permissions = RobotPermissions.AllPermissions;
            response.Permissions.AddRange(InterfacePermissions.AllPermissions);
            response.Permissions.AddRange(InterfacePermissions.AllBiPermissions);
            response.Permissions.Remove("Interface.Accounts.Emitter.Mandatory");
            
            // allow these grids to show data while reading
            if ((modes & LogAnalysisModes.VirtualOrders) != 0 || 
                (modes & LogAnalysisModes.Reports) != 0)
                response.SubscribedMsgs.Add("EF10");

            if ((modes & LogAnalysisModes.ExchangeOrders) != 0)
                response.SubscribedMsgs.Add("8");

            if ((modes & LogAnalysisModes.Book) != 0)
                response.SubscribedMsgs.Add("EFmd");

            // simulate the receipt of this message
            var client = ClientManager.RobotClient.EfFixClient;
            // Pushes the response into the client's own receiver, so the logon handling runs as it
            // does for a message that arrived.
            client.Receiver.ForceReceive(client, response);

            // must do after login response
            Config.User.TraderId = "offline";
            // The windows opened follow the same mode bits that chose the subscriptions above, so
            // each grid shown has its messages subscribed.
            if ((modes & LogAnalysisModes.VirtualOrders) != 0)
                FrmMain.Instance.CreateAndShowNewFrmVirtualOrderList(true, true);
            
            if ((modes & LogAnalysisModes.ExchangeOrders) != 0)
                FrmMain.Instance.CreateAndShowNewFrmOrderList(false);

            if ((modes & LogAnalysisModes.Reports) != 0)
                FrmMain.Instance.CreateAndShowNewFrmReport(true);

            // Selects the first tab once the windows have been added.
            FrmMain.Instance.TabContainer.ActiveTab = 0;
        }

        /// <summary>
        /// Loads one interface log file; the dialog is parented to the main form, and the owner
        /// argument is handed on to LogLoader. Any result but OK returns false.
        /// </summary>
        public static bool ShowDialogAndLoadLogFiles(
            IWin32Window owner, 
            IRegistry context)
        {
            var dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = "Arquivo de log (*.log)|*.log|Todos os Arquivos (*.*)|*.*";

            DialogResult responseFile = dlg.ShowDialog(FrmMain.Instance);
            if (responseFile != DialogResult.OK)
                return false;

            var loader = new LogLoader();
            loader.LoadLogFile(
                dlg.FileName,
                owner,
                context,
                true);

            return true;
        }

        /// <summary>
        /// Loads one FIX order log through LoadOrdersFixFile; true means the load was started.
        /// </summary>
        public static bool ShowDialogAndLoadOrdersFixFiles(
            IWin32Window owner,
            IRegistry context)
        {
            var dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = "Arquivo de log FIX de ordens (*.log;*.fix)|*.log;*.fix|Todos os Arquivos (*.*)|*.*";

            DialogResult responseFile = dlg.ShowDialog(FrmMain.Instance);
            if (responseFile != DialogResult.OK)
                return false;

            LoadOrdersFixFile(dlg.FileName, owner, context);

            return true;
        }

        /// <summary>
        /// Loads one FIX market data log, passing TimeSpan.MinValue, which LoadMdFixFile reads as
        /// no speed-load cut-off, and no book history.
        /// </summary>
        public static bool ShowDialogAndLoadFixMdFiles(
            IWin32Window owner,
            IRegistry context)
        {
            var dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = "Arquivo de log FIX MD (*.log;*.fix)|*.log;*.fix|Todos os Arquivos (*.*)|*.*";

            DialogResult responseFile = dlg.ShowDialog(FrmMain.Instance);
            if (responseFile != DialogResult.OK)
                return false;

            LoadMdFixFile(dlg.FileName, context, TimeSpan.MinValue, false);

            return true;
        }

        /// <summary>
        /// Returns the first element the collection's enumerator yields; an empty collection throws
        /// ArgumentException and a null one a NullReferenceException. Elements past the first are
        /// not looked at, so for an unordered collection such as a HashSet which element comes back
        /// is not fixed by position.
        /// </summary>
        public static T GetSingleElement<T>(ICollection<T> collection)
        {
            var enumerator = collection.GetEnumerator();

            if (!enumerator.MoveNext())
                throw new ArgumentException(
                    "Collection has no elements in GetSingleElement()");

            return enumerator.Current;
        }

        /// <summary>
        /// Loads one .dat market data file; the filter labels come from the Resources strings.
        /// </summary>
        public static bool ShowDialogAndLoadDatFiles(IWin32Window owner, IRegistry context)
        {
            var dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = string.Format(Resources.FileX, ".dat") + " (*.dat)|*.dat|" + Resources.AllFiles + " (*.*)|*.*";

            DialogResult responseFile = dlg.ShowDialog(FrmMain.Instance);
            if (responseFile != DialogResult.OK)
                return false;

            LoadMdDatFile(
                dlg.FileName,
                owner,
                context);

            return true;
        }

        /// <summary>
        /// Starts a FIX order log load for filename on a thread-pool thread under the offline user,
        /// with the same config steps as the run file path.
        /// </summary>
        public static void LoadOrdersFixFile(
            string filename,
            IWin32Window owner,
            IRegistry context)
        {
            ClientManager.RobotClient.Login = "offline";
            Config.LoadOrCreateUserConfig("offline");
            // postpone loading of user preferences to after file was loaded
            Config.Application.LoadUserPreferences = false;

            var loader = new OrdersFixFileLoader(context, ClientManager.RobotClient.FixFactory);
            FrmLogLoading loading = new FrmLogLoading();
            loading.Init(loader);
            loading.Show(FrmMain.Instance);
            // Returns right after queueing; LoadUserPreferences is set back to true before the
            // load has necessarily run.
            ThreadPool.QueueUserWorkItem(loader.Load, filename);

            Config.Application.LoadUserPreferences = true;
        }

        /// <summary>
        /// Reads a .dat file on the calling thread: the book and trade events are hooked before
        /// Load so no record it reads is missed, and the method returns only when Load does.
        /// </summary>
        public static void LoadMdDatFile(
            string filename,
            IWin32Window owner,
            IRegistry context)
        {
            var loader = new MdDatFileLoader();
            loader.NewBookRead += OnNewBookRead;
            loader.NewTradeListRead += OnNewTradeListRead;

            FrmLogLoading loading = new FrmLogLoading();
            loading.Init(loader);
            loading.Show();
            // The progress form gets a speed-load cut-off of zero before the load starts.
            loading.SpeedLoadUntil = TimeSpan.Zero;
            loader.Load(filename);
        }

        /// <summary>
        /// Starts a FIX market data load off the UI thread and makes the loader's clock the time
        /// source. A speedLoadUntil of TimeSpan.MinValue means no cut-off; any other value goes to
        /// both the loader and the progress form.
        /// </summary>
        public static void LoadMdFixFile(
            string filename,
            IRegistry context,
            TimeSpan speedLoadUntil,
            bool bookHistory)
        {
            // The loader's thread reads the user config (book history): the offline user's is
            // loaded first, as the orders loader does.
            Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
            MdFixFileLoader loader =
                new MdFixFileLoader(context, ClientManager.RobotClient.FixFactory);
            // The loader decodes and processes on separate threads and reports through the
            // registry's NotifyProcessor.
            loader.UseDecodingAndProcessingThreads = true;
            loader.NotifyProcessor = context.Get<NotifyProcessor>();
            loader.BookHistory = bookHistory;

            FrmLogLoading loading = new FrmLogLoading();
            loading.Init(loader);
            if (speedLoadUntil != TimeSpan.MinValue)
            {
                loader.SpeedLoadUntil = speedLoadUntil;
                loading.SpeedLoadUntil = speedLoadUntil;
            }
            loading.Show(FrmMain.Instance);

            ThreadPool.QueueUserWorkItem(loader.Load, filename);

            // LoadUserPreferences is set to true after queueing, as the other loaders do once
            // their work is queued.
            Config.Application.LoadUserPreferences = true;

            // When the registry's ITimeSource is a CompositeTimeSource, all its sources are
            // dropped and the loader's time source becomes the only one; any other kind of time
            // source is left as it is.
            CompositeTimeSource composite = context.Get<ITimeSource>() as CompositeTimeSource;
            if (composite != null)
            {
                composite.TimeSources.Clear();
                composite.TimeSources.Add(loader.TimeSource);
            }
        }

        #endregion

        #region decimal math and round

        /// <summary>
        /// see OOP 4.3 b.i.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public static double RoundPx(StockInfo info, double price)
        {
            // Digits come from TickSizeDenominator, or 2 without info, and Math.Round rounds the
            // double to that many places, so 3 digits turn 10.12345 into 10.123. Math.Round throws
            // ArgumentOutOfRangeException for digits outside 0 to 15.
            int digits = 2;
            if (info != null)
                digits = info.TickSizeDenominator;
            return Math.Round(price, digits);
        }

        /// <summary>
        /// see OOP 4.3 b.i.
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public static double RoundPx(IUiSecurity sec, double price)
        {
            // Same rounding, but the digits come from the security's optional DecimalDigits; a
            // null security and an unset value both mean 2.
            int digits = 2;
            if (sec != null)
            {
                if (sec.DecimalDigits.HasValue)
                    digits = sec.DecimalDigits.Value;
            }
            return Math.Round(price, digits);
        }

        /// <summary>
        /// Looks up instrument info by symbol; an unknown symbol rounds to a 0.01 grid, so 12.347f
        /// gives 1234.7 steps, then 1235, then 12.35.
        /// </summary>
        public static decimal RoundPxToDecimal(string symbol, float price)
        {
            StockInfo info = DataManager.GetInfo(symbol);
            if (info != null)
                return RoundPxToDecimal(info, price);

            return RoundPxToDecimal(0.01M, price);
        }

        public static decimal RoundPxToDecimal(StockInfo info, float price)
        {
            // float.MinValue marks a missing price and comes back as -1, the marker the decimal
            // RoundPxDown and RoundPxUp pass straight through.
            if (price == float.MinValue)
                return -1;

            // The increment is rounded to TickSizeDenominator places first, so 0.0500000001 with 2
            // digits becomes 0.05; the float price then goes to the decimal-and-double overload,
            // the only one it converts to implicitly.
            int digits = 2;
            double interval = 0.01;
            if (info != null)
            {
                digits = info.TickSizeDenominator;
                interval = info.MinPriceIncrement;
            }

            decimal result = RoundPxToDecimal((decimal)Math.Round(interval, digits), price);
            return result;
        }

        /// <summary>
        /// Expects a non-null info, whose MinPriceIncrement is read with no check; the price keeps
        /// decimal precision throughout.
        /// </summary>
        public static decimal RoundPxToDecimal(StockInfo info, decimal px)
        {
            return RoundPxToDecimal((decimal)info.MinPriceIncrement, px);
        }

        /// <summary>
        /// Snaps to the nearest multiple of the increment, with Math.Round on a decimal going to
        /// even at the midpoint: with 0.05, 10.07 gives 201.4 and so 10.05, while 10.075 gives
        /// 201.5, which goes to 202, so 10.10. A zero increment throws DivideByZeroException.
        /// </summary>
        public static decimal RoundPxToDecimal(decimal minPriceIncrement, decimal px)
        {
            return Math.Round(px / minPriceIncrement) * minPriceIncrement;
        }

        /// <summary>
        /// Round price to resolve fp precison issue in C#
        /// </summary>
        /// <param name="minPriceIncrement"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public static decimal RoundPxToDecimal(decimal minPriceIncrement, double price)
        {
            // The quotient is taken in double and only then turned into decimal, which is rounded
            // half away from zero: 10.07 over 0.05 gives about 201.4, so 201 and 10.05. A zero
            // increment makes the quotient infinite, and the cast to decimal then throws
            // OverflowException.
            return decimal.Round((decimal)(price / (double)minPriceIncrement), MidpointRounding.AwayFromZero) * minPriceIncrement;
        }

        /// <summary>
        /// Scales, takes the ceiling and scales back: with 2 digits, 10.001 becomes about 1000.1,
        /// then 1001, so 10.01.
        /// </summary>
        public static double RoundPxUp(StockInfo info, double price)
        {
            int digits = 2;
            if (info != null)
                digits = info.TickSizeDenominator;
            double pow = Math.Pow(10, digits);
            return Math.Ceiling(price * pow) / pow;
        }

        /// <summary>
        /// Same as RoundPxUp with the floor: with 2 digits, 10.019 becomes about 1001.9, then 1001,
        /// so 10.01.
        /// </summary>
        public static double RoundPxDown(StockInfo info, double price)
        {
            int digits = 2;
            if (info != null)
                digits = info.TickSizeDenominator;
            double pow = Math.Pow(10, digits);
            return Math.Floor(price * pow) / pow;
        }

        internal static decimal RoundPxDown(StockInfo info, decimal px)
        {
            // -1 is the no-price marker and passes through unchanged; without info the increment
            // is 0.01 with 2 digits.
            if (px == -1)
                return -1;

            int digits = 2;
            decimal minPriceIncrement = 0.01M;
            if (info != null)
            {
                digits = info.TickSizeDenominator;
                minPriceIncrement = (decimal)info.MinPriceIncrement;
            }

            // use same decimal math that RoundPxToDecimal does
            // to avoid floating point precision errors.

            decimal incrementRounded = decimal.Round(minPriceIncrement, digits);
            // Whole increments below the price: with 0.05, 10.07 gives 201.4, floored to 201, so
            // 10.05.
            return decimal.Floor(px / incrementRounded) * incrementRounded;
        }

        internal static decimal RoundPxUp(StockInfo info, decimal px)
        {
            // Unlike RoundPxDown there is no fallback for a null info here, so info must be set;
            // with 0.05, 10.07 gives 201.4, raised to 202, so 10.10.
            if (px == -1)
                return -1;

            // use same decimal math that RoundPxToDecimal does
            // to avoid floating point precision errors.

            decimal incrementRounded = decimal.Round((decimal)info.MinPriceIncrement, info.TickSizeDenominator);
            return decimal.Ceiling(px / incrementRounded) * incrementRounded;
        }

        internal static int DivideRoundingUp(int a, int b)
        {
            // Ceiling division for a of zero or more and b above zero: 7 and 3 give 9/3 = 3, 6 and
            // 3 give 8/3 = 2. C# integer division truncates toward zero, so this rounding up holds
            // only in that range; a + b - 1 must fit in an int, and b of zero throws
            // DivideByZeroException.
            return (a + b - 1) / b;
        }

        internal static int DivideRoundingToNearest(int a, int b)
        {
            // Adds half the divisor before the truncating division, so halves round up: 5 and 2
            // give 6/2 = 3, 7 and 3 give 8/3 = 2. b / 2 is itself truncated, so for b of 3 the
            // half added is 1; the same ranges as DivideRoundingUp apply.
            return (a + b / 2) / b;
        }

        #endregion
        
        #region Strategy Utilities

        public static string GetStrategyName(StrategyAlgorithm strategy, bool shortName)
        {
            // Hands off to the server-side Utils of the same name, written with its namespace to
            // get past this class.
            return InterfaceServer.Core.Utils.GetStrategyName(strategy, shortName);
        }

        public static string GetStrategyName(StrategyAlgorithm? strategy) 
        {
            if (strategy.HasValue)
                return GetStrategyName(strategy.Value);
            return null;
        }

        public static string GetStrategyName(StrategyAlgorithm strategy)
        {
            // A bare StrategyAlgorithm defaults to the short name, while a bare UiStrategy below
            // defaults to the long name.
            return GetStrategyName(strategy, true);
        }

        public static string GetStrategyName(UiStrategy strategy)
        {
            return GetStrategyName(strategy, false);
        }

        
        /// <summary>
        /// Five strategies with fixed labels are caught first, so SpreadMultiLegStiff, for one,
        /// never reaches the multi-leg branch; then come two-leg spreads, then pure multi-leg ones,
        /// and only the rest are mapped by FromUiStrategy to the StrategyAlgorithm names.
        /// </summary>
        public static string GetStrategyName(UiStrategy strategy, bool shortName)
        {
            switch (strategy)
            {
                case UiStrategy.SpreadMultiLegStiff:
                    return Resources.StiffSpreadMultiLegStrategy;
                case UiStrategy.ArbitrageRollover:
                    return Resources.ArbitrageRolloverStrategy;
                case UiStrategy.CashCarryBasket:
                    return Resources.CashCarryBasketStrategy;
                case UiStrategy.MarketOnClose:
                    return Resources.MarketOnCloseStrategy;
                case UiStrategy.MarketMakerFuture:
                    return Resources.MarketMakerFutureStrategy;
            }

            // The short form is the spread method label alone; the long form puts the generic
            // spread label and a dash in front of it.
            if (IsTwoLegSpread(strategy))
            {
                if (shortName)
                    return GetSpreadMethodName(strategy);

                return Resources.SpreadStrategy + " - " + GetSpreadMethodName(strategy);
            }

            // GetSpreadMethodName can return null here, and then the short name is null too, while
            // the long name falls back to the bare multi-leg label instead of ending in a dash.
            if (IsPureMultileg(strategy))
            {
                if (shortName)
                    return GetSpreadMethodName(strategy);

                string name = Resources.MultiLegStrategy + " - " + GetSpreadMethodName(strategy);
                if (!string.IsNullOrEmpty(GetSpreadMethodName(strategy)))
                    return name;

                return Resources.MultiLegStrategy;
            }

            return GetStrategyName(FromUiStrategy(strategy), shortName);
        }

        public static UiStrategy GetUiStrategyFromName(string name)
        {
            // Walks every UiStrategy value in the order Enum.GetValues returns them and returns
            // the first whose long or short name equals name exactly, case included. A value with
            // either name null is skipped even if the other would match; no match throws
            // ArgumentException. Each call builds both names for every value.
            IEnumerable<UiStrategy> uiStrategies = Enum.GetValues(typeof(UiStrategy)).Cast<UiStrategy>();

            foreach (UiStrategy s in uiStrategies)
            {
                string longName = Utils.GetStrategyName(s, false);
                string shortName = Utils.GetStrategyName(s, true);

                if (longName != null && shortName != null)
                {
                    if (longName.Equals(name) || shortName.Equals(name))
                        return s;
                }
            }

            throw new ArgumentException("The name '" + name + "' does not match any known strategy.");
        }

        public static string GetStrategyName(UiStrategy? strategy)
        {
            if (strategy.HasValue)
                return GetStrategyName(strategy.Value);
            return null;
        }

        public static string GetStrategyName(VirtualOrder vo)
        {
            // Uses the UI strategy resolved for the order, with its short name; UiStrategy.None
            // falls back to the name of the order's TargetStrategy.
            UiStrategy uiStrategy = GetUiStrategy(vo);
            if (uiStrategy != UiStrategy.None)
                return GetStrategyName(uiStrategy, true);

            return GetStrategyName(vo.TargetStrategy);
        }

        public static string GetSpreadMethodName(UiStrategy strategy)
        {
            // Returns null for SpreadMultiLeg, SpreadMultiLegStiff and every strategy without a
            // case, and GetStrategyName relies on that null to pick its multi-leg label. Several
            // pairs share one resource, such as SpreadDifference and SpreadMultiLegDif.
            switch (strategy)
            {
                case (UiStrategy.SpreadDifference):
                case (UiStrategy.SpreadMultiLegDif):
                    return Resources.SpreadDifferenceStrategy;
                case (UiStrategy.SpreadMultiLegFraDif):
                case (UiStrategy.SpreadRateDifference):
                    return Resources.SpreadRateDifferenceStrategy;
                case (UiStrategy.SpreadSkew):
                case (UiStrategy.SpreadMultiLegVol):
                    return Resources.SpreadSkewStrategy;
                case (UiStrategy.SpreadMultilegRatePriceDif):
                    return Resources.SpreadRatePriceDifferenceStrategy;
                case (UiStrategy.SpreadLongshort):
                    return Resources.SpreadLongshortStrategy;
                case (UiStrategy.SpreadBuyVol):
                    return Resources.SpreadBuyVolStrategy;
                case (UiStrategy.SpreadSellVol):
                    return Resources.SpreadSellVolStrategy;
                case (UiStrategy.SpreadCashDif):
                    return Resources.CashDifferenceTitle;
                case (UiStrategy.SpreadStiff):
                    return Resources.StiffSpreadMakerStrategy;
                case UiStrategy.SpreadMakerCross:
                    return Resources.OrderCross;
                case UiStrategy.SpreadStiffBuyVol:
                    return Resources.SpreadStiffBuyVolStrategy;
                case UiStrategy.SpreadStiffSellVol:
                    return Resources.SpreadStiffSellVolStrategy;
                case UiStrategy.ArbitrageRollover:
                    return Resources.Rollover;

                case (UiStrategy.SpreadMultiLegManualDif):
                    return Resources.ManualDiffTitle;
                case (UiStrategy.SpreadTaxRatio):
                    return Resources.SpreadTaxRatioStrategy;
                case (UiStrategy.SpreadTaxDifference):
                    return Resources.SpreadTaxDifferenceStrategy;
                case (UiStrategy.SpreadWeightedDifference):
                    return Resources.SpreadWeightedDifferenceStrategy;
                case (UiStrategy.SpreadBuyFutureVol):
                    return Resources.SpreadBuyFutureVolStrategy;
                case (UiStrategy.SpreadSellFutureVol):
                    return Resources.SpreadSellFutureVolStrategy;
                case (UiStrategy.SpreadDifferenceDelta):
                    return Resources.SpreadDifferenceDeltaStrategy;
                case (UiStrategy.SpreadDifferenceFuture):
                    return Resources.SpreadDifferenceFutureStrategy;
                case (UiStrategy.SpreadWeightedDifferenceFuture):
                    return Resources.SpreadWeightedDifferenceFutureStrategy;


                case (UiStrategy.SpreadMultiLegCashDif):
                    return Resources.CashDiffAbrev;
                case (UiStrategy.SpreadMultiLegCashRatio):
                    return Resources.FinancialRatio;
                case (UiStrategy.SpreadMultiLeg):
                case (UiStrategy.SpreadMultiLegStiff):
                default:
                    return null;
            }
        }


        public static string GetSpreadMethodName(SpreadMethod method)
        {
            // Never returns null: a method without a case falls back to its enum name through
            // ToString. Difference and FinancialDifference share one label.
            switch (method)
            {
                case (SpreadMethod.Difference):
                case (SpreadMethod.FinancialDifference):
                    return Resources.SpreadDifferenceStrategy;
                case (SpreadMethod.WeightedDiff):
                    return Resources.WeightedDifference;
                case (SpreadMethod.CashDifference):
                    return Resources.CashDifferenceTitle;
                case (SpreadMethod.RateDifference):
                    return Resources.SpreadRateDifferenceStrategy;
                case (SpreadMethod.DifferenceDelta):
                    return Resources.SpreadDifferenceDeltaStrategy;
                case (SpreadMethod.WeightedDifferenceFuture):
                    return Resources.SpreadWeightedDifferenceFutureStrategy;
                case (SpreadMethod.DifferenceFuture):
                    return Resources.SpreadDifferenceFutureStrategy;
                case (SpreadMethod.ManualDif):
                    return Resources.ManualDiffTitle;
                case (SpreadMethod.RatePriceDifference):
                    return Resources.SpreadRatePriceDifferenceStrategy;
                case (SpreadMethod.Ratio):
                    return Resources.Ratio;
                case (SpreadMethod.TaxRatio):
                    return Resources.TaxRatio;
                case (SpreadMethod.Skew):
                    return Resources.SpreadSkewStrategy;
                case (SpreadMethod.TaxDifference):
                    return Resources.TaxDifference;
                case (SpreadMethod.Rollover):
                    return Resources.Rollover;
                case (SpreadMethod.FinancialRatio):
                    return Resources.FinancialRatio;
                case (SpreadMethod.StiffVol):
                    return Resources.StiffVOL;
                default:
                    return method.ToString();
            }
        }

        public static string GetSpreadMethodShortName(SpreadMethod method)
        {
            // Abbreviated labels, though for DifferenceDelta, WeightedDifferenceFuture,
            // DifferenceFuture, Ratio, TaxRatio, TaxDifference, Rollover, FinancialRatio and
            // StiffVol it returns the same resource as GetSpreadMethodName. A method without a
            // case falls back to its enum name.
            switch (method)
            {
                case (SpreadMethod.Difference):
                case (SpreadMethod.FinancialDifference):    
                    return Resources.DiffAbrev;
                case (SpreadMethod.WeightedDiff):
                    return Resources.WeightedDiffAbrev;
                case (SpreadMethod.CashDifference):
                    return Resources.CashDiffAbrev;
                case (SpreadMethod.RateDifference):
                    return Resources.RateDiffAbrev;
                case (SpreadMethod.DifferenceDelta):
                    return Resources.SpreadDifferenceDeltaStrategy;
                case (SpreadMethod.WeightedDifferenceFuture):
                    return Resources.SpreadWeightedDifferenceFutureStrategy;
                case (SpreadMethod.DifferenceFuture):
                    return Resources.SpreadDifferenceFutureStrategy;
                case (SpreadMethod.ManualDif):
                    return Resources.ManualDiffAbrev;
                case (SpreadMethod.RatePriceDifference):
                    return Resources.SpreadRatePriceDifferenceStrategyAbrev;
                case (SpreadMethod.Skew):
                    return Resources.VolatilityAbrev;
                case (SpreadMethod.Ratio):
                    return Resources.Ratio;
                case (SpreadMethod.TaxRatio):
                    return Resources.TaxRatio;
                case (SpreadMethod.TaxDifference):
                    return Resources.TaxDifference;
                case (SpreadMethod.Rollover):
                    return Resources.Rollover;
                case (SpreadMethod.FinancialRatio):
                    return Resources.FinancialRatio;
                case (SpreadMethod.StiffVol):
                    return Resources.StiffVOL;
                default:
                    return method.ToString();
            }
        }
        #endregion

        public static string GetSideAbreviation(OrderSide side)
        {
            // Undefined gives an empty string, so no side text shows; a side without a case shows
            // its enum name.
            switch (side)
            {
                case (OrderSide.Buy):
                    return Resources.Buy1;
                case (OrderSide.Sell):
                    return Resources.Sell1;
                case (OrderSide.Undefined):
                    return "";
                default:
                    return side.ToString();
            }
        }
    }
}
