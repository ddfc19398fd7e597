/*
 * Shared startup, logging and shutdown routines for the interface editions. PreInit runs first: it
 * writes the log header, loads the app config and culture, sets the Windows Forms exception and
 * rendering modes, applies retail defaults when asked, and opens the file log through InitLog.
 * MainLoop then hooks the unhandled-exception handlers, runs the main form and ends the process.
 * Initialize, InitializeRetailOptions and InitializeCommonStrategies add entries to
 * Config.Application. The Log queue is consumed on a separate thread from the start of PreInit and
 * switches to inline consumption at the end of InitLog. WarningMessages gathers the log-file
 * errors met there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.IO;
using SystemIO = System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using DrawingColor = System.Drawing.Color;
using DrawingText   = System.Drawing.Text;

using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;
using LorraLin.Fix.Text;
using LorraLin.Fix;
using EFMsgs;

#region Client Server using directives

#endregion


namespace LorraLin.Interface.Core {
    public static class ProgramCommon {

        /// <summary>
        /// Public and not readonly, so any code can replace the value at run time.
        /// </summary>
        public static string UPDATE_URL = "http://updates.example/clients/";

        /// <summary>
        /// Plain accessors over _warningMessages. InitLog appends each log-file failure here,
        /// followed by two new lines. A set replaces everything gathered so far.
        /// </summary>
        public static string WarningMessages { 
            get { 
                return _warningMessages; 
            } 
            set { 
                _warningMessages = value; 
            } 
        }
        private static string _warningMessages = "";

        #region startup

        /// <summary>
        /// Never returns: it ends the process with exit code 0 after the form closes normally, or 1
        /// if anything escapes the try. Expects PreInit to have run, so that the log file and
        /// exception mode are in place before the form loop starts.
        /// </summary>
        public static void MainLoop( FrmMain frmMain ) {
            try {
                // Hook on to exceptions that are not caught in a try/catch
                Application.ThreadException += Application_ThreadException;
                // Application.ThreadException receives UI-thread exceptions, because PreInit
                // selected CatchException. Exceptions from other threads reach this AppDomain
                // handler instead.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // Enable streaming fields in EFMsgs
                EFMsgs.Version.FlexibleFormat = true;
                // Writes the configured lock timeout to the log at startup, formatted in
                // milliseconds.
                Log.Info( "Safe lock timeout configured to {0}",
                    Print.PrintTimeInMiliseconds( Common.Utils.Safe.DefaultMilisecondsTimeout ));

                // Guarded here so that a failing language check is only logged and the form still
                // runs. The same call in PreInit has no guard.
                try {
                    Utils.CheckThreadUiLanguage();
                } catch( Exception ex ) {
                    Log.Exception( "Error checking Thread UI Language", ex );
                }

                // Blocks until the main form closes. Flushing afterwards gets buffered log lines
                // to disk before the process is ended.
                Application.Run( frmMain );
                Log.FileLog.Flush();
                // Exit stops the process at this point, so the lines after the catch run only when
                // an exception was thrown.
                Environment.Exit(0);
            }
            catch( Exception ex ) {
                // Covers failures in the setup above and in the message loop itself, such as a
                // form constructor throwing inside Run. The exception text goes to the log as a
                // critical error.
                Log.CriticalError("Aborting Application. Error: " + ex.ToString());
                Log.FileLog.Flush();
            }

            Log.FileLog.Flush();
            // Reached only from the catch path, giving exit code 1.
            Environment.Exit(1);
        }

        /// <summary>
        /// Same as the two-flag overload with isRaptor set to false.
        /// </summary>
        public static void PreInit( bool isRetail ) {
            PreInit( isRetail, false );
        }

        public static void PreInit( bool isRetail, bool isRaptor ) {
            // Until InitLog switches to Inline, queued log entries are consumed by a separate
            // thread. This covers the header and trace lines written before the file log is
            // opened.
            Log.QueueConsumeMethod = Common.Containers.ProducerConsumerQueue.ConsumeMethod.SeparateThread;
            // Written before the config loads, so the version line is the first entry even if a
            // later startup step fails.
            PrintLogHeader();
            Log.Trace("ProgramCommon.PreInit()");

            // Load app.config values
            LoadAppConfig();
            // The edition's exe, which an update's installer starts again.
            Config.Application.ApplicationExeName = Path.GetFileName( Application.ExecutablePath );

            // Windows Forms requires this mode to be set before any window is created. That is one
            // reason PreInit has to run before the main form exists.
            Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );
            Log.Trace("Application.SetUnhandledExceptionMode set to UnhandledExceptionMode.CatchException");

            // Both rendering settings also have to come before the first control is created.
            // SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Log.Trace("Called Application.EnableVisualStyles and SetCompatibleTextRenderingDefault");

            // Runs before InitLog, so the retail flag and quick order ids are set before logging
            // is configured.
            if( isRetail ) {
                InitializeRetailOptions();
            }

            // Create log directories and set log files
            InitLog();

            // Should we create or update the .xml app config file?
            if( Config.Application.SaveConfigFileOnOpen ) {
                Config.SaveApplicationConfig( true );
            }

            // Not wrapped here, so an exception from the language check leaves PreInit through the
            // caller's stack.
            Utils.CheckThreadUiLanguage();
        }

        /// <summary>
        /// Shows an error dialog with the exception details. The framework-check hint is added only
        /// when askToCheckFramework is true. The dialog is owned by the main form when a usable one
        /// exists.
        /// </summary>
        public static void ShowUnexpectedErrorInitializing( Exception ex, bool askToCheckFramework ) {
            Form mainForm = null;
            try {
                // Reading FrmMain.Instance may itself fail during a broken startup. Any exception
                // just leaves mainForm null, so the ownerless dialog is used.
                mainForm = FrmMain.Instance;
            } catch( Exception ) { }

            string checkFrameworkString;
            if( askToCheckFramework ) {
                checkFrameworkString = Resources.CheckIfDotNet461Installed + Environment.NewLine + Environment.NewLine;
            } else {
                checkFrameworkString = "";
            }

            // A disposed form cannot own a dialog, so both null and disposed fall through to the
            // ownerless MessageBox.Show.
            if( mainForm != null && ! mainForm.IsDisposed ) {
                MessageBox.Show(
                    mainForm,
                    Resources.UnexpectedErrorInitializingInterface + Environment.NewLine + Environment.NewLine + checkFrameworkString
                    + Print.PrintException( ex ),
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
            } else {
                // No owner form, so the caption comes from resources instead of the main form's
                // title.
                MessageBox.Show(
                    Resources.UnexpectedErrorInitializingInterface + Environment.NewLine + Environment.NewLine +
                    Print.PrintException( ex ),
                    Resources.UnexpectedError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Applies the log settings from the loaded config, opens the log file, and installs the
        /// CommonLogger adapter. Every failure is shown in a message box and the method carries on,
        /// so startup continues without a file log.
        /// </summary>
        private static void InitLog() {
            Log.Trace("ProgramCommon.InitLog()");
            // Acts on the main form, so calling this creates or reaches FrmMain.Instance during
            // PreInit.
            if (Config.Application.DisableBottomLog)
            {
                FrmMain.Instance.DisableBottomLog();
            }
            #region Open Log File

            // Set the console log level
            try {
                ((DefaultListener)Log.MemoryLog).LogLevel = Config.Log.LevelConsole;
                ((DefaultListener)Log.FileLog).LogLevel = Config.Log.LevelFile;

                // Failure in the casts or config reads above lands in the catch. The levels and
                // retention already assigned stay as they are.
                Log.FileLog.NumDaysToKeep = Config.Log.NumLogFileDays;
            } catch {
                MessageBox.Show(Resources.UnableToReadLogConfig, Resources.SevereError, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            // Shared by the directory-missing and IOException messages below.
            string severeErrorMessage = Resources.NotRecommendedToContinueWithoutLog;

            try {
                string appendText = "";
                // When AppendMachineName is set, the machine name is passed as the text to append
                // to the base file name, giving each machine its own file. Otherwise an empty text
                // is passed.
                if( Config.Log.AppendMachineName ) {
                    appendText = System.Environment.MachineName;
                }

                string logFilenameFullpath = Config.Log.FilenameFullpath;

                // Don't use a second thread to flush things to the disk. 
                Log.QueueBypass = ! Config.Application.SeparateLogThread;

                // Set Autoflush
                Log.FileLog.AutoFlush = Config.Application.AutoFlushLog;

                // 1L * 1024 * 1024 * 1024 = 1,073,741,824 bytes, that is 1 GiB.
                Log.FileLog.MaxLogFileSize = 1L * 1024 * 1024 * 1024;
                Log.Trace("Log.FileLog.Open( filename={0}, appendText={1} )", logFilenameFullpath, appendText);
                // Open returns the full path of the file it actually created. That path, not the
                // configured one, is used for the access-control change.
                string fullpath = Log.FileLog.Open(logFilenameFullpath, LorraLin.Logging.FileLog.OpenAction.AppendToBasename, appendText);

                try {
                    // Any failure in reading or writing the file's ACL is swallowed. The log stays
                    // open with its existing permissions.
                    if (Config.Log.SetLogFileAccessControl) {
                        Log.Trace("FileInfo.SetAccessControl()");
                        System.IO.FileInfo fi = new FileInfo(fullpath);
                        System.Security.AccessControl.FileSecurity fileSecurity = fi.GetAccessControl();
                        fileSecurity.AddAccessRule(new FileSystemAccessRule(@"Everyone", FileSystemRights.FullControl, AccessControlType.Allow));
                        fi.SetAccessControl(fileSecurity);
                    }
                } catch(Exception) {
                }
            } catch( SystemIO.DirectoryNotFoundException directoryNotFoundException ) {
                // DirectoryNotFoundException derives from IOException, so this handler must stay
                // before the IOException one. This path shows the missing directory but does not
                // add to WarningMessages.
                string directory = "";
                try {
                    Log.Trace("Loading log directory FileInfo");
                    directory = new FileInfo( Config.Log.Filename ).DirectoryName;
                } catch( Exception ) {
                }
                MessageBox.Show( Resources.RequestDirCreation + directory + Environment.NewLine + 
                    severeErrorMessage + Environment.NewLine +
                    directoryNotFoundException.Message,
                    Resources.SevereError,
                    MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
            } catch( IOException ioException ) {
                // Message: resource text, the severe warning, then a blank line and the exception
                // message.
                string message = Resources.UnableToCreateLogFile + " ";
                message += severeErrorMessage;
                message += Environment.NewLine + Environment.NewLine + ioException.Message;

                // Kept in WarningMessages as well as shown in the box.
                _warningMessages += message + Environment.NewLine + Environment.NewLine;
                MessageBox.Show( message,
                    Resources.SevereError,
                    MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error );

            } catch( Exception exc ) {
                // Catches anything else the open steps throw, with the same WarningMessages entry
                // as the IOException case.
                string message = Resources.UnableToCreateLogFile + Environment.NewLine + exc.Message;
                _warningMessages += message + Environment.NewLine + Environment.NewLine;
                MessageBox.Show( message,
                    Resources.SevereError, MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error );
            }

            // Reached whether or not the file opened. From here on, log entries are consumed on
            // the calling thread.
            Log.QueueConsumeMethod = Common.Containers.ProducerConsumerQueue.ConsumeMethod.Inline;

            Log.Info( "Log intialized.");



            #endregion

            // Create a logger to be used inside Common.Utils.CommonLogger
            var logAdapter = new LogAdapter();
            // Done last, so it also runs after any caught log-file failure above.
            Common.Utils.CommonLogger.Logger = logAdapter;
        }

        #endregion

        #region Config Load

        /// <summary>
        /// Reads the config file at AppAppConfigRelativePathAndFilename, resolved against the
        /// process's current directory rather than the executable's folder. It then applies the
        /// configured UiLanguage to the current thread and as the default culture for new threads.
        /// </summary>
        public static void LoadAppConfig() {
            string currentDir = SystemIO.Directory.GetCurrentDirectory();
            Log.Trace("Retrieved Environment.CurrentDirectory={0}", currentDir);
            // Example: working directory C:\App with a relative name cfg\app.xml gives
            // C:\App\cfg\app.xml. An absolute configured path replaces currentDir entirely.
            string configPath = SystemIO.Path.Combine( currentDir, Config.Application.AppConfigRelativePathAndFilename );
            Config.LoadApplicationConfig( configPath );

            string previousCulture = Thread.CurrentThread.CurrentCulture.Name;
            string previousUiCulture = Thread.CurrentThread.CurrentUICulture.Name;
            string uiLanguage = Config.Application.UiLanguage;
            // An unknown culture name makes this constructor throw. Nothing here catches it, so
            // the exception reaches PreInit's caller.
            CultureInfo culture = new CultureInfo( uiLanguage );
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // The defaults apply to threads that have not set their own culture, which includes
            // thread-pool work such as the machine-info logging.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Log.Trace("Set CurrentThread and Default CurrentCulture and CurrentUICulture to '{0}'. Previous input culture: '{1}'. Previous UI culture: '{2}'.",
                uiLanguage, previousCulture, previousUiCulture);
        }

        #endregion

            #region Common initializations

            /// <summary>
            /// Limits book depth, enables a set of strategy value types, and appends product path
            /// entries to the ImprovementsUrls list. The path entries depend on the retail flag and
            /// the default client.
            /// </summary>
            public static void Initialize() {
            Log.Trace("ProgramCommon.InitializeBovespa()");
            // Fixed at four levels, overriding any configured depth.
            Config.Application.MaxBookDepth = 4;

            // Enabling only adds types. Types already enabled elsewhere are left as they are.
            Config.Application.SetStrategyValueEnabled( StrategyValueType.vWapDay );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.vWapShort );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.vWapLong  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.vWapMid   );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.tWapDay   );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.tWapShort );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.tWapLong  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.tWapMid   );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.volShort  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.volLong   );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.volMid    );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.tradePrice);
            Config.Application.SetStrategyValueEnabled(StrategyValueType.bidPrice  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.askPrice  );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.currVol   );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.med_      );

            Config.Application.SetStrategyValueEnabled( StrategyValueType.desv1Min);
            Config.Application.SetStrategyValueEnabled( StrategyValueType.desv3Min );
            Config.Application.SetStrategyValueEnabled( StrategyValueType.desv5Min );
            Config.Application.SetStrategyValueEnabled( StrategyValueType.price1Min);
            Config.Application.SetStrategyValueEnabled( StrategyValueType.price3Min );
            Config.Application.SetStrategyValueEnabled( StrategyValueType.price5Min );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.maxShort  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.minShort  );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.maxMid    );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.minMid    );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.maxLong   );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.minLong   );

            Config.Application.SetStrategyValueEnabled(StrategyValueType.desv1MinExp );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.desv3MinExp );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.desv5MinExp );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.price1MinExp);
            Config.Application.SetStrategyValueEnabled(StrategyValueType.price3MinExp);
            Config.Application.SetStrategyValueEnabled(StrategyValueType.price5MinExp);

            Config.Application.SetStrategyValueEnabled(StrategyValueType.volatilityDay);
            Config.Application.SetStrategyValueEnabled(StrategyValueType.volatilityShort );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.volatilityMid  );
            Config.Application.SetStrategyValueEnabled(StrategyValueType.volatilityLong );


            string productPaths;
            if (Config.Application.IsRetail) {
                productPaths = "retail";
            } else {
                productPaths = "inst";
            }

            // This is the config's own list, not a copy, so the Add calls below change it in
            // place. Each call of Initialize appends the entries again.
            List<string> productPathsList = Config.Application.ImprovementsUrls;

            productPathsList.Add(productPaths);

            // Example: non-retail with a default client whose enum name is X adds "inst" and then
            // "instX". A Generic client adds only "inst".
            if (FrmBlank.DefaultClient != FrmBlank.Clients.Generic) {
                productPathsList.Add(productPaths + FrmBlank.DefaultClient.ToString());
            }
        }

        public static void InitializeRetailOptions() {
            // Initialize reads this flag to choose "retail" over "inst" for the product path.
            Config.Application.IsRetail = true;

            // Set ShowQuickOrders as default values for retail
            Config.Application.DefaultQuickOrderIds.Add(16);
            Config.Application.DefaultQuickOrderIds.Add(14);
            Config.Application.DefaultQuickOrderIds.Add(79);
            // The same DisableBottomLog check is made again in InitLog.
            if (Config.Application.DisableBottomLog)
            {
                FrmMain.Instance.DisableBottomLog();
            }
        }

        /// <summary>
        /// Enables every listed UI strategy in Config.Application.
        /// </summary>
        public static void InitializeCommonStrategies() {
            Log.Trace("ProgramCommon.InitializeCommonStrategies()");
            // Algorithms
            Config.Application.SetStrategyEnabled(UiStrategy.Vwap);
            Config.Application.SetStrategyEnabled(UiStrategy.Twap);
            Config.Application.SetStrategyEnabled(UiStrategy.Vwap2);
            Config.Application.SetStrategyEnabled(UiStrategy.VwapDynamic);
            Config.Application.SetStrategyEnabled(UiStrategy.Twap2);
            Config.Application.SetStrategyEnabled(UiStrategy.Iceberg);
            Config.Application.SetStrategyEnabled(UiStrategy.BestOffer);
            Config.Application.SetStrategyEnabled(UiStrategy.BestOfferSniper);
            Config.Application.SetStrategyEnabled(UiStrategy.TwapBestOffer);
            Config.Application.SetStrategyEnabled(UiStrategy.VolumePartic);

            Config.Application.SetStrategyEnabled(UiStrategy.ParticipateOption);
            Config.Application.SetStrategyEnabled(UiStrategy.SymbolIndexer);
            Config.Application.SetStrategyEnabled(UiStrategy.SniperSymbolIndexer);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadRateDifference);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadDifferenceDelta);
            Config.Application.SetStrategyEnabled(UiStrategy.MultiLegCross);
            Config.Application.SetStrategyEnabled(UiStrategy.TwapMultileg);
            Config.Application.SetStrategyEnabled(UiStrategy.TwapMultilegCross);
            Config.Application.SetStrategyEnabled(UiStrategy.CashCarryIndex);
            Config.Application.SetStrategyEnabled(UiStrategy.CashCarryTwap);
            Config.Application.SetStrategyEnabled(UiStrategy.CashCarryOnClose);

            Config.Application.SetStrategyEnabled(UiStrategy.Sniper);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadLongshort);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadDifference);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadDifference);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadWeightedDifference);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadCashDif);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadBuyVol);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadSellVol);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadSkew);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadBuyFutureVol);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadSellFutureVol);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadStiffBuyVol);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadStiffSellVol);

            Config.Application.SetStrategyEnabled(UiStrategy.SpreadTaxRatio);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadTaxDifference);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadStiff);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMakerCross);

            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLeg);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegDif);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegVol);

            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegCashDif);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegCashRatio);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegFraDif);

            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegManualDif);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadMultiLegStiff);

            Config.Application.SetStrategyEnabled(UiStrategy.StopLossStartGain);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketOnReserved);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketOnClose);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketOnOpen);
            Config.Application.SetStrategyEnabled(UiStrategy.DirectOrder);
            Config.Application.SetStrategyEnabled(UiStrategy.DirectOrderCross);
            Config.Application.SetStrategyEnabled(UiStrategy.ArbitrageRollover);
            Config.Application.SetStrategyEnabled(UiStrategy.SniperCrossOTD);
            Config.Application.SetStrategyEnabled(UiStrategy.Oco);
            Config.Application.SetStrategyEnabled(UiStrategy.OnSchedule);
            Config.Application.SetStrategyEnabled(UiStrategy.MultiSniper);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketMakerTrade);
            Config.Application.SetStrategyEnabled(UiStrategy.LinearGradient);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketMakerBidAsk);
            Config.Application.SetStrategyEnabled(UiStrategy.DirectOtd);
            Config.Application.SetStrategyEnabled(UiStrategy.DirectOtd2);
            Config.Application.SetStrategyEnabled(UiStrategy.Shortfall);
            Config.Application.SetStrategyEnabled(UiStrategy.RejectStrategy);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadDifferenceFuture);
            Config.Application.SetStrategyEnabled(UiStrategy.SpreadWeightedDifferenceFuture);
            Config.Application.SetStrategyEnabled(UiStrategy.PortfolioUpdate);
            Config.Application.SetStrategyEnabled(UiStrategy.SwingTrade);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketOnReservedParticipate);
            Config.Application.SetStrategyEnabled(UiStrategy.SwaptionsDI);
            Config.Application.SetStrategyEnabled(UiStrategy.ExpDI1MultiLeg);
            Config.Application.SetStrategyEnabled(UiStrategy.MarketMakerFuture);
        }

        #endregion

        #region endOfApplication

        /// <summary>
        /// Also receives exceptions from non-UI threads. When IsTerminating is true the runtime
        /// ends the process after this returns, so the flush is the last chance for the log to
        /// reach the file.
        /// </summary>
        private static void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e ) {
            if( e.IsTerminating ) {
                Log.CriticalError( "Erro imprevisto fatal: " + e.ExceptionObject.ToString() );
            } else {
                Log.Error( "Erro imprevisto: " + e.ExceptionObject.ToString() );
            }
            Log.FileLog.Flush();
        }

        /// <summary>
        /// Because of CatchException mode, the application keeps running after this handler logs
        /// the error.
        /// </summary>
        private static void Application_ThreadException( object sender, ThreadExceptionEventArgs e ) {
            // The time is appended in 24-hour form with milliseconds, for example 14:05:09.123.
            Log.Exception( Log.Level.Error, Resources.AnUnexpectedErrorOcurred + " - " + DateTime.Now.ToString( "HH:mm:ss.fff" ), e.Exception );
            Log.FileLog.Flush();
        }

        #endregion

        #region GeneralPrintToLog

        /// <summary>
        /// Builds the first log line, forced out through WriteOverride, then queues the machine
        /// details to a pool thread. This lets PreInit continue without waiting for the performance
        /// counter read.
        /// </summary>
        private static void PrintLogHeader() {
            StringBuilder sb = new StringBuilder();
            // Example: version text 5.2 with revision 1234 gives "FastTrader Interface - v5.2 -
            // Revision: 1234".
            sb.Append( string.Format( "FastTrader Interface - v{0} - Revision: {1}", Version.Text, ZenraVan.Revision.RepositoryRevision));
            // An "L" marker is appended when the build had local modifications.
            if( ZenraVan.Revision.LocalModificationsFound ) {
                sb.Append(" L");
            }
            sb.Append( " - " + DateTime.Now.ToString() );

            Log.WriteOverride(sb.ToString());
            ThreadPool.QueueUserWorkItem( PrintMachineInfoToLog );
        }

        /// <summary>
        /// Static initializers run when ProgramCommon is first used, so these values are taken
        /// before PreInit rather than when the pool thread runs.
        /// </summary>
        static string _cachedMachineName = Environment.MachineName;
        static string _cachedOSVersion = Environment.OSVersion.ToString();
        static string _cachedCommandLine = Environment.CommandLine;
        static string _cachedDotNetVersion = Environment.Version.ToString();

        /// <summary>
        /// Runs on a thread-pool thread. Every failure is caught and logged, because an exception
        /// escaping a pool work item would end the process.
        /// </summary>
        static private void PrintMachineInfoToLog( Object userData ) {
            try {
                StringBuilder sb = new StringBuilder();
                sb.Append( "Machine Name:       " + _cachedMachineName );
                sb.Append( Environment.NewLine );
                // User, working directory, processor count and working set are read at run time,
                // unlike the cached fields.
                sb.Append( "UserName:           " + Environment.UserDomainName + "\\" + Environment.UserName );
                sb.Append( Environment.NewLine );
                sb.Append( "OS Version:         " + _cachedOSVersion );
                sb.Append( Environment.NewLine );
                sb.Append( "CommandLine:        " + _cachedCommandLine );
                sb.Append( Environment.NewLine );
                sb.Append( "Working Dir:        " + Environment.CurrentDirectory );
                sb.Append( Environment.NewLine );
                sb.Append( ".NET Version:       " + _cachedDotNetVersion );
                sb.Append( Environment.NewLine );
                sb.Append( "Processor Count:    " + Environment.ProcessorCount.ToString() );
                sb.Append( Environment.NewLine );
                // "N0" adds group separators from the thread's culture, for example 123456789
                // becomes 123,456,789 under en-US.
                sb.Append( "Memory Working Set: " + Environment.WorkingSet.ToString( "N0" ) );
                Log.WriteOverride( sb.ToString() );

                // Reading the uptime counter can fail on its own. That is logged as unavailable
                // and the remaining machine info still stands.
                try {
                    TimeSpan uptime = SystemUpTime;
                    Log.WriteOverride( "System up time:     "
                        + Print.PrintTime( uptime )
                        + " - Since: "
                        + DateTime.Now.Subtract( uptime ).ToString() );

                } catch( Exception exUpTime ) {
                    Log.WriteOverride( "System up time unavailable:     "
                        + exUpTime.Message );
                }

            } catch( Exception ex ) {
                Log.Exception( "Unexpected error", ex );
            }
        }

        /// <summary>
        /// Reads the System Up Time counter in seconds. A new counter is created and disposed on
        /// every read. Example: a reading of 7200 gives a TimeSpan of two hours, and the caller
        /// shows the start as two hours before now.
        /// </summary>
        static private TimeSpan SystemUpTime {
            get {
                using( var uptime = new PerformanceCounter( "System", "System Up Time" ) ) {
                    // The first NextValue only takes a baseline sample. The second call returns
                    // the value that is used.
                    uptime.NextValue(); //Call this an extra time before reading its value
                    float seconds = uptime.NextValue();
                    return TimeSpan.FromSeconds( seconds );
                }
            }
        }

        #endregion
    }
}
