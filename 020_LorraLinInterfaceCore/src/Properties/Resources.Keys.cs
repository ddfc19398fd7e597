namespace LorraLin.Interface.Core.Properties {
    public partial class Resources {

        public static string About_Strategy {
            get {
                return ResourceManager.GetString("About_Strategy", resourceCulture);
            }
        }

        public static string AboutTheStrategy {
            get {
                return ResourceManager.GetString("AboutTheStrategy", resourceCulture);
            }
        }

        public static string AboutTheStrategyX {
            get {
                return ResourceManager.GetString("AboutTheStrategyX", resourceCulture);
            }
        }

        public static string AcceptCancelOrder12 {
            get {
                return ResourceManager.GetString("AcceptCancelOrder12", resourceCulture);
            }
        }

        public static string AcceptNewOrder12 {
            get {
                return ResourceManager.GetString("AcceptNewOrder12", resourceCulture);
            }
        }

        public static string AcceptOrder12 {
            get {
                return ResourceManager.GetString("AcceptOrder12", resourceCulture);
            }
        }

        public static string AcceptReplaceOrder12 {
            get {
                return ResourceManager.GetString("AcceptReplaceOrder12", resourceCulture);
            }
        }

        public static string AccountMustBeAnIntegerNumber {
            get {
                return ResourceManager.GetString("AccountMustBeAnIntegerNumber", resourceCulture);
            }
        }

        public static string AccountNotFilledForExchangeX {
            get {
                return ResourceManager.GetString("AccountNotFilledForExchangeX", resourceCulture);
            }
        }

        public static string AccountOfExchangeXMustBeFilled {
            get {
                return ResourceManager.GetString("AccountOfExchangeXMustBeFilled", resourceCulture);
            }
        }

        public static string AccountsXNotConfiguredForRestrictedUser {
            get {
                return ResourceManager.GetString("AccountsXNotConfiguredForRestrictedUser", resourceCulture);
            }
        }

        public static string AccountXIsNotEnabledForYourUser {
            get {
                return ResourceManager.GetString("AccountXIsNotEnabledForYourUser", resourceCulture);
            }
        }

        public static string ActivatedBy {
            get {
                return ResourceManager.GetString("ActivatedBy", resourceCulture);
            }
        }

        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }

        public static string ActiveLegs {
            get {
                return ResourceManager.GetString("ActiveLegs", resourceCulture);
            }
        }

        public static string ActiveOrders {
            get {
                return ResourceManager.GetString("ActiveOrders", resourceCulture);
            }
        }

        public static string ActiveOrSuspendedLegs {
            get {
                return ResourceManager.GetString("ActiveOrSuspendedLegs", resourceCulture);
            }
        }

        public static string ActiveOrSuspendedRobotOrders {
            get {
                return ResourceManager.GetString("ActiveOrSuspendedRobotOrders", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap add_blue {
            get {
                object obj = ResourceManager.GetObject("add_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap add_to_favorites {
            get {
                object obj = ResourceManager.GetObject("add_to_favorites", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AddAbrev6 {
            get {
                return ResourceManager.GetString("AddAbrev6", resourceCulture);
            }
        }

        public static string AddDirects2LegsHelp {
            get {
                return ResourceManager.GetString("AddDirects2LegsHelp", resourceCulture);
            }
        }

        public static string AddDirectsHelp {
            get {
                return ResourceManager.GetString("AddDirectsHelp", resourceCulture);
            }
        }

        public static string AddDirectsHelpMarketMaker {
            get {
                return ResourceManager.GetString("AddDirectsHelpMarketMaker", resourceCulture);
            }
        }

        public static string AddDirectsTitle {
            get {
                return ResourceManager.GetString("AddDirectsTitle", resourceCulture);
            }
        }

        public static string AddSameBuySellPsTitleAbrev16 {
            get {
                return ResourceManager.GetString("AddSameBuySellPsTitleAbrev16", resourceCulture);
            }
        }

        public static string AddSymbol {
            get {
                return ResourceManager.GetString("AddSymbol", resourceCulture);
            }
        }

        public static string AddToPxAbrev8 {
            get {
                return ResourceManager.GetString("AddToPxAbrev8", resourceCulture);
            }
        }

        public static string AdjustUsingCalendarDays {
            get {
                return ResourceManager.GetString("AdjustUsingCalendarDays", resourceCulture);
            }
        }

        public static string AdjustUsingWorkDays {
            get {
                return ResourceManager.GetString("AdjustUsingWorkDays", resourceCulture);
            }
        }

        public static string AfterEndTimeRobotStatus {
            get {
                return ResourceManager.GetString("AfterEndTimeRobotStatus", resourceCulture);
            }
        }

        public static string AggressiveProclaimHelp {
            get {
                return ResourceManager.GetString("AggressiveProclaimHelp", resourceCulture);
            }
        }

        public static string AggressiveProclaimTitle {
            get {
                return ResourceManager.GetString("AggressiveProclaimTitle", resourceCulture);
            }
        }

        public static string AggressiveTolerance {
            get {
                return ResourceManager.GetString("AggressiveTolerance", resourceCulture);
            }
        }

        public static string AgressiveProclaim {
            get {
                return ResourceManager.GetString("AgressiveProclaim", resourceCulture);
            }
        }

        public static string AlertShownToUser {
            get {
                return ResourceManager.GetString("AlertShownToUser", resourceCulture);
            }
        }

        public static string algo_ticket_thumbnail {
            get {
                return ResourceManager.GetString("algo_ticket_thumbnail", resourceCulture);
            }
        }

        public static string AlgorithmsMenuTitle {
            get {
                return ResourceManager.GetString("AlgorithmsMenuTitle", resourceCulture);
            }
        }

        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap all_columns {
            get {
                object obj = ResourceManager.GetObject("all_columns", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AllColumns {
            get {
                return ResourceManager.GetString("AllColumns", resourceCulture);
            }
        }

        public static string AllDataReceived {
            get {
                return ResourceManager.GetString("AllDataReceived", resourceCulture);
            }
        }

        public static string AllFeminine {
            get {
                return ResourceManager.GetString("AllFeminine", resourceCulture);
            }
        }

        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }

        public static string AllLegsHaveUndSymbolsAssigned {
            get {
                return ResourceManager.GetString("AllLegsHaveUndSymbolsAssigned", resourceCulture);
            }
        }

        public static string AllMasculine {
            get {
                return ResourceManager.GetString("AllMasculine", resourceCulture);
            }
        }

        public static string AllocatingLimit {
            get {
                return ResourceManager.GetString("AllocatingLimit", resourceCulture);
            }
        }

        public static string AllOrNothing {
            get {
                return ResourceManager.GetString("AllOrNothing", resourceCulture);
            }
        }

        public static string AllowResizing {
            get {
                return ResourceManager.GetString("AllowResizing", resourceCulture);
            }
        }

        public static string AllXImportedErrorsAreInErrorState {
            get {
                return ResourceManager.GetString("AllXImportedErrorsAreInErrorState", resourceCulture);
            }
        }

        public static string AlreadyExecQtyAbrev8 {
            get {
                return ResourceManager.GetString("AlreadyExecQtyAbrev8", resourceCulture);
            }
        }

        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }

        public static string AndMore {
            get {
                return ResourceManager.GetString("AndMore", resourceCulture);
            }
        }

        public static string AnErrorOcurredOnStrategyModification {
            get {
                return ResourceManager.GetString("AnErrorOcurredOnStrategyModification", resourceCulture);
            }
        }

        public static string AnotherItemIsInactiveAndCantBeHidden {
            get {
                return ResourceManager.GetString("AnotherItemIsInactiveAndCantBeHidden", resourceCulture);
            }
        }

        public static string AnotherXItemsAreInactiveAndCantBeHidden {
            get {
                return ResourceManager.GetString("AnotherXItemsAreInactiveAndCantBeHidden", resourceCulture);
            }
        }

        public static string AnUnexpectedErrorOcurred {
            get {
                return ResourceManager.GetString("AnUnexpectedErrorOcurred", resourceCulture);
            }
        }

        public static string Appearance {
            get {
                return ResourceManager.GetString("Appearance", resourceCulture);
            }
        }

        public static string ApplyAutoExecRule {
            get {
                return ResourceManager.GetString("ApplyAutoExecRule", resourceCulture);
            }
        }

        public static string ApplyChanges {
            get {
                return ResourceManager.GetString("ApplyChanges", resourceCulture);
            }
        }

        public static string AppNeedsToBeRestartedForChangesToTakeEffect {
            get {
                return ResourceManager.GetString("AppNeedsToBeRestartedForChangesToTakeEffect", resourceCulture);
            }
        }

        public static string Approve {
            get {
                return ResourceManager.GetString("Approve", resourceCulture);
            }
        }

        public static string ApproveToolTip {
            get {
                return ResourceManager.GetString("ApproveToolTip", resourceCulture);
            }
        }

        public static string ArbitrageRolloverHelp {
            get {
                return ResourceManager.GetString("ArbitrageRolloverHelp", resourceCulture);
            }
        }

        public static string ArbitrageRolloverHelpWarning {
            get {
                return ResourceManager.GetString("ArbitrageRolloverHelpWarning", resourceCulture);
            }
        }

        public static string ArbitrageRolloverStrategy {
            get {
                return ResourceManager.GetString("ArbitrageRolloverStrategy", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap arrange_all_windows {
            get {
                object obj = ResourceManager.GetObject("arrange_all_windows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_down {
            get {
                object obj = ResourceManager.GetObject("arrow_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_left {
            get {
                object obj = ResourceManager.GetObject("arrow_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_neutral {
            get {
                object obj = ResourceManager.GetObject("arrow_neutral", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_right {
            get {
                object obj = ResourceManager.GetObject("arrow_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap arrow_up {
            get {
                object obj = ResourceManager.GetObject("arrow_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AskBidMaxPercentVarHelp {
            get {
                return ResourceManager.GetString("AskBidMaxPercentVarHelp", resourceCulture);
            }
        }

        public static string AskBidMaxPercentVarTitle {
            get {
                return ResourceManager.GetString("AskBidMaxPercentVarTitle", resourceCulture);
            }
        }

        public static string AskPx6 {
            get {
                return ResourceManager.GetString("AskPx6", resourceCulture);
            }
        }

        public static string Asset {
            get {
                return ResourceManager.GetString("Asset", resourceCulture);
            }
        }

        public static string AssignBiOrderToRobotOrder {
            get {
                return ResourceManager.GetString("AssignBiOrderToRobotOrder", resourceCulture);
            }
        }

        public static string AssignDuration {
            get {
                return ResourceManager.GetString("AssignDuration", resourceCulture);
            }
        }

        public static string AssignedQty {
            get {
                return ResourceManager.GetString("AssignedQty", resourceCulture);
            }
        }

        public static string AssignedQtyAbrev8 {
            get {
                return ResourceManager.GetString("AssignedQtyAbrev8", resourceCulture);
            }
        }

        public static string AssignedRefOrder {
            get {
                return ResourceManager.GetString("AssignedRefOrder", resourceCulture);
            }
        }

        public static string AssignLegIdWithSymbol {
            get {
                return ResourceManager.GetString("AssignLegIdWithSymbol", resourceCulture);
            }
        }

        public static string AssignQtysToLegsX {
            get {
                return ResourceManager.GetString("AssignQtysToLegsX", resourceCulture);
            }
        }

        public static string AssignUnderlyingToAllLegs {
            get {
                return ResourceManager.GetString("AssignUnderlyingToAllLegs", resourceCulture);
            }
        }

        public static string AssociateToExisting {
            get {
                return ResourceManager.GetString("AssociateToExisting", resourceCulture);
            }
        }

        public static string AtAuction {
            get {
                return ResourceManager.GetString("AtAuction", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap attach_icon_21 {
            get {
                object obj = ResourceManager.GetObject("attach_icon_21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AttachError {
            get {
                return ResourceManager.GetString("AttachError", resourceCulture);
            }
        }

        public static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }

        public static string Auction {
            get {
                return ResourceManager.GetString("Auction", resourceCulture);
            }
        }

        public static string AuctionPriceMonitor {
            get {
                return ResourceManager.GetString("AuctionPriceMonitor", resourceCulture);
            }
        }

        public static string AuctionProrrogated {
            get {
                return ResourceManager.GetString("AuctionProrrogated", resourceCulture);
            }
        }

        public static string AutoDecrementPrice {
            get {
                return ResourceManager.GetString("AutoDecrementPrice", resourceCulture);
            }
        }

        public static string AutoExecName {
            get {
                return ResourceManager.GetString("AutoExecName", resourceCulture);
            }
        }

        public static string AutoExecute8 {
            get {
                return ResourceManager.GetString("AutoExecute8", resourceCulture);
            }
        }

        public static string AutoIncrementPrice {
            get {
                return ResourceManager.GetString("AutoIncrementPrice", resourceCulture);
            }
        }

        public static string AutomaticAbrev4 {
            get {
                return ResourceManager.GetString("AutomaticAbrev4", resourceCulture);
            }
        }

        public static string AutomaticAbrev8 {
            get {
                return ResourceManager.GetString("AutomaticAbrev8", resourceCulture);
            }
        }

        public static string AvailableOnlyForMultilegs {
            get {
                return ResourceManager.GetString("AvailableOnlyForMultilegs", resourceCulture);
            }
        }

        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }

        public static string AvgPx8 {
            get {
                return ResourceManager.GetString("AvgPx8", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap BackButtonDisabled {
            get {
                object obj = ResourceManager.GetObject("BackButtonDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string BalanceAlreadyCompleted {
            get {
                return ResourceManager.GetString("BalanceAlreadyCompleted", resourceCulture);
            }
        }

        public static string Basket {
            get {
                return ResourceManager.GetString("Basket", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap basket_import_icon {
            get {
                object obj = ResourceManager.GetObject("basket_import_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string BasketImport {
            get {
                return ResourceManager.GetString("BasketImport", resourceCulture);
            }
        }

        public static string BasketImportOf {
            get {
                return ResourceManager.GetString("BasketImportOf", resourceCulture);
            }
        }

        public static string BasketImportRequiresLicenseUpgrade {
            get {
                return ResourceManager.GetString("BasketImportRequiresLicenseUpgrade", resourceCulture);
            }
        }

        public static string BestBuy {
            get {
                return ResourceManager.GetString("BestBuy", resourceCulture);
            }
        }

        public static string BestOfferHelp {
            get {
                return ResourceManager.GetString("BestOfferHelp", resourceCulture);
            }
        }

        public static string BestOfferPxInc {
            get {
                return ResourceManager.GetString("BestOfferPxInc", resourceCulture);
            }
        }

        public static string BestOfferPxMoreConservativeThanSniperPx {
            get {
                return ResourceManager.GetString("BestOfferPxMoreConservativeThanSniperPx", resourceCulture);
            }
        }

        public static string BestOfferSniperHelp {
            get {
                return ResourceManager.GetString("BestOfferSniperHelp", resourceCulture);
            }
        }

        public static string BestOfferStrategy {
            get {
                return ResourceManager.GetString("BestOfferStrategy", resourceCulture);
            }
        }

        public static string BestSell {
            get {
                return ResourceManager.GetString("BestSell", resourceCulture);
            }
        }

        public static string BidAsk {
            get {
                return ResourceManager.GetString("BidAsk", resourceCulture);
            }
        }

        public static string BidPx6 {
            get {
                return ResourceManager.GetString("BidPx6", resourceCulture);
            }
        }

        public static string BiExecution {
            get {
                return ResourceManager.GetString("BiExecution", resourceCulture);
            }
        }

        public static string BiManualExecPasteInvalidOrderIdValue {
            get {
                return ResourceManager.GetString("BiManualExecPasteInvalidOrderIdValue", resourceCulture);
            }
        }

        public static string BiManualExecPasteInvalidPxValue {
            get {
                return ResourceManager.GetString("BiManualExecPasteInvalidPxValue", resourceCulture);
            }
        }

        public static string BiManualExecPasteInvalidQtyValue {
            get {
                return ResourceManager.GetString("BiManualExecPasteInvalidQtyValue", resourceCulture);
            }
        }

        public static string BiManualExecPasteLineNumber {
            get {
                return ResourceManager.GetString("BiManualExecPasteLineNumber", resourceCulture);
            }
        }

        public static string BiManualExecPasteOrderIdNotFound {
            get {
                return ResourceManager.GetString("BiManualExecPasteOrderIdNotFound", resourceCulture);
            }
        }

        public static string BiManualExecPasteOrderIdNotSelected {
            get {
                return ResourceManager.GetString("BiManualExecPasteOrderIdNotSelected", resourceCulture);
            }
        }

        public static string BiManualFill8 {
            get {
                return ResourceManager.GetString("BiManualFill8", resourceCulture);
            }
        }

        public static string BinaryProtocolNotSupported {
            get {
                return ResourceManager.GetString("BinaryProtocolNotSupported", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Binoculars_128 {
            get {
                object obj = ResourceManager.GetObject("Binoculars_128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string BiOrder {
            get {
                return ResourceManager.GetString("BiOrder", resourceCulture);
            }
        }

        public static string BiOrder4 {
            get {
                return ResourceManager.GetString("BiOrder4", resourceCulture);
            }
        }

        public static string BiOrderCancelReceived {
            get {
                return ResourceManager.GetString("BiOrderCancelReceived", resourceCulture);
            }
        }

        public static string BiOrderDetails {
            get {
                return ResourceManager.GetString("BiOrderDetails", resourceCulture);
            }
        }

        public static string BiOrderHasChildOrdersShowCancelThem {
            get {
                return ResourceManager.GetString("BiOrderHasChildOrdersShowCancelThem", resourceCulture);
            }
        }

        public static string BiOrderId {
            get {
                return ResourceManager.GetString("BiOrderId", resourceCulture);
            }
        }

        public static string BiOrderNewReceived {
            get {
                return ResourceManager.GetString("BiOrderNewReceived", resourceCulture);
            }
        }

        public static string BiOrderReplaceReceived {
            get {
                return ResourceManager.GetString("BiOrderReplaceReceived", resourceCulture);
            }
        }

        public static string BiOrders {
            get {
                return ResourceManager.GetString("BiOrders", resourceCulture);
            }
        }

        public static string BiOrdersList {
            get {
                return ResourceManager.GetString("BiOrdersList", resourceCulture);
            }
        }

        public static string BiOrderWillBeCancelledAfterChildOrders {
            get {
                return ResourceManager.GetString("BiOrderWillBeCancelledAfterChildOrders", resourceCulture);
            }
        }

        public static string BiOrderX0NotFound {
            get {
                return ResourceManager.GetString("BiOrderX0NotFound", resourceCulture);
            }
        }

        public static string BiOrderXWasAssignedToAnotherUserX {
            get {
                return ResourceManager.GetString("BiOrderXWasAssignedToAnotherUserX", resourceCulture);
            }
        }

        public static string BiPostFill {
            get {
                return ResourceManager.GetString("BiPostFill", resourceCulture);
            }
        }

        public static string BITicket {
            get {
                return ResourceManager.GetString("BITicket", resourceCulture);
            }
        }

        public static string BiTrade {
            get {
                return ResourceManager.GetString("BiTrade", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap black_arrow_down {
            get {
                object obj = ResourceManager.GetObject("black_arrow_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap black_arrow_up {
            get {
                object obj = ResourceManager.GetObject("black_arrow_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string BlankExecutor {
            get {
                return ResourceManager.GetString("BlankExecutor", resourceCulture);
            }
        }

        public static string BlankRefData {
            get {
                return ResourceManager.GetString("BlankRefData", resourceCulture);
            }
        }

        public static string BmfExchangeAbrev4 {
            get {
                return ResourceManager.GetString("BmfExchangeAbrev4", resourceCulture);
            }
        }

        public static string BmfWaitLegWarning {
            get {
                return ResourceManager.GetString("BmfWaitLegWarning", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap book {
            get {
                object obj = ResourceManager.GetObject("book", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string BookDepthAbrev12 {
            get {
                return ResourceManager.GetString("BookDepthAbrev12", resourceCulture);
            }
        }

        public static string BookPlaceTake {
            get {
                return ResourceManager.GetString("BookPlaceTake", resourceCulture);
            }
        }

        public static string BookPlaceTakeWait {
            get {
                return ResourceManager.GetString("BookPlaceTakeWait", resourceCulture);
            }
        }

        public static string BovespaExchangeAbrev4 {
            get {
                return ResourceManager.GetString("BovespaExchangeAbrev4", resourceCulture);
            }
        }

        public static string BovespaStock {
            get {
                return ResourceManager.GetString("BovespaStock", resourceCulture);
            }
        }

        public static string Broker {
            get {
                return ResourceManager.GetString("Broker", resourceCulture);
            }
        }

        public static string Brokerage {
            get {
                return ResourceManager.GetString("Brokerage", resourceCulture);
            }
        }

        public static string BrokerageAndFeedsPerc {
            get {
                return ResourceManager.GetString("BrokerageAndFeedsPerc", resourceCulture);
            }
        }

        public static string BrokerFeeTitle {
            get {
                return ResourceManager.GetString("BrokerFeeTitle", resourceCulture);
            }
        }

        public static string BrokersRanking {
            get {
                return ResourceManager.GetString("BrokersRanking", resourceCulture);
            }
        }

        public static string ButItProbablyWontHaveAnyEffect {
            get {
                return ResourceManager.GetString("ButItProbablyWontHaveAnyEffect", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap button_add {
            get {
                object obj = ResourceManager.GetObject("button_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap button_cancel {
            get {
                object obj = ResourceManager.GetObject("button_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap button_edit {
            get {
                object obj = ResourceManager.GetObject("button_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap button_ok {
            get {
                object obj = ResourceManager.GetObject("button_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap button_paste {
            get {
                object obj = ResourceManager.GetObject("button_paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap button_subtract {
            get {
                object obj = ResourceManager.GetObject("button_subtract", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ButtonsAboveWillAffectAllXOpenManualOrders {
            get {
                return ResourceManager.GetString("ButtonsAboveWillAffectAllXOpenManualOrders", resourceCulture);
            }
        }

        public static string Buy {
            get {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }

        public static string Buy1 {
            get {
                return ResourceManager.GetString("Buy1", resourceCulture);
            }
        }

        public static string BuyAbrev {
            get {
                return ResourceManager.GetString("BuyAbrev", resourceCulture);
            }
        }

        public static string BuyAction {
            get {
                return ResourceManager.GetString("BuyAction", resourceCulture);
            }
        }

        public static string BuyBookDepth {
            get {
                return ResourceManager.GetString("BuyBookDepth", resourceCulture);
            }
        }

        public static string BuyCoefLabel {
            get {
                return ResourceManager.GetString("BuyCoefLabel", resourceCulture);
            }
        }

        public static string BuyDepthAbrev {
            get {
                return ResourceManager.GetString("BuyDepthAbrev", resourceCulture);
            }
        }

        public static string BuyDivisionTolLabel {
            get {
                return ResourceManager.GetString("BuyDivisionTolLabel", resourceCulture);
            }
        }

        public static string BuyGainInc {
            get {
                return ResourceManager.GetString("BuyGainInc", resourceCulture);
            }
        }

        public static string ConsiderCrossAbrev {
            get {
                return ResourceManager.GetString("ConsiderCrossAbrev", resourceCulture);
            }
        }

        public static string ContinueAnyway {
            get {
                return ResourceManager.GetString("ContinueAnyway", resourceCulture);
            }
        }

        public static string ContinueImportingOrders {
            get {
                return ResourceManager.GetString("ContinueImportingOrders", resourceCulture);
            }
        }

        public static string ContinueImportingRemainingLines {
            get {
                return ResourceManager.GetString("ContinueImportingRemainingLines", resourceCulture);
            }
        }

        public static string ContinuingWithQtyX0 {
            get {
                return ResourceManager.GetString("ContinuingWithQtyX0", resourceCulture);
            }
        }

        public static string ContractMultiplier {
            get {
                return ResourceManager.GetString("ContractMultiplier", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CopyAndResendStartAndEndTimes {
            get {
                return ResourceManager.GetString("CopyAndResendStartAndEndTimes", resourceCulture);
            }
        }

        public static string CopyAutoExecRule {
            get {
                return ResourceManager.GetString("CopyAutoExecRule", resourceCulture);
            }
        }

        public static string CopyBiOrdersIdAsInOriginals {
            get {
                return ResourceManager.GetString("CopyBiOrdersIdAsInOriginals", resourceCulture);
            }
        }

        public static string CopyHeader {
            get {
                return ResourceManager.GetString("CopyHeader", resourceCulture);
            }
        }

        public static string CorrectBiOrderNotSelectedFor {
            get {
                return ResourceManager.GetString("CorrectBiOrderNotSelectedFor", resourceCulture);
            }
        }

        public static string CorrectFormatCrossMethod {
            get {
                return ResourceManager.GetString("CorrectFormatCrossMethod", resourceCulture);
            }
        }

        public static string CorrectFormatRobot {
            get {
                return ResourceManager.GetString("CorrectFormatRobot", resourceCulture);
            }
        }

        public static string CorrectFormatSide {
            get {
                return ResourceManager.GetString("CorrectFormatSide", resourceCulture);
            }
        }

        public static string CouldNotCalcWorkDaysForX0FromX1ToX2 {
            get {
                return ResourceManager.GetString("CouldNotCalcWorkDaysForX0FromX1ToX2", resourceCulture);
            }
        }

        public static string CouldNotCreateX0OfTheX1TriggersRequested {
            get {
                return ResourceManager.GetString("CouldNotCreateX0OfTheX1TriggersRequested", resourceCulture);
            }
        }

        public static string CouldNotGenerateReportFromAvailableData {
            get {
                return ResourceManager.GetString("CouldNotGenerateReportFromAvailableData", resourceCulture);
            }
        }

        public static string CouldNotInsertValueX0 {
            get {
                return ResourceManager.GetString("CouldNotInsertValueX0", resourceCulture);
            }
        }

        public static string CouldNotParseFormulaX0 {
            get {
                return ResourceManager.GetString("CouldNotParseFormulaX0", resourceCulture);
            }
        }

        public static string CounterOffer {
            get {
                return ResourceManager.GetString("CounterOffer", resourceCulture);
            }
        }

        public static string CountIsX0 {
            get {
                return ResourceManager.GetString("CountIsX0", resourceCulture);
            }
        }

        public static string CreatedBeforeX {
            get {
                return ResourceManager.GetString("CreatedBeforeX", resourceCulture);
            }
        }

        public static string CreatedByQuickOrderAlgorithButton {
            get {
                return ResourceManager.GetString("CreatedByQuickOrderAlgorithButton", resourceCulture);
            }
        }

        public static string CreatedByQuickOrderTsiShortCut {
            get {
                return ResourceManager.GetString("CreatedByQuickOrderTsiShortCut", resourceCulture);
            }
        }

        public static string CreateNewManualOrder {
            get {
                return ResourceManager.GetString("CreateNewManualOrder", resourceCulture);
            }
        }

        public static string CreateSingleOrder {
            get {
                return ResourceManager.GetString("CreateSingleOrder", resourceCulture);
            }
        }

        public static string CreateSingleOrderWithHedge {
            get {
                return ResourceManager.GetString("CreateSingleOrderWithHedge", resourceCulture);
            }
        }

        public static string CreateTwoIndependentOrders {
            get {
                return ResourceManager.GetString("CreateTwoIndependentOrders", resourceCulture);
            }
        }

        public static string CreateUndSymbolX {
            get {
                return ResourceManager.GetString("CreateUndSymbolX", resourceCulture);
            }
        }

        public static string CreatingFrmError {
            get {
                return ResourceManager.GetString("CreatingFrmError", resourceCulture);
            }
        }

        public static string CreatingShortcutError {
            get {
                return ResourceManager.GetString("CreatingShortcutError", resourceCulture);
            }
        }

        public static string CrossFatFingerCantBeEstimatedPriceOfXIsNotAvailable {
            get {
                return ResourceManager.GetString("CrossFatFingerCantBeEstimatedPriceOfXIsNotAvailable", resourceCulture);
            }
        }

        public static string CrossMethod {
            get {
                return ResourceManager.GetString("CrossMethod", resourceCulture);
            }
        }

        public static string CrossTwapBuyPx {
            get {
                return ResourceManager.GetString("CrossTwapBuyPx", resourceCulture);
            }
        }

        public static string CrossTwapSellPx {
            get {
                return ResourceManager.GetString("CrossTwapSellPx", resourceCulture);
            }
        }

        public static string CrossTwapSymbolMismatch {
            get {
                return ResourceManager.GetString("CrossTwapSymbolMismatch", resourceCulture);
            }
        }

        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }

        public static string CurrentMarketPrice {
            get {
                return ResourceManager.GetString("CurrentMarketPrice", resourceCulture);
            }
        }

        public static string CurrentQty10 {
            get {
                return ResourceManager.GetString("CurrentQty10", resourceCulture);
            }
        }

        public static string CustomConfigAbrev10 {
            get {
                return ResourceManager.GetString("CustomConfigAbrev10", resourceCulture);
            }
        }

        public static string CustomizeColumns {
            get {
                return ResourceManager.GetString("CustomizeColumns", resourceCulture);
            }
        }

        public static string CuztomizePerStrategy {
            get {
                return ResourceManager.GetString("CuztomizePerStrategy", resourceCulture);
            }
        }

        public static string DapLastPriceMaxPercentVarTitle {
            get {
                return ResourceManager.GetString("DapLastPriceMaxPercentVarTitle", resourceCulture);
            }
        }

        public static string DapPriceStartGainTitle {
            get {
                return ResourceManager.GetString("DapPriceStartGainTitle", resourceCulture);
            }
        }

        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }

        public static string DataUnavailable {
            get {
                return ResourceManager.GetString("DataUnavailable", resourceCulture);
            }
        }

        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        public static string DateRange {
            get {
                return ResourceManager.GetString("DateRange", resourceCulture);
            }
        }

        public static string DateTitle {
            get {
                return ResourceManager.GetString("DateTitle", resourceCulture);
            }
        }

        public static string DateWeek {
            get {
                return ResourceManager.GetString("DateWeek", resourceCulture);
            }
        }

        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }

        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }

        public static string DaysToRequest8 {
            get {
                return ResourceManager.GetString("DaysToRequest8", resourceCulture);
            }
        }

        public static string DdeServer {
            get {
                return ResourceManager.GetString("DdeServer", resourceCulture);
            }
        }

        public static string Decrease {
            get {
                return ResourceManager.GetString("Decrease", resourceCulture);
            }
        }

        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        public static string Deselect10 {
            get {
                return ResourceManager.GetString("Deselect10", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap detach {
            get {
                object obj = ResourceManager.GetObject("detach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Deviation {
            get {
                return ResourceManager.GetString("Deviation", resourceCulture);
            }
        }

        public static string DiffAbrev {
            get {
                return ResourceManager.GetString("DiffAbrev", resourceCulture);
            }
        }

        public static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }

        public static string DifferenceBetweenPaths {
            get {
                return ResourceManager.GetString("DifferenceBetweenPaths", resourceCulture);
            }
        }

        public static string DifferenceTolMarketMaker {
            get {
                return ResourceManager.GetString("DifferenceTolMarketMaker", resourceCulture);
            }
        }

        public static string DifferenceTolMarketMakerTitle {
            get {
                return ResourceManager.GetString("DifferenceTolMarketMakerTitle", resourceCulture);
            }
        }

        public static string DirectionalOrders {
            get {
                return ResourceManager.GetString("DirectionalOrders", resourceCulture);
            }
        }

        public static string DirectOtdHelp {
            get {
                return ResourceManager.GetString("DirectOtdHelp", resourceCulture);
            }
        }

        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        public static string DisabledForX {
            get {
                return ResourceManager.GetString("DisabledForX", resourceCulture);
            }
        }

        public static string DisableForStatusOrder {
            get {
                return ResourceManager.GetString("DisableForStatusOrder", resourceCulture);
            }
        }

        public static string DisableInConfig {
            get {
                return ResourceManager.GetString("DisableInConfig", resourceCulture);
            }
        }

        public static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", resourceCulture);
            }
        }

        public static string DisconnectedFromServerOperationFailed {
            get {
                return ResourceManager.GetString("DisconnectedFromServerOperationFailed", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap done_for_the_day {
            get {
                object obj = ResourceManager.GetObject("done_for_the_day", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string DoNotAdjust {
            get {
                return ResourceManager.GetString("DoNotAdjust", resourceCulture);
            }
        }

        public static string DoNotEnableX0IfX1Selected {
            get {
                return ResourceManager.GetString("DoNotEnableX0IfX1Selected", resourceCulture);
            }
        }

        public static string DoNotFillPxLimitAndPxAvgLimit {
            get {
                return ResourceManager.GetString("DoNotFillPxLimitAndPxAvgLimit", resourceCulture);
            }
        }

        public static string DoNotFillQtyAndCashQty {
            get {
                return ResourceManager.GetString("DoNotFillQtyAndCashQty", resourceCulture);
            }
        }

        public static string DotNetRuntimeNotFound {
            get {
                return ResourceManager.GetString("DotNetRuntimeNotFound", resourceCulture);
            }
        }

        public static string DotNetVesrion {
            get {
                return ResourceManager.GetString("DotNetVesrion", resourceCulture);
            }
        }

        public static string Dropcopy {
            get {
                return ResourceManager.GetString("Dropcopy", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap dropdown_arrow {
            get {
                object obj = ResourceManager.GetObject("dropdown_arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string DsaClient {
            get {
                return ResourceManager.GetString("DsaClient", resourceCulture);
            }
        }

        public static string DsaOrder {
            get {
                return ResourceManager.GetString("DsaOrder", resourceCulture);
            }
        }

        public static string DuplicatedSecurities {
            get {
                return ResourceManager.GetString("DuplicatedSecurities", resourceCulture);
            }
        }

        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap edit_legs {
            get {
                object obj = ResourceManager.GetObject("edit_legs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string EditAutoExecRuleName {
            get {
                return ResourceManager.GetString("EditAutoExecRuleName", resourceCulture);
            }
        }

        public static string EditedIndexStocksDateWontBeChecked {
            get {
                return ResourceManager.GetString("EditedIndexStocksDateWontBeChecked", resourceCulture);
            }
        }

        public static string Editing {
            get {
                return ResourceManager.GetString("Editing", resourceCulture);
            }
        }

        public static string EmptyExecutor {
            get {
                return ResourceManager.GetString("EmptyExecutor", resourceCulture);
            }
        }

        public static string EmptyValue {
            get {
                return ResourceManager.GetString("EmptyValue", resourceCulture);
            }
        }

        public static string EndDateErrorMessage {
            get {
                return ResourceManager.GetString("EndDateErrorMessage", resourceCulture);
            }
        }

        public static string EndDateHelp {
            get {
                return ResourceManager.GetString("EndDateHelp", resourceCulture);
            }
        }

        public static string EndDateTitle {
            get {
                return ResourceManager.GetString("EndDateTitle", resourceCulture);
            }
        }

        public static string EndDayTimeHasDifferentTime {
            get {
                return ResourceManager.GetString("EndDayTimeHasDifferentTime", resourceCulture);
            }
        }

        public static string EndingAfterX {
            get {
                return ResourceManager.GetString("EndingAfterX", resourceCulture);
            }
        }

        public static string EndOfDay {
            get {
                return ResourceManager.GetString("EndOfDay", resourceCulture);
            }
        }

        public static string EndTimeHelp {
            get {
                return ResourceManager.GetString("EndTimeHelp", resourceCulture);
            }
        }

        public static string EndTimeTitle {
            get {
                return ResourceManager.GetString("EndTimeTitle", resourceCulture);
            }
        }

        public static string EnterReasonForCancellationOfXOrders {
            get {
                return ResourceManager.GetString("EnterReasonForCancellationOfXOrders", resourceCulture);
            }
        }

        public static string Entry {
            get {
                return ResourceManager.GetString("Entry", resourceCulture);
            }
        }

        public static string EntryPrice {
            get {
                return ResourceManager.GetString("EntryPrice", resourceCulture);
            }
        }

        public static string EntrySendPx {
            get {
                return ResourceManager.GetString("EntrySendPx", resourceCulture);
            }
        }

        public static string EntrySendPxHelp {
            get {
                return ResourceManager.GetString("EntrySendPxHelp", resourceCulture);
            }
        }

        public static string EntryTriggerPx {
            get {
                return ResourceManager.GetString("EntryTriggerPx", resourceCulture);
            }
        }

        public static string EntryTriggerPxHelp {
            get {
                return ResourceManager.GetString("EntryTriggerPxHelp", resourceCulture);
            }
        }

        public static string Equal {
            get {
                return ResourceManager.GetString("Equal", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap error_medium {
            get {
                object obj = ResourceManager.GetObject("error_medium", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ErrorDescNotProvided {
            get {
                return ResourceManager.GetString("ErrorDescNotProvided", resourceCulture);
            }
        }

        public static string ErrorDistributingWeightIndexPxNotAvailable {
            get {
                return ResourceManager.GetString("ErrorDistributingWeightIndexPxNotAvailable", resourceCulture);
            }
        }

        public static string ErrorDistributingWeights {
            get {
                return ResourceManager.GetString("ErrorDistributingWeights", resourceCulture);
            }
        }

        public static string ErrorDownloadingIndexCompFromSite {
            get {
                return ResourceManager.GetString("ErrorDownloadingIndexCompFromSite", resourceCulture);
            }
        }

        public static string ErrorIn {
            get {
                return ResourceManager.GetString("ErrorIn", resourceCulture);
            }
        }

        public static string ErrorInDotNetRunTime {
            get {
                return ResourceManager.GetString("ErrorInDotNetRunTime", resourceCulture);
            }
        }

        public static string ErrorInDotNetRunTimeTitle {
            get {
                return ResourceManager.GetString("ErrorInDotNetRunTimeTitle", resourceCulture);
            }
        }

        public static string ErrorLoadingFixLogFile {
            get {
                return ResourceManager.GetString("ErrorLoadingFixLogFile", resourceCulture);
            }
        }

        public static string ErrorLoadingLogFile {
            get {
                return ResourceManager.GetString("ErrorLoadingLogFile", resourceCulture);
            }
        }

        public static string ErrorLoadingRunFile {
            get {
                return ResourceManager.GetString("ErrorLoadingRunFile", resourceCulture);
            }
        }

        public static string ErrorOnRobotOrderReviewAndActivate {
            get {
                return ResourceManager.GetString("ErrorOnRobotOrderReviewAndActivate", resourceCulture);
            }
        }

        public static string ErrorOnTwoFactorAuth {
            get {
                return ResourceManager.GetString("ErrorOnTwoFactorAuth", resourceCulture);
            }
        }

        public static string ErrorParsingAddress {
            get {
                return ResourceManager.GetString("ErrorParsingAddress", resourceCulture);
            }
        }

        public static string ErrorRefStatus {
            get {
                return ResourceManager.GetString("ErrorRefStatus", resourceCulture);
            }
        }

        public static string ErrorResumeTitle {
            get {
                return ResourceManager.GetString("ErrorResumeTitle", resourceCulture);
            }
        }

        public static string ErrorSavingConfigForX {
            get {
                return ResourceManager.GetString("ErrorSavingConfigForX", resourceCulture);
            }
        }

        public static string ErrorShowingForm {
            get {
                return ResourceManager.GetString("ErrorShowingForm", resourceCulture);
            }
        }

        public static string ErrorValidatingTicket {
            get {
                return ResourceManager.GetString("ErrorValidatingTicket", resourceCulture);
            }
        }

        public static string Estimated4 {
            get {
                return ResourceManager.GetString("Estimated4", resourceCulture);
            }
        }

        public static string EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2 {
            get {
                return ResourceManager.GetString("EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2", resourceCulture);
            }
        }

        public static string EstimatedLoss {
            get {
                return ResourceManager.GetString("EstimatedLoss", resourceCulture);
            }
        }

        public static string EstimatedLossWithoutStop {
            get {
                return ResourceManager.GetString("EstimatedLossWithoutStop", resourceCulture);
            }
        }

        public static string EstimatedQty8 {
            get {
                return ResourceManager.GetString("EstimatedQty8", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap euro_flag {
            get {
                object obj = ResourceManager.GetObject("euro_flag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ExceededMaximumAmountOfGraph {
            get {
                return ResourceManager.GetString("ExceededMaximumAmountOfGraph", resourceCulture);
            }
        }

        public static string Exchange {
            get {
                return ResourceManager.GetString("Exchange", resourceCulture);
            }
        }

        public static string ExchangeOrder {
            get {
                return ResourceManager.GetString("ExchangeOrder", resourceCulture);
            }
        }

        public static string ExchangeOrders {
            get {
                return ResourceManager.GetString("ExchangeOrders", resourceCulture);
            }
        }

        public static string ExchangeOrderX0OfSideX1OfX2Executed {
            get {
                return ResourceManager.GetString("ExchangeOrderX0OfSideX1OfX2Executed", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap exclamation_mark {
            get {
                object obj = ResourceManager.GetObject("exclamation_mark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ExecOnlyOnPriceHelp {
            get {
                return ResourceManager.GetString("ExecOnlyOnPriceHelp", resourceCulture);
            }
        }

        public static string ExecOnlyOnPriceTitle {
            get {
                return ResourceManager.GetString("ExecOnlyOnPriceTitle", resourceCulture);
            }
        }

        public static string ExecQty8 {
            get {
                return ResourceManager.GetString("ExecQty8", resourceCulture);
            }
        }

        public static string ExecQtyGreatherThanOrigQty {
            get {
                return ResourceManager.GetString("ExecQtyGreatherThanOrigQty", resourceCulture);
            }
        }

        public static string ExecQtyX0ChangedToX1 {
            get {
                return ResourceManager.GetString("ExecQtyX0ChangedToX1", resourceCulture);
            }
        }

        public static string ExecTypeCanceled {
            get {
                return ResourceManager.GetString("ExecTypeCanceled", resourceCulture);
            }
        }

        public static string ExecTypeFill {
            get {
                return ResourceManager.GetString("ExecTypeFill", resourceCulture);
            }
        }

        public static string ExecTypeNew {
            get {
                return ResourceManager.GetString("ExecTypeNew", resourceCulture);
            }
        }

        public static string ExecTypeOrderStatus {
            get {
                return ResourceManager.GetString("ExecTypeOrderStatus", resourceCulture);
            }
        }

        public static string ExecTypePartialFill {
            get {
                return ResourceManager.GetString("ExecTypePartialFill", resourceCulture);
            }
        }

        public static string ExecTypeReplace {
            get {
                return ResourceManager.GetString("ExecTypeReplace", resourceCulture);
            }
        }

        public static string ExecTypeRestated {
            get {
                return ResourceManager.GetString("ExecTypeRestated", resourceCulture);
            }
        }

        public static string ExecTypeTrade {
            get {
                return ResourceManager.GetString("ExecTypeTrade", resourceCulture);
            }
        }

        public static string ExecTypeTradeCancel {
            get {
                return ResourceManager.GetString("ExecTypeTradeCancel", resourceCulture);
            }
        }

        public static string ExecTypeTradeCorrect {
            get {
                return ResourceManager.GetString("ExecTypeTradeCorrect", resourceCulture);
            }
        }

        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }

        public static string Execute4 {
            get {
                return ResourceManager.GetString("Execute4", resourceCulture);
            }
        }

        public static string ExecuteAnywayQuestion {
            get {
                return ResourceManager.GetString("ExecuteAnywayQuestion", resourceCulture);
            }
        }

        public static string ExecuteBuyAbrev8 {
            get {
                return ResourceManager.GetString("ExecuteBuyAbrev8", resourceCulture);
            }
        }

        public static string ExecuteIf {
            get {
                return ResourceManager.GetString("ExecuteIf", resourceCulture);
            }
        }

        public static string ExecuteLeavesQtyIn {
            get {
                return ResourceManager.GetString("ExecuteLeavesQtyIn", resourceCulture);
            }
        }

        public static string ExecuteOrCancel {
            get {
                return ResourceManager.GetString("ExecuteOrCancel", resourceCulture);
            }
        }

        public static string ExecuteQtyZero {
            get {
                return ResourceManager.GetString("ExecuteQtyZero", resourceCulture);
            }
        }

        public static string ExecuteRoundInsteadFracQty {
            get {
                return ResourceManager.GetString("ExecuteRoundInsteadFracQty", resourceCulture);
            }
        }

        public static string ExecuteSellAbrev8 {
            get {
                return ResourceManager.GetString("ExecuteSellAbrev8", resourceCulture);
            }
        }

        public static string ExecuteXWithX {
            get {
                return ResourceManager.GetString("ExecuteXWithX", resourceCulture);
            }
        }

        public static string IncrementIntervalHelp {
            get {
                return ResourceManager.GetString("IncrementIntervalHelp", resourceCulture);
            }
        }

        public static string Index {
            get {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }

        public static string IndexDiferentQtys {
            get {
                return ResourceManager.GetString("IndexDiferentQtys", resourceCulture);
            }
        }

        public static string IndexFromSiteWrongDate {
            get {
                return ResourceManager.GetString("IndexFromSiteWrongDate", resourceCulture);
            }
        }

        public static string IndexFutHelp {
            get {
                return ResourceManager.GetString("IndexFutHelp", resourceCulture);
            }
        }

        public static string IndexFutureSecurity {
            get {
                return ResourceManager.GetString("IndexFutureSecurity", resourceCulture);
            }
        }

        public static string IndexIsNotUpToDateWithDatesXAndYCantExecute {
            get {
                return ResourceManager.GetString("IndexIsNotUpToDateWithDatesXAndYCantExecute", resourceCulture);
            }
        }

        public static string IndexLoadedFromSite {
            get {
                return ResourceManager.GetString("IndexLoadedFromSite", resourceCulture);
            }
        }

        public static string IndexLoadedFromSiteAndUsed {
            get {
                return ResourceManager.GetString("IndexLoadedFromSiteAndUsed", resourceCulture);
            }
        }

        public static string IndexMissingSymbols {
            get {
                return ResourceManager.GetString("IndexMissingSymbols", resourceCulture);
            }
        }

        public static string IndexNoDifferenceToServer {
            get {
                return ResourceManager.GetString("IndexNoDifferenceToServer", resourceCulture);
            }
        }

        public static string IndexSecurity {
            get {
                return ResourceManager.GetString("IndexSecurity", resourceCulture);
            }
        }

        public static string IndexSiteMissingSymbols {
            get {
                return ResourceManager.GetString("IndexSiteMissingSymbols", resourceCulture);
            }
        }

        public static string IndexTotalSummedDiff {
            get {
                return ResourceManager.GetString("IndexTotalSummedDiff", resourceCulture);
            }
        }

        public static string IndexUpdateDate {
            get {
                return ResourceManager.GetString("IndexUpdateDate", resourceCulture);
            }
        }

        public static string IndexUpdateDateSymbolNotFound {
            get {
                return ResourceManager.GetString("IndexUpdateDateSymbolNotFound", resourceCulture);
            }
        }

        public static string IndexUseFromRobot {
            get {
                return ResourceManager.GetString("IndexUseFromRobot", resourceCulture);
            }
        }

        public static string IndexUseFromSite {
            get {
                return ResourceManager.GetString("IndexUseFromSite", resourceCulture);
            }
        }

        public static string IndividualOrders {
            get {
                return ResourceManager.GetString("IndividualOrders", resourceCulture);
            }
        }

        public static string InErrorBy {
            get {
                return ResourceManager.GetString("InErrorBy", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap information_icon {
            get {
                object obj = ResourceManager.GetObject("information_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string InGroup {
            get {
                return ResourceManager.GetString("InGroup", resourceCulture);
            }
        }

        public static string Inhibited {
            get {
                return ResourceManager.GetString("Inhibited", resourceCulture);
            }
        }

        public static string InitialDataStillBeingReceivedWaitToRefreshReport {
            get {
                return ResourceManager.GetString("InitialDataStillBeingReceivedWaitToRefreshReport", resourceCulture);
            }
        }

        public static string InitialPriceHelpOnIceberg {
            get {
                return ResourceManager.GetString("InitialPriceHelpOnIceberg", resourceCulture);
            }
        }

        public static string InitialPriceInc {
            get {
                return ResourceManager.GetString("InitialPriceInc", resourceCulture);
            }
        }

        public static string InsertExecutor {
            get {
                return ResourceManager.GetString("InsertExecutor", resourceCulture);
            }
        }

        public static string Interface {
            get {
                return ResourceManager.GetString("Interface", resourceCulture);
            }
        }

        public static string InterfaceDoesNotSupportDifferentBVSPAndBMFDeskIDs {
            get {
                return ResourceManager.GetString("InterfaceDoesNotSupportDifferentBVSPAndBMFDeskIDs", resourceCulture);
            }
        }

        public static string Interrupted {
            get {
                return ResourceManager.GetString("Interrupted", resourceCulture);
            }
        }

        public static string Interval4 {
            get {
                return ResourceManager.GetString("Interval4", resourceCulture);
            }
        }

        public static string IntervalAdderHelp {
            get {
                return ResourceManager.GetString("IntervalAdderHelp", resourceCulture);
            }
        }

        public static string IntervalAdderTitle {
            get {
                return ResourceManager.GetString("IntervalAdderTitle", resourceCulture);
            }
        }

        public static string Intervention {
            get {
                return ResourceManager.GetString("Intervention", resourceCulture);
            }
        }

        public static string IntradayPosition {
            get {
                return ResourceManager.GetString("IntradayPosition", resourceCulture);
            }
        }

        public static string IntrisecPx {
            get {
                return ResourceManager.GetString("IntrisecPx", resourceCulture);
            }
        }

        public static string IntroducingFirm {
            get {
                return ResourceManager.GetString("IntroducingFirm", resourceCulture);
            }
        }

        public static string IntroducingFirm6 {
            get {
                return ResourceManager.GetString("IntroducingFirm6", resourceCulture);
            }
        }

        public static string Invalid2FAAuthCode {
            get {
                return ResourceManager.GetString("Invalid2FAAuthCode", resourceCulture);
            }
        }

        public static string InvalidCharacter {
            get {
                return ResourceManager.GetString("InvalidCharacter", resourceCulture);
            }
        }

        public static string InvalidCharacterX0InX {
            get {
                return ResourceManager.GetString("InvalidCharacterX0InX", resourceCulture);
            }
        }

        public static string InvalidCharXAfterAtSignInY {
            get {
                return ResourceManager.GetString("InvalidCharXAfterAtSignInY", resourceCulture);
            }
        }

        public static string InvalidClipboardData {
            get {
                return ResourceManager.GetString("InvalidClipboardData", resourceCulture);
            }
        }

        public static string InvalidColumnCountInLine {
            get {
                return ResourceManager.GetString("InvalidColumnCountInLine", resourceCulture);
            }
        }

        public static string InvalidFieldX0OnX1 {
            get {
                return ResourceManager.GetString("InvalidFieldX0OnX1", resourceCulture);
            }
        }

        public static string InvalidPastedData {
            get {
                return ResourceManager.GetString("InvalidPastedData", resourceCulture);
            }
        }

        public static string InvalidPastedDataFormat {
            get {
                return ResourceManager.GetString("InvalidPastedDataFormat", resourceCulture);
            }
        }

        public static string InvalidQtyForRoundLot {
            get {
                return ResourceManager.GetString("InvalidQtyForRoundLot", resourceCulture);
            }
        }

        public static string InvalidQtyForRoundLotWithName {
            get {
                return ResourceManager.GetString("InvalidQtyForRoundLotWithName", resourceCulture);
            }
        }

        public static string InvalidShortCuts {
            get {
                return ResourceManager.GetString("InvalidShortCuts", resourceCulture);
            }
        }

        public static string InvalidSide {
            get {
                return ResourceManager.GetString("InvalidSide", resourceCulture);
            }
        }

        public static string InvalidStatus {
            get {
                return ResourceManager.GetString("InvalidStatus", resourceCulture);
            }
        }

        public static string InvalidStrategyForSymbolAndMethodCombination {
            get {
                return ResourceManager.GetString("InvalidStrategyForSymbolAndMethodCombination", resourceCulture);
            }
        }

        public static string InvalidSymbol {
            get {
                return ResourceManager.GetString("InvalidSymbol", resourceCulture);
            }
        }

        public static string InvalidSymbolOrClosePxNotFoundInLine {
            get {
                return ResourceManager.GetString("InvalidSymbolOrClosePxNotFoundInLine", resourceCulture);
            }
        }

        public static string InvalidSymbolsWontBeImported {
            get {
                return ResourceManager.GetString("InvalidSymbolsWontBeImported", resourceCulture);
            }
        }

        public static string InvalidUpdateFormat {
            get {
                return ResourceManager.GetString("InvalidUpdateFormat", resourceCulture);
            }
        }

        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }

        public static string InvalidValueX0ExpectedX1 {
            get {
                return ResourceManager.GetString("InvalidValueX0ExpectedX1", resourceCulture);
            }
        }

        public static string InvalidValueX0OnX1 {
            get {
                return ResourceManager.GetString("InvalidValueX0OnX1", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap invert_icon {
            get {
                object obj = ResourceManager.GetObject("invert_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string InvertCoefficient {
            get {
                return ResourceManager.GetString("InvertCoefficient", resourceCulture);
            }
        }

        public static string InvertDifferenceTitle {
            get {
                return ResourceManager.GetString("InvertDifferenceTitle", resourceCulture);
            }
        }

        public static string InvertHelp {
            get {
                return ResourceManager.GetString("InvertHelp", resourceCulture);
            }
        }

        public static string InvertSpreadHelp {
            get {
                return ResourceManager.GetString("InvertSpreadHelp", resourceCulture);
            }
        }

        public static string InvertSymbols {
            get {
                return ResourceManager.GetString("InvertSymbols", resourceCulture);
            }
        }

        public static string InvertX {
            get {
                return ResourceManager.GetString("InvertX", resourceCulture);
            }
        }

        public static string IsInterfaceLatency {
            get {
                return ResourceManager.GetString("IsInterfaceLatency", resourceCulture);
            }
        }

        public static string Issuer {
            get {
                return ResourceManager.GetString("Issuer", resourceCulture);
            }
        }

        public static string IssuersForAccountXOnY {
            get {
                return ResourceManager.GetString("IssuersForAccountXOnY", resourceCulture);
            }
        }

        public static string JumpCorrectQtyHelp {
            get {
                return ResourceManager.GetString("JumpCorrectQtyHelp", resourceCulture);
            }
        }

        public static string JumpLimPrices {
            get {
                return ResourceManager.GetString("JumpLimPrices", resourceCulture);
            }
        }

        public static string JumpLimQtyTradesHelp {
            get {
                return ResourceManager.GetString("JumpLimQtyTradesHelp", resourceCulture);
            }
        }

        public static string JumpLimQtyTradesTitle {
            get {
                return ResourceManager.GetString("JumpLimQtyTradesTitle", resourceCulture);
            }
        }

        public static string JumpQtyHelp {
            get {
                return ResourceManager.GetString("JumpQtyHelp", resourceCulture);
            }
        }

        public static string JumpQtyTitle12 {
            get {
                return ResourceManager.GetString("JumpQtyTitle12", resourceCulture);
            }
        }

        public static string JumpQtyTitle8 {
            get {
                return ResourceManager.GetString("JumpQtyTitle8", resourceCulture);
            }
        }

        public static string JustSubmitXOrY {
            get {
                return ResourceManager.GetString("JustSubmitXOrY", resourceCulture);
            }
        }

        public static string KeepAfterAuction {
            get {
                return ResourceManager.GetString("KeepAfterAuction", resourceCulture);
            }
        }

        public static string KeepAveragePriceCashHelp {
            get {
                return ResourceManager.GetString("KeepAveragePriceCashHelp", resourceCulture);
            }
        }

        public static string KeepAveragePriceCashTitle {
            get {
                return ResourceManager.GetString("KeepAveragePriceCashTitle", resourceCulture);
            }
        }

        public static string KeepAveragePriceHelp {
            get {
                return ResourceManager.GetString("KeepAveragePriceHelp", resourceCulture);
            }
        }

        public static string KeepAveragePriceTitle {
            get {
                return ResourceManager.GetString("KeepAveragePriceTitle", resourceCulture);
            }
        }

        public static string KeepEndTimeOnChange {
            get {
                return ResourceManager.GetString("KeepEndTimeOnChange", resourceCulture);
            }
        }

        public static string KeepExtraOrderHelp {
            get {
                return ResourceManager.GetString("KeepExtraOrderHelp", resourceCulture);
            }
        }

        public static string KeepExtraOrderTitle {
            get {
                return ResourceManager.GetString("KeepExtraOrderTitle", resourceCulture);
            }
        }

        public static string KeepFirstPriceTitle {
            get {
                return ResourceManager.GetString("KeepFirstPriceTitle", resourceCulture);
            }
        }

        public static string KeepProclaimHelp {
            get {
                return ResourceManager.GetString("KeepProclaimHelp", resourceCulture);
            }
        }

        public static string KeepProclaimTitle {
            get {
                return ResourceManager.GetString("KeepProclaimTitle", resourceCulture);
            }
        }

        public static string LabelAvgPriceLimit {
            get {
                return ResourceManager.GetString("LabelAvgPriceLimit", resourceCulture);
            }
        }

        public static string LabelXBookDepth {
            get {
                return ResourceManager.GetString("LabelXBookDepth", resourceCulture);
            }
        }

        public static string LabelXCashQty {
            get {
                return ResourceManager.GetString("LabelXCashQty", resourceCulture);
            }
        }

        public static string LabelXJumpQty {
            get {
                return ResourceManager.GetString("LabelXJumpQty", resourceCulture);
            }
        }

        public static string LabelXMaxPriceLimit {
            get {
                return ResourceManager.GetString("LabelXMaxPriceLimit", resourceCulture);
            }
        }

        public static string LabelXMaxVolumeParticipation {
            get {
                return ResourceManager.GetString("LabelXMaxVolumeParticipation", resourceCulture);
            }
        }

        public static string LabelXMinPriceLimit {
            get {
                return ResourceManager.GetString("LabelXMinPriceLimit", resourceCulture);
            }
        }

        public static string LabelXMissLegQty {
            get {
                return ResourceManager.GetString("LabelXMissLegQty", resourceCulture);
            }
        }

        public static string LabelXPartialMissLegQty {
            get {
                return ResourceManager.GetString("LabelXPartialMissLegQty", resourceCulture);
            }
        }

        public static string LabelXPriceLimitMax {
            get {
                return ResourceManager.GetString("LabelXPriceLimitMax", resourceCulture);
            }
        }

        public static string LabelXPriceLimitMin {
            get {
                return ResourceManager.GetString("LabelXPriceLimitMin", resourceCulture);
            }
        }

        public static string LabelXQty {
            get {
                return ResourceManager.GetString("LabelXQty", resourceCulture);
            }
        }

        public static string LabelXTol {
            get {
                return ResourceManager.GetString("LabelXTol", resourceCulture);
            }
        }

        public static string LabelXUndWorkDays {
            get {
                return ResourceManager.GetString("LabelXUndWorkDays", resourceCulture);
            }
        }

        public static string LabelXWorkDays {
            get {
                return ResourceManager.GetString("LabelXWorkDays", resourceCulture);
            }
        }

        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        public static string LargerLot {
            get {
                return ResourceManager.GetString("LargerLot", resourceCulture);
            }
        }

        public static string LargerLotChecksOff {
            get {
                return ResourceManager.GetString("LargerLotChecksOff", resourceCulture);
            }
        }

        public static string LastAbrev4 {
            get {
                return ResourceManager.GetString("LastAbrev4", resourceCulture);
            }
        }

        public static string LastPriceMaxIncVarHelp {
            get {
                return ResourceManager.GetString("LastPriceMaxIncVarHelp", resourceCulture);
            }
        }

        public static string LastPriceMaxIncVarTitle {
            get {
                return ResourceManager.GetString("LastPriceMaxIncVarTitle", resourceCulture);
            }
        }

        public static string LastPriceMaxPercentVarHelp {
            get {
                return ResourceManager.GetString("LastPriceMaxPercentVarHelp", resourceCulture);
            }
        }

        public static string LastPriceMaxPercentVarTitle {
            get {
                return ResourceManager.GetString("LastPriceMaxPercentVarTitle", resourceCulture);
            }
        }

        public static string LastPricePercentTitle {
            get {
                return ResourceManager.GetString("LastPricePercentTitle", resourceCulture);
            }
        }

        public static string LastPxAbrev {
            get {
                return ResourceManager.GetString("LastPxAbrev", resourceCulture);
            }
        }

        public static string LastPxAbrev6 {
            get {
                return ResourceManager.GetString("LastPxAbrev6", resourceCulture);
            }
        }

        public static string LastTrade12 {
            get {
                return ResourceManager.GetString("LastTrade12", resourceCulture);
            }
        }

        public static string LateExecution {
            get {
                return ResourceManager.GetString("LateExecution", resourceCulture);
            }
        }

        public static string LatencyAbrev4 {
            get {
                return ResourceManager.GetString("LatencyAbrev4", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap left_up_arrow {
            get {
                object obj = ResourceManager.GetObject("left_up_arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Leftover {
            get {
                return ResourceManager.GetString("Leftover", resourceCulture);
            }
        }

        public static string Leg {
            get {
                return ResourceManager.GetString("Leg", resourceCulture);
            }
        }

        public static string LegIdSideOfSymbol {
            get {
                return ResourceManager.GetString("LegIdSideOfSymbol", resourceCulture);
            }
        }

        public static string LegsQtyMustBeEqualError {
            get {
                return ResourceManager.GetString("LegsQtyMustBeEqualError", resourceCulture);
            }
        }

        public static string LegsQtyMustBeEqualErrorInMethodX0LineX1 {
            get {
                return ResourceManager.GetString("LegsQtyMustBeEqualErrorInMethodX0LineX1", resourceCulture);
            }
        }

        public static string LegX {
            get {
                return ResourceManager.GetString("LegX", resourceCulture);
            }
        }

        public static string Levels {
            get {
                return ResourceManager.GetString("Levels", resourceCulture);
            }
        }

        public static string LicPackRestructions16 {
            get {
                return ResourceManager.GetString("LicPackRestructions16", resourceCulture);
            }
        }

        public static string LimitAllocatedSucessfully {
            get {
                return ResourceManager.GetString("LimitAllocatedSucessfully", resourceCulture);
            }
        }

        public static string LimitNotRegistered {
            get {
                return ResourceManager.GetString("LimitNotRegistered", resourceCulture);
            }
        }

        public static string LimitPxAbrev {
            get {
                return ResourceManager.GetString("LimitPxAbrev", resourceCulture);
            }
        }

        public static string Line_Table {
            get {
                return ResourceManager.GetString("Line_Table", resourceCulture);
            }
        }

        public static string LinearGradientDifferenceHelpText {
            get {
                return ResourceManager.GetString("LinearGradientDifferenceHelpText", resourceCulture);
            }
        }

        public static string LinearGradientIntervalHelpText {
            get {
                return ResourceManager.GetString("LinearGradientIntervalHelpText", resourceCulture);
            }
        }

        public static string LinearGradientStrategyHelp {
            get {
                return ResourceManager.GetString("LinearGradientStrategyHelp", resourceCulture);
            }
        }

        public static string LineX0 {
            get {
                return ResourceManager.GetString("LineX0", resourceCulture);
            }
        }

        public static string LineX0OfX1 {
            get {
                return ResourceManager.GetString("LineX0OfX1", resourceCulture);
            }
        }

        public static string LinkYoutube {
            get {
                return ResourceManager.GetString("LinkYoutube", resourceCulture);
            }
        }

        public static string LoadAgainFromSite_Shortcut {
            get {
                return ResourceManager.GetString("LoadAgainFromSite_Shortcut", resourceCulture);
            }
        }

        public static string Loaded {
            get {
                return ResourceManager.GetString("Loaded", resourceCulture);
            }
        }

        public static string LoadedFromLocalCache {
            get {
                return ResourceManager.GetString("LoadedFromLocalCache", resourceCulture);
            }
        }

        public static string LoadedX0OfX1 {
            get {
                return ResourceManager.GetString("LoadedX0OfX1", resourceCulture);
            }
        }

        public static string LoadFromSite_Shortcut {
            get {
                return ResourceManager.GetString("LoadFromSite_Shortcut", resourceCulture);
            }
        }

        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        public static string LoadingIssuersFromDb {
            get {
                return ResourceManager.GetString("LoadingIssuersFromDb", resourceCulture);
            }
        }

        public static string LoadingItemFromSite {
            get {
                return ResourceManager.GetString("LoadingItemFromSite", resourceCulture);
            }
        }

        public static string LocalSystemClock {
            get {
                return ResourceManager.GetString("LocalSystemClock", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap login_logo {
            get {
                object obj = ResourceManager.GetObject("login_logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_agora {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_agora", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_alpes {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_alpes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_alritia {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_alritia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_alvinex {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_alvinex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_ativa {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_ativa", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_belvilor {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_belvilor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_brarazo {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_brarazo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_britelio {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_britelio", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_callaria {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_callaria", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_cm {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_cm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_coin {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_coin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_elite {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_elite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_evnevel {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_evnevel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_evrelia {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_evrelia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_evvifen {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_evvifen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_fator {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_fator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_garnetia {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_garnetia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_gradual {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_gradual", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_guide {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_guide", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_jaltaren {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_jaltaren", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_lev {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_lev", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_link {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_link", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_modal {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_modal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_norrano {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_norrano", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_obledor {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_obledor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_octo {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_octo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_orama {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_orama", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_prosper {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_prosper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_ralvavio {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_ralvavio", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_raptor {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_raptor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_renascença {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_renascença", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_syderen {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_syderen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_synonex {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_synonex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_talmetia {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_talmetia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_taltevia {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_taltevia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_terra {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_terra", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_um {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_um", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_xp {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_xp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_cliente_zenleria {
            get {
                object obj = ResourceManager.GetObject("logo_cliente_zenleria", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap logo_lorralin {
            get {
                object obj = ResourceManager.GetObject("logo_lorralin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Long {
            get {
                return ResourceManager.GetString("Long", resourceCulture);
            }
        }

        public static string LongMinusShort {
            get {
                return ResourceManager.GetString("LongMinusShort", resourceCulture);
            }
        }

        public static string LongPeriod {
            get {
                return ResourceManager.GetString("LongPeriod", resourceCulture);
            }
        }

        public static string LorralinFastTrader {
            get {
                return ResourceManager.GetString("LorralinFastTrader", resourceCulture);
            }
        }

        public static string Loss {
            get {
                return ResourceManager.GetString("Loss", resourceCulture);
            }
        }

        public static string LossCoefHelp {
            get {
                return ResourceManager.GetString("LossCoefHelp", resourceCulture);
            }
        }

        public static string Lot {
            get {
                return ResourceManager.GetString("Lot", resourceCulture);
            }
        }

        public static string MainSymbolXSideY {
            get {
                return ResourceManager.GetString("MainSymbolXSideY", resourceCulture);
            }
        }

        public static string MaintainPriceDirectionalHelp {
            get {
                return ResourceManager.GetString("MaintainPriceDirectionalHelp", resourceCulture);
            }
        }

        public static string MaintainPriceSpreadHelp {
            get {
                return ResourceManager.GetString("MaintainPriceSpreadHelp", resourceCulture);
            }
        }

        public static string MaintainPriceTitle {
            get {
                return ResourceManager.GetString("MaintainPriceTitle", resourceCulture);
            }
        }

        public static string Mandatory {
            get {
                return ResourceManager.GetString("Mandatory", resourceCulture);
            }
        }

        public static string MandatoryIfXIsInformed {
            get {
                return ResourceManager.GetString("MandatoryIfXIsInformed", resourceCulture);
            }
        }

        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }

        public static string ManualDiffAbrev {
            get {
                return ResourceManager.GetString("ManualDiffAbrev", resourceCulture);
            }
        }

        public static string ManualDiffTitle {
            get {
                return ResourceManager.GetString("ManualDiffTitle", resourceCulture);
            }
        }

        public static string ManualExecAbrev10 {
            get {
                return ResourceManager.GetString("ManualExecAbrev10", resourceCulture);
            }
        }

        public static string ManuallyTyped {
            get {
                return ResourceManager.GetString("ManuallyTyped", resourceCulture);
            }
        }

        public static string ManualOrderReplaceOfSymbolForRobotOrder {
            get {
                return ResourceManager.GetString("ManualOrderReplaceOfSymbolForRobotOrder", resourceCulture);
            }
        }

        public static string ManualPlaceBidAskAbrev10 {
            get {
                return ResourceManager.GetString("ManualPlaceBidAskAbrev10", resourceCulture);
            }
        }

        public static string MarkAllItemsQuestion {
            get {
                return ResourceManager.GetString("MarkAllItemsQuestion", resourceCulture);
            }
        }

        public static string MarketAbrev4 {
            get {
                return ResourceManager.GetString("MarketAbrev4", resourceCulture);
            }
        }

        public static string MarketCoef {
            get {
                return ResourceManager.GetString("MarketCoef", resourceCulture);
            }
        }

        public static string MarketData {
            get {
                return ResourceManager.GetString("MarketData", resourceCulture);
            }
        }

        public static string MarketDataForRetrievedSuccessfully {
            get {
                return ResourceManager.GetString("MarketDataForRetrievedSuccessfully", resourceCulture);
            }
        }

        public static string MarketMakerBidAskStrategyHelp {
            get {
                return ResourceManager.GetString("MarketMakerBidAskStrategyHelp", resourceCulture);
            }
        }

        public static string MarketMakerBuyPriceTolHelp {
            get {
                return ResourceManager.GetString("MarketMakerBuyPriceTolHelp", resourceCulture);
            }
        }

        public static string MarketMakerBuyPriceTolHelpTags {
            get {
                return ResourceManager.GetString("MarketMakerBuyPriceTolHelpTags", resourceCulture);
            }
        }

        public static string MarketMakerChangeIntervalHelp {
            get {
                return ResourceManager.GetString("MarketMakerChangeIntervalHelp", resourceCulture);
            }
        }

        public static string MarketMakerFutureStrategy {
            get {
                return ResourceManager.GetString("MarketMakerFutureStrategy", resourceCulture);
            }
        }

        public static string MarketMakerOrderBuyDiffHelp {
            get {
                return ResourceManager.GetString("MarketMakerOrderBuyDiffHelp", resourceCulture);
            }
        }

        public static string MarketMakerOrderQtyHelp {
            get {
                return ResourceManager.GetString("MarketMakerOrderQtyHelp", resourceCulture);
            }
        }

        public static string MarketMakerOrderQtyTitle {
            get {
                return ResourceManager.GetString("MarketMakerOrderQtyTitle", resourceCulture);
            }
        }

        public static string MarketMakerOrderSellDiffHelp {
            get {
                return ResourceManager.GetString("MarketMakerOrderSellDiffHelp", resourceCulture);
            }
        }

        public static string MarketMakerPriceStartGainHelp {
            get {
                return ResourceManager.GetString("MarketMakerPriceStartGainHelp", resourceCulture);
            }
        }

        public static string MarketMakerPriceStartGainTitle {
            get {
                return ResourceManager.GetString("MarketMakerPriceStartGainTitle", resourceCulture);
            }
        }

        public static string MarketMakerPriceStopLossHelp {
            get {
                return ResourceManager.GetString("MarketMakerPriceStopLossHelp", resourceCulture);
            }
        }

        public static string MarketMakerPriceStopLossTitle {
            get {
                return ResourceManager.GetString("MarketMakerPriceStopLossTitle", resourceCulture);
            }
        }

        public static string MarketMakerSellPriceTolHelp {
            get {
                return ResourceManager.GetString("MarketMakerSellPriceTolHelp", resourceCulture);
            }
        }

        public static string MarketMakerSellPriceTolHelpTags {
            get {
                return ResourceManager.GetString("MarketMakerSellPriceTolHelpTags", resourceCulture);
            }
        }

        public static string MarketMakerTradeStrategyHelp {
            get {
                return ResourceManager.GetString("MarketMakerTradeStrategyHelp", resourceCulture);
            }
        }

        public static string MarketOnCloseHelp {
            get {
                return ResourceManager.GetString("MarketOnCloseHelp", resourceCulture);
            }
        }

        public static string MarketOnCloseStrategy {
            get {
                return ResourceManager.GetString("MarketOnCloseStrategy", resourceCulture);
            }
        }

        public static string MarketOnOpenHelp {
            get {
                return ResourceManager.GetString("MarketOnOpenHelp", resourceCulture);
            }
        }

        public static string MarketOnReservedHelp {
            get {
                return ResourceManager.GetString("MarketOnReservedHelp", resourceCulture);
            }
        }

        public static string Maturity {
            get {
                return ResourceManager.GetString("Maturity", resourceCulture);
            }
        }

        public static string MaxCashToAutoExec {
            get {
                return ResourceManager.GetString("MaxCashToAutoExec", resourceCulture);
            }
        }

        public static string MaxDiffAbrev8 {
            get {
                return ResourceManager.GetString("MaxDiffAbrev8", resourceCulture);
            }
        }

        public static string MaxExposureCrossMultilegHelp {
            get {
                return ResourceManager.GetString("MaxExposureCrossMultilegHelp", resourceCulture);
            }
        }

        public static string MaxExposureTitle {
            get {
                return ResourceManager.GetString("MaxExposureTitle", resourceCulture);
            }
        }

        public static string MaximumPriceIncrement {
            get {
                return ResourceManager.GetString("MaximumPriceIncrement", resourceCulture);
            }
        }

        public static string MaxJumpPercent2Title {
            get {
                return ResourceManager.GetString("MaxJumpPercent2Title", resourceCulture);
            }
        }

        public static string MaxJumpPercentHelp {
            get {
                return ResourceManager.GetString("MaxJumpPercentHelp", resourceCulture);
            }
        }

        public static string MaxJumpPercentOnCloseTitle {
            get {
                return ResourceManager.GetString("MaxJumpPercentOnCloseTitle", resourceCulture);
            }
        }

        public static string MaxJumpPercentTitle {
            get {
                return ResourceManager.GetString("MaxJumpPercentTitle", resourceCulture);
            }
        }

        public static string MaxLeftPercentTitle {
            get {
                return ResourceManager.GetString("MaxLeftPercentTitle", resourceCulture);
            }
        }

        public static string MaxLostPointsHelp {
            get {
                return ResourceManager.GetString("MaxLostPointsHelp", resourceCulture);
            }
        }

        public static string MaxLostPointsRemarks {
            get {
                return ResourceManager.GetString("MaxLostPointsRemarks", resourceCulture);
            }
        }

        public static string MaxLostPointsTitle {
            get {
                return ResourceManager.GetString("MaxLostPointsTitle", resourceCulture);
            }
        }

        public static string MaxMissLeg8 {
            get {
                return ResourceManager.GetString("MaxMissLeg8", resourceCulture);
            }
        }

        public static string MaxMissLegPx {
            get {
                return ResourceManager.GetString("MaxMissLegPx", resourceCulture);
            }
        }

        public static string MaxMissLegPxHelp {
            get {
                return ResourceManager.GetString("MaxMissLegPxHelp", resourceCulture);
            }
        }

        public static string MaxPartic8 {
            get {
                return ResourceManager.GetString("MaxPartic8", resourceCulture);
            }
        }

        public static string MaxPercentage6 {
            get {
                return ResourceManager.GetString("MaxPercentage6", resourceCulture);
            }
        }

        public static string MaxQtyPartic {
            get {
                return ResourceManager.GetString("MaxQtyPartic", resourceCulture);
            }
        }

        public static string MaxReplacementTitle {
            get {
                return ResourceManager.GetString("MaxReplacementTitle", resourceCulture);
            }
        }

        public static string MaxShowExchangeHelp {
            get {
                return ResourceManager.GetString("MaxShowExchangeHelp", resourceCulture);
            }
        }

        public static string MaxShowExchangeTitle {
            get {
                return ResourceManager.GetString("MaxShowExchangeTitle", resourceCulture);
            }
        }

        public static string MaxShowPure {
            get {
                return ResourceManager.GetString("MaxShowPure", resourceCulture);
            }
        }

        public static string MaxShowRobot {
            get {
                return ResourceManager.GetString("MaxShowRobot", resourceCulture);
            }
        }

        public static string MaxShowWithAggressiveProclaimWarning {
            get {
                return ResourceManager.GetString("MaxShowWithAggressiveProclaimWarning", resourceCulture);
            }
        }

        public static string MaxTimeSpan {
            get {
                return ResourceManager.GetString("MaxTimeSpan", resourceCulture);
            }
        }

        public static string MaxTimeSpanHelp {
            get {
                return ResourceManager.GetString("MaxTimeSpanHelp", resourceCulture);
            }
        }

        public static string MaxVolumeParticipationHelp {
            get {
                return ResourceManager.GetString("MaxVolumeParticipationHelp", resourceCulture);
            }
        }

        public static string MaxVolumeParticipationTitle {
            get {
                return ResourceManager.GetString("MaxVolumeParticipationTitle", resourceCulture);
            }
        }

        public static string MediumPeriod {
            get {
                return ResourceManager.GetString("MediumPeriod", resourceCulture);
            }
        }

        public static string MenuCopy {
            get {
                return ResourceManager.GetString("MenuCopy", resourceCulture);
            }
        }

        public static string MessageType {
            get {
                return ResourceManager.GetString("MessageType", resourceCulture);
            }
        }

        public static string MethodUnavailable {
            get {
                return ResourceManager.GetString("MethodUnavailable", resourceCulture);
            }
        }

        public static string MinCashToAutoExec {
            get {
                return ResourceManager.GetString("MinCashToAutoExec", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap minimize_button {
            get {
                object obj = ResourceManager.GetObject("minimize_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string MinimumAbrev4 {
            get {
                return ResourceManager.GetString("MinimumAbrev4", resourceCulture);
            }
        }

        public static string MinimumNumLegsIsX {
            get {
                return ResourceManager.GetString("MinimumNumLegsIsX", resourceCulture);
            }
        }

        public static string MinimumPlaceQuantityAbrev10 {
            get {
                return ResourceManager.GetString("MinimumPlaceQuantityAbrev10", resourceCulture);
            }
        }

        public static string MinimumPlaceQuantityAbrev10Help {
            get {
                return ResourceManager.GetString("MinimumPlaceQuantityAbrev10Help", resourceCulture);
            }
        }

        public static string MinimumPlaceQuantityAbrev10Title {
            get {
                return ResourceManager.GetString("MinimumPlaceQuantityAbrev10Title", resourceCulture);
            }
        }

        public static string MinimumPriceIncrement {
            get {
                return ResourceManager.GetString("MinimumPriceIncrement", resourceCulture);
            }
        }

        public static string MinimumQuantityAbrev6 {
            get {
                return ResourceManager.GetString("MinimumQuantityAbrev6", resourceCulture);
            }
        }

        public static string MinMaxVolumeParticHelp {
            get {
                return ResourceManager.GetString("MinMaxVolumeParticHelp", resourceCulture);
            }
        }

        public static string MinMaxVolumePartTooCloseWarning {
            get {
                return ResourceManager.GetString("MinMaxVolumePartTooCloseWarning", resourceCulture);
            }
        }

        public static string MinPercentage {
            get {
                return ResourceManager.GetString("MinPercentage", resourceCulture);
            }
        }

        public static string MinQtyPartic {
            get {
                return ResourceManager.GetString("MinQtyPartic", resourceCulture);
            }
        }

        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }

        public static string Minute1 {
            get {
                return ResourceManager.GetString("Minute1", resourceCulture);
            }
        }

        public static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }

        public static string MinVolumePartIncreasedWarning {
            get {
                return ResourceManager.GetString("MinVolumePartIncreasedWarning", resourceCulture);
            }
        }

        public static string Missedleg {
            get {
                return ResourceManager.GetString("Missedleg", resourceCulture);
            }
        }

        public static string MissingLeg {
            get {
                return ResourceManager.GetString("MissingLeg", resourceCulture);
            }
        }

        public static string MissingLeg8 {
            get {
                return ResourceManager.GetString("MissingLeg8", resourceCulture);
            }
        }

        public static string MissLegPartial {
            get {
                return ResourceManager.GetString("MissLegPartial", resourceCulture);
            }
        }

        public static string MissLegQty {
            get {
                return ResourceManager.GetString("MissLegQty", resourceCulture);
            }
        }

        public static string MissLegQty12 {
            get {
                return ResourceManager.GetString("MissLegQty12", resourceCulture);
            }
        }

        public static string MissLegQty8 {
            get {
                return ResourceManager.GetString("MissLegQty8", resourceCulture);
            }
        }

        public static string MissQty8 {
            get {
                return ResourceManager.GetString("MissQty8", resourceCulture);
            }
        }

        public static string Mixed {
            get {
                return ResourceManager.GetString("Mixed", resourceCulture);
            }
        }

        public static string ModifiedFem {
            get {
                return ResourceManager.GetString("ModifiedFem", resourceCulture);
            }
        }

        public static string ModifiedOrCreatedFem {
            get {
                return ResourceManager.GetString("ModifiedOrCreatedFem", resourceCulture);
            }
        }

        public static string ModifyRejected12 {
            get {
                return ResourceManager.GetString("ModifyRejected12", resourceCulture);
            }
        }

        public static string ModuleAuthorizer {
            get {
                return ResourceManager.GetString("ModuleAuthorizer", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap monitor {
            get {
                object obj = ResourceManager.GetObject("monitor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string MoreItems {
            get {
                return ResourceManager.GetString("MoreItems", resourceCulture);
            }
        }

        public static string MostValuesWillBeBlank {
            get {
                return ResourceManager.GetString("MostValuesWillBeBlank", resourceCulture);
            }
        }

        public static string MultiEdit {
            get {
                return ResourceManager.GetString("MultiEdit", resourceCulture);
            }
        }

        public static string MultiEditCantImportXOfYItems {
            get {
                return ResourceManager.GetString("MultiEditCantImportXOfYItems", resourceCulture);
            }
        }

        public static string MultiEditHasWarningsXofYItems {
            get {
                return ResourceManager.GetString("MultiEditHasWarningsXofYItems", resourceCulture);
            }
        }

        public static string MultieditNotSupportedForStrategyX {
            get {
                return ResourceManager.GetString("MultieditNotSupportedForStrategyX", resourceCulture);
            }
        }

        public static string MultiEditOnlyImportedXItems {
            get {
                return ResourceManager.GetString("MultiEditOnlyImportedXItems", resourceCulture);
            }
        }

        public static string MultilegAboutStrategy {
            get {
                return ResourceManager.GetString("MultilegAboutStrategy", resourceCulture);
            }
        }

        public static string MultiLegCrossHelp {
            get {
                return ResourceManager.GetString("MultiLegCrossHelp", resourceCulture);
            }
        }

        public static string MultilegDifference {
            get {
                return ResourceManager.GetString("MultilegDifference", resourceCulture);
            }
        }

        public static string MultiLegStrategy {
            get {
                return ResourceManager.GetString("MultiLegStrategy", resourceCulture);
            }
        }

        public static string Multiple {
            get {
                return ResourceManager.GetString("Multiple", resourceCulture);
            }
        }

        public static string MultipleSymbols {
            get {
                return ResourceManager.GetString("MultipleSymbols", resourceCulture);
            }
        }

        public static string MultipleXSelected {
            get {
                return ResourceManager.GetString("MultipleXSelected", resourceCulture);
            }
        }

        public static string MultiSniperHelp {
            get {
                return ResourceManager.GetString("MultiSniperHelp", resourceCulture);
            }
        }

        public static string MustSelectAValue {
            get {
                return ResourceManager.GetString("MustSelectAValue", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap name_manager {
            get {
                object obj = ResourceManager.GetObject("name_manager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string NetworkPlusProcessingTimeAfter {
            get {
                return ResourceManager.GetString("NetworkPlusProcessingTimeAfter", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap new_icon {
            get {
                object obj = ResourceManager.GetObject("new_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string New_RefOrder {
            get {
                return ResourceManager.GetString("New_RefOrder", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap new_window {
            get {
                object obj = ResourceManager.GetObject("new_window", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string NewManualLeftOverAt2PercFromLast {
            get {
                return ResourceManager.GetString("NewManualLeftOverAt2PercFromLast", resourceCulture);
            }
        }

        public static string NewManualLeftOverAtCounteroffer {
            get {
                return ResourceManager.GetString("NewManualLeftOverAtCounteroffer", resourceCulture);
            }
        }

        public static string NewManualOrder {
            get {
                return ResourceManager.GetString("NewManualOrder", resourceCulture);
            }
        }

        public static string NewManualOrderOfSymbolForRobotOrder {
            get {
                return ResourceManager.GetString("NewManualOrderOfSymbolForRobotOrder", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap news {
            get {
                object obj = ResourceManager.GetObject("news", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string NewTab {
            get {
                return ResourceManager.GetString("NewTab", resourceCulture);
            }
        }

        public static string NewVersionExecFailed {
            get {
                return ResourceManager.GetString("NewVersionExecFailed", resourceCulture);
            }
        }

        public static string NightProcessing {
            get {
                return ResourceManager.GetString("NightProcessing", resourceCulture);
            }
        }

        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string NoAuctionProtectionAbrev12 {
            get {
                return ResourceManager.GetString("NoAuctionProtectionAbrev12", resourceCulture);
            }
        }

        public static string NoBiRobotAssignMultilegPermission {
            get {
                return ResourceManager.GetString("NoBiRobotAssignMultilegPermission", resourceCulture);
            }
        }

        public static string NoColorSelected {
            get {
                return ResourceManager.GetString("NoColorSelected", resourceCulture);
            }
        }

        public static string NoCompatibleItem {
            get {
                return ResourceManager.GetString("NoCompatibleItem", resourceCulture);
            }
        }

        public static string NoCompensateCoeficient12 {
            get {
                return ResourceManager.GetString("NoCompensateCoeficient12", resourceCulture);
            }
        }

        public static string NoDataClickPasteButton {
            get {
                return ResourceManager.GetString("NoDataClickPasteButton", resourceCulture);
            }
        }

        public static string NoDataPasted {
            get {
                return ResourceManager.GetString("NoDataPasted", resourceCulture);
            }
        }

        public static string NoDataWasImported {
            get {
                return ResourceManager.GetString("NoDataWasImported", resourceCulture);
            }
        }

        public static string NoHeartbeatForX {
            get {
                return ResourceManager.GetString("NoHeartbeatForX", resourceCulture);
            }
        }

        public static string NoIssuersAssignedToAccountX {
            get {
                return ResourceManager.GetString("NoIssuersAssignedToAccountX", resourceCulture);
            }
        }

        public static string NoLargerLotMargin16 {
            get {
                return ResourceManager.GetString("NoLargerLotMargin16", resourceCulture);
            }
        }

        public static string NoLimitAllocatedForX {
            get {
                return ResourceManager.GetString("NoLimitAllocatedForX", resourceCulture);
            }
        }

        public static string NoMarketDataAbrev5 {
            get {
                return ResourceManager.GetString("NoMarketDataAbrev5", resourceCulture);
            }
        }

        public static string NoMonitoredSecurity {
            get {
                return ResourceManager.GetString("NoMonitoredSecurity", resourceCulture);
            }
        }

        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string NoneOperator {
            get {
                return ResourceManager.GetString("NoneOperator", resourceCulture);
            }
        }

        public static string NoneSecurity {
            get {
                return ResourceManager.GetString("NoneSecurity", resourceCulture);
            }
        }

        public static string NoneStrategy {
            get {
                return ResourceManager.GetString("NoneStrategy", resourceCulture);
            }
        }

        public static string NonMissingLeg8 {
            get {
                return ResourceManager.GetString("NonMissingLeg8", resourceCulture);
            }
        }

        public static string NoPermission8 {
            get {
                return ResourceManager.GetString("NoPermission8", resourceCulture);
            }
        }

        public static string NoPrice {
            get {
                return ResourceManager.GetString("NoPrice", resourceCulture);
            }
        }

        public static string NoQtyAbrev5 {
            get {
                return ResourceManager.GetString("NoQtyAbrev5", resourceCulture);
            }
        }

        public static string NoQtyForX {
            get {
                return ResourceManager.GetString("NoQtyForX", resourceCulture);
            }
        }

        public static string NoResponseRefOrdStatus {
            get {
                return ResourceManager.GetString("NoResponseRefOrdStatus", resourceCulture);
            }
        }

        public static string NoRobotOrderWindowShowsOrder {
            get {
                return ResourceManager.GetString("NoRobotOrderWindowShowsOrder", resourceCulture);
            }
        }

        public static string NoRolloverPx12 {
            get {
                return ResourceManager.GetString("NoRolloverPx12", resourceCulture);
            }
        }

        public static string NoRolloverSecurityForXandY {
            get {
                return ResourceManager.GetString("NoRolloverSecurityForXandY", resourceCulture);
            }
        }

        public static string NoStocksFoundOnSiteIndex {
            get {
                return ResourceManager.GetString("NoStocksFoundOnSiteIndex", resourceCulture);
            }
        }

        public static string NoSymbolEntered {
            get {
                return ResourceManager.GetString("NoSymbolEntered", resourceCulture);
            }
        }

        public static string NotActive {
            get {
                return ResourceManager.GetString("NotActive", resourceCulture);
            }
        }

        public static string NotAllowedToEditX {
            get {
                return ResourceManager.GetString("NotAllowedToEditX", resourceCulture);
            }
        }

        public static string NotAllowedToImportInvalidOrderIds {
            get {
                return ResourceManager.GetString("NotAllowedToImportInvalidOrderIds", resourceCulture);
            }
        }

        public static string NotAllowedToPlaceOrModifyManualOrdersOnPushX0 {
            get {
                return ResourceManager.GetString("NotAllowedToPlaceOrModifyManualOrdersOnPushX0", resourceCulture);
            }
        }

        public static string NotAvailableForTradingSecurityStatus {
            get {
                return ResourceManager.GetString("NotAvailableForTradingSecurityStatus", resourceCulture);
            }
        }

        public static string NotAvailableOnServer {
            get {
                return ResourceManager.GetString("NotAvailableOnServer", resourceCulture);
            }
        }

        public static string NotCancelProclaimOfferHelp {
            get {
                return ResourceManager.GetString("NotCancelProclaimOfferHelp", resourceCulture);
            }
        }

        public static string NotCancelProclaimOfferTitle {
            get {
                return ResourceManager.GetString("NotCancelProclaimOfferTitle", resourceCulture);
            }
        }

        public static string NotCancelProclaimOfferWarning {
            get {
                return ResourceManager.GetString("NotCancelProclaimOfferWarning", resourceCulture);
            }
        }

        public static string NotConnectedToMd {
            get {
                return ResourceManager.GetString("NotConnectedToMd", resourceCulture);
            }
        }

        public static string NotConnectedToRobot {
            get {
                return ResourceManager.GetString("NotConnectedToRobot", resourceCulture);
            }
        }

        public static string NotEnabled {
            get {
                return ResourceManager.GetString("NotEnabled", resourceCulture);
            }
        }

        public static string NotPresentInAllSelectedItems {
            get {
                return ResourceManager.GetString("NotPresentInAllSelectedItems", resourceCulture);
            }
        }

        public static string NotRecommendedToChangeStrategy {
            get {
                return ResourceManager.GetString("NotRecommendedToChangeStrategy", resourceCulture);
            }
        }

        public static string NotRecommendedToContinueWithoutLog {
            get {
                return ResourceManager.GetString("NotRecommendedToContinueWithoutLog", resourceCulture);
            }
        }

        public static string NotRecommentedToImportInvalidOrderIds {
            get {
                return ResourceManager.GetString("NotRecommentedToImportInvalidOrderIds", resourceCulture);
            }
        }

        public static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }

        public static string NotSupportedProtocolIsX0ButX1Required {
            get {
                return ResourceManager.GetString("NotSupportedProtocolIsX0ButX1Required", resourceCulture);
            }
        }

        public static string NotUsed {
            get {
                return ResourceManager.GetString("NotUsed", resourceCulture);
            }
        }

        public static string NumberOfLevelsTitle {
            get {
                return ResourceManager.GetString("NumberOfLevelsTitle", resourceCulture);
            }
        }

        public static string NumberOfNewStocks {
            get {
                return ResourceManager.GetString("NumberOfNewStocks", resourceCulture);
            }
        }

        public static string NumberOfSubdivisions {
            get {
                return ResourceManager.GetString("NumberOfSubdivisions", resourceCulture);
            }
        }

        public static string NumConfOrders {
            get {
                return ResourceManager.GetString("NumConfOrders", resourceCulture);
            }
        }

        public static string NumLegs {
            get {
                return ResourceManager.GetString("NumLegs", resourceCulture);
            }
        }

        public static string NumOfSubdivisions {
            get {
                return ResourceManager.GetString("NumOfSubdivisions", resourceCulture);
            }
        }

        public static string NumSentOrders {
            get {
                return ResourceManager.GetString("NumSentOrders", resourceCulture);
            }
        }

        public static string NumTradesLabel {
            get {
                return ResourceManager.GetString("NumTradesLabel", resourceCulture);
            }
        }

        public static string NumWaitingSend {
            get {
                return ResourceManager.GetString("NumWaitingSend", resourceCulture);
            }
        }

        public static string NumWaitingSimpleConfirmation {
            get {
                return ResourceManager.GetString("NumWaitingSimpleConfirmation", resourceCulture);
            }
        }

        public static string OcoHelp {
            get {
                return ResourceManager.GetString("OcoHelp", resourceCulture);
            }
        }

        public static string Offer {
            get {
                return ResourceManager.GetString("Offer", resourceCulture);
            }
        }

        public static string OfRefAmmountXOfY {
            get {
                return ResourceManager.GetString("OfRefAmmountXOfY", resourceCulture);
            }
        }

        public static string OkAction {
            get {
                return ResourceManager.GetString("OkAction", resourceCulture);
            }
        }

        public static string OnClose8 {
            get {
                return ResourceManager.GetString("OnClose8", resourceCulture);
            }
        }

        public static string OneOfOptionsBelow {
            get {
                return ResourceManager.GetString("OneOfOptionsBelow", resourceCulture);
            }
        }

        public static string OnHoldOnMarketTitle {
            get {
                return ResourceManager.GetString("OnHoldOnMarketTitle", resourceCulture);
            }
        }

        public static string OnLineX {
            get {
                return ResourceManager.GetString("OnLineX", resourceCulture);
            }
        }

        public static string OnlyASingleLineShouldBeSelectedToStartTrade {
            get {
                return ResourceManager.GetString("OnlyASingleLineShouldBeSelectedToStartTrade", resourceCulture);
            }
        }

        public static string OnlyAuction {
            get {
                return ResourceManager.GetString("OnlyAuction", resourceCulture);
            }
        }

        public static string OnlyExecutedAbrev {
            get {
                return ResourceManager.GetString("OnlyExecutedAbrev", resourceCulture);
            }
        }

        public static string OnlyExecuteResumed {
            get {
                return ResourceManager.GetString("OnlyExecuteResumed", resourceCulture);
            }
        }

        public static string OnlyExecuteSuspended {
            get {
                return ResourceManager.GetString("OnlyExecuteSuspended", resourceCulture);
            }
        }

        public static string OnlyGoodForAuctionHelp {
            get {
                return ResourceManager.GetString("OnlyGoodForAuctionHelp", resourceCulture);
            }
        }

        public static string OnlyGoodForAuctionTitle {
            get {
                return ResourceManager.GetString("OnlyGoodForAuctionTitle", resourceCulture);
            }
        }

        public static string OnlyGoodForHelp {
            get {
                return ResourceManager.GetString("OnlyGoodForHelp", resourceCulture);
            }
        }

        public static string OnlyGoodForTitle {
            get {
                return ResourceManager.GetString("OnlyGoodForTitle", resourceCulture);
            }
        }

        public static string OnlyIncludeXOnFirstLineOfNewTicket {
            get {
                return ResourceManager.GetString("OnlyIncludeXOnFirstLineOfNewTicket", resourceCulture);
            }
        }

        public static string OnlyRegisteredIn {
            get {
                return ResourceManager.GetString("OnlyRegisteredIn", resourceCulture);
            }
        }

        public static string OnlyTopOfferHelp {
            get {
                return ResourceManager.GetString("OnlyTopOfferHelp", resourceCulture);
            }
        }

        public static string OnlyTopOfferMarketMakerHelp {
            get {
                return ResourceManager.GetString("OnlyTopOfferMarketMakerHelp", resourceCulture);
            }
        }

        public static string OnlyTopOfferMarketMakerTitle {
            get {
                return ResourceManager.GetString("OnlyTopOfferMarketMakerTitle", resourceCulture);
            }
        }

        public static string OnlyTopOfferTitle {
            get {
                return ResourceManager.GetString("OnlyTopOfferTitle", resourceCulture);
            }
        }

        public static string OnPriceBreakHelp {
            get {
                return ResourceManager.GetString("OnPriceBreakHelp", resourceCulture);
            }
        }

        public static string OnPriceBreakTitle {
            get {
                return ResourceManager.GetString("OnPriceBreakTitle", resourceCulture);
            }
        }

        public static string OnRobot {
            get {
                return ResourceManager.GetString("OnRobot", resourceCulture);
            }
        }

        public static string OnScheduleHelp {
            get {
                return ResourceManager.GetString("OnScheduleHelp", resourceCulture);
            }
        }

        public static string OnX0RobotOrders {
            get {
                return ResourceManager.GetString("OnX0RobotOrders", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap open_small {
            get {
                object obj = ResourceManager.GetObject("open_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string OpenedRefSecurity {
            get {
                return ResourceManager.GetString("OpenedRefSecurity", resourceCulture);
            }
        }

        public static string Opening {
            get {
                return ResourceManager.GetString("Opening", resourceCulture);
            }
        }

        public static string OpeningRevised {
            get {
                return ResourceManager.GetString("OpeningRevised", resourceCulture);
            }
        }

        public static string OpenMostRecentManualOrder {
            get {
                return ResourceManager.GetString("OpenMostRecentManualOrder", resourceCulture);
            }
        }

        public static string OpenPx4 {
            get {
                return ResourceManager.GetString("OpenPx4", resourceCulture);
            }
        }

        public static string OpenQtyExceedTotal {
            get {
                return ResourceManager.GetString("OpenQtyExceedTotal", resourceCulture);
            }
        }

        public static string OpenRobotTicketOfOrderX {
            get {
                return ResourceManager.GetString("OpenRobotTicketOfOrderX", resourceCulture);
            }
        }

        public static string OpenTicketsToAssign {
            get {
                return ResourceManager.GetString("OpenTicketsToAssign", resourceCulture);
            }
        }

        public static string OperateOptionInExpireDayValidation {
            get {
                return ResourceManager.GetString("OperateOptionInExpireDayValidation", resourceCulture);
            }
        }

        public static string OperateX0 {
            get {
                return ResourceManager.GetString("OperateX0", resourceCulture);
            }
        }

        public static string OperationTimeMeasuringActive {
            get {
                return ResourceManager.GetString("OperationTimeMeasuringActive", resourceCulture);
            }
        }

        public static string Opposite {
            get {
                return ResourceManager.GetString("Opposite", resourceCulture);
            }
        }

        public static string Option {
            get {
                return ResourceManager.GetString("Option", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap option_monitor {
            get {
                object obj = ResourceManager.GetObject("option_monitor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }

        public static string OptionalIfXIsInformed {
            get {
                return ResourceManager.GetString("OptionalIfXIsInformed", resourceCulture);
            }
        }

        public static string OptionCall {
            get {
                return ResourceManager.GetString("OptionCall", resourceCulture);
            }
        }

        public static string OptionPut {
            get {
                return ResourceManager.GetString("OptionPut", resourceCulture);
            }
        }

        public static string Or {
            get {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }

        public static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap order_speed_less_1 {
            get {
                object obj = ResourceManager.GetObject("order_speed_less_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_less_2 {
            get {
                object obj = ResourceManager.GetObject("order_speed_less_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_less_3 {
            get {
                object obj = ResourceManager.GetObject("order_speed_less_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_normal {
            get {
                object obj = ResourceManager.GetObject("order_speed_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_plus_1 {
            get {
                object obj = ResourceManager.GetObject("order_speed_plus_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_plus_2 {
            get {
                object obj = ResourceManager.GetObject("order_speed_plus_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap order_speed_plus_3 {
            get {
                object obj = ResourceManager.GetObject("order_speed_plus_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string OrderAlreadySent {
            get {
                return ResourceManager.GetString("OrderAlreadySent", resourceCulture);
            }
        }

        public static string OrderCancelApproval {
            get {
                return ResourceManager.GetString("OrderCancelApproval", resourceCulture);
            }
        }

        public static string OrderCantBeReplaced {
            get {
                return ResourceManager.GetString("OrderCantBeReplaced", resourceCulture);
            }
        }

        public static string OrderCross {
            get {
                return ResourceManager.GetString("OrderCross", resourceCulture);
            }
        }

        public static string OrderHasMissingLeg {
            get {
                return ResourceManager.GetString("OrderHasMissingLeg", resourceCulture);
            }
        }

        public static string OrderHistoryInformationWasRequestedFromServer {
            get {
                return ResourceManager.GetString("OrderHistoryInformationWasRequestedFromServer", resourceCulture);
            }
        }

        public static string OrderIdsNotInNumericFormat {
            get {
                return ResourceManager.GetString("OrderIdsNotInNumericFormat", resourceCulture);
            }
        }

        public static string OrderIdsNotInValidList {
            get {
                return ResourceManager.GetString("OrderIdsNotInValidList", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap orderlist_icon {
            get {
                object obj = ResourceManager.GetObject("orderlist_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap orderlist_icon_16 {
            get {
                object obj = ResourceManager.GetObject("orderlist_icon_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string OrderLossIncTypeTitle {
            get {
                return ResourceManager.GetString("OrderLossIncTypeTitle", resourceCulture);
            }
        }

        public static string OrderNewApproval {
            get {
                return ResourceManager.GetString("OrderNewApproval", resourceCulture);
            }
        }

        public static string OrderOfStrategyXWithFieldYMayFinishExecutingBeforeConfiguredEndTime {
            get {
                return ResourceManager.GetString("OrderOfStrategyXWithFieldYMayFinishExecutingBeforeConfiguredEndTime", resourceCulture);
            }
        }

        public static string OrderOfTypeXReplace {
            get {
                return ResourceManager.GetString("OrderOfTypeXReplace", resourceCulture);
            }
        }

        public static string OrderReasonTitleAbrev8 {
            get {
                return ResourceManager.GetString("OrderReasonTitleAbrev8", resourceCulture);
            }
        }

        public static string OrderReplaceApproval {
            get {
                return ResourceManager.GetString("OrderReplaceApproval", resourceCulture);
            }
        }

        public static string Orders {
            get {
                return ResourceManager.GetString("Orders", resourceCulture);
            }
        }

        public static string OrdersInAuctionWillNotBeCanceled {
            get {
                return ResourceManager.GetString("OrdersInAuctionWillNotBeCanceled", resourceCulture);
            }
        }

        public static string OrdersInStateCantBeCancelled {
            get {
                return ResourceManager.GetString("OrdersInStateCantBeCancelled", resourceCulture);
            }
        }

        public static string OrdersResume {
            get {
                return ResourceManager.GetString("OrdersResume", resourceCulture);
            }
        }

        public static string OrdersSentToExchange {
            get {
                return ResourceManager.GetString("OrdersSentToExchange", resourceCulture);
            }
        }

        public static string OrdersWillBeHiddenForEachTab {
            get {
                return ResourceManager.GetString("OrdersWillBeHiddenForEachTab", resourceCulture);
            }
        }

        public static string OrdersWillBeHiddenOnAllTabs {
            get {
                return ResourceManager.GetString("OrdersWillBeHiddenOnAllTabs", resourceCulture);
            }
        }

        public static string OrderTypeUnavailable {
            get {
                return ResourceManager.GetString("OrderTypeUnavailable", resourceCulture);
            }
        }

        public static string OrderWasAlreadyAssigned {
            get {
                return ResourceManager.GetString("OrderWasAlreadyAssigned", resourceCulture);
            }
        }

        public static string OrderX0HasExceededConfiguredReplaceLimit {
            get {
                return ResourceManager.GetString("OrderX0HasExceededConfiguredReplaceLimit", resourceCulture);
            }
        }

        public static string OrderX0WithX1ReplacementsReached {
            get {
                return ResourceManager.GetString("OrderX0WithX1ReplacementsReached", resourceCulture);
            }
        }

        public static string OrdStatusAcceptedForBidding {
            get {
                return ResourceManager.GetString("OrdStatusAcceptedForBidding", resourceCulture);
            }
        }

        public static string OrdStatusCalculated {
            get {
                return ResourceManager.GetString("OrdStatusCalculated", resourceCulture);
            }
        }

        public static string OrdStatusCanceled {
            get {
                return ResourceManager.GetString("OrdStatusCanceled", resourceCulture);
            }
        }

        public static string OrdStatusCancelReplaceRequestReject {
            get {
                return ResourceManager.GetString("OrdStatusCancelReplaceRequestReject", resourceCulture);
            }
        }

        public static string OrdStatusCancelRequestReject {
            get {
                return ResourceManager.GetString("OrdStatusCancelRequestReject", resourceCulture);
            }
        }

        public static string OrdStatusCreated {
            get {
                return ResourceManager.GetString("OrdStatusCreated", resourceCulture);
            }
        }

        public static string OrdStatusDoneForDay {
            get {
                return ResourceManager.GetString("OrdStatusDoneForDay", resourceCulture);
            }
        }

        public static string OrdStatusExpired {
            get {
                return ResourceManager.GetString("OrdStatusExpired", resourceCulture);
            }
        }

        public static string OrdStatusFilled {
            get {
                return ResourceManager.GetString("OrdStatusFilled", resourceCulture);
            }
        }

        public static string OrdStatusNew {
            get {
                return ResourceManager.GetString("OrdStatusNew", resourceCulture);
            }
        }

        public static string OrdStatusPartFilled {
            get {
                return ResourceManager.GetString("OrdStatusPartFilled", resourceCulture);
            }
        }

        public static string OrdStatusPendingCancel {
            get {
                return ResourceManager.GetString("OrdStatusPendingCancel", resourceCulture);
            }
        }

        public static string OrdStatusPendingNew {
            get {
                return ResourceManager.GetString("OrdStatusPendingNew", resourceCulture);
            }
        }

        public static string OrdStatusPendingReplace {
            get {
                return ResourceManager.GetString("OrdStatusPendingReplace", resourceCulture);
            }
        }

        public static string OrdStatusRejected {
            get {
                return ResourceManager.GetString("OrdStatusRejected", resourceCulture);
            }
        }

        public static string OrdStatusReplaced {
            get {
                return ResourceManager.GetString("OrdStatusReplaced", resourceCulture);
            }
        }

        public static string OrdStatusStopped {
            get {
                return ResourceManager.GetString("OrdStatusStopped", resourceCulture);
            }
        }

        public static string OrdStatusSuspended {
            get {
                return ResourceManager.GetString("OrdStatusSuspended", resourceCulture);
            }
        }

        public static string OrdStatusUnknown {
            get {
                return ResourceManager.GetString("OrdStatusUnknown", resourceCulture);
            }
        }

        public static string OrdTypeForexSwap {
            get {
                return ResourceManager.GetString("OrdTypeForexSwap", resourceCulture);
            }
        }

        public static string OrdTypeFunari {
            get {
                return ResourceManager.GetString("OrdTypeFunari", resourceCulture);
            }
        }

        public static string OrdTypeLimit {
            get {
                return ResourceManager.GetString("OrdTypeLimit", resourceCulture);
            }
        }

        public static string OrdTypeLimitOrBetter {
            get {
                return ResourceManager.GetString("OrdTypeLimitOrBetter", resourceCulture);
            }
        }

        public static string OrdTypeMarket {
            get {
                return ResourceManager.GetString("OrdTypeMarket", resourceCulture);
            }
        }

        public static string OrdTypeMarketIfTouched {
            get {
                return ResourceManager.GetString("OrdTypeMarketIfTouched", resourceCulture);
            }
        }

        public static string OrdTypeMarketOnClose {
            get {
                return ResourceManager.GetString("OrdTypeMarketOnClose", resourceCulture);
            }
        }

        public static string OrdTypeStop {
            get {
                return ResourceManager.GetString("OrdTypeStop", resourceCulture);
            }
        }

        public static string OrdTypeStopLimit {
            get {
                return ResourceManager.GetString("OrdTypeStopLimit", resourceCulture);
            }
        }

        public static string Origin {
            get {
                return ResourceManager.GetString("Origin", resourceCulture);
            }
        }

        public static string OtherSecurities {
            get {
                return ResourceManager.GetString("OtherSecurities", resourceCulture);
            }
        }

        public static string OtherUsers {
            get {
                return ResourceManager.GetString("OtherUsers", resourceCulture);
            }
        }

        public static string OverrideThisAlertToContinue {
            get {
                return ResourceManager.GetString("OverrideThisAlertToContinue", resourceCulture);
            }
        }

        public static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }

        public static string ParsedStringIsNotValidFloatUseSeparators {
            get {
                return ResourceManager.GetString("ParsedStringIsNotValidFloatUseSeparators", resourceCulture);
            }
        }

        public static string PartialMissLegQty {
            get {
                return ResourceManager.GetString("PartialMissLegQty", resourceCulture);
            }
        }

        public static string PartialQty {
            get {
                return ResourceManager.GetString("PartialQty", resourceCulture);
            }
        }

        public static string PartialQty8 {
            get {
                return ResourceManager.GetString("PartialQty8", resourceCulture);
            }
        }

        public static string PartialQtyDirectionalHelp {
            get {
                return ResourceManager.GetString("PartialQtyDirectionalHelp", resourceCulture);
            }
        }

        public static string PartialQtyLabel {
            get {
                return ResourceManager.GetString("PartialQtyLabel", resourceCulture);
            }
        }

        public static string PartialQtySniper {
            get {
                return ResourceManager.GetString("PartialQtySniper", resourceCulture);
            }
        }

        public static string PartialQtySniperDirectionalHelp {
            get {
                return ResourceManager.GetString("PartialQtySniperDirectionalHelp", resourceCulture);
            }
        }

        public static string PartialQtySpreadHelp {
            get {
                return ResourceManager.GetString("PartialQtySpreadHelp", resourceCulture);
            }
        }

        public static string ParticipateHelp {
            get {
                return ResourceManager.GetString("ParticipateHelp", resourceCulture);
            }
        }

        public static string ParticipateOwnVolumeHelp {
            get {
                return ResourceManager.GetString("ParticipateOwnVolumeHelp", resourceCulture);
            }
        }

        public static string ParticipateOwnVolumeTitle {
            get {
                return ResourceManager.GetString("ParticipateOwnVolumeTitle", resourceCulture);
            }
        }

        public static string ParticipationXMusEqual0OrtSum100 {
            get {
                return ResourceManager.GetString("ParticipationXMusEqual0OrtSum100", resourceCulture);
            }
        }

        public static string ParticSumX0TerminatedOnLineX1ShouldBeBetween0Or100 {
            get {
                return ResourceManager.GetString("ParticSumX0TerminatedOnLineX1ShouldBeBetween0Or100", resourceCulture);
            }
        }

        public static string ParticSumX0TerminatedOnLineX1ShouldSum0Or100 {
            get {
                return ResourceManager.GetString("ParticSumX0TerminatedOnLineX1ShouldSum0Or100", resourceCulture);
            }
        }

        public static string PartQtdStartBOfferTitle {
            get {
                return ResourceManager.GetString("PartQtdStartBOfferTitle", resourceCulture);
            }
        }

        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        public static string PasswordMinDigitCharsIsX {
            get {
                return ResourceManager.GetString("PasswordMinDigitCharsIsX", resourceCulture);
            }
        }

        public static string PasswordMinLengthIsX {
            get {
                return ResourceManager.GetString("PasswordMinLengthIsX", resourceCulture);
            }
        }

        public static string PasswordMinLowerCharsIsX {
            get {
                return ResourceManager.GetString("PasswordMinLowerCharsIsX", resourceCulture);
            }
        }

        public static string PasswordMinSpecialCharsYIsX {
            get {
                return ResourceManager.GetString("PasswordMinSpecialCharsYIsX", resourceCulture);
            }
        }

        public static string PasswordMinUpperCharsIsX {
            get {
                return ResourceManager.GetString("PasswordMinUpperCharsIsX", resourceCulture);
            }
        }

        public static string PastedIndexStocksDateWontBeChecked {
            get {
                return ResourceManager.GetString("PastedIndexStocksDateWontBeChecked", resourceCulture);
            }
        }

        public static string PastedLineHasX0ColumnsAreExpectedX1 {
            get {
                return ResourceManager.GetString("PastedLineHasX0ColumnsAreExpectedX1", resourceCulture);
            }
        }

        public static string PastedLinesAlreadyPresent {
            get {
                return ResourceManager.GetString("PastedLinesAlreadyPresent", resourceCulture);
            }
        }

        public static string PasteSymbols {
            get {
                return ResourceManager.GetString("PasteSymbols", resourceCulture);
            }
        }

        public static string PastingData {
            get {
                return ResourceManager.GetString("PastingData", resourceCulture);
            }
        }

        public static string PathX0DoesNotExistCreate {
            get {
                return ResourceManager.GetString("PathX0DoesNotExistCreate", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap pause_and_close_button {
            get {
                object obj = ResourceManager.GetObject("pause_and_close_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap pause_button {
            get {
                object obj = ResourceManager.GetObject("pause_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Pay3 {
            get {
                return ResourceManager.GetString("Pay3", resourceCulture);
            }
        }

        public static string PendApproval8 {
            get {
                return ResourceManager.GetString("PendApproval8", resourceCulture);
            }
        }

        public static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap pending_leg {
            get {
                object obj = ResourceManager.GetObject("pending_leg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string PendingAutoCancelOrdStatus {
            get {
                return ResourceManager.GetString("PendingAutoCancelOrdStatus", resourceCulture);
            }
        }

        public static string PendingLegAllLegs {
            get {
                return ResourceManager.GetString("PendingLegAllLegs", resourceCulture);
            }
        }

        public static string PendingLegOptionsBelowWillAffectXOrdersWithYOpenQty {
            get {
                return ResourceManager.GetString("PendingLegOptionsBelowWillAffectXOrdersWithYOpenQty", resourceCulture);
            }
        }

        public static string PendingPush {
            get {
                return ResourceManager.GetString("PendingPush", resourceCulture);
            }
        }

        public static string Percent {
            get {
                return ResourceManager.GetString("Percent", resourceCulture);
            }
        }

        public static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }

        public static string Percentage4 {
            get {
                return ResourceManager.GetString("Percentage4", resourceCulture);
            }
        }

        public static string PercFromLastTradeAbrev5 {
            get {
                return ResourceManager.GetString("PercFromLastTradeAbrev5", resourceCulture);
            }
        }

        public static string PerLevelQtyTitle {
            get {
                return ResourceManager.GetString("PerLevelQtyTitle", resourceCulture);
            }
        }

        public static string Permission {
            get {
                return ResourceManager.GetString("Permission", resourceCulture);
            }
        }

        public static string PermissionX0RequiredNotAssignedToYourUserX1 {
            get {
                return ResourceManager.GetString("PermissionX0RequiredNotAssignedToYourUserX1", resourceCulture);
            }
        }

        public static string PermissionXRequired {
            get {
                return ResourceManager.GetString("PermissionXRequired", resourceCulture);
            }
        }

        public static string PickRefItem {
            get {
                return ResourceManager.GetString("PickRefItem", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap pin {
            get {
                object obj = ResourceManager.GetObject("pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Pivot {
            get {
                return ResourceManager.GetString("Pivot", resourceCulture);
            }
        }

        public static string PlaceBestXSide {
            get {
                return ResourceManager.GetString("PlaceBestXSide", resourceCulture);
            }
        }

        public static string PlaceBidOnAuction {
            get {
                return ResourceManager.GetString("PlaceBidOnAuction", resourceCulture);
            }
        }

        public static string PlaceBidOnAuctionAbrev8 {
            get {
                return ResourceManager.GetString("PlaceBidOnAuctionAbrev8", resourceCulture);
            }
        }

        public static string PlaceDif8 {
            get {
                return ResourceManager.GetString("PlaceDif8", resourceCulture);
            }
        }

        public static string PlacedStrategiesInMonth {
            get {
                return ResourceManager.GetString("PlacedStrategiesInMonth", resourceCulture);
            }
        }

        public static string PlacedStrategiesOnDay {
            get {
                return ResourceManager.GetString("PlacedStrategiesOnDay", resourceCulture);
            }
        }

        public static string PlacePxPerc8 {
            get {
                return ResourceManager.GetString("PlacePxPerc8", resourceCulture);
            }
        }

        public static string PlaceQty14 {
            get {
                return ResourceManager.GetString("PlaceQty14", resourceCulture);
            }
        }

        public static string PlaceQty8 {
            get {
                return ResourceManager.GetString("PlaceQty8", resourceCulture);
            }
        }

        public static string PlaceQtyPerc8 {
            get {
                return ResourceManager.GetString("PlaceQtyPerc8", resourceCulture);
            }
        }

        public static string PlacingBidAsk {
            get {
                return ResourceManager.GetString("PlacingBidAsk", resourceCulture);
            }
        }

        public static string PlacingBidAsk6 {
            get {
                return ResourceManager.GetString("PlacingBidAsk6", resourceCulture);
            }
        }

        public static string PlacingNewOrder {
            get {
                return ResourceManager.GetString("PlacingNewOrder", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap play_button {
            get {
                object obj = ResourceManager.GetObject("play_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap play_sound_button {
            get {
                object obj = ResourceManager.GetObject("play_sound_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string PleaseImport {
            get {
                return ResourceManager.GetString("PleaseImport", resourceCulture);
            }
        }

        public static string PleaseReviseParametersInCaaseOfError {
            get {
                return ResourceManager.GetString("PleaseReviseParametersInCaaseOfError", resourceCulture);
            }
        }

        public static string PleaseSelectASingleRobotOrder {
            get {
                return ResourceManager.GetString("PleaseSelectASingleRobotOrder", resourceCulture);
            }
        }

        public static string PleaseSelectOneRobotOrder {
            get {
                return ResourceManager.GetString("PleaseSelectOneRobotOrder", resourceCulture);
            }
        }

        public static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }

        public static string PopupBiTicket {
            get {
                return ResourceManager.GetString("PopupBiTicket", resourceCulture);
            }
        }

        public static string PortfolioUpdateChangeIntervalHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateChangeIntervalHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateFeeHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateFeeHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateInvertHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateInvertHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateMaxParticipationHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateMaxParticipationHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdatePriceHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdatePriceHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateProclaimHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateProclaimHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateQuantityHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateQuantityHelp", resourceCulture);
            }
        }

        public static string PortfolioUpdateUseFractionHelp {
            get {
                return ResourceManager.GetString("PortfolioUpdateUseFractionHelp", resourceCulture);
            }
        }

        public static string PostAbrev2 {
            get {
                return ResourceManager.GetString("PostAbrev2", resourceCulture);
            }
        }

        public static string PreOpening {
            get {
                return ResourceManager.GetString("PreOpening", resourceCulture);
            }
        }

        public static string Preparatory {
            get {
                return ResourceManager.GetString("Preparatory", resourceCulture);
            }
        }

        public static string PreservationStopHelp {
            get {
                return ResourceManager.GetString("PreservationStopHelp", resourceCulture);
            }
        }

        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }

        public static string PriceAdjustedToNegativePriceX0SymbolX1NotFlaggedWithAllowNegative {
            get {
                return ResourceManager.GetString("PriceAdjustedToNegativePriceX0SymbolX1NotFlaggedWithAllowNegative", resourceCulture);
            }
        }

        public static string PriceByPrice {
            get {
                return ResourceManager.GetString("PriceByPrice", resourceCulture);
            }
        }

        public static string PriceCrossMultiLegHelp {
            get {
                return ResourceManager.GetString("PriceCrossMultiLegHelp", resourceCulture);
            }
        }

        public static string PriceIncrement {
            get {
                return ResourceManager.GetString("PriceIncrement", resourceCulture);
            }
        }

        public static string PriceIncrementHelp {
            get {
                return ResourceManager.GetString("PriceIncrementHelp", resourceCulture);
            }
        }

        public static string PriceLimitAbrev6 {
            get {
                return ResourceManager.GetString("PriceLimitAbrev6", resourceCulture);
            }
        }

        public static string PriceLimitBestOfferHelp {
            get {
                return ResourceManager.GetString("PriceLimitBestOfferHelp", resourceCulture);
            }
        }

        public static string PriceLimitBestOfferTitle {
            get {
                return ResourceManager.GetString("PriceLimitBestOfferTitle", resourceCulture);
            }
        }

        public static string PriceLimitBestOfferTitleAbrev8 {
            get {
                return ResourceManager.GetString("PriceLimitBestOfferTitleAbrev8", resourceCulture);
            }
        }

        public static string PriceLimitHelp {
            get {
                return ResourceManager.GetString("PriceLimitHelp", resourceCulture);
            }
        }

        public static string PriceLimitIncrementHelp {
            get {
                return ResourceManager.GetString("PriceLimitIncrementHelp", resourceCulture);
            }
        }

        public static string PriceLimitSniperHelp {
            get {
                return ResourceManager.GetString("PriceLimitSniperHelp", resourceCulture);
            }
        }

        public static string PriceLimitSniperTitle {
            get {
                return ResourceManager.GetString("PriceLimitSniperTitle", resourceCulture);
            }
        }

        public static string PriceLimitTitle {
            get {
                return ResourceManager.GetString("PriceLimitTitle", resourceCulture);
            }
        }

        public static string PriceLimitTitleInverse {
            get {
                return ResourceManager.GetString("PriceLimitTitleInverse", resourceCulture);
            }
        }

        public static string PriceLimitTypeByPrice {
            get {
                return ResourceManager.GetString("PriceLimitTypeByPrice", resourceCulture);
            }
        }

        public static string PriceLimitTypeHelp {
            get {
                return ResourceManager.GetString("PriceLimitTypeHelp", resourceCulture);
            }
        }

        public static string PriceLimitTypePercentageFromClose {
            get {
                return ResourceManager.GetString("PriceLimitTypePercentageFromClose", resourceCulture);
            }
        }

        public static string PriceLimitTypeTitle {
            get {
                return ResourceManager.GetString("PriceLimitTypeTitle", resourceCulture);
            }
        }

        public static string PriceLimitTypeWarning {
            get {
                return ResourceManager.GetString("PriceLimitTypeWarning", resourceCulture);
            }
        }

        public static string PriceLimitWithForceExecHelp {
            get {
                return ResourceManager.GetString("PriceLimitWithForceExecHelp", resourceCulture);
            }
        }

        public static string Prices {
            get {
                return ResourceManager.GetString("Prices", resourceCulture);
            }
        }

        public static string PriceSendOrderGainHelp {
            get {
                return ResourceManager.GetString("PriceSendOrderGainHelp", resourceCulture);
            }
        }

        public static string PriceSendOrderGainTitle {
            get {
                return ResourceManager.GetString("PriceSendOrderGainTitle", resourceCulture);
            }
        }

        public static string PriceSendOrderLossHelp {
            get {
                return ResourceManager.GetString("PriceSendOrderLossHelp", resourceCulture);
            }
        }

        public static string PricesFromXToYInZOrders {
            get {
                return ResourceManager.GetString("PricesFromXToYInZOrders", resourceCulture);
            }
        }

        public static string PricesNotObtainedForX {
            get {
                return ResourceManager.GetString("PricesNotObtainedForX", resourceCulture);
            }
        }

        public static string PricesNotObtainedWarning {
            get {
                return ResourceManager.GetString("PricesNotObtainedWarning", resourceCulture);
            }
        }

        public static string PriceStartGainHelp {
            get {
                return ResourceManager.GetString("PriceStartGainHelp", resourceCulture);
            }
        }

        public static string PriceStartGainTitle {
            get {
                return ResourceManager.GetString("PriceStartGainTitle", resourceCulture);
            }
        }

        public static string PriceStopLossHelp {
            get {
                return ResourceManager.GetString("PriceStopLossHelp", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap print_titles_dropdown_1 {
            get {
                object obj = ResourceManager.GetObject("print_titles_dropdown_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string PrintWorkDays {
            get {
                return ResourceManager.GetString("PrintWorkDays", resourceCulture);
            }
        }

        public static string PrintWorkDaysWithWorkDaysChanged {
            get {
                return ResourceManager.GetString("PrintWorkDaysWithWorkDaysChanged", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap proclaim_16_ask {
            get {
                object obj = ResourceManager.GetObject("proclaim_16_ask", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap proclaim_16_bid {
            get {
                object obj = ResourceManager.GetObject("proclaim_16_bid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap proclaim_ask {
            get {
                object obj = ResourceManager.GetObject("proclaim_ask", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap proclaim_bid {
            get {
                object obj = ResourceManager.GetObject("proclaim_bid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap proclaim_manual {
            get {
                object obj = ResourceManager.GetObject("proclaim_manual", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap proclaim_middle {
            get {
                object obj = ResourceManager.GetObject("proclaim_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ProclaimExtraOrderHelp {
            get {
                return ResourceManager.GetString("ProclaimExtraOrderHelp", resourceCulture);
            }
        }

        public static string ProclaimExtraOrderTitle {
            get {
                return ResourceManager.GetString("ProclaimExtraOrderTitle", resourceCulture);
            }
        }

        public static string ProclaimHelp {
            get {
                return ResourceManager.GetString("ProclaimHelp", resourceCulture);
            }
        }

        public static string ProclaimOnlyBestOfferHelp {
            get {
                return ResourceManager.GetString("ProclaimOnlyBestOfferHelp", resourceCulture);
            }
        }

        public static string ProclaimOnlyBestOfferTitle {
            get {
                return ResourceManager.GetString("ProclaimOnlyBestOfferTitle", resourceCulture);
            }
        }

        public static string ProclaimTitle {
            get {
                return ResourceManager.GetString("ProclaimTitle", resourceCulture);
            }
        }

        public static string Profit {
            get {
                return ResourceManager.GetString("Profit", resourceCulture);
            }
        }

        public static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }

        public static string PromoterIntervention {
            get {
                return ResourceManager.GetString("PromoterIntervention", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap pt_BR_flag {
            get {
                object obj = ResourceManager.GetObject("pt_BR_flag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string PushExpireDateTimeTitle {
            get {
                return ResourceManager.GetString("PushExpireDateTimeTitle", resourceCulture);
            }
        }

        public static string PushOrderXConfirmed {
            get {
                return ResourceManager.GetString("PushOrderXConfirmed", resourceCulture);
            }
        }

        public static string PutsRefOptions {
            get {
                return ResourceManager.GetString("PutsRefOptions", resourceCulture);
            }
        }

        public static string PxLimitWithActiveSentOrder {
            get {
                return ResourceManager.GetString("PxLimitWithActiveSentOrder", resourceCulture);
            }
        }

        public static string PxPercent {
            get {
                return ResourceManager.GetString("PxPercent", resourceCulture);
            }
        }

        public static string QtyExceedsOrderTotal {
            get {
                return ResourceManager.GetString("QtyExceedsOrderTotal", resourceCulture);
            }
        }

        public static string QtyMultLegHelp {
            get {
                return ResourceManager.GetString("QtyMultLegHelp", resourceCulture);
            }
        }

        public static string QtyProportionsWarning {
            get {
                return ResourceManager.GetString("QtyProportionsWarning", resourceCulture);
            }
        }

        public static string QtyProportionsWarning_LegX {
            get {
                return ResourceManager.GetString("QtyProportionsWarning_LegX", resourceCulture);
            }
        }

        public static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }

        public static string Quantity4 {
            get {
                return ResourceManager.GetString("Quantity4", resourceCulture);
            }
        }

        public static string QuantityComplete {
            get {
                return ResourceManager.GetString("QuantityComplete", resourceCulture);
            }
        }

        public static string QuantityHelp {
            get {
                return ResourceManager.GetString("QuantityHelp", resourceCulture);
            }
        }

        public static string QuantityX0IsMoreThanConfiguredFatfingerX1 {
            get {
                return ResourceManager.GetString("QuantityX0IsMoreThanConfiguredFatfingerX1", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap question {
            get {
                object obj = ResourceManager.GetObject("question", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap question_icon {
            get {
                object obj = ResourceManager.GetObject("question_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string QuickOrder {
            get {
                return ResourceManager.GetString("QuickOrder", resourceCulture);
            }
        }

        public static string QuickOrderShortcutCantBeAddedTwice {
            get {
                return ResourceManager.GetString("QuickOrderShortcutCantBeAddedTwice", resourceCulture);
            }
        }

        public static string QuoteDurationTitle {
            get {
                return ResourceManager.GetString("QuoteDurationTitle", resourceCulture);
            }
        }

        public static string QuoteExposesNoTrigger {
            get {
                return ResourceManager.GetString("QuoteExposesNoTrigger", resourceCulture);
            }
        }

        public static string QuoteIdTitle {
            get {
                return ResourceManager.GetString("QuoteIdTitle", resourceCulture);
            }
        }

        public static string RandomPercentHelp {
            get {
                return ResourceManager.GetString("RandomPercentHelp", resourceCulture);
            }
        }

        public static string RandomPercentTitle {
            get {
                return ResourceManager.GetString("RandomPercentTitle", resourceCulture);
            }
        }

        public static string RateDiffAbrev {
            get {
                return ResourceManager.GetString("RateDiffAbrev", resourceCulture);
            }
        }

        public static string RateExpectedOnAtLeastOneLeg {
            get {
                return ResourceManager.GetString("RateExpectedOnAtLeastOneLeg", resourceCulture);
            }
        }

        public static string RateFieldAutomaticallyCalculated {
            get {
                return ResourceManager.GetString("RateFieldAutomaticallyCalculated", resourceCulture);
            }
        }

        public static string RateForSymbolPerYear {
            get {
                return ResourceManager.GetString("RateForSymbolPerYear", resourceCulture);
            }
        }

        public static string Rates {
            get {
                return ResourceManager.GetString("Rates", resourceCulture);
            }
        }

        public static string RatesCurve {
            get {
                return ResourceManager.GetString("RatesCurve", resourceCulture);
            }
        }

        public static string Ratio {
            get {
                return ResourceManager.GetString("Ratio", resourceCulture);
            }
        }

        public static string Ratio3 {
            get {
                return ResourceManager.GetString("Ratio3", resourceCulture);
            }
        }

        public static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }

        public static string Receive3 {
            get {
                return ResourceManager.GetString("Receive3", resourceCulture);
            }
        }

        public static string Received {
            get {
                return ResourceManager.GetString("Received", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap reciclebin {
            get {
                object obj = ResourceManager.GetObject("reciclebin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string RecoveryInX {
            get {
                return ResourceManager.GetString("RecoveryInX", resourceCulture);
            }
        }

        public static string RecoveryRefStatus {
            get {
                return ResourceManager.GetString("RecoveryRefStatus", resourceCulture);
            }
        }

        public static string ReductionPerc {
            get {
                return ResourceManager.GetString("ReductionPerc", resourceCulture);
            }
        }

        public static string ReductionPercHelp {
            get {
                return ResourceManager.GetString("ReductionPercHelp", resourceCulture);
            }
        }

        public static string ReductionSendPx {
            get {
                return ResourceManager.GetString("ReductionSendPx", resourceCulture);
            }
        }

        public static string ReductionSendPxHelp {
            get {
                return ResourceManager.GetString("ReductionSendPxHelp", resourceCulture);
            }
        }

        public static string ReductionTriggerPx {
            get {
                return ResourceManager.GetString("ReductionTriggerPx", resourceCulture);
            }
        }

        public static string ReductionTriggerPxHelp {
            get {
                return ResourceManager.GetString("ReductionTriggerPxHelp", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap refresh {
            get {
                object obj = ResourceManager.GetObject("refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string RefreshText {
            get {
                return ResourceManager.GetString("RefreshText", resourceCulture);
            }
        }

        public static string RegionLabel {
            get {
                return ResourceManager.GetString("RegionLabel", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap reject_text {
            get {
                object obj = ResourceManager.GetObject("reject_text", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string RejectCancelOrder12 {
            get {
                return ResourceManager.GetString("RejectCancelOrder12", resourceCulture);
            }
        }

        public static string RejectNewOrder12 {
            get {
                return ResourceManager.GetString("RejectNewOrder12", resourceCulture);
            }
        }

        public static string RejectOrder12 {
            get {
                return ResourceManager.GetString("RejectOrder12", resourceCulture);
            }
        }

        public static string RejectReplaceOrder12 {
            get {
                return ResourceManager.GetString("RejectReplaceOrder12", resourceCulture);
            }
        }

        public static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }

        public static string RemainingAbrev8 {
            get {
                return ResourceManager.GetString("RemainingAbrev8", resourceCulture);
            }
        }

        public static string RemainingIssuersNotAssociatedToTheseAccounts {
            get {
                return ResourceManager.GetString("RemainingIssuersNotAssociatedToTheseAccounts", resourceCulture);
            }
        }

        public static string RememberThatRobotDoesNotOperateFractionaryMarket {
            get {
                return ResourceManager.GetString("RememberThatRobotDoesNotOperateFractionaryMarket", resourceCulture);
            }
        }

        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }

        public static string RemoveAllSymbols {
            get {
                return ResourceManager.GetString("RemoveAllSymbols", resourceCulture);
            }
        }

        public static string RemoveAutoExecRule {
            get {
                return ResourceManager.GetString("RemoveAutoExecRule", resourceCulture);
            }
        }

        public static string RemoveItemX0 {
            get {
                return ResourceManager.GetString("RemoveItemX0", resourceCulture);
            }
        }

        public static string RemovePermissionX0ToStopAlert {
            get {
                return ResourceManager.GetString("RemovePermissionX0ToStopAlert", resourceCulture);
            }
        }

        public static string RemovePerStrategyEvent {
            get {
                return ResourceManager.GetString("RemovePerStrategyEvent", resourceCulture);
            }
        }

        public static string RemoveSelectedOrder {
            get {
                return ResourceManager.GetString("RemoveSelectedOrder", resourceCulture);
            }
        }

        public static string RemoveSelectedXOrders {
            get {
                return ResourceManager.GetString("RemoveSelectedXOrders", resourceCulture);
            }
        }

        public static string RemoveStocks {
            get {
                return ResourceManager.GetString("RemoveStocks", resourceCulture);
            }
        }

        public static string RemoveSymbol {
            get {
                return ResourceManager.GetString("RemoveSymbol", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap removeTrash {
            get {
                object obj = ResourceManager.GetObject("removeTrash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string RemoveX0LinesQuestion {
            get {
                return ResourceManager.GetString("RemoveX0LinesQuestion", resourceCulture);
            }
        }

        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }

        public static string ReplaceOfNonManualSentOrder {
            get {
                return ResourceManager.GetString("ReplaceOfNonManualSentOrder", resourceCulture);
            }
        }

        public static string ReplaceSymbolXWithYOnZ {
            get {
                return ResourceManager.GetString("ReplaceSymbolXWithYOnZ", resourceCulture);
            }
        }

        public static string Replacing {
            get {
                return ResourceManager.GetString("Replacing", resourceCulture);
            }
        }

        public static string ReplAlert12 {
            get {
                return ResourceManager.GetString("ReplAlert12", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap report_icon {
            get {
                object obj = ResourceManager.GetObject("report_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ReportsTitle {
            get {
                return ResourceManager.GetString("ReportsTitle", resourceCulture);
            }
        }

        public static string RequestDirCreation {
            get {
                return ResourceManager.GetString("RequestDirCreation", resourceCulture);
            }
        }

        public static string RequestedSentOrderCancelOnStrategyThatCanSendNewOrder {
            get {
                return ResourceManager.GetString("RequestedSentOrderCancelOnStrategyThatCanSendNewOrder", resourceCulture);
            }
        }

        public static string RequestingData {
            get {
                return ResourceManager.GetString("RequestingData", resourceCulture);
            }
        }

        public static string RequestingUnsolicitedCancelOfBiOrders {
            get {
                return ResourceManager.GetString("RequestingUnsolicitedCancelOfBiOrders", resourceCulture);
            }
        }

        public static string RequestSentOrders {
            get {
                return ResourceManager.GetString("RequestSentOrders", resourceCulture);
            }
        }

        public static string RequestSentToServer {
            get {
                return ResourceManager.GetString("RequestSentToServer", resourceCulture);
            }
        }

        public static string RequiredStrategy {
            get {
                return ResourceManager.GetString("RequiredStrategy", resourceCulture);
            }
        }

        public static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }

        public static string ResetQtdStartSniperHelp {
            get {
                return ResourceManager.GetString("ResetQtdStartSniperHelp", resourceCulture);
            }
        }

        public static string ResetQtdStartSniperTitle {
            get {
                return ResourceManager.GetString("ResetQtdStartSniperTitle", resourceCulture);
            }
        }

        public static string ResetQtdStartSniperTitleAbrev {
            get {
                return ResourceManager.GetString("ResetQtdStartSniperTitleAbrev", resourceCulture);
            }
        }

        public static string ResetVolumeHelp {
            get {
                return ResourceManager.GetString("ResetVolumeHelp", resourceCulture);
            }
        }

        public static string ResetVolumeTitle {
            get {
                return ResourceManager.GetString("ResetVolumeTitle", resourceCulture);
            }
        }

        public static string ResolvedMale {
            get {
                return ResourceManager.GetString("ResolvedMale", resourceCulture);
            }
        }

        public static string RespectBookDepthHelp {
            get {
                return ResourceManager.GetString("RespectBookDepthHelp", resourceCulture);
            }
        }

        public static string RespectBookDepthTitle {
            get {
                return ResourceManager.GetString("RespectBookDepthTitle", resourceCulture);
            }
        }

        public static string RespectBookDepthWarning {
            get {
                return ResourceManager.GetString("RespectBookDepthWarning", resourceCulture);
            }
        }

        public static string RestoreDefault {
            get {
                return ResourceManager.GetString("RestoreDefault", resourceCulture);
            }
        }

        public static string RestoreDefaultTo {
            get {
                return ResourceManager.GetString("RestoreDefaultTo", resourceCulture);
            }
        }

        public static string RestoreXHiddenOnAllTabs {
            get {
                return ResourceManager.GetString("RestoreXHiddenOnAllTabs", resourceCulture);
            }
        }

        public static string RestoreXHiddenOnThisTab {
            get {
                return ResourceManager.GetString("RestoreXHiddenOnThisTab", resourceCulture);
            }
        }

        public static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }

        public static string ResumeToolTip {
            get {
                return ResourceManager.GetString("ResumeToolTip", resourceCulture);
            }
        }

        public static string RetrievingDataFromDb {
            get {
                return ResourceManager.GetString("RetrievingDataFromDb", resourceCulture);
            }
        }

        public static string RetrievingLimit {
            get {
                return ResourceManager.GetString("RetrievingLimit", resourceCulture);
            }
        }

        public static string RetrievingMarketDataFor {
            get {
                return ResourceManager.GetString("RetrievingMarketDataFor", resourceCulture);
            }
        }

        public static string RevertExecHelp {
            get {
                return ResourceManager.GetString("RevertExecHelp", resourceCulture);
            }
        }

        public static string RevertExecTitle {
            get {
                return ResourceManager.GetString("RevertExecTitle", resourceCulture);
            }
        }

        public static string RevertTolCheckBoxHelp {
            get {
                return ResourceManager.GetString("RevertTolCheckBoxHelp", resourceCulture);
            }
        }

        public static string RevertTolCofficientHelp {
            get {
                return ResourceManager.GetString("RevertTolCofficientHelp", resourceCulture);
            }
        }

        public static string RevertTolDisabledFractionary {
            get {
                return ResourceManager.GetString("RevertTolDisabledFractionary", resourceCulture);
            }
        }

        public static string RevertTolTitle {
            get {
                return ResourceManager.GetString("RevertTolTitle", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap RiskAllocatoin {
            get {
                object obj = ResourceManager.GetObject("RiskAllocatoin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap robo_icone_12 {
            get {
                object obj = ResourceManager.GetObject("robo_icone_12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap robo_icone_16 {
            get {
                object obj = ResourceManager.GetObject("robo_icone_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap robo_icone_sent_12 {
            get {
                object obj = ResourceManager.GetObject("robo_icone_sent_12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap robo_icone_sent_manual_12 {
            get {
                object obj = ResourceManager.GetObject("robo_icone_sent_manual_12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Robot {
            get {
                return ResourceManager.GetString("Robot", resourceCulture);
            }
        }

        public static string RobotChange {
            get {
                return ResourceManager.GetString("RobotChange", resourceCulture);
            }
        }

        public static string RobotDisconnectError {
            get {
                return ResourceManager.GetString("RobotDisconnectError", resourceCulture);
            }
        }

        public static string RobotHistory {
            get {
                return ResourceManager.GetString("RobotHistory", resourceCulture);
            }
        }

        public static string RobotHistoryTheIsATabFilteringX {
            get {
                return ResourceManager.GetString("RobotHistoryTheIsATabFilteringX", resourceCulture);
            }
        }

        public static string RobotHostoryANewTabWillBeCreated {
            get {
                return ResourceManager.GetString("RobotHostoryANewTabWillBeCreated", resourceCulture);
            }
        }

        public static string RobotOrder {
            get {
                return ResourceManager.GetString("RobotOrder", resourceCulture);
            }
        }

        public static string RobotOrderAbrev8 {
            get {
                return ResourceManager.GetString("RobotOrderAbrev8", resourceCulture);
            }
        }

        public static string RobotOrderCompleted {
            get {
                return ResourceManager.GetString("RobotOrderCompleted", resourceCulture);
            }
        }

        public static string RobotOrderCreation {
            get {
                return ResourceManager.GetString("RobotOrderCreation", resourceCulture);
            }
        }

        public static string RobotOrderError {
            get {
                return ResourceManager.GetString("RobotOrderError", resourceCulture);
            }
        }

        public static string RobotOrderFinished {
            get {
                return ResourceManager.GetString("RobotOrderFinished", resourceCulture);
            }
        }

        public static string RobotOrderOutOfPxLim {
            get {
                return ResourceManager.GetString("RobotOrderOutOfPxLim", resourceCulture);
            }
        }

        public static string RobotOrderOverrunError {
            get {
                return ResourceManager.GetString("RobotOrderOverrunError", resourceCulture);
            }
        }

        public static string RobotOrderReplace {
            get {
                return ResourceManager.GetString("RobotOrderReplace", resourceCulture);
            }
        }

        public static string RobotOrders {
            get {
                return ResourceManager.GetString("RobotOrders", resourceCulture);
            }
        }

        public static string RobotOrderStatusHistory {
            get {
                return ResourceManager.GetString("RobotOrderStatusHistory", resourceCulture);
            }
        }

        public static string RobotOrderX {
            get {
                return ResourceManager.GetString("RobotOrderX", resourceCulture);
            }
        }

        public static string RobotSentManualOrderAbrev8 {
            get {
                return ResourceManager.GetString("RobotSentManualOrderAbrev8", resourceCulture);
            }
        }

        public static string RobotSentOrderAbrev8 {
            get {
                return ResourceManager.GetString("RobotSentOrderAbrev8", resourceCulture);
            }
        }

        public static string RobotSentOrderCreation {
            get {
                return ResourceManager.GetString("RobotSentOrderCreation", resourceCulture);
            }
        }

        public static string RobotSentOrderReplace {
            get {
                return ResourceManager.GetString("RobotSentOrderReplace", resourceCulture);
            }
        }

        public static string RobotSentOrders {
            get {
                return ResourceManager.GetString("RobotSentOrders", resourceCulture);
            }
        }

        public static string RobotWillAssignQtyOnOrderCreation {
            get {
                return ResourceManager.GetString("RobotWillAssignQtyOnOrderCreation", resourceCulture);
            }
        }

        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }

        public static string Rollover {
            get {
                return ResourceManager.GetString("Rollover", resourceCulture);
            }
        }

        public static string Rule {
            get {
                return ResourceManager.GetString("Rule", resourceCulture);
            }
        }

        public static string RuleAlreadyAdded {
            get {
                return ResourceManager.GetString("RuleAlreadyAdded", resourceCulture);
            }
        }

        public static string RuleNotSelected {
            get {
                return ResourceManager.GetString("RuleNotSelected", resourceCulture);
            }
        }

        public static string RunIntervalHelp {
            get {
                return ResourceManager.GetString("RunIntervalHelp", resourceCulture);
            }
        }

        public static string RunIntervalTitle {
            get {
                return ResourceManager.GetString("RunIntervalTitle", resourceCulture);
            }
        }

        public static string RunIntervalWarning {
            get {
                return ResourceManager.GetString("RunIntervalWarning", resourceCulture);
            }
        }

        public static string SaveChangesTo {
            get {
                return ResourceManager.GetString("SaveChangesTo", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap saveHS {
            get {
                object obj = ResourceManager.GetObject("saveHS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ScreenDataWillBeLoadedAfterSymbolInformationIsFullyReceived {
            get {
                return ResourceManager.GetString("ScreenDataWillBeLoadedAfterSymbolInformationIsFullyReceived", resourceCulture);
            }
        }

        public static string ScreenXIsDisabled {
            get {
                return ResourceManager.GetString("ScreenXIsDisabled", resourceCulture);
            }
        }

        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }

        public static string Second1 {
            get {
                return ResourceManager.GetString("Second1", resourceCulture);
            }
        }

        public static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }

        public static string Securities {
            get {
                return ResourceManager.GetString("Securities", resourceCulture);
            }
        }

        public static string SecuritiesInAuctionMonitor {
            get {
                return ResourceManager.GetString("SecuritiesInAuctionMonitor", resourceCulture);
            }
        }

        public static string SecuritiesNotFound {
            get {
                return ResourceManager.GetString("SecuritiesNotFound", resourceCulture);
            }
        }

        public static string SecuritiesNotFoundWhenSendingTicket {
            get {
                return ResourceManager.GetString("SecuritiesNotFoundWhenSendingTicket", resourceCulture);
            }
        }

        public static string SecuritiesNotFoundWhenSendingTicketCantSend {
            get {
                return ResourceManager.GetString("SecuritiesNotFoundWhenSendingTicketCantSend", resourceCulture);
            }
        }

        public static string Security {
            get {
                return ResourceManager.GetString("Security", resourceCulture);
            }
        }

        public static string SecurityClosePxNotFound {
            get {
                return ResourceManager.GetString("SecurityClosePxNotFound", resourceCulture);
            }
        }

        public static string SecurityInfo {
            get {
                return ResourceManager.GetString("SecurityInfo", resourceCulture);
            }
        }

        public static string SecurityNotFound {
            get {
                return ResourceManager.GetString("SecurityNotFound", resourceCulture);
            }
        }

        public static string SegmentRefMarket {
            get {
                return ResourceManager.GetString("SegmentRefMarket", resourceCulture);
            }
        }

        public static string SelCoefHelp {
            get {
                return ResourceManager.GetString("SelCoefHelp", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap select_all {
            get {
                object obj = ResourceManager.GetObject("select_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap select_item_icon {
            get {
                object obj = ResourceManager.GetObject("select_item_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string SelectAll10 {
            get {
                return ResourceManager.GetString("SelectAll10", resourceCulture);
            }
        }

        public static string SelectAllRefRobotOrder {
            get {
                return ResourceManager.GetString("SelectAllRefRobotOrder", resourceCulture);
            }
        }

        public static string SelectAllStatus {
            get {
                return ResourceManager.GetString("SelectAllStatus", resourceCulture);
            }
        }

        public static string SelectAMethod {
            get {
                return ResourceManager.GetString("SelectAMethod", resourceCulture);
            }
        }

        public static string SelectAppropriateOption {
            get {
                return ResourceManager.GetString("SelectAppropriateOption", resourceCulture);
            }
        }

        public static string SelectASingleOrder {
            get {
                return ResourceManager.GetString("SelectASingleOrder", resourceCulture);
            }
        }

        public static string SelectBuyOrSell {
            get {
                return ResourceManager.GetString("SelectBuyOrSell", resourceCulture);
            }
        }

        public static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }

        public static string SelectedColumn {
            get {
                return ResourceManager.GetString("SelectedColumn", resourceCulture);
            }
        }

        public static string SelectedItemIsXAndCantBeHidden {
            get {
                return ResourceManager.GetString("SelectedItemIsXAndCantBeHidden", resourceCulture);
            }
        }

        public static string SelectedItemsAreXAndCantBeHidden {
            get {
                return ResourceManager.GetString("SelectedItemsAreXAndCantBeHidden", resourceCulture);
            }
        }

        public static string SelectGraphValue {
            get {
                return ResourceManager.GetString("SelectGraphValue", resourceCulture);
            }
        }

        public static string SelectGroup {
            get {
                return ResourceManager.GetString("SelectGroup", resourceCulture);
            }
        }

        public static string SelectNoMoreThanOneSentOrder {
            get {
                return ResourceManager.GetString("SelectNoMoreThanOneSentOrder", resourceCulture);
            }
        }

        public static string SelectOneSentOrder {
            get {
                return ResourceManager.GetString("SelectOneSentOrder", resourceCulture);
            }
        }

        public static string SelectOptionToCreateOrAssignUnderlying {
            get {
                return ResourceManager.GetString("SelectOptionToCreateOrAssignUnderlying", resourceCulture);
            }
        }

        public static string SelectVisibleColumns {
            get {
                return ResourceManager.GetString("SelectVisibleColumns", resourceCulture);
            }
        }

        public static string SelfCheckError {
            get {
                return ResourceManager.GetString("SelfCheckError", resourceCulture);
            }
        }

        public static string Sell {
            get {
                return ResourceManager.GetString("Sell", resourceCulture);
            }
        }

        public static string Sell1 {
            get {
                return ResourceManager.GetString("Sell1", resourceCulture);
            }
        }

        public static string SellAbrev {
            get {
                return ResourceManager.GetString("SellAbrev", resourceCulture);
            }
        }

        public static string SellAction {
            get {
                return ResourceManager.GetString("SellAction", resourceCulture);
            }
        }

        public static string SellBookDepth {
            get {
                return ResourceManager.GetString("SellBookDepth", resourceCulture);
            }
        }

        public static string SellCoefLabel {
            get {
                return ResourceManager.GetString("SellCoefLabel", resourceCulture);
            }
        }

        public static string SellDepthAbrev {
            get {
                return ResourceManager.GetString("SellDepthAbrev", resourceCulture);
            }
        }

        public static string SellDivisionTolLabel {
            get {
                return ResourceManager.GetString("SellDivisionTolLabel", resourceCulture);
            }
        }

        public static string SellGainInc {
            get {
                return ResourceManager.GetString("SellGainInc", resourceCulture);
            }
        }

        public static string SellJumpQty {
            get {
                return ResourceManager.GetString("SellJumpQty", resourceCulture);
            }
        }

        public static string SellMaxPriceLimitTitle {
            get {
                return ResourceManager.GetString("SellMaxPriceLimitTitle", resourceCulture);
            }
        }

        public static string SellMaxVolumeParticipation {
            get {
                return ResourceManager.GetString("SellMaxVolumeParticipation", resourceCulture);
            }
        }

        public static string SellMinQtyHelp {
            get {
                return ResourceManager.GetString("SellMinQtyHelp", resourceCulture);
            }
        }

        public static string SellMinQtyTitle {
            get {
                return ResourceManager.GetString("SellMinQtyTitle", resourceCulture);
            }
        }

        public static string SellMissLegQty {
            get {
                return ResourceManager.GetString("SellMissLegQty", resourceCulture);
            }
        }

        public static string SellPartialMissLegQty {
            get {
                return ResourceManager.GetString("SellPartialMissLegQty", resourceCulture);
            }
        }

        public static string SellPartialQtyHelp {
            get {
                return ResourceManager.GetString("SellPartialQtyHelp", resourceCulture);
            }
        }

        public static string SellPriceLimitTitle {
            get {
                return ResourceManager.GetString("SellPriceLimitTitle", resourceCulture);
            }
        }

        public static string SellQtyLabel {
            get {
                return ResourceManager.GetString("SellQtyLabel", resourceCulture);
            }
        }

        public static string SellSecurity {
            get {
                return ResourceManager.GetString("SellSecurity", resourceCulture);
            }
        }

        public static string SellSymbolHelp {
            get {
                return ResourceManager.GetString("SellSymbolHelp", resourceCulture);
            }
        }

        public static string SellUndSymbolAbrev16 {
            get {
                return ResourceManager.GetString("SellUndSymbolAbrev16", resourceCulture);
            }
        }

        public static string SellUndSymbolAbrev8 {
            get {
                return ResourceManager.GetString("SellUndSymbolAbrev8", resourceCulture);
            }
        }

        public static string SellWorkDays {
            get {
                return ResourceManager.GetString("SellWorkDays", resourceCulture);
            }
        }

        public static string SendPriceXInXIsLessAgressiveThanTriggerPriceXInX {
            get {
                return ResourceManager.GetString("SendPriceXInXIsLessAgressiveThanTriggerPriceXInX", resourceCulture);
            }
        }

        public static string SendToExchange {
            get {
                return ResourceManager.GetString("SendToExchange", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap sent_order_thumbnail {
            get {
                object obj = ResourceManager.GetObject("sent_order_thumbnail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sent_orders_12 {
            get {
                object obj = ResourceManager.GetObject("sent_orders_12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string SentOrder {
            get {
                return ResourceManager.GetString("SentOrder", resourceCulture);
            }
        }

        public static string SentOrder8 {
            get {
                return ResourceManager.GetString("SentOrder8", resourceCulture);
            }
        }

        public static string SentOrderCreateTimeout {
            get {
                return ResourceManager.GetString("SentOrderCreateTimeout", resourceCulture);
            }
        }

        public static string SentOrderExceedsAvailableQty {
            get {
                return ResourceManager.GetString("SentOrderExceedsAvailableQty", resourceCulture);
            }
        }

        public static string SentOrderExecuted {
            get {
                return ResourceManager.GetString("SentOrderExecuted", resourceCulture);
            }
        }

        public static string SentOrderExecutedBuy {
            get {
                return ResourceManager.GetString("SentOrderExecutedBuy", resourceCulture);
            }
        }

        public static string SentOrderExecutedSell {
            get {
                return ResourceManager.GetString("SentOrderExecutedSell", resourceCulture);
            }
        }

        public static string SentOrderRejected {
            get {
                return ResourceManager.GetString("SentOrderRejected", resourceCulture);
            }
        }

        public static string SentOrders {
            get {
                return ResourceManager.GetString("SentOrders", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Server {
            get {
                object obj = ResourceManager.GetObject("Server", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Server_with_robot {
            get {
                object obj = ResourceManager.GetObject("Server_with_robot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ServerError {
            get {
                return ResourceManager.GetString("ServerError", resourceCulture);
            }
        }

        public static string ServerOK {
            get {
                return ResourceManager.GetString("ServerOK", resourceCulture);
            }
        }

        public static string ServerTimeDelayed {
            get {
                return ResourceManager.GetString("ServerTimeDelayed", resourceCulture);
            }
        }

        public static string ServerTitle {
            get {
                return ResourceManager.GetString("ServerTitle", resourceCulture);
            }
        }

        public static string SetDefaultColumns {
            get {
                return ResourceManager.GetString("SetDefaultColumns", resourceCulture);
            }
        }

        public static string SetDefaultColumnsAllTabs {
            get {
                return ResourceManager.GetString("SetDefaultColumnsAllTabs", resourceCulture);
            }
        }

        public static string SetX {
            get {
                return ResourceManager.GetString("SetX", resourceCulture);
            }
        }

        public static string SevereError {
            get {
                return ResourceManager.GetString("SevereError", resourceCulture);
            }
        }

        public static string Short {
            get {
                return ResourceManager.GetString("Short", resourceCulture);
            }
        }

        public static string ShortCutAlreadyUsed {
            get {
                return ResourceManager.GetString("ShortCutAlreadyUsed", resourceCulture);
            }
        }

        public static string ShortCutUsedBySystem {
            get {
                return ResourceManager.GetString("ShortCutUsedBySystem", resourceCulture);
            }
        }

        public static string ShortPeriod {
            get {
                return ResourceManager.GetString("ShortPeriod", resourceCulture);
            }
        }

        public static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }

        public static string ShowingAll {
            get {
                return ResourceManager.GetString("ShowingAll", resourceCulture);
            }
        }

        public static string ShowInTaskbar {
            get {
                return ResourceManager.GetString("ShowInTaskbar", resourceCulture);
            }
        }

        public static string ShowPrivatePriceTitle {
            get {
                return ResourceManager.GetString("ShowPrivatePriceTitle", resourceCulture);
            }
        }

        public static string ShowPrivateQtdTitle {
            get {
                return ResourceManager.GetString("ShowPrivateQtdTitle", resourceCulture);
            }
        }

        public static string ShowPrivateSideTitle {
            get {
                return ResourceManager.GetString("ShowPrivateSideTitle", resourceCulture);
            }
        }

        public static string ShowX {
            get {
                return ResourceManager.GetString("ShowX", resourceCulture);
            }
        }

        public static string Side {
            get {
                return ResourceManager.GetString("Side", resourceCulture);
            }
        }

        public static string SideBySide {
            get {
                return ResourceManager.GetString("SideBySide", resourceCulture);
            }
        }

        public static string SideClient1Pivot {
            get {
                return ResourceManager.GetString("SideClient1Pivot", resourceCulture);
            }
        }

        public static string SideCross {
            get {
                return ResourceManager.GetString("SideCross", resourceCulture);
            }
        }

        public static string SideSellShort1 {
            get {
                return ResourceManager.GetString("SideSellShort1", resourceCulture);
            }
        }

        public static string SideSellShort12 {
            get {
                return ResourceManager.GetString("SideSellShort12", resourceCulture);
            }
        }

        public static string SideSellShortExempt1 {
            get {
                return ResourceManager.GetString("SideSellShortExempt1", resourceCulture);
            }
        }

        public static string SigmaTolTitle {
            get {
                return ResourceManager.GetString("SigmaTolTitle", resourceCulture);
            }
        }

        public static string SimbolIndexerHelp {
            get {
                return ResourceManager.GetString("SimbolIndexerHelp", resourceCulture);
            }
        }

        public static string SimulatedCriticalError {
            get {
                return ResourceManager.GetString("SimulatedCriticalError", resourceCulture);
            }
        }

        public static string SimulatedError {
            get {
                return ResourceManager.GetString("SimulatedError", resourceCulture);
            }
        }

        public static string SimulatedException {
            get {
                return ResourceManager.GetString("SimulatedException", resourceCulture);
            }
        }

        public static string SimulatedWarning {
            get {
                return ResourceManager.GetString("SimulatedWarning", resourceCulture);
            }
        }

        public static string Simulation {
            get {
                return ResourceManager.GetString("Simulation", resourceCulture);
            }
        }

        public static string SingleClientHelp {
            get {
                return ResourceManager.GetString("SingleClientHelp", resourceCulture);
            }
        }

        public static string SingleDirectOtherClientAccountHelp {
            get {
                return ResourceManager.GetString("SingleDirectOtherClientAccountHelp", resourceCulture);
            }
        }

        public static string SniperHelp {
            get {
                return ResourceManager.GetString("SniperHelp", resourceCulture);
            }
        }

        public static string SniperPrice {
            get {
                return ResourceManager.GetString("SniperPrice", resourceCulture);
            }
        }

        public static string SniperStrategy {
            get {
                return ResourceManager.GetString("SniperStrategy", resourceCulture);
            }
        }

        public static string SortWillBePermanentOnlyIfSortedByColumnX0CurrentlySortedByX1 {
            get {
                return ResourceManager.GetString("SortWillBePermanentOnlyIfSortedByColumnX0CurrentlySortedByX1", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap sound_muted_icon_15 {
            get {
                object obj = ResourceManager.GetObject("sound_muted_icon_15", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap sound_on_icon_15 {
            get {
                object obj = ResourceManager.GetObject("sound_on_icon_15", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string SoundsAndEvents {
            get {
                return ResourceManager.GetString("SoundsAndEvents", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap split_window {
            get {
                object obj = ResourceManager.GetObject("split_window", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Spread {
            get {
                return ResourceManager.GetString("Spread", resourceCulture);
            }
        }

        public static string SpreadBuyFutureVolStrategy {
            get {
                return ResourceManager.GetString("SpreadBuyFutureVolStrategy", resourceCulture);
            }
        }

        public static string SpreadBuySellVolHelp {
            get {
                return ResourceManager.GetString("SpreadBuySellVolHelp", resourceCulture);
            }
        }

        public static string SpreadBuyVolStrategy {
            get {
                return ResourceManager.GetString("SpreadBuyVolStrategy", resourceCulture);
            }
        }

        public static string SpreadCloseInterval {
            get {
                return ResourceManager.GetString("SpreadCloseInterval", resourceCulture);
            }
        }

        public static string SpreadCloseIntervalHelp {
            get {
                return ResourceManager.GetString("SpreadCloseIntervalHelp", resourceCulture);
            }
        }

        public static string SpreadCloseIntervalMarketMakerHelp {
            get {
                return ResourceManager.GetString("SpreadCloseIntervalMarketMakerHelp", resourceCulture);
            }
        }

        public static string SpreadCloseIntervalTitle16 {
            get {
                return ResourceManager.GetString("SpreadCloseIntervalTitle16", resourceCulture);
            }
        }

        public static string SpreadDifferenceDeltaStrategy {
            get {
                return ResourceManager.GetString("SpreadDifferenceDeltaStrategy", resourceCulture);
            }
        }

        public static string SpreadDifferenceFutureStrategy {
            get {
                return ResourceManager.GetString("SpreadDifferenceFutureStrategy", resourceCulture);
            }
        }

        public static string SpreadDifferenceStrategy {
            get {
                return ResourceManager.GetString("SpreadDifferenceStrategy", resourceCulture);
            }
        }

        public static string SpreadDifHelp {
            get {
                return ResourceManager.GetString("SpreadDifHelp", resourceCulture);
            }
        }

        public static string SpreadHistory {
            get {
                return ResourceManager.GetString("SpreadHistory", resourceCulture);
            }
        }

        public static string SpreadLongShortHelp {
            get {
                return ResourceManager.GetString("SpreadLongShortHelp", resourceCulture);
            }
        }

        public static string SpreadLongshortStrategy {
            get {
                return ResourceManager.GetString("SpreadLongshortStrategy", resourceCulture);
            }
        }

        public static string SpreadMethodHelp {
            get {
                return ResourceManager.GetString("SpreadMethodHelp", resourceCulture);
            }
        }

        public static string SpreadMethodTitle {
            get {
                return ResourceManager.GetString("SpreadMethodTitle", resourceCulture);
            }
        }

        public static string SpreadMultiLegHelp {
            get {
                return ResourceManager.GetString("SpreadMultiLegHelp", resourceCulture);
            }
        }

        public static string SpreadMultiLegStiffHelp {
            get {
                return ResourceManager.GetString("SpreadMultiLegStiffHelp", resourceCulture);
            }
        }

        public static string SpreadRateDifferenceStrategy {
            get {
                return ResourceManager.GetString("SpreadRateDifferenceStrategy", resourceCulture);
            }
        }

        public static string SpreadRatePriceDifferenceStrategy {
            get {
                return ResourceManager.GetString("SpreadRatePriceDifferenceStrategy", resourceCulture);
            }
        }

        public static string SpreadRatePriceDifferenceStrategyAbrev {
            get {
                return ResourceManager.GetString("SpreadRatePriceDifferenceStrategyAbrev", resourceCulture);
            }
        }

        public static string SpreadSellFutureVolStrategy {
            get {
                return ResourceManager.GetString("SpreadSellFutureVolStrategy", resourceCulture);
            }
        }

        public static string SpreadSellVolStrategy {
            get {
                return ResourceManager.GetString("SpreadSellVolStrategy", resourceCulture);
            }
        }

        public static string SpreadSkewHelp {
            get {
                return ResourceManager.GetString("SpreadSkewHelp", resourceCulture);
            }
        }

        public static string SpreadSkewStrategy {
            get {
                return ResourceManager.GetString("SpreadSkewStrategy", resourceCulture);
            }
        }

        public static string SpreadStiffBuyVolStrategy {
            get {
                return ResourceManager.GetString("SpreadStiffBuyVolStrategy", resourceCulture);
            }
        }

        public static string SpreadStiffSellVolStrategy {
            get {
                return ResourceManager.GetString("SpreadStiffSellVolStrategy", resourceCulture);
            }
        }

        public static string SpreadStrategy {
            get {
                return ResourceManager.GetString("SpreadStrategy", resourceCulture);
            }
        }

        public static string SpreadTaxDifferenceStrategy {
            get {
                return ResourceManager.GetString("SpreadTaxDifferenceStrategy", resourceCulture);
            }
        }

        public static string SpreadTaxRatioStrategy {
            get {
                return ResourceManager.GetString("SpreadTaxRatioStrategy", resourceCulture);
            }
        }

        public static string SpreadTwapEffect {
            get {
                return ResourceManager.GetString("SpreadTwapEffect", resourceCulture);
            }
        }

        public static string SpreadTwapEffectHelp {
            get {
                return ResourceManager.GetString("SpreadTwapEffectHelp", resourceCulture);
            }
        }

        public static string SpreadTwapMultiLegHelp {
            get {
                return ResourceManager.GetString("SpreadTwapMultiLegHelp", resourceCulture);
            }
        }

        public static string SpreadWeightedDifferenceFutureStrategy {
            get {
                return ResourceManager.GetString("SpreadWeightedDifferenceFutureStrategy", resourceCulture);
            }
        }

        public static string SpreadWeightedDifferenceStrategy {
            get {
                return ResourceManager.GetString("SpreadWeightedDifferenceStrategy", resourceCulture);
            }
        }

        public static string StartAndEndTimes {
            get {
                return ResourceManager.GetString("StartAndEndTimes", resourceCulture);
            }
        }

        public static string StartDateTitle {
            get {
                return ResourceManager.GetString("StartDateTitle", resourceCulture);
            }
        }

        public static string StartSniperPxHelp {
            get {
                return ResourceManager.GetString("StartSniperPxHelp", resourceCulture);
            }
        }

        public static string StartSniperPxTitle {
            get {
                return ResourceManager.GetString("StartSniperPxTitle", resourceCulture);
            }
        }

        public static string StartSniperQtyHelp {
            get {
                return ResourceManager.GetString("StartSniperQtyHelp", resourceCulture);
            }
        }

        public static string StartSniperQtyTitle {
            get {
                return ResourceManager.GetString("StartSniperQtyTitle", resourceCulture);
            }
        }

        public static string StartTimeAbrev6 {
            get {
                return ResourceManager.GetString("StartTimeAbrev6", resourceCulture);
            }
        }

        public static string StartTimeErrorMessage {
            get {
                return ResourceManager.GetString("StartTimeErrorMessage", resourceCulture);
            }
        }

        public static string StartTimeHelp {
            get {
                return ResourceManager.GetString("StartTimeHelp", resourceCulture);
            }
        }

        public static string StartTimeTitle {
            get {
                return ResourceManager.GetString("StartTimeTitle", resourceCulture);
            }
        }

        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string StatusFeederError {
            get {
                return ResourceManager.GetString("StatusFeederError", resourceCulture);
            }
        }

        public static string StatusFeedSourceError {
            get {
                return ResourceManager.GetString("StatusFeedSourceError", resourceCulture);
            }
        }

        public static string StatusIsConnection {
            get {
                return ResourceManager.GetString("StatusIsConnection", resourceCulture);
            }
        }

        public static string StatusOutOfLimPrice {
            get {
                return ResourceManager.GetString("StatusOutOfLimPrice", resourceCulture);
            }
        }

        public static string StatusOutOfLimPriceLTMPV {
            get {
                return ResourceManager.GetString("StatusOutOfLimPriceLTMPV", resourceCulture);
            }
        }

        public static string StatusRobotError {
            get {
                return ResourceManager.GetString("StatusRobotError", resourceCulture);
            }
        }

        public static string StatusRobotRecovering {
            get {
                return ResourceManager.GetString("StatusRobotRecovering", resourceCulture);
            }
        }

        public static string StdDeviationOf {
            get {
                return ResourceManager.GetString("StdDeviationOf", resourceCulture);
            }
        }

        public static string StiffSpreadMakerStrategy {
            get {
                return ResourceManager.GetString("StiffSpreadMakerStrategy", resourceCulture);
            }
        }

        public static string StiffSpreadMultiLegStrategy {
            get {
                return ResourceManager.GetString("StiffSpreadMultiLegStrategy", resourceCulture);
            }
        }

        public static string StiffSpreadToleranceHelp {
            get {
                return ResourceManager.GetString("StiffSpreadToleranceHelp", resourceCulture);
            }
        }

        public static string StiffSpreadToleranceTitle {
            get {
                return ResourceManager.GetString("StiffSpreadToleranceTitle", resourceCulture);
            }
        }

        public static string StiffVOL {
            get {
                return ResourceManager.GetString("StiffVOL", resourceCulture);
            }
        }

        public static string Stock {
            get {
                return ResourceManager.GetString("Stock", resourceCulture);
            }
        }

        public static string StockSingular {
            get {
                return ResourceManager.GetString("StockSingular", resourceCulture);
            }
        }

        public static string StockSingularPlural {
            get {
                return ResourceManager.GetString("StockSingularPlural", resourceCulture);
            }
        }

        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap stop_button {
            get {
                object obj = ResourceManager.GetObject("stop_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string StopCoef {
            get {
                return ResourceManager.GetString("StopCoef", resourceCulture);
            }
        }

        public static string StopDif {
            get {
                return ResourceManager.GetString("StopDif", resourceCulture);
            }
        }

        public static string StopDifference {
            get {
                return ResourceManager.GetString("StopDifference", resourceCulture);
            }
        }

        public static string StopIntervalTitle {
            get {
                return ResourceManager.GetString("StopIntervalTitle", resourceCulture);
            }
        }

        public static string StoppedAtLevelX0OfX1 {
            get {
                return ResourceManager.GetString("StoppedAtLevelX0OfX1", resourceCulture);
            }
        }

        public static string StopPrice {
            get {
                return ResourceManager.GetString("StopPrice", resourceCulture);
            }
        }

        public static string StopRatio {
            get {
                return ResourceManager.GetString("StopRatio", resourceCulture);
            }
        }

        public static string StopSend {
            get {
                return ResourceManager.GetString("StopSend", resourceCulture);
            }
        }

        public static string StopTrigger {
            get {
                return ResourceManager.GetString("StopTrigger", resourceCulture);
            }
        }

        public static string StopTriggerPxHelp {
            get {
                return ResourceManager.GetString("StopTriggerPxHelp", resourceCulture);
            }
        }

        public static string StopTriggerSendHelp {
            get {
                return ResourceManager.GetString("StopTriggerSendHelp", resourceCulture);
            }
        }

        public static string StopVolatility {
            get {
                return ResourceManager.GetString("StopVolatility", resourceCulture);
            }
        }

        public static string StrategiesMenuTitle {
            get {
                return ResourceManager.GetString("StrategiesMenuTitle", resourceCulture);
            }
        }

        public static string Strategy {
            get {
                return ResourceManager.GetString("Strategy", resourceCulture);
            }
        }

        public static string Strategy4 {
            get {
                return ResourceManager.GetString("Strategy4", resourceCulture);
            }
        }

        public static string StrategyDirectOrderHelp {
            get {
                return ResourceManager.GetString("StrategyDirectOrderHelp", resourceCulture);
            }
        }

        public static string StrategySwingTrade {
            get {
                return ResourceManager.GetString("StrategySwingTrade", resourceCulture);
            }
        }

        public static string StrategyTitle {
            get {
                return ResourceManager.GetString("StrategyTitle", resourceCulture);
            }
        }

        public static string StrategyXNotSupported {
            get {
                return ResourceManager.GetString("StrategyXNotSupported", resourceCulture);
            }
        }

        public static string SubscribingX0OfX1 {
            get {
                return ResourceManager.GetString("SubscribingX0OfX1", resourceCulture);
            }
        }

        public static string SubTotal {
            get {
                return ResourceManager.GetString("SubTotal", resourceCulture);
            }
        }

        public static string SubtractPxAbrev6 {
            get {
                return ResourceManager.GetString("SubtractPxAbrev6", resourceCulture);
            }
        }

        public static string SuggestedFem {
            get {
                return ResourceManager.GetString("SuggestedFem", resourceCulture);
            }
        }

        public static string SumToPx {
            get {
                return ResourceManager.GetString("SumToPx", resourceCulture);
            }
        }

        public static string SumToUnderlyingPx {
            get {
                return ResourceManager.GetString("SumToUnderlyingPx", resourceCulture);
            }
        }

        public static string Suspend {
            get {
                return ResourceManager.GetString("Suspend", resourceCulture);
            }
        }

        public static string SuspendedRefSecurity {
            get {
                return ResourceManager.GetString("SuspendedRefSecurity", resourceCulture);
            }
        }

        public static string SuspendingOrdersWithRobotInRecoveryIsNotNecessary {
            get {
                return ResourceManager.GetString("SuspendingOrdersWithRobotInRecoveryIsNotNecessary", resourceCulture);
            }
        }

        public static string SuspendingThisStrategyRobotOrdWontCancelManualOrders {
            get {
                return ResourceManager.GetString("SuspendingThisStrategyRobotOrdWontCancelManualOrders", resourceCulture);
            }
        }

        public static string SuspendSpreadCloseTitle {
            get {
                return ResourceManager.GetString("SuspendSpreadCloseTitle", resourceCulture);
            }
        }

        public static string SuspendTimeTitle {
            get {
                return ResourceManager.GetString("SuspendTimeTitle", resourceCulture);
            }
        }

        public static string SuspendToolTip {
            get {
                return ResourceManager.GetString("SuspendToolTip", resourceCulture);
            }
        }

        public static string Symbol {
            get {
                return ResourceManager.GetString("Symbol", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap symbol_information {
            get {
                object obj = ResourceManager.GetObject("symbol_information", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string SymbolFormula {
            get {
                return ResourceManager.GetString("SymbolFormula", resourceCulture);
            }
        }

        public static string SymbolIndexerHelp {
            get {
                return ResourceManager.GetString("SymbolIndexerHelp", resourceCulture);
            }
        }

        public static string SymbolList {
            get {
                return ResourceManager.GetString("SymbolList", resourceCulture);
            }
        }

        public static string SymbolRequiredToFiGureAccount {
            get {
                return ResourceManager.GetString("SymbolRequiredToFiGureAccount", resourceCulture);
            }
        }

        public static string Symbols {
            get {
                return ResourceManager.GetString("Symbols", resourceCulture);
            }
        }

        public static string SymbolsAlreadyAdded {
            get {
                return ResourceManager.GetString("SymbolsAlreadyAdded", resourceCulture);
            }
        }

        public static string SymbolsFromMoreThanOneExchangeImported {
            get {
                return ResourceManager.GetString("SymbolsFromMoreThanOneExchangeImported", resourceCulture);
            }
        }

        public static string SymbolsHaveNoPxOrBook {
            get {
                return ResourceManager.GetString("SymbolsHaveNoPxOrBook", resourceCulture);
            }
        }

        public static string SymbolSideInsertedNotValid {
            get {
                return ResourceManager.GetString("SymbolSideInsertedNotValid", resourceCulture);
            }
        }

        public static string SymbolsWereMerged {
            get {
                return ResourceManager.GetString("SymbolsWereMerged", resourceCulture);
            }
        }

        public static string SymbolType {
            get {
                return ResourceManager.GetString("SymbolType", resourceCulture);
            }
        }

        public static string SymbolWithTypeHelp {
            get {
                return ResourceManager.GetString("SymbolWithTypeHelp", resourceCulture);
            }
        }

        public static string SymbolX0WasExpectedToBeAnOptionForX1 {
            get {
                return ResourceManager.GetString("SymbolX0WasExpectedToBeAnOptionForX1", resourceCulture);
            }
        }

        public static string SymbolXAlreadyAdded {
            get {
                return ResourceManager.GetString("SymbolXAlreadyAdded", resourceCulture);
            }
        }

        public static string SymbolXNotFound {
            get {
                return ResourceManager.GetString("SymbolXNotFound", resourceCulture);
            }
        }

        public static string SymbolXWasMerged {
            get {
                return ResourceManager.GetString("SymbolXWasMerged", resourceCulture);
            }
        }

        public static string SyncSymbolWith {
            get {
                return ResourceManager.GetString("SyncSymbolWith", resourceCulture);
            }
        }

        public static string SystemsAndServersStatus {
            get {
                return ResourceManager.GetString("SystemsAndServersStatus", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap table_of_contents {
            get {
                object obj = ResourceManager.GetObject("table_of_contents", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string TakeBestBuy {
            get {
                return ResourceManager.GetString("TakeBestBuy", resourceCulture);
            }
        }

        public static string TakeBestCounterOffer {
            get {
                return ResourceManager.GetString("TakeBestCounterOffer", resourceCulture);
            }
        }

        public static string TakeBestSell {
            get {
                return ResourceManager.GetString("TakeBestSell", resourceCulture);
            }
        }

        public static string TakeCounteroffer {
            get {
                return ResourceManager.GetString("TakeCounteroffer", resourceCulture);
            }
        }

        public static string TakeCounterofferHelp {
            get {
                return ResourceManager.GetString("TakeCounterofferHelp", resourceCulture);
            }
        }

        public static string TakeRefCoef {
            get {
                return ResourceManager.GetString("TakeRefCoef", resourceCulture);
            }
        }

        public static string TakeRefCounteroffer {
            get {
                return ResourceManager.GetString("TakeRefCounteroffer", resourceCulture);
            }
        }

        public static string Taking {
            get {
                return ResourceManager.GetString("Taking", resourceCulture);
            }
        }

        public static string TargetPercentage6 {
            get {
                return ResourceManager.GetString("TargetPercentage6", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap task_complete {
            get {
                object obj = ResourceManager.GetObject("task_complete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap task_error {
            get {
                object obj = ResourceManager.GetObject("task_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap task_minor_warning {
            get {
                object obj = ResourceManager.GetObject("task_minor_warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap task_running {
            get {
                object obj = ResourceManager.GetObject("task_running", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap task_warning {
            get {
                object obj = ResourceManager.GetObject("task_warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string TaxDifference {
            get {
                return ResourceManager.GetString("TaxDifference", resourceCulture);
            }
        }

        public static string TaxRatio {
            get {
                return ResourceManager.GetString("TaxRatio", resourceCulture);
            }
        }

        public static string TextTrimmedAtX0Chars {
            get {
                return ResourceManager.GetString("TextTrimmedAtX0Chars", resourceCulture);
            }
        }

        public static string TheIssuerYoutTypedXIsNotRegisteredOnServer {
            get {
                return ResourceManager.GetString("TheIssuerYoutTypedXIsNotRegisteredOnServer", resourceCulture);
            }
        }

        public static string TheMaxNumOfLegsForThisOperationIsX0 {
            get {
                return ResourceManager.GetString("TheMaxNumOfLegsForThisOperationIsX0", resourceCulture);
            }
        }

        public static string TheoricalPxAbrev8 {
            get {
                return ResourceManager.GetString("TheoricalPxAbrev8", resourceCulture);
            }
        }

        public static string ThereAreOrdersForDayXButNoScreensAreConfiguredForThisDate {
            get {
                return ResourceManager.GetString("ThereAreOrdersForDayXButNoScreensAreConfiguredForThisDate", resourceCulture);
            }
        }

        public static string ThereAreValueConversionAlerts {
            get {
                return ResourceManager.GetString("ThereAreValueConversionAlerts", resourceCulture);
            }
        }

        public static string ThereAreXMoreLinesWithYColumns {
            get {
                return ResourceManager.GetString("ThereAreXMoreLinesWithYColumns", resourceCulture);
            }
        }

        public static string ThereAreXOpenManualOrders {
            get {
                return ResourceManager.GetString("ThereAreXOpenManualOrders", resourceCulture);
            }
        }

        public static string Theta {
            get {
                return ResourceManager.GetString("Theta", resourceCulture);
            }
        }

        public static string TheTypedCoefficient {
            get {
                return ResourceManager.GetString("TheTypedCoefficient", resourceCulture);
            }
        }

        public static string TheTypedDif {
            get {
                return ResourceManager.GetString("TheTypedDif", resourceCulture);
            }
        }

        public static string TheTypedRatio {
            get {
                return ResourceManager.GetString("TheTypedRatio", resourceCulture);
            }
        }

        public static string TheTypedVol {
            get {
                return ResourceManager.GetString("TheTypedVol", resourceCulture);
            }
        }

        public static string ThisUser {
            get {
                return ResourceManager.GetString("ThisUser", resourceCulture);
            }
        }

        public static string Ticket {
            get {
                return ResourceManager.GetString("Ticket", resourceCulture);
            }
        }

        public static string TicketHasErrorsOrWarningsOnControls {
            get {
                return ResourceManager.GetString("TicketHasErrorsOrWarningsOnControls", resourceCulture);
            }
        }

        public static string TicketHasX0SymbolsButX1Legs {
            get {
                return ResourceManager.GetString("TicketHasX0SymbolsButX1Legs", resourceCulture);
            }
        }

        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        public static string TimeToAutoExec {
            get {
                return ResourceManager.GetString("TimeToAutoExec", resourceCulture);
            }
        }

        public static string ToAbrev2 {
            get {
                return ResourceManager.GetString("ToAbrev2", resourceCulture);
            }
        }

        public static string ToChangeBehaviourPleaseVerifyX {
            get {
                return ResourceManager.GetString("ToChangeBehaviourPleaseVerifyX", resourceCulture);
            }
        }

        public static string ToImportAX0UseThisFormat {
            get {
                return ResourceManager.GetString("ToImportAX0UseThisFormat", resourceCulture);
            }
        }

        public static string Tolerance {
            get {
                return ResourceManager.GetString("Tolerance", resourceCulture);
            }
        }

        public static string TooFewColumnsPasted {
            get {
                return ResourceManager.GetString("TooFewColumnsPasted", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap tool_screwdriver_wrench {
            get {
                object obj = ResourceManager.GetObject("tool_screwdriver_wrench", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap toolbar_background {
            get {
                object obj = ResourceManager.GetObject("toolbar_background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap toolbar_division {
            get {
                object obj = ResourceManager.GetObject("toolbar_division", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap tools_icon {
            get {
                object obj = ResourceManager.GetObject("tools_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap tools_icon_2 {
            get {
                object obj = ResourceManager.GetObject("tools_icon_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap tools_icon_large {
            get {
                object obj = ResourceManager.GetObject("tools_icon_large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string ToolsTitle {
            get {
                return ResourceManager.GetString("ToolsTitle", resourceCulture);
            }
        }

        public static string TooManyRowsPasted {
            get {
                return ResourceManager.GetString("TooManyRowsPasted", resourceCulture);
            }
        }

        public static string ToPasteUseThisFormat {
            get {
                return ResourceManager.GetString("ToPasteUseThisFormat", resourceCulture);
            }
        }

        public static string ToRefActionXToY {
            get {
                return ResourceManager.GetString("ToRefActionXToY", resourceCulture);
            }
        }

        public static string ToRefAToBWithSpaces {
            get {
                return ResourceManager.GetString("ToRefAToBWithSpaces", resourceCulture);
            }
        }

        public static string ToRefValuesXToY {
            get {
                return ResourceManager.GetString("ToRefValuesXToY", resourceCulture);
            }
        }

        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }

        public static string TotalOfXOrdersWithYReplaces {
            get {
                return ResourceManager.GetString("TotalOfXOrdersWithYReplaces", resourceCulture);
            }
        }

        public static string ToUseCustomSortReorderColumns {
            get {
                return ResourceManager.GetString("ToUseCustomSortReorderColumns", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap trade {
            get {
                object obj = ResourceManager.GetObject("trade", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string TradedQtyLabel {
            get {
                return ResourceManager.GetString("TradedQtyLabel", resourceCulture);
            }
        }

        public static string TradePx6 {
            get {
                return ResourceManager.GetString("TradePx6", resourceCulture);
            }
        }

        public static string Trader {
            get {
                return ResourceManager.GetString("Trader", resourceCulture);
            }
        }

        public static string TraderRole {
            get {
                return ResourceManager.GetString("TraderRole", resourceCulture);
            }
        }

        public static string TradesHistory {
            get {
                return ResourceManager.GetString("TradesHistory", resourceCulture);
            }
        }

        public static string TradingHaltSecurityStatus {
            get {
                return ResourceManager.GetString("TradingHaltSecurityStatus", resourceCulture);
            }
        }

        public static string TradingRefSecurityStatus {
            get {
                return ResourceManager.GetString("TradingRefSecurityStatus", resourceCulture);
            }
        }

        public static string TradingXAtPxY {
            get {
                return ResourceManager.GetString("TradingXAtPxY", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap transp_white_1 {
            get {
                object obj = ResourceManager.GetObject("transp_white_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap transp_white_100 {
            get {
                object obj = ResourceManager.GetObject("transp_white_100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }

        public static string TriggerCoef {
            get {
                return ResourceManager.GetString("TriggerCoef", resourceCulture);
            }
        }

        public static string TriggerCoefHelp {
            get {
                return ResourceManager.GetString("TriggerCoefHelp", resourceCulture);
            }
        }

        public static string TriggerDif {
            get {
                return ResourceManager.GetString("TriggerDif", resourceCulture);
            }
        }

        public static string TriggerDifference {
            get {
                return ResourceManager.GetString("TriggerDifference", resourceCulture);
            }
        }

        public static string TriggerRatio {
            get {
                return ResourceManager.GetString("TriggerRatio", resourceCulture);
            }
        }

        public static string TriggerVolatility {
            get {
                return ResourceManager.GetString("TriggerVolatility", resourceCulture);
            }
        }

        public static string TwapHelp {
            get {
                return ResourceManager.GetString("TwapHelp", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap two_arrows {
            get {
                object obj = ResourceManager.GetObject("two_arrows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string TwoFactorAuthCancelConfirmation {
            get {
                return ResourceManager.GetString("TwoFactorAuthCancelConfirmation", resourceCulture);
            }
        }

        public static string TwoFactorAuthenticationSuccess {
            get {
                return ResourceManager.GetString("TwoFactorAuthenticationSuccess", resourceCulture);
            }
        }

        public static string TwoFactorMandatoryDoNotCloseForm {
            get {
                return ResourceManager.GetString("TwoFactorMandatoryDoNotCloseForm", resourceCulture);
            }
        }

        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        public static string TypeAName {
            get {
                return ResourceManager.GetString("TypeAName", resourceCulture);
            }
        }

        public static string TypeASymbol {
            get {
                return ResourceManager.GetString("TypeASymbol", resourceCulture);
            }
        }

        public static string TypeAuthenticationCode {
            get {
                return ResourceManager.GetString("TypeAuthenticationCode", resourceCulture);
            }
        }

        public static string TypePassword {
            get {
                return ResourceManager.GetString("TypePassword", resourceCulture);
            }
        }

        public static string TypeUsername {
            get {
                return ResourceManager.GetString("TypeUsername", resourceCulture);
            }
        }

        public static string UiThreadDelayDetected {
            get {
                return ResourceManager.GetString("UiThreadDelayDetected", resourceCulture);
            }
        }

        public static string UMDFDisconnected8 {
            get {
                return ResourceManager.GetString("UMDFDisconnected8", resourceCulture);
            }
        }

        public static string UnableToBuildDirectionalOrderDialog {
            get {
                return ResourceManager.GetString("UnableToBuildDirectionalOrderDialog", resourceCulture);
            }
        }

        public static string UnableToBuildSpreadOrderDialog {
            get {
                return ResourceManager.GetString("UnableToBuildSpreadOrderDialog", resourceCulture);
            }
        }

        public static string UnableToCreateLogFile {
            get {
                return ResourceManager.GetString("UnableToCreateLogFile", resourceCulture);
            }
        }

        public static string UnableToImportValueX {
            get {
                return ResourceManager.GetString("UnableToImportValueX", resourceCulture);
            }
        }

        public static string UnableToImportValueXForColumn {
            get {
                return ResourceManager.GetString("UnableToImportValueXForColumn", resourceCulture);
            }
        }

        public static string UnableToImportValueXForColumnWithoutRow {
            get {
                return ResourceManager.GetString("UnableToImportValueXForColumnWithoutRow", resourceCulture);
            }
        }

        public static string UnableToImportValueXForColumnX1ExpectedValueX2 {
            get {
                return ResourceManager.GetString("UnableToImportValueXForColumnX1ExpectedValueX2", resourceCulture);
            }
        }

        public static string UnableToReadLogConfig {
            get {
                return ResourceManager.GetString("UnableToReadLogConfig", resourceCulture);
            }
        }

        public static string UnableToUseAppWithoutLogon {
            get {
                return ResourceManager.GetString("UnableToUseAppWithoutLogon", resourceCulture);
            }
        }

        public static string UnansweredReplaceCancelAlert {
            get {
                return ResourceManager.GetString("UnansweredReplaceCancelAlert", resourceCulture);
            }
        }

        public static string UnderlyingAssetRefSecurity8 {
            get {
                return ResourceManager.GetString("UnderlyingAssetRefSecurity8", resourceCulture);
            }
        }

        public static string UnderlyingQty8 {
            get {
                return ResourceManager.GetString("UnderlyingQty8", resourceCulture);
            }
        }

        public static string UnderlyingQtyHelp {
            get {
                return ResourceManager.GetString("UnderlyingQtyHelp", resourceCulture);
            }
        }

        public static string UnderlyingSecurityAbrev4 {
            get {
                return ResourceManager.GetString("UnderlyingSecurityAbrev4", resourceCulture);
            }
        }

        public static string UnderlyingSecurityAbrev8 {
            get {
                return ResourceManager.GetString("UnderlyingSecurityAbrev8", resourceCulture);
            }
        }

        public static string UnderlyingSymbol8 {
            get {
                return ResourceManager.GetString("UnderlyingSymbol8", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap undo {
            get {
                object obj = ResourceManager.GetObject("undo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }

        public static string UnexpectedErrorInitializingInterface {
            get {
                return ResourceManager.GetString("UnexpectedErrorInitializingInterface", resourceCulture);
            }
        }

        public static string UnexpectedErrorStartingToEditRobotOrders {
            get {
                return ResourceManager.GetString("UnexpectedErrorStartingToEditRobotOrders", resourceCulture);
            }
        }

        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        public static string UnknownIndexUpdateDate {
            get {
                return ResourceManager.GetString("UnknownIndexUpdateDate", resourceCulture);
            }
        }

        public static string UnknownRollover12 {
            get {
                return ResourceManager.GetString("UnknownRollover12", resourceCulture);
            }
        }

        public static string UnknownSymbolsImportedCantImport {
            get {
                return ResourceManager.GetString("UnknownSymbolsImportedCantImport", resourceCulture);
            }
        }

        public static string UnknownSymbolsImportedCheckParameters {
            get {
                return ResourceManager.GetString("UnknownSymbolsImportedCheckParameters", resourceCulture);
            }
        }

        public static string UnlimitedFem {
            get {
                return ResourceManager.GetString("UnlimitedFem", resourceCulture);
            }
        }

        public static string UnlimitedRisk {
            get {
                return ResourceManager.GetString("UnlimitedRisk", resourceCulture);
            }
        }

        public static string UnmarkAllXItemsQuestion {
            get {
                return ResourceManager.GetString("UnmarkAllXItemsQuestion", resourceCulture);
            }
        }

        public static string Unnamed {
            get {
                return ResourceManager.GetString("Unnamed", resourceCulture);
            }
        }

        public static string UnrercognizedSymbols {
            get {
                return ResourceManager.GetString("UnrercognizedSymbols", resourceCulture);
            }
        }

        public static string UntilCancel {
            get {
                return ResourceManager.GetString("UntilCancel", resourceCulture);
            }
        }

        public static string UntilDate {
            get {
                return ResourceManager.GetString("UntilDate", resourceCulture);
            }
        }

        public static string UntilEndOfDay {
            get {
                return ResourceManager.GetString("UntilEndOfDay", resourceCulture);
            }
        }

        public static string UntilEndTime {
            get {
                return ResourceManager.GetString("UntilEndTime", resourceCulture);
            }
        }

        public static string Updates {
            get {
                return ResourceManager.GetString("Updates", resourceCulture);
            }
        }

        public static string UpdateWorkDaysDialog {
            get {
                return ResourceManager.GetString("UpdateWorkDaysDialog", resourceCulture);
            }
        }

        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }

        public static string UpdatingTimeFields {
            get {
                return ResourceManager.GetString("UpdatingTimeFields", resourceCulture);
            }
        }

        public static string UpperBoundFieldXMustBeGreaterThanY {
            get {
                return ResourceManager.GetString("UpperBoundFieldXMustBeGreaterThanY", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap usa_flag {
            get {
                object obj = ResourceManager.GetObject("usa_flag", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string UseAutomaticStartTimeTitle {
            get {
                return ResourceManager.GetString("UseAutomaticStartTimeTitle", resourceCulture);
            }
        }

        public static string UseDefaultSorting {
            get {
                return ResourceManager.GetString("UseDefaultSorting", resourceCulture);
            }
        }

        public static string UseExecutionStartTimeHelp {
            get {
                return ResourceManager.GetString("UseExecutionStartTimeHelp", resourceCulture);
            }
        }

        public static string UseFractionary {
            get {
                return ResourceManager.GetString("UseFractionary", resourceCulture);
            }
        }

        public static string UseFractionHelp {
            get {
                return ResourceManager.GetString("UseFractionHelp", resourceCulture);
            }
        }

        public static string UseIndexLoadedFromSite {
            get {
                return ResourceManager.GetString("UseIndexLoadedFromSite", resourceCulture);
            }
        }

        public static string UseLargerLotMarginHelp {
            get {
                return ResourceManager.GetString("UseLargerLotMarginHelp", resourceCulture);
            }
        }

        public static string UseLargerLotMarginHelpWarning {
            get {
                return ResourceManager.GetString("UseLargerLotMarginHelpWarning", resourceCulture);
            }
        }

        public static string UseLargerLotMarginTitle {
            get {
                return ResourceManager.GetString("UseLargerLotMarginTitle", resourceCulture);
            }
        }

        public static string UsePriorityCashHelp {
            get {
                return ResourceManager.GetString("UsePriorityCashHelp", resourceCulture);
            }
        }

        public static string UsePriorityTitle {
            get {
                return ResourceManager.GetString("UsePriorityTitle", resourceCulture);
            }
        }

        public static string UserAnsweredX0ToQuestionX1 {
            get {
                return ResourceManager.GetString("UserAnsweredX0ToQuestionX1", resourceCulture);
            }
        }

        public static string UserConfigSaveError {
            get {
                return ResourceManager.GetString("UserConfigSaveError", resourceCulture);
            }
        }

        public static string UserLicenseOnlyAllowsSomeOrdersToBeResumed {
            get {
                return ResourceManager.GetString("UserLicenseOnlyAllowsSomeOrdersToBeResumed", resourceCulture);
            }
        }

        public static string UserMemoValueXContainsSpacesTrimItToY {
            get {
                return ResourceManager.GetString("UserMemoValueXContainsSpacesTrimItToY", resourceCulture);
            }
        }

        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap users_icon {
            get {
                object obj = ResourceManager.GetObject("users_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap users_icon_16 {
            get {
                object obj = ResourceManager.GetObject("users_icon_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string UserTextTitle {
            get {
                return ResourceManager.GetString("UserTextTitle", resourceCulture);
            }
        }

        public static string UserX0ExpericingPacketLoss {
            get {
                return ResourceManager.GetString("UserX0ExpericingPacketLoss", resourceCulture);
            }
        }

        public static string UserX0NoPermissionX1 {
            get {
                return ResourceManager.GetString("UserX0NoPermissionX1", resourceCulture);
            }
        }

        public static string UseSpreadForTwoLegsWarning {
            get {
                return ResourceManager.GetString("UseSpreadForTwoLegsWarning", resourceCulture);
            }
        }

        public static string ValidValues {
            get {
                return ResourceManager.GetString("ValidValues", resourceCulture);
            }
        }

        public static string ValueApplied {
            get {
                return ResourceManager.GetString("ValueApplied", resourceCulture);
            }
        }

        public static string ValueCantBeConverted {
            get {
                return ResourceManager.GetString("ValueCantBeConverted", resourceCulture);
            }
        }

        public static string ValueCantBeConvertedToTime {
            get {
                return ResourceManager.GetString("ValueCantBeConvertedToTime", resourceCulture);
            }
        }

        public static string ValueIsNotARealNumber {
            get {
                return ResourceManager.GetString("ValueIsNotARealNumber", resourceCulture);
            }
        }

        public static string ValueIsOptional {
            get {
                return ResourceManager.GetString("ValueIsOptional", resourceCulture);
            }
        }

        public static string ValueMusBeLessThan {
            get {
                return ResourceManager.GetString("ValueMusBeLessThan", resourceCulture);
            }
        }

        public static string ValueMustBeDifferentThan {
            get {
                return ResourceManager.GetString("ValueMustBeDifferentThan", resourceCulture);
            }
        }

        public static string ValueMustBeEqualTo {
            get {
                return ResourceManager.GetString("ValueMustBeEqualTo", resourceCulture);
            }
        }

        public static string ValueMustBeFilled {
            get {
                return ResourceManager.GetString("ValueMustBeFilled", resourceCulture);
            }
        }

        public static string ValueMustBeGreaterThan {
            get {
                return ResourceManager.GetString("ValueMustBeGreaterThan", resourceCulture);
            }
        }

        public static string ValueMustBeLessOrEqualThan {
            get {
                return ResourceManager.GetString("ValueMustBeLessOrEqualThan", resourceCulture);
            }
        }

        public static string ValueMustBeMoreOrEqualThan {
            get {
                return ResourceManager.GetString("ValueMustBeMoreOrEqualThan", resourceCulture);
            }
        }

        public static string ValueMustBeMoreThan {
            get {
                return ResourceManager.GetString("ValueMustBeMoreThan", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeDifferentThan {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeDifferentThan", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeEqualTo {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeEqualTo", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeFilled {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeFilled", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeLessOrEqualThan {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeLessOrEqualThan", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeLessThan {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeLessThan", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeMoreOrEqualThan {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeMoreOrEqualThan", resourceCulture);
            }
        }

        public static string ValueOfControlMustBeMoreThan {
            get {
                return ResourceManager.GetString("ValueOfControlMustBeMoreThan", resourceCulture);
            }
        }

        public static string ValueOfControlX1MustBeMultipleOfX2 {
            get {
                return ResourceManager.GetString("ValueOfControlX1MustBeMultipleOfX2", resourceCulture);
            }
        }

        public static string ValueOfControlX1MustNotBeFilledIfX2IsFilled {
            get {
                return ResourceManager.GetString("ValueOfControlX1MustNotBeFilledIfX2IsFilled", resourceCulture);
            }
        }

        public static string ValueOfX0FieldX1NotAllowed {
            get {
                return ResourceManager.GetString("ValueOfX0FieldX1NotAllowed", resourceCulture);
            }
        }

        public static string ValuesOfX0MustBeGreaterThanX1 {
            get {
                return ResourceManager.GetString("ValuesOfX0MustBeGreaterThanX1", resourceCulture);
            }
        }

        public static string ValueX0CantBeConvertedInX1 {
            get {
                return ResourceManager.GetString("ValueX0CantBeConvertedInX1", resourceCulture);
            }
        }

        public static string ValueX0IsNotARealNumber {
            get {
                return ResourceManager.GetString("ValueX0IsNotARealNumber", resourceCulture);
            }
        }

        public static string ValueX0MustBeDifferentThanX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeDifferentThanX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeEqualToX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeEqualToX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeGreaterOrEqualThanX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeGreaterOrEqualThanX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeGreaterThanTheSmallerValueAtX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeGreaterThanTheSmallerValueAtX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeGreaterThanX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeGreaterThanX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeLessOrEqualThanX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeLessOrEqualThanX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeLessThanTheBiggerValueAtX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeLessThanTheBiggerValueAtX1", resourceCulture);
            }
        }

        public static string ValueX0MustBeLessThanX1 {
            get {
                return ResourceManager.GetString("ValueX0MustBeLessThanX1", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeDifferentThanX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeDifferentThanX2", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeEqualToX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeEqualToX2", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeLessOrEqualThanX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeLessOrEqualThanX2", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeLessThanX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeLessThanX2", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeMoreOrEqualThanX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeMoreOrEqualThanX2", resourceCulture);
            }
        }

        public static string ValueX0OfControlX1MustBeMoreThanX2 {
            get {
                return ResourceManager.GetString("ValueX0OfControlX1MustBeMoreThanX2", resourceCulture);
            }
        }

        public static string Variation {
            get {
                return ResourceManager.GetString("Variation", resourceCulture);
            }
        }

        public static string VerifyTwoFactorAuth {
            get {
                return ResourceManager.GetString("VerifyTwoFactorAuth", resourceCulture);
            }
        }

        public static string ViewMode12 {
            get {
                return ResourceManager.GetString("ViewMode12", resourceCulture);
            }
        }

        public static string Volatility {
            get {
                return ResourceManager.GetString("Volatility", resourceCulture);
            }
        }

        public static string VolatilityAbrev {
            get {
                return ResourceManager.GetString("VolatilityAbrev", resourceCulture);
            }
        }

        public static string VolDiff6 {
            get {
                return ResourceManager.GetString("VolDiff6", resourceCulture);
            }
        }

        public static string Volume {
            get {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }

        public static string VolumeParticipationOptionHelp {
            get {
                return ResourceManager.GetString("VolumeParticipationOptionHelp", resourceCulture);
            }
        }

        public static string VoStatusAhead10 {
            get {
                return ResourceManager.GetString("VoStatusAhead10", resourceCulture);
            }
        }

        public static string VoStatusCancelled10 {
            get {
                return ResourceManager.GetString("VoStatusCancelled10", resourceCulture);
            }
        }

        public static string VoStatusCompleted10 {
            get {
                return ResourceManager.GetString("VoStatusCompleted10", resourceCulture);
            }
        }

        public static string VoStatusDsaRejection10 {
            get {
                return ResourceManager.GetString("VoStatusDsaRejection10", resourceCulture);
            }
        }

        public static string VoStatusError10 {
            get {
                return ResourceManager.GetString("VoStatusError10", resourceCulture);
            }
        }

        public static string VoStatusFinished10 {
            get {
                return ResourceManager.GetString("VoStatusFinished10", resourceCulture);
            }
        }

        public static string VoStatusOk10 {
            get {
                return ResourceManager.GetString("VoStatusOk10", resourceCulture);
            }
        }

        public static string VoStatusOKUnLock {
            get {
                return ResourceManager.GetString("VoStatusOKUnLock", resourceCulture);
            }
        }

        public static string VoStatusOnHold10 {
            get {
                return ResourceManager.GetString("VoStatusOnHold10", resourceCulture);
            }
        }

        public static string VoStatusOnHoldAuth {
            get {
                return ResourceManager.GetString("VoStatusOnHoldAuth", resourceCulture);
            }
        }

        public static string VoStatusOnHoldUnLock {
            get {
                return ResourceManager.GetString("VoStatusOnHoldUnLock", resourceCulture);
            }
        }

        public static string VoStatusOnholLocked {
            get {
                return ResourceManager.GetString("VoStatusOnholLocked", resourceCulture);
            }
        }

        public static string VoStatusPendingCancel10 {
            get {
                return ResourceManager.GetString("VoStatusPendingCancel10", resourceCulture);
            }
        }

        public static string VoStatusPendingNew10 {
            get {
                return ResourceManager.GetString("VoStatusPendingNew10", resourceCulture);
            }
        }

        public static string VoStatusPendingOnHold10 {
            get {
                return ResourceManager.GetString("VoStatusPendingOnHold10", resourceCulture);
            }
        }

        public static string VoStatusPendingReplace10 {
            get {
                return ResourceManager.GetString("VoStatusPendingReplace10", resourceCulture);
            }
        }

        public static string VoStatusRejected10 {
            get {
                return ResourceManager.GetString("VoStatusRejected10", resourceCulture);
            }
        }

        public static string VoStatusReplaced10 {
            get {
                return ResourceManager.GetString("VoStatusReplaced10", resourceCulture);
            }
        }

        public static string VoStatusUnknown {
            get {
                return ResourceManager.GetString("VoStatusUnknown", resourceCulture);
            }
        }

        public static string VwapHelp {
            get {
                return ResourceManager.GetString("VwapHelp", resourceCulture);
            }
        }

        public static string VwapInterval {
            get {
                return ResourceManager.GetString("VwapInterval", resourceCulture);
            }
        }

        public static string VwapIntervalHelp {
            get {
                return ResourceManager.GetString("VwapIntervalHelp", resourceCulture);
            }
        }

        public static string WaitCompleteEntry {
            get {
                return ResourceManager.GetString("WaitCompleteEntry", resourceCulture);
            }
        }

        public static string WaitCompleteEntryHelp {
            get {
                return ResourceManager.GetString("WaitCompleteEntryHelp", resourceCulture);
            }
        }

        public static string WaitingForStartTimeRobotStatus {
            get {
                return ResourceManager.GetString("WaitingForStartTimeRobotStatus", resourceCulture);
            }
        }

        public static string WaitingForSymbolInformation {
            get {
                return ResourceManager.GetString("WaitingForSymbolInformation", resourceCulture);
            }
        }

        public static string WaitLeg {
            get {
                return ResourceManager.GetString("WaitLeg", resourceCulture);
            }
        }

        public static string Warning_ {
            get {
                return ResourceManager.GetString("Warning_", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap warning_32_32 {
            get {
                object obj = ResourceManager.GetObject("warning_32_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap warning_icon {
            get {
                object obj = ResourceManager.GetObject("warning_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string WarningDebugOptionActivated {
            get {
                return ResourceManager.GetString("WarningDebugOptionActivated", resourceCulture);
            }
        }

        public static string WarningInX {
            get {
                return ResourceManager.GetString("WarningInX", resourceCulture);
            }
        }

        public static string WarningRefStatus {
            get {
                return ResourceManager.GetString("WarningRefStatus", resourceCulture);
            }
        }

        public static string Warnings {
            get {
                return ResourceManager.GetString("Warnings", resourceCulture);
            }
        }

        public static string WarningShown {
            get {
                return ResourceManager.GetString("WarningShown", resourceCulture);
            }
        }

        public static string WarnToSuspendBeforeRevertOrComplete {
            get {
                return ResourceManager.GetString("WarnToSuspendBeforeRevertOrComplete", resourceCulture);
            }
        }

        public static string WeightedDiffAbrev {
            get {
                return ResourceManager.GetString("WeightedDiffAbrev", resourceCulture);
            }
        }

        public static string WeightedDifference {
            get {
                return ResourceManager.GetString("WeightedDifference", resourceCulture);
            }
        }

        public static string WelcomeToFastTrader {
            get {
                return ResourceManager.GetString("WelcomeToFastTrader", resourceCulture);
            }
        }

        public static string WhenLoadingX {
            get {
                return ResourceManager.GetString("WhenLoadingX", resourceCulture);
            }
        }

        public static string WillAffectXOrdersWithYOpenQty {
            get {
                return ResourceManager.GetString("WillAffectXOrdersWithYOpenQty", resourceCulture);
            }
        }

        public static string WillBeCopied {
            get {
                return ResourceManager.GetString("WillBeCopied", resourceCulture);
            }
        }

        public static string WillRunForX {
            get {
                return ResourceManager.GetString("WillRunForX", resourceCulture);
            }
        }

        public static string WindowsNativeEngine {
            get {
                return ResourceManager.GetString("WindowsNativeEngine", resourceCulture);
            }
        }

        public static string WithXRefY {
            get {
                return ResourceManager.GetString("WithXRefY", resourceCulture);
            }
        }

        public static string WmpEngine {
            get {
                return ResourceManager.GetString("WmpEngine", resourceCulture);
            }
        }

        public static string WontExecute6 {
            get {
                return ResourceManager.GetString("WontExecute6", resourceCulture);
            }
        }

        public static string WontWorkForDirectionalOrders {
            get {
                return ResourceManager.GetString("WontWorkForDirectionalOrders", resourceCulture);
            }
        }

        public static string WorkDayAcronym {
            get {
                return ResourceManager.GetString("WorkDayAcronym", resourceCulture);
            }
        }

        public static string WorkDaysAbrev8 {
            get {
                return ResourceManager.GetString("WorkDaysAbrev8", resourceCulture);
            }
        }

        public static string WorkDaysUndAbrev10 {
            get {
                return ResourceManager.GetString("WorkDaysUndAbrev10", resourceCulture);
            }
        }

        public static string WorkingPerfectly {
            get {
                return ResourceManager.GetString("WorkingPerfectly", resourceCulture);
            }
        }

        public static string WouldBestOffer {
            get {
                return ResourceManager.GetString("WouldBestOffer", resourceCulture);
            }
        }

        public static string WouldLikeToAdjust {
            get {
                return ResourceManager.GetString("WouldLikeToAdjust", resourceCulture);
            }
        }

        public static string WouldPlaceBidAsk {
            get {
                return ResourceManager.GetString("WouldPlaceBidAsk", resourceCulture);
            }
        }

        public static string WouldPriceAbrev8 {
            get {
                return ResourceManager.GetString("WouldPriceAbrev8", resourceCulture);
            }
        }

        public static string WouldPriceTitle {
            get {
                return ResourceManager.GetString("WouldPriceTitle", resourceCulture);
            }
        }

        public static string X0AndX1 {
            get {
                return ResourceManager.GetString("X0AndX1", resourceCulture);
            }
        }

        public static string X0AndX1CantBothBeX2 {
            get {
                return ResourceManager.GetString("X0AndX1CantBothBeX2", resourceCulture);
            }
        }

        public static string X0BIOrdersWithNoExecutions {
            get {
                return ResourceManager.GetString("X0BIOrdersWithNoExecutions", resourceCulture);
            }
        }

        public static string X0BiOrdersWithX1ExecutedAtX2 {
            get {
                return ResourceManager.GetString("X0BiOrdersWithX1ExecutedAtX2", resourceCulture);
            }
        }

        public static string X0ColumnsWithFieldsX1 {
            get {
                return ResourceManager.GetString("X0ColumnsWithFieldsX1", resourceCulture);
            }
        }

        public static string X0OfX1 {
            get {
                return ResourceManager.GetString("X0OfX1", resourceCulture);
            }
        }

        public static string X0OfX1LinesHaveNoPxAndWillExecuteAtMarketPrice {
            get {
                return ResourceManager.GetString("X0OfX1LinesHaveNoPxAndWillExecuteAtMarketPrice", resourceCulture);
            }
        }

        public static string X0OpenManualOrdersWillBeCancelledConsiderSuspending {
            get {
                return ResourceManager.GetString("X0OpenManualOrdersWillBeCancelledConsiderSuspending", resourceCulture);
            }
        }

        public static string X0OrdersInsertedYesterdayWontBeIncludedOnTheReport {
            get {
                return ResourceManager.GetString("X0OrdersInsertedYesterdayWontBeIncludedOnTheReport", resourceCulture);
            }
        }

        public static string X0OutOfProcessedItensX1 {
            get {
                return ResourceManager.GetString("X0OutOfProcessedItensX1", resourceCulture);
            }
        }

        public static string X0PercFromLastTradeAbrev4 {
            get {
                return ResourceManager.GetString("X0PercFromLastTradeAbrev4", resourceCulture);
            }
        }

        public static string X0SecuritiesWithoutX1Abrev4 {
            get {
                return ResourceManager.GetString("X0SecuritiesWithoutX1Abrev4", resourceCulture);
            }
        }

        public static string X0WithX1Confirmations {
            get {
                return ResourceManager.GetString("X0WithX1Confirmations", resourceCulture);
            }
        }

        public static string XAfterY {
            get {
                return ResourceManager.GetString("XAfterY", resourceCulture);
            }
        }

        public static string XAllFilteredOrders {
            get {
                return ResourceManager.GetString("XAllFilteredOrders", resourceCulture);
            }
        }

        public static string XAllOrders {
            get {
                return ResourceManager.GetString("XAllOrders", resourceCulture);
            }
        }

        public static string XAndYWaitingQuotes12 {
            get {
                return ResourceManager.GetString("XAndYWaitingQuotes12", resourceCulture);
            }
        }

        public static string XAtPxY {
            get {
                return ResourceManager.GetString("XAtPxY", resourceCulture);
            }
        }

        public static string XDays {
            get {
                return ResourceManager.GetString("XDays", resourceCulture);
            }
        }

        public static string XFieldsHidden {
            get {
                return ResourceManager.GetString("XFieldsHidden", resourceCulture);
            }
        }

        public static string XFilledButYNotFilledVerify {
            get {
                return ResourceManager.GetString("XFilledButYNotFilledVerify", resourceCulture);
            }
        }

        public static string XInX {
            get {
                return ResourceManager.GetString("XInX", resourceCulture);
            }
        }

        public static string XIsDisabled {
            get {
                return ResourceManager.GetString("XIsDisabled", resourceCulture);
            }
        }

        public static string XIsOffOnLoginScreen {
            get {
                return ResourceManager.GetString("XIsOffOnLoginScreen", resourceCulture);
            }
        }

        public static string XItemsHidden {
            get {
                return ResourceManager.GetString("XItemsHidden", resourceCulture);
            }
        }

        public static string XLoadedFromLocalFile {
            get {
                return ResourceManager.GetString("XLoadedFromLocalFile", resourceCulture);
            }
        }

        public static string XNotFound {
            get {
                return ResourceManager.GetString("XNotFound", resourceCulture);
            }
        }

        public static string XTimeRemaining {
            get {
                return ResourceManager.GetString("XTimeRemaining", resourceCulture);
            }
        }

        public static string XWaitingQuotes12 {
            get {
                return ResourceManager.GetString("XWaitingQuotes12", resourceCulture);
            }
        }

        public static string XWouldExceedAllowedMaximum {
            get {
                return ResourceManager.GetString("XWouldExceedAllowedMaximum", resourceCulture);
            }
        }

        public static string YearlyRateAbrev10 {
            get {
                return ResourceManager.GetString("YearlyRateAbrev10", resourceCulture);
            }
        }

        public static string YearlyRateUndAbrev10 {
            get {
                return ResourceManager.GetString("YearlyRateUndAbrev10", resourceCulture);
            }
        }

        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }

        public static string YouAreConnectedToAServerWithNoSentOrders {
            get {
                return ResourceManager.GetString("YouAreConnectedToAServerWithNoSentOrders", resourceCulture);
            }
        }

        public static string YouAreNotLoggedOnCantAccessConfigValues {
            get {
                return ResourceManager.GetString("YouAreNotLoggedOnCantAccessConfigValues", resourceCulture);
            }
        }

        public static string YouCanOnlyReplaceASingleManualOrder {
            get {
                return ResourceManager.GetString("YouCanOnlyReplaceASingleManualOrder", resourceCulture);
            }
        }

        public static string YouCantApproveMultipleOrders {
            get {
                return ResourceManager.GetString("YouCantApproveMultipleOrders", resourceCulture);
            }
        }

        public static string YouCantReplaceOrderXFromTicket {
            get {
                return ResourceManager.GetString("YouCantReplaceOrderXFromTicket", resourceCulture);
            }
        }

        public static string YouCantReplaceOrderXFromTicketAfterOrderSentToTheExchange {
            get {
                return ResourceManager.GetString("YouCantReplaceOrderXFromTicketAfterOrderSentToTheExchange", resourceCulture);
            }
        }

        public static string YouHaventSeenX0OfX1ItemsContinue {
            get {
                return ResourceManager.GetString("YouHaventSeenX0OfX1ItemsContinue", resourceCulture);
            }
        }

        public static string YouImportedMoreColumnsThanConfigured {
            get {
                return ResourceManager.GetString("YouImportedMoreColumnsThanConfigured", resourceCulture);
            }
        }

        public static string YouMayAlsoImportX0ColumnsWhichWillBeMergedToTypeX1InFormatX2 {
            get {
                return ResourceManager.GetString("YouMayAlsoImportX0ColumnsWhichWillBeMergedToTypeX1InFormatX2", resourceCulture);
            }
        }

        public static string YouMustSelectAtMostXOrdersToResendOrder {
            get {
                return ResourceManager.GetString("YouMustSelectAtMostXOrdersToResendOrder", resourceCulture);
            }
        }

        public static string YourRequestMayFail {
            get {
                return ResourceManager.GetString("YourRequestMayFail", resourceCulture);
            }
        }

        public static string Youtube {
            get {
                return ResourceManager.GetString("Youtube", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap youtube_icon {
            get {
                object obj = ResourceManager.GetObject("youtube_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string YoutubeHelp {
            get {
                return ResourceManager.GetString("YoutubeHelp", resourceCulture);
            }
        }

        public static string ZeroOrNegativePriceNotAllowedForX {
            get {
                return ResourceManager.GetString("ZeroOrNegativePriceNotAllowedForX", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap zoom_more_18 {
            get {
                object obj = ResourceManager.GetObject("zoom_more_18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string SendToMemoField {
            get {
                return ResourceManager.GetString("SendToMemoField", resourceCulture);
            }
        }

        public static string UserOnly {
            get {
                return ResourceManager.GetString("UserOnly", resourceCulture);
            }
        }

        public static string OnBehalfOfTrader {
            get {
                return ResourceManager.GetString("OnBehalfOfTrader", resourceCulture);
            }
        }

        public static string BasketEdit {
            get {
                return ResourceManager.GetString("BasketEdit", resourceCulture);
            }
        }

        public static string OrderReplacedReopenTicket {
            get {
                return ResourceManager.GetString("OrderReplacedReopenTicket", resourceCulture);
            }
        }

        public static string TriggerCondList {
            get {
                return ResourceManager.GetString("TriggerCondList", resourceCulture);
            }
        }

        public static string TriggerEdit {
            get {
                return ResourceManager.GetString("TriggerEdit", resourceCulture);
            }
        }

        public static string NoItemSelected {
            get {
                return ResourceManager.GetString("NoItemSelected", resourceCulture);
            }
        }

        public static string StatementXImplementsNoControl {
            get {
                return ResourceManager.GetString("StatementXImplementsNoControl", resourceCulture);
            }
        }

        public static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }

        public static string RemoveItem {
            get {
                return ResourceManager.GetString("RemoveItem", resourceCulture);
            }
        }

        public static string ThereArePendingEditsApply {
            get {
                return ResourceManager.GetString("ThereArePendingEditsApply", resourceCulture);
            }
        }

        public static string AnIdenticalItemAlreadyExistsCreateNew {
            get {
                return ResourceManager.GetString("AnIdenticalItemAlreadyExistsCreateNew", resourceCulture);
            }
        }

        public static string TriggerReached {
            get {
                return ResourceManager.GetString("TriggerReached", resourceCulture);
            }
        }

        public static string AuctionSymbolsMonitor {
            get {
                return ResourceManager.GetString("AuctionSymbolsMonitor", resourceCulture);
            }
        }

        public static string QuotesTitle {
            get {
                return ResourceManager.GetString("QuotesTitle", resourceCulture);
            }
        }

        public static string BookTitle {
            get {
                return ResourceManager.GetString("BookTitle", resourceCulture);
            }
        }

        public static string TradesTitle {
            get {
                return ResourceManager.GetString("TradesTitle", resourceCulture);
            }
        }

        public static string NotRequested {
            get {
                return ResourceManager.GetString("NotRequested", resourceCulture);
            }
        }

        public static string CopyBiOrderIdAsInOriginal {
            get {
                return ResourceManager.GetString("CopyBiOrderIdAsInOriginal", resourceCulture);
            }
        }

        public static string StrategyXDoesNotSupportExecCoefCalculation {
            get {
                return ResourceManager.GetString("StrategyXDoesNotSupportExecCoefCalculation", resourceCulture);
            }
        }

        public static string MergedExecCoef {
            get {
                return ResourceManager.GetString("MergedExecCoef", resourceCulture);
            }
        }

        public static string SelectTwoDifferentRobotOrdersToCalculateMergedValueForX {
            get {
                return ResourceManager.GetString("SelectTwoDifferentRobotOrdersToCalculateMergedValueForX", resourceCulture);
            }
        }

        public static string Pay {
            get {
                return ResourceManager.GetString("Pay", resourceCulture);
            }
        }

        public static string Receive {
            get {
                return ResourceManager.GetString("Receive", resourceCulture);
            }
        }

        public static string ManualTurnedOn {
            get {
                return ResourceManager.GetString("ManualTurnedOn", resourceCulture);
            }
        }

        public static string ManualTurnedOff {
            get {
                return ResourceManager.GetString("ManualTurnedOff", resourceCulture);
            }
        }

        public static string ReasonChangedFromXToY {
            get {
                return ResourceManager.GetString("ReasonChangedFromXToY", resourceCulture);
            }
        }

        public static string ReorderTab {
            get {
                return ResourceManager.GetString("ReorderTab", resourceCulture);
            }
        }

        public static string ToLeft {
            get {
                return ResourceManager.GetString("ToLeft", resourceCulture);
            }
        }

        public static string ToRight {
            get {
                return ResourceManager.GetString("ToRight", resourceCulture);
            }
        }

        public static string DuplicateTab {
            get {
                return ResourceManager.GetString("DuplicateTab", resourceCulture);
            }
        }

        public static string DetachWindow {
            get {
                return ResourceManager.GetString("DetachWindow", resourceCulture);
            }
        }

        public static string AttachWindow {
            get {
                return ResourceManager.GetString("AttachWindow", resourceCulture);
            }
        }

        public static string RenameWindow {
            get {
                return ResourceManager.GetString("RenameWindow", resourceCulture);
            }
        }

        public static string TopMostTitle {
            get {
                return ResourceManager.GetString("TopMostTitle", resourceCulture);
            }
        }

        public static string BlockClosing {
            get {
                return ResourceManager.GetString("BlockClosing", resourceCulture);
            }
        }

        public static System.Drawing.Icon Logo___Icone {
            get {
                object obj = ResourceManager.GetObject("Logo___Icone", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

    }
}
