namespace LorraLin.Interface.Core.Properties {
    using System;
    
    
    public partial class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The manager of this assembly's Resources (built from Properties/Resources.resx).
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LorraLin.Interface.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Culture of the lookups; null uses the current UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        
        public static string ExecutionAbrev4 {
            get {
                return ResourceManager.GetString("ExecutionAbrev4", resourceCulture);
            }
        }
        
        public static string ExecutionDataForX0ChildOrdersWasRequestedFromServerForOrdersX1 {
            get {
                return ResourceManager.GetString("ExecutionDataForX0ChildOrdersWasRequestedFromServerForOrdersX1", resourceCulture);
            }
        }
        
        public static string ExecutionOptionHelp {
            get {
                return ResourceManager.GetString("ExecutionOptionHelp", resourceCulture);
            }
        }
        
        public static string ExecutionOptionOnLimit {
            get {
                return ResourceManager.GetString("ExecutionOptionOnLimit", resourceCulture);
            }
        }
        
        public static string ExecutionOptionOnLimitKeepTopPrice {
            get {
                return ResourceManager.GetString("ExecutionOptionOnLimitKeepTopPrice", resourceCulture);
            }
        }
        
        public static string ExecutionOptionOnMarket {
            get {
                return ResourceManager.GetString("ExecutionOptionOnMarket", resourceCulture);
            }
        }
        
        public static string ExecutionsAndReplacesAbrev {
            get {
                return ResourceManager.GetString("ExecutionsAndReplacesAbrev", resourceCulture);
            }
        }
        
        public static string ExecutionSimulationIsUnavalable {
            get {
                return ResourceManager.GetString("ExecutionSimulationIsUnavalable", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string ExitGain {
            get {
                return ResourceManager.GetString("ExitGain", resourceCulture);
            }
        }
        
        public static string ExitWithPendingOrders {
            get {
                return ResourceManager.GetString("ExitWithPendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap expand_icon {
            get {
                object obj = ResourceManager.GetObject("expand_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap expand_pressed_icon {
            get {
                object obj = ResourceManager.GetObject("expand_pressed_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap expanded2 {
            get {
                object obj = ResourceManager.GetObject("expanded2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExpDI1MultiLegStrategy {
            get {
                return ResourceManager.GetString("ExpDI1MultiLegStrategy", resourceCulture);
            }
        }
        
        public static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }
        
        public static string ExposureQtyLabel {
            get {
                return ResourceManager.GetString("ExposureQtyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap External_data {
            get {
                object obj = ResourceManager.GetObject("External_data", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap External_data_16 {
            get {
                object obj = ResourceManager.GetObject("External_data_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExtrinsecPx {
            get {
                return ResourceManager.GetString("ExtrinsecPx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap eyesclosed {
            get {
                object obj = ResourceManager.GetObject("eyesclosed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap eyesopened {
            get {
                object obj = ResourceManager.GetObject("eyesopened", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FailedToInitializeGraph {
            get {
                return ResourceManager.GetString("FailedToInitializeGraph", resourceCulture);
            }
        }
        
        public static string FailureInTwoFactorAuth {
            get {
                return ResourceManager.GetString("FailureInTwoFactorAuth", resourceCulture);
            }
        }
        
        public static string FailureOnAdjustWorkDays {
            get {
                return ResourceManager.GetString("FailureOnAdjustWorkDays", resourceCulture);
            }
        }
        
        public static string FakeSymbolHelp {
            get {
                return ResourceManager.GetString("FakeSymbolHelp", resourceCulture);
            }
        }
        
        public static string FasterRefOrder {
            get {
                return ResourceManager.GetString("FasterRefOrder", resourceCulture);
            }
        }
        
        public static string FatFingerErrors {
            get {
                return ResourceManager.GetString("FatFingerErrors", resourceCulture);
            }
        }
        
        public static string FatFingersAndAlerts {
            get {
                return ResourceManager.GetString("FatFingersAndAlerts", resourceCulture);
            }
        }
        
        public static string FatFingerWarningsContinue {
            get {
                return ResourceManager.GetString("FatFingerWarningsContinue", resourceCulture);
            }
        }
        
        public static string FeedbackTitle {
            get {
                return ResourceManager.GetString("FeedbackTitle", resourceCulture);
            }
        }
        
        public static string FeeFatFinger {
            get {
                return ResourceManager.GetString("FeeFatFinger", resourceCulture);
            }
        }
        
        public static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        public static string FieldCannotBeEmptyNoPermission {
            get {
                return ResourceManager.GetString("FieldCannotBeEmptyNoPermission", resourceCulture);
            }
        }
        
        public static string FieldCannotBeEmptyOn {
            get {
                return ResourceManager.GetString("FieldCannotBeEmptyOn", resourceCulture);
            }
        }
        
        public static string FieldCannotBeFilledAtTheSameTimeAsX {
            get {
                return ResourceManager.GetString("FieldCannotBeFilledAtTheSameTimeAsX", resourceCulture);
            }
        }
        
        public static string FieldIsInTheFormatXX {
            get {
                return ResourceManager.GetString("FieldIsInTheFormatXX", resourceCulture);
            }
        }
        
        public static string FieldMustBeEmptyWhenXIsFilled {
            get {
                return ResourceManager.GetString("FieldMustBeEmptyWhenXIsFilled", resourceCulture);
            }
        }
        
        public static string FieldMustBeFilled {
            get {
                return ResourceManager.GetString("FieldMustBeFilled", resourceCulture);
            }
        }
        
        public static string FieldNotAllowedNoPermission {
            get {
                return ResourceManager.GetString("FieldNotAllowedNoPermission", resourceCulture);
            }
        }
        
        public static string FieldsX0AndX1AreRequiredOnRowX2 {
            get {
                return ResourceManager.GetString("FieldsX0AndX1AreRequiredOnRowX2", resourceCulture);
            }
        }
        
        public static string FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2 {
            get {
                return ResourceManager.GetString("FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2", resourceCulture);
            }
        }
        
        public static string FieldsXAreOptional {
            get {
                return ResourceManager.GetString("FieldsXAreOptional", resourceCulture);
            }
        }
        
        public static string FieldX0MustBeFilledNoPermissionX1 {
            get {
                return ResourceManager.GetString("FieldX0MustBeFilledNoPermissionX1", resourceCulture);
            }
        }
        
        public static string FieldX0NotAllowedUserX1NoPermissionX2 {
            get {
                return ResourceManager.GetString("FieldX0NotAllowedUserX1NoPermissionX2", resourceCulture);
            }
        }
        
        public static string FieldXMustBeFilled {
            get {
                return ResourceManager.GetString("FieldXMustBeFilled", resourceCulture);
            }
        }
        
        public static string FieldXNotAllowedToStrategyY {
            get {
                return ResourceManager.GetString("FieldXNotAllowedToStrategyY", resourceCulture);
            }
        }
        
        public static string FieldXOrYNeeded {
            get {
                return ResourceManager.GetString("FieldXOrYNeeded", resourceCulture);
            }
        }
        
        public static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }
        
        public static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        public static string FileX {
            get {
                return ResourceManager.GetString("FileX", resourceCulture);
            }
        }
        
        public static string FillBvspAndBmfAccountsSeparatedByDash {
            get {
                return ResourceManager.GetString("FillBvspAndBmfAccountsSeparatedByDash", resourceCulture);
            }
        }
        
        public static string FillColumXAndTryAgain {
            get {
                return ResourceManager.GetString("FillColumXAndTryAgain", resourceCulture);
            }
        }
        
        public static string FillItem {
            get {
                return ResourceManager.GetString("FillItem", resourceCulture);
            }
        }
        
        public static string FillRates {
            get {
                return ResourceManager.GetString("FillRates", resourceCulture);
            }
        }
        
        public static string FillThePrice {
            get {
                return ResourceManager.GetString("FillThePrice", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap filter_add {
            get {
                object obj = ResourceManager.GetObject("filter_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap filter_advanced {
            get {
                object obj = ResourceManager.GetObject("filter_advanced", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FilterCantShowTodaysOrdersWithHistory {
            get {
                return ResourceManager.GetString("FilterCantShowTodaysOrdersWithHistory", resourceCulture);
            }
        }
        
        public static string FinalClosingCallSecurityStatus {
            get {
                return ResourceManager.GetString("FinalClosingCallSecurityStatus", resourceCulture);
            }
        }
        
        public static string FinalStatus {
            get {
                return ResourceManager.GetString("FinalStatus", resourceCulture);
            }
        }
        
        public static string FinancialLimProportionsWarning {
            get {
                return ResourceManager.GetString("FinancialLimProportionsWarning", resourceCulture);
            }
        }
        
        public static string FinancialNotAllowed {
            get {
                return ResourceManager.GetString("FinancialNotAllowed", resourceCulture);
            }
        }
        
        public static string FinancialRatio {
            get {
                return ResourceManager.GetString("FinancialRatio", resourceCulture);
            }
        }
        
        public static string Financiate {
            get {
                return ResourceManager.GetString("Financiate", resourceCulture);
            }
        }
        
        public static string FinanciateReversion {
            get {
                return ResourceManager.GetString("FinanciateReversion", resourceCulture);
            }
        }
        
        public static string FinGainHelp {
            get {
                return ResourceManager.GetString("FinGainHelp", resourceCulture);
            }
        }
        
        public static string FinGainTitle {
            get {
                return ResourceManager.GetString("FinGainTitle", resourceCulture);
            }
        }
        
        public static string FinIncGainTitle {
            get {
                return ResourceManager.GetString("FinIncGainTitle", resourceCulture);
            }
        }
        
        public static string FinishedFem {
            get {
                return ResourceManager.GetString("FinishedFem", resourceCulture);
            }
        }
        
        public static string FirstTradeAsLimPriceHelp {
            get {
                return ResourceManager.GetString("FirstTradeAsLimPriceHelp", resourceCulture);
            }
        }
        
        public static string FirstTradeAsLimPriceTitle {
            get {
                return ResourceManager.GetString("FirstTradeAsLimPriceTitle", resourceCulture);
            }
        }
        
        public static string FixedPrice {
            get {
                return ResourceManager.GetString("FixedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] FixOrders_44 {
            get {
                object obj = ResourceManager.GetObject("FixOrders_44", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floatting_tab {
            get {
                object obj = ResourceManager.GetObject("floatting_tab", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FlyDerivate {
            get {
                return ResourceManager.GetString("FlyDerivate", resourceCulture);
            }
        }
        
        public static string FollowProclaim {
            get {
                return ResourceManager.GetString("FollowProclaim", resourceCulture);
            }
        }
        
        public static string FollowProclaimHelp {
            get {
                return ResourceManager.GetString("FollowProclaimHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap footer_pencil {
            get {
                object obj = ResourceManager.GetObject("footer_pencil", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ForbiddenRefSecurity {
            get {
                return ResourceManager.GetString("ForbiddenRefSecurity", resourceCulture);
            }
        }
        
        public static string ForceCompletion {
            get {
                return ResourceManager.GetString("ForceCompletion", resourceCulture);
            }
        }
        
        public static string ForceCompletionAbrev2 {
            get {
                return ResourceManager.GetString("ForceCompletionAbrev2", resourceCulture);
            }
        }
        
        public static string ForceCompletionHelp {
            get {
                return ResourceManager.GetString("ForceCompletionHelp", resourceCulture);
            }
        }
        
        public static string ForceConnectAbrev8 {
            get {
                return ResourceManager.GetString("ForceConnectAbrev8", resourceCulture);
            }
        }
        
        public static string Formula {
            get {
                return ResourceManager.GetString("Formula", resourceCulture);
            }
        }
        
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        public static string FoundFiles {
            get {
                return ResourceManager.GetString("FoundFiles", resourceCulture);
            }
        }
        
        public static string FraAbrev {
            get {
                return ResourceManager.GetString("FraAbrev", resourceCulture);
            }
        }
        
        public static string Fractionary {
            get {
                return ResourceManager.GetString("Fractionary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap fractionary_icon {
            get {
                object obj = ResourceManager.GetObject("fractionary_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FractionaryIsDisabledOnServer {
            get {
                return ResourceManager.GetString("FractionaryIsDisabledOnServer", resourceCulture);
            }
        }
        
        public static string FractionaryIsNotSupported {
            get {
                return ResourceManager.GetString("FractionaryIsNotSupported", resourceCulture);
            }
        }
        
        public static string FractionaryQtysAreLimitedToTheseStrategies {
            get {
                return ResourceManager.GetString("FractionaryQtysAreLimitedToTheseStrategies", resourceCulture);
            }
        }
        
        public static string FraDiffAbrev {
            get {
                return ResourceManager.GetString("FraDiffAbrev", resourceCulture);
            }
        }
        
        public static string FraRateAbrev8 {
            get {
                return ResourceManager.GetString("FraRateAbrev8", resourceCulture);
            }
        }
        
        public static string FrmReportCloseUpdating {
            get {
                return ResourceManager.GetString("FrmReportCloseUpdating", resourceCulture);
            }
        }
        
        public static string Frozen {
            get {
                return ResourceManager.GetString("Frozen", resourceCulture);
            }
        }
        
        public static string FutureIndex12 {
            get {
                return ResourceManager.GetString("FutureIndex12", resourceCulture);
            }
        }
        
        public static string FutureOption {
            get {
                return ResourceManager.GetString("FutureOption", resourceCulture);
            }
        }
        
        public static string FutureSecurity {
            get {
                return ResourceManager.GetString("FutureSecurity", resourceCulture);
            }
        }
        
        public static string FutureStock {
            get {
                return ResourceManager.GetString("FutureStock", resourceCulture);
            }
        }
        
        public static string FutureVolatilityAbrev8 {
            get {
                return ResourceManager.GetString("FutureVolatilityAbrev8", resourceCulture);
            }
        }
        
        public static string GainCashQty {
            get {
                return ResourceManager.GetString("GainCashQty", resourceCulture);
            }
        }
        
        public static string GainLoss {
            get {
                return ResourceManager.GetString("GainLoss", resourceCulture);
            }
        }
        
        public static string GainLossHelp {
            get {
                return ResourceManager.GetString("GainLossHelp", resourceCulture);
            }
        }
        
        public static string GainPrice {
            get {
                return ResourceManager.GetString("GainPrice", resourceCulture);
            }
        }
        
        public static string GainReturnInc {
            get {
                return ResourceManager.GetString("GainReturnInc", resourceCulture);
            }
        }
        
        public static string GainReturnPrice {
            get {
                return ResourceManager.GetString("GainReturnPrice", resourceCulture);
            }
        }
        
        public static string GainSendPx {
            get {
                return ResourceManager.GetString("GainSendPx", resourceCulture);
            }
        }
        
        public static string GainSendPxHelp {
            get {
                return ResourceManager.GetString("GainSendPxHelp", resourceCulture);
            }
        }
        
        public static string GainTriggerPx {
            get {
                return ResourceManager.GetString("GainTriggerPx", resourceCulture);
            }
        }
        
        public static string GainTriggerPxHelp {
            get {
                return ResourceManager.GetString("GainTriggerPxHelp", resourceCulture);
            }
        }
        
        public static string Gamma {
            get {
                return ResourceManager.GetString("Gamma", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GeneratedFBy {
            get {
                return ResourceManager.GetString("GeneratedFBy", resourceCulture);
            }
        }
        
        public static string GeneratingReport {
            get {
                return ResourceManager.GetString("GeneratingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap go_to_end_arrow {
            get {
                object obj = ResourceManager.GetObject("go_to_end_arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Goodprice {
            get {
                return ResourceManager.GetString("Goodprice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph {
            get {
                object obj = ResourceManager.GetObject("graph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_buy_sell_icon {
            get {
                object obj = ResourceManager.GetObject("graph_buy_sell_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_icon {
            get {
                object obj = ResourceManager.GetObject("graph_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_marker_arrow_green {
            get {
                object obj = ResourceManager.GetObject("graph_marker_arrow_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_marker_arrow_yellow {
            get {
                object obj = ResourceManager.GetObject("graph_marker_arrow_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string GraphTitle {
            get {
                return ResourceManager.GetString("GraphTitle", resourceCulture);
            }
        }
        
        public static string Greeks {
            get {
                return ResourceManager.GetString("Greeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap green_arrow {
            get {
                object obj = ResourceManager.GetObject("green_arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap grey_box {
            get {
                object obj = ResourceManager.GetObject("grey_box", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_exec_prices {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_exec_prices", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_exec_prices2 {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_exec_prices2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_executions {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_executions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_executions2 {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_executions2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_orders {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_orders", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_orders2 {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_orders2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_update {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_update", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap group_orders_by_update2 {
            get {
                object obj = ResourceManager.GetObject("group_orders_by_update2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string GroupByXIsIncompatibleWithColumn {
            get {
                return ResourceManager.GetString("GroupByXIsIncompatibleWithColumn", resourceCulture);
            }
        }
        
        public static string GroupedOrders {
            get {
                return ResourceManager.GetString("GroupedOrders", resourceCulture);
            }
        }
        
        public static string GroupHasNoUserText {
            get {
                return ResourceManager.GetString("GroupHasNoUserText", resourceCulture);
            }
        }
        
        public static string GroupingData {
            get {
                return ResourceManager.GetString("GroupingData", resourceCulture);
            }
        }
        
        public static string GroupX {
            get {
                return ResourceManager.GetString("GroupX", resourceCulture);
            }
        }
        
        public static string GroupXWithDate {
            get {
                return ResourceManager.GetString("GroupXWithDate", resourceCulture);
            }
        }
        
        public static string HasX {
            get {
                return ResourceManager.GetString("HasX", resourceCulture);
            }
        }
        
        public static string HedgeQtyAndCashQtyEstimate {
            get {
                return ResourceManager.GetString("HedgeQtyAndCashQtyEstimate", resourceCulture);
            }
        }
        
        public static string HedgeRatioHelp {
            get {
                return ResourceManager.GetString("HedgeRatioHelp", resourceCulture);
            }
        }
        
        public static string HedgeRatioTitle {
            get {
                return ResourceManager.GetString("HedgeRatioTitle", resourceCulture);
            }
        }
        
        public static string HedgeSymbolHelp {
            get {
                return ResourceManager.GetString("HedgeSymbolHelp", resourceCulture);
            }
        }
        
        public static string HedgeSymbolTitle {
            get {
                return ResourceManager.GetString("HedgeSymbolTitle", resourceCulture);
            }
        }
        
        public static string HedgeSymbolXSideY {
            get {
                return ResourceManager.GetString("HedgeSymbolXSideY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap help {
            get {
                object obj = ResourceManager.GetObject("help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap help_16 {
            get {
                object obj = ResourceManager.GetObject("help_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string HelpBookDepth {
            get {
                return ResourceManager.GetString("HelpBookDepth", resourceCulture);
            }
        }
        
        public static string HelpClient {
            get {
                return ResourceManager.GetString("HelpClient", resourceCulture);
            }
        }
        
        public static string HelpFinancialLim {
            get {
                return ResourceManager.GetString("HelpFinancialLim", resourceCulture);
            }
        }
        
        public static string HelpFinancialLimTitle {
            get {
                return ResourceManager.GetString("HelpFinancialLimTitle", resourceCulture);
            }
        }
        
        public static string HelpJumpLimPrices {
            get {
                return ResourceManager.GetString("HelpJumpLimPrices", resourceCulture);
            }
        }
        
        public static string HelpJumpQtyDirectional {
            get {
                return ResourceManager.GetString("HelpJumpQtyDirectional", resourceCulture);
            }
        }
        
        public static string HelpJumpQtySpread {
            get {
                return ResourceManager.GetString("HelpJumpQtySpread", resourceCulture);
            }
        }
        
        public static string HelpJumpQtySpreadTitle {
            get {
                return ResourceManager.GetString("HelpJumpQtySpreadTitle", resourceCulture);
            }
        }
        
        public static string HelpJumpQtyStopLoss {
            get {
                return ResourceManager.GetString("HelpJumpQtyStopLoss", resourceCulture);
            }
        }
        
        public static string HelpJumQtySniper {
            get {
                return ResourceManager.GetString("HelpJumQtySniper", resourceCulture);
            }
        }
        
        public static string HelpJumQtySniperTitle {
            get {
                return ResourceManager.GetString("HelpJumQtySniperTitle", resourceCulture);
            }
        }
        
        public static string HelpMaxReplacement {
            get {
                return ResourceManager.GetString("HelpMaxReplacement", resourceCulture);
            }
        }
        
        public static string HelpQuantity {
            get {
                return ResourceManager.GetString("HelpQuantity", resourceCulture);
            }
        }
        
        public static string HelpRates {
            get {
                return ResourceManager.GetString("HelpRates", resourceCulture);
            }
        }
        
        public static string HelpSpreadPartialQtyRemarks {
            get {
                return ResourceManager.GetString("HelpSpreadPartialQtyRemarks", resourceCulture);
            }
        }
        
        public static string HelpSymbol {
            get {
                return ResourceManager.GetString("HelpSymbol", resourceCulture);
            }
        }
        
        public static string HelpSymbolType {
            get {
                return ResourceManager.GetString("HelpSymbolType", resourceCulture);
            }
        }
        
        public static string HelpUseLargerLotMarginTitle {
            get {
                return ResourceManager.GetString("HelpUseLargerLotMarginTitle", resourceCulture);
            }
        }
        
        public static string HelpWorkDays {
            get {
                return ResourceManager.GetString("HelpWorkDays", resourceCulture);
            }
        }
        
        public static string HiddenByUser {
            get {
                return ResourceManager.GetString("HiddenByUser", resourceCulture);
            }
        }
        
        public static string HiddenOrder {
            get {
                return ResourceManager.GetString("HiddenOrder", resourceCulture);
            }
        }
        
        public static string HiddenOrders {
            get {
                return ResourceManager.GetString("HiddenOrders", resourceCulture);
            }
        }
        
        public static string Hidding {
            get {
                return ResourceManager.GetString("Hidding", resourceCulture);
            }
        }
        
        public static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        public static string HideVoForEachTab {
            get {
                return ResourceManager.GetString("HideVoForEachTab", resourceCulture);
            }
        }
        
        public static string HideX {
            get {
                return ResourceManager.GetString("HideX", resourceCulture);
            }
        }
        
        public static string HideXSelectedItems {
            get {
                return ResourceManager.GetString("HideXSelectedItems", resourceCulture);
            }
        }
        
        public static string HistoryAbrev4 {
            get {
                return ResourceManager.GetString("HistoryAbrev4", resourceCulture);
            }
        }
        
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        public static string Hour1 {
            get {
                return ResourceManager.GetString("Hour1", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string IcebergHelp {
            get {
                return ResourceManager.GetString("IcebergHelp", resourceCulture);
            }
        }
        
        public static string IcebergStrategy {
            get {
                return ResourceManager.GetString("IcebergStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap icon_search {
            get {
                object obj = ResourceManager.GetObject("icon_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap icon_search_trans {
            get {
                object obj = ResourceManager.GetObject("icon_search_trans", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string IfOtherBuyOrSellQtyInformed {
            get {
                return ResourceManager.GetString("IfOtherBuyOrSellQtyInformed", resourceCulture);
            }
        }
        
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        public static string IgnoreCumQuantity {
            get {
                return ResourceManager.GetString("IgnoreCumQuantity", resourceCulture);
            }
        }
        
        public static string IgnoreCumQuantityHelp {
            get {
                return ResourceManager.GetString("IgnoreCumQuantityHelp", resourceCulture);
            }
        }
        
        public static string IgnoredAbrev3 {
            get {
                return ResourceManager.GetString("IgnoredAbrev3", resourceCulture);
            }
        }
        
        public static string IgnoredQty {
            get {
                return ResourceManager.GetString("IgnoredQty", resourceCulture);
            }
        }
        
        public static string IgnoreTunnelHelp {
            get {
                return ResourceManager.GetString("IgnoreTunnelHelp", resourceCulture);
            }
        }
        
        public static string IgnoreTunnelTitle {
            get {
                return ResourceManager.GetString("IgnoreTunnelTitle", resourceCulture);
            }
        }
        
        public static string Imbalance4 {
            get {
                return ResourceManager.GetString("Imbalance4", resourceCulture);
            }
        }
        
        public static string ImbalanceQty {
            get {
                return ResourceManager.GetString("ImbalanceQty", resourceCulture);
            }
        }
        
        public static string Impeded {
            get {
                return ResourceManager.GetString("Impeded", resourceCulture);
            }
        }
        
        public static string ImportBiManualExecs {
            get {
                return ResourceManager.GetString("ImportBiManualExecs", resourceCulture);
            }
        }
        
        public static string ImportDataInXColumnsOnFollowingOrder {
            get {
                return ResourceManager.GetString("ImportDataInXColumnsOnFollowingOrder", resourceCulture);
            }
        }
        
        public static string ImportedMoreX0ThanX1 {
            get {
                return ResourceManager.GetString("ImportedMoreX0ThanX1", resourceCulture);
            }
        }
        
        public static string ImportedRowsX0HadX1OrX2Filled {
            get {
                return ResourceManager.GetString("ImportedRowsX0HadX1OrX2Filled", resourceCulture);
            }
        }
        
        public static string ImportRemainingXItems {
            get {
                return ResourceManager.GetString("ImportRemainingXItems", resourceCulture);
            }
        }
        
        public static string ImportTableHasLines {
            get {
                return ResourceManager.GetString("ImportTableHasLines", resourceCulture);
            }
        }
        
        public static string ImportVirtualOrder {
            get {
                return ResourceManager.GetString("ImportVirtualOrder", resourceCulture);
            }
        }
        
        public static string InactivatedBy {
            get {
                return ResourceManager.GetString("InactivatedBy", resourceCulture);
            }
        }
        
        public static string InactivatingWillOnlyPreventNewEntries {
            get {
                return ResourceManager.GetString("InactivatingWillOnlyPreventNewEntries", resourceCulture);
            }
        }
        
        public static string InAuctionSecurityMonitor {
            get {
                return ResourceManager.GetString("InAuctionSecurityMonitor", resourceCulture);
            }
        }
        
        public static string InavlidNumberOnFieldX {
            get {
                return ResourceManager.GetString("InavlidNumberOnFieldX", resourceCulture);
            }
        }
        
        public static string IncompatibleStrategiesXAndY {
            get {
                return ResourceManager.GetString("IncompatibleStrategiesXAndY", resourceCulture);
            }
        }
        
        public static string Increase {
            get {
                return ResourceManager.GetString("Increase", resourceCulture);
            }
        }
        
        public static string IncrementInterval {
            get {
                return ResourceManager.GetString("IncrementInterval", resourceCulture);
            }
        }
    }
}
