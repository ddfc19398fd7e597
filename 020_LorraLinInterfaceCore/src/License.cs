/*
 * Keeps one shared license validator and uses it to check the license at startup and turn its
 * contents into application settings. Validate configures the validator and checks "license.lic"
 * for "Interface". LoadSettings reads the validator's license XML node and applies strategy and
 * interface permissions to the application config. Either method shuts the application down on
 * failure by closing the main form, exiting the message loop and then ending the process.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.License;

namespace LorraLin.Interface.Core
{
    public static class License
    {
        /// <summary>
        /// Stores nothing itself; the value is read from and written to the shared validator's
        /// ExpectedClientName.
        /// </summary>
        public static string ClientName
        {
            get
            {
                return _validator.ExpectedClientName;
            }
            set
            {
                _validator.ExpectedClientName = value;
            }
        }

        public static LorraLin.License.Validator Validator
        {
            get
            {
                return _validator;
            }
        }

        public static void Validate()
        {
            Log.Info("Validating license file");
            try
            {
                // A null client name is reported through Log.CriticalError before the validator is
                // configured.
                if (_validator.ExpectedClientName == null)
                {
                    Log.CriticalError("ClientName not set in license validation");
                }

                // Version, owner form and error UI are set before ValidateFile runs, so that call
                // sees them.
                _validator.Version = LorraLin.Interface.Core.Version.Text;
                _validator.Owner = FrmMain.Instance;
                _validator.ShowErrorUi = true;
                // The handlers are added on every call, so calling Validate twice would log each
                // validation error and warning twice.
                _validator.ValidationError += OnValidationError;
                _validator.ValidationWarning += OnValidationWarning;

                LorraLin.License.Validator.Result result = _validator.ValidateFile("license.lic", "Interface");
                // Any result other than Ok leads to shutdown, not only one specific failure.
                if (result != LorraLin.License.Validator.Result.Ok)
                {
                    FrmMain.Instance.Close();
                    Application.Exit();
                    Environment.Exit(0); // if the Close() above failed, force exit
                }
                else
                {
                    Log.Info("License file is OK");
                }
            }
            catch (Exception ex)
            {
                // The printed exception is both logged and shown to the user before the same
                // shutdown sequence as a failed validation.
                var msg = "Erro inesperado validando licença." + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException(ex);
                Log.Error(msg);
                MessageBox.Show(FrmMain.Instance, msg, "Erro validando licença", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FrmMain.Instance.Close();
                Application.Exit();
                Environment.Exit(0); // if the Close() above failed, force exit
            }
        }

        public static void LoadSettings()
        {
            try
            {
                // Every setting below comes from this one node held by the validator.
                XmlNode licenseNode = _validator.LicenseNode;

                // Load available strategies
                XmlNode strategies = Xml.GetElement(licenseNode, "Strategies");
                if (strategies != null)
                {
                    // Collects each strategy the license marks Enabled or Grayed, so the second
                    // loop can find strategies enabled in config but absent from the license.
                    DictionarySet<UiStrategy> enabledOnLicense = new DictionarySet<UiStrategy>();
                    foreach (XmlNode child in strategies.ChildNodes)
                    {
                        string code = child.InnerText;
                        // A child with no status attribute counts as Enabled.
                        FeatureStatus status = Xml.GetAttributeEnum(child, "status", FeatureStatus.Enabled);
                        // Enum.Parse is case-sensitive and throws on a code that names no
                        // UiStrategy value, which lands in the catch and shuts the application
                        // down.
                        UiStrategy strategy = (UiStrategy)Enum.Parse(typeof(UiStrategy), code);

                        // A Grayed strategy is first enabled and then grayed; a status other than
                        // these three leaves config unchanged.
                        if (status == FeatureStatus.Enabled || status == FeatureStatus.Grayed)
                        {
                            enabledOnLicense.Set(strategy);
                            Config.Application.SetStrategyEnabled(strategy);
                            if (status == FeatureStatus.Grayed)
                            {
                                Config.Application.SetStrategyGrayed(strategy);
                            }
                        }
                        else if (status == FeatureStatus.Disabled)
                        {
                            Config.Application.SetStrategyDisabled(strategy);
                        }
                    }

                    // Enumerates a copy, so config changes made inside the loop do not alter the
                    // sequence being iterated. For example, if config has A and B enabled and the
                    // license lists only A, B is grayed.
                    foreach (UiStrategy strategy in new System.Collections.Generic.List<UiStrategy>(Config.Application.EnabledStrategies))
                    {
                        if (!enabledOnLicense.Contains(strategy))
                        {
                            Config.Application.SetStrategyGrayed(strategy);
                        }
                    }
                }
                else
                {
                    Log.CriticalError("'Strategies' não encontrado no arquivo de licença.");
                }

                // Load interface settings
                {
                    XmlNode features = Xml.GetElement(licenseNode, "Interface/Features");
                    if (features != null)
                    {
                        // int.MaxValue is passed as the fallback value for MaxMultilegLegs.
                        Config.Application.MaxMultilegLegs = Xml.GetElementInt(features, "MaxMultilegLegs", int.MaxValue);
                    }

                    // Features are disabled by presence. An element under DisabledFeatures turns
                    // its flag false, and a missing element turns it true. Without a
                    // DisabledFeatures node, these settings keep their earlier values.
                    XmlNode disabledFeatures = Xml.GetElement(licenseNode, "Interface/DisabledFeatures");
                    if (disabledFeatures != null)
                    {
                        Config.Application.EnableBrokerageAndFeesCalculation = Xml.GetElement(disabledFeatures, "BrokerageAndFeesCalculation") == null;
                        Config.Application.EnableMultilegFastChange = Xml.GetElement(disabledFeatures, "MultilegFastChange") == null;

                        // Spread methods are only added to DisabledMultilegMethods, never removed.
                        if (Xml.GetElement(disabledFeatures, "SpreadMethod/FinDifference") != null)
                        {
                            Config.Application.DisabledMultilegMethods.Set(SpreadMethod.FinDifference);
                        }

                        if (Xml.GetElement(disabledFeatures, "SpreadMethod/PriceDifference") != null)
                        {
                            Config.Application.DisabledMultilegMethods.Set(SpreadMethod.PriceDifference);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike Validate, this error is shown but not written to the log.
                MessageBox.Show(FrmMain.Instance, "Erro inesperado carregando permissões do arquivo de licença." + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException(ex), "Erro validando licença", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FrmMain.Instance.Close();
                Application.Exit();
                Environment.Exit(0); // if the Close() above failed, force exit
            }
        }

        public static void ShowLicenseInfo()
        {
            _validator.ShowMachineInfoSumary();
        }

        /// <summary>
        /// Validator warnings and errors go only to the log at matching levels.
        /// </summary>
        private static void OnValidationWarning(object sender, string msg)
        {
            Log.Warning(msg);
        }

        private static void OnValidationError(object sender, string msg)
        {
            Log.Error(msg);
        }

        /// <summary>
        /// Created when the class is first used and shared by every member.
        /// </summary>
        private static LorraLin.License.Validator _validator = new LorraLin.License.Validator();
    }
}
