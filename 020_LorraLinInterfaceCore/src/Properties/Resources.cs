/*
 * Exposes named text and image resources as static, get-only properties, each fetching its value
 * under a fixed string key through ResourceManager with resourceCulture as the culture argument.
 * Text properties return what GetString yields, unchanged. Image properties call GetObject and
 * cast the resulting object to System.Drawing.Bitmap. No property keeps its result in a field, so
 * every read is a new lookup, and a change to resourceCulture between two reads shows up on the
 * second one. In every getter the key literal is spelled exactly like the property name, so the
 * name tells a reader which entry is read.
 */
namespace LorraLin.Interface.Core.Properties {
    public partial class Resources {
        
        /// <summary>
        /// Only a get accessor is declared, so assigning to this property does not compile. Callers
        /// read it as Resources.BuyJumpQty without creating an instance.
        /// </summary>
        public static string BuyJumpQty {
            get {
                // The key is a string literal, not taken from the property name at run time.
                // Renaming the property keeps reading the same entry, while editing the literal
                // points the getter at a different one.
                return ResourceManager.GetString("BuyJumpQty", resourceCulture);
            }
        }
        
        public static string BuyLimit {
            // Nothing is cached. Each access calls GetString again, so two reads of BuyLimit can
            // return different text if resourceCulture changed in between.
            get {
                // resourceCulture is passed on each call rather than captured once. The text
                // follows the culture held in that field at the moment of the read.
                return ResourceManager.GetString("BuyLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// As in every getter here, the key matches the property name letter for letter. A new
        /// property added in this pattern should keep that match so the name stays a reliable guide
        /// to its entry.
        /// </summary>
        public static string BuyMaxVolumeParticipation {
            get {
                return ResourceManager.GetString("BuyMaxVolumeParticipation", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter and the next share the stem BuyMinPriceLimit but use separate keys. Each
        /// needs its own entry, and editing one leaves the other's text unchanged.
        /// </summary>
        public static string BuyMinPriceLimitBasket {
            get {
                return ResourceManager.GetString("BuyMinPriceLimitBasket", resourceCulture);
            }
        }
        
        public static string BuyMinPriceLimitTitle {
            get {
                return ResourceManager.GetString("BuyMinPriceLimitTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// BuyMissLegQty and BuyPartialMissLegQty are unrelated keys as far as the lookup is
        /// concerned. One key containing the other's words has no effect on which entry is found.
        /// </summary>
        public static string BuyMissLegQty {
            get {
                return ResourceManager.GetString("BuyMissLegQty", resourceCulture);
            }
        }
        
        /// <summary>
        /// No formatting, trimming or substitution happens in this getter. Anything a caller needs
        /// to insert into the text has to be applied after the read, for example through string
        /// formatting on the returned value.
        /// </summary>
        public static string BuyOrderOfXExecuted {
            get {
                return ResourceManager.GetString("BuyOrderOfXExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit belongs to the key itself, so "BuyOrSell4" is a distinct entry from
        /// any key without it.
        /// </summary>
        public static string BuyOrSell4 {
            get {
                return ResourceManager.GetString("BuyOrSell4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read independently of BuyMissLegQty above. Changing the text for the partial case does
        /// not touch the full case, and the reverse holds too.
        /// </summary>
        public static string BuyPartialMissLegQty {
            get {
                return ResourceManager.GetString("BuyPartialMissLegQty", resourceCulture);
            }
        }
        
        public static string BuyPriceLimitTitle {
            get {
                return ResourceManager.GetString("BuyPriceLimitTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 8 is part of the literal key "BuyQtyTitle8", so the lookup does not relate it to any
        /// other BuyQtyTitle entry.
        /// </summary>
        public static string BuyQtyTitle8 {
            get {
                return ResourceManager.GetString("BuyQtyTitle8", resourceCulture);
            }
        }
        
        public static string BuySecurity {
            get {
                return ResourceManager.GetString("BuySecurity", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the property's exact spelling. Changing only the property name would not
        /// alter the lookup, and changing only the literal would look for an entry under the new
        /// spelling instead.
        /// </summary>
        public static string BuySelltollTooHigh {
            get {
                return ResourceManager.GetString("BuySelltollTooHigh", resourceCulture);
            }
        }
        
        public static string BuySymbolHelp {
            get {
                return ResourceManager.GetString("BuySymbolHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// This and the next getter share the stem BuyUndSymbolAbrev and differ only in the
        /// trailing number. They read two separate entries, so each variant is maintained on its
        /// own.
        /// </summary>
        public static string BuyUndSymbolAbrev16 {
            get {
                return ResourceManager.GetString("BuyUndSymbolAbrev16", resourceCulture);
            }
        }
        
        public static string BuyUndSymbolAbrev8 {
            get {
                return ResourceManager.GetString("BuyUndSymbolAbrev8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the text getters above, this returns the lookup result directly with no fallback
        /// value of its own.
        /// </summary>
        public static string BuyWorkDays {
            get {
                return ResourceManager.GetString("BuyWorkDays", resourceCulture);
            }
        }
        
        /// <summary>
        /// First of three getters on the stem BvspBrokerageDeduction: the bare key, then Help, then
        /// Title. Each is a separate lookup, so the three texts can be edited and localized
        /// independently.
        /// </summary>
        public static string BvspBrokerageDeduction {
            get {
                return ResourceManager.GetString("BvspBrokerageDeduction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Help variant of the trio above. Callers pick the variant by property, since no
        /// getter here takes an argument.
        /// </summary>
        public static string BvspBrokerageDeductionHelp {
            get {
                return ResourceManager.GetString("BvspBrokerageDeductionHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title variant closing the BvspBrokerageDeduction trio. The same three-key layout appears
        /// again for BvspFee and CalculateBvspBrokerage below.
        /// </summary>
        public static string BvspBrokerageDeductionTitle {
            get {
                return ResourceManager.GetString("BvspBrokerageDeductionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Opens the BvspFee trio, laid out like the BvspBrokerageDeduction group: bare key, Help,
        /// Title.
        /// </summary>
        public static string BvspFee {
            get {
                return ResourceManager.GetString("BvspFee", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads only the Help entry. The bare BvspFee text and the Title text come from their own
        /// getters and keys.
        /// </summary>
        public static string BvspFeeHelp {
            get {
                return ResourceManager.GetString("BvspFeeHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Completes the BvspFee trio. An entry absent under this key touches only reads of this
        /// property, since no getter here falls back to another key.
        /// </summary>
        public static string BvspFeeTitle {
            get {
                return ResourceManager.GetString("BvspFeeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key like "ByX" is still looked up exactly as written. This getter does not
        /// interpret its letters.
        /// </summary>
        public static string ByX {
            get {
                return ResourceManager.GetString("ByX", resourceCulture);
            }
        }
        
        /// <summary>
        /// Third trio on the stem CalculateBvspBrokerage, with the same Help and Title companions
        /// as the two groups above.
        /// </summary>
        public static string CalculateBvspBrokerage {
            get {
                return ResourceManager.GetString("CalculateBvspBrokerage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Help companion of CalculateBvspBrokerage, fetched by its own call with the current
        /// resourceCulture.
        /// </summary>
        public static string CalculateBvspBrokerageHelp {
            get {
                return ResourceManager.GetString("CalculateBvspBrokerageHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title companion that ends the CalculateBvspBrokerage trio.
        /// </summary>
        public static string CalculateBvspBrokerageTitle {
            get {
                return ResourceManager.GetString("CalculateBvspBrokerageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap calendar {
            // Unlike the text getters, this one uses GetObject, which returns object, because the
            // entry is read as an image and must be cast to Bitmap.
            get {
                // The untyped result is held in a local so the conversion happens in one place on
                // the next line.
                object obj = ResourceManager.GetObject("calendar", resourceCulture);
                // The explicit cast is checked at run time. A null obj becomes a null Bitmap,
                // while an object of any type other than Bitmap or a subclass throws
                // InvalidCastException here. For example, a text entry stored under "calendar"
                // would fail on this line during the read.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Plain text lookup. It sits between two image getters, but its type and call differ from
        /// theirs: string and GetString.
        /// </summary>
        public static string CallsRefOptions {
            get {
                return ResourceManager.GetString("CallsRefOptions", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is long but is still one opaque string. Nothing in the getter splits, parses or
        /// checks it.
        /// </summary>
        public static string CanAssignRobotOrderToBiOrderAlreadyAssigned {
            get {
                return ResourceManager.GetString("CanAssignRobotOrderToBiOrderAlreadyAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cancel and CancelAction on the next getter are separate keys, so the two can hold
        /// different texts without any code change.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads only the "CancelAction" entry. The shorter "Cancel" key above has no effect on
        /// this lookup.
        /// </summary>
        public static string CancelAction {
            get {
                return ResourceManager.GetString("CancelAction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned exactly as the lookup yields it. This getter never builds or combines text.
        /// </summary>
        public static string CancellationReason {
            get {
                return ResourceManager.GetString("CancellationReason", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cancelled and CancelledFem further down are distinct keys, so each wording is kept as
        /// its own entry.
        /// </summary>
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        public static string CancelledBy {
            get {
                return ResourceManager.GetString("CancelledBy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate entry from Cancelled. Callers choose between them by reading the matching
        /// property.
        /// </summary>
        public static string CancelledFem {
            get {
                return ResourceManager.GetString("CancelledFem", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read performs a fresh GetString call, as with every text getter in this class.
        /// </summary>
        public static string Cancelling {
            get {
                return ResourceManager.GetString("Cancelling", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long descriptive key read as a single literal. Renaming this property would not rename
        /// the entry it reads.
        /// </summary>
        public static string CancelPendingBecauseOfOpenSentOrders {
            get {
                return ResourceManager.GetString("CancelPendingBecauseOfOpenSentOrders", resourceCulture);
            }
        }
        
        /// <summary>
        /// Singular form. The plural-style text comes from CancelXSelectedRobotOrders, a different
        /// key.
        /// </summary>
        public static string CancelSelectedRobotOrder {
            get {
                return ResourceManager.GetString("CancelSelectedRobotOrder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any value the caller wants to put into this text must be applied to the returned string
        /// afterwards. The getter returns it untouched.
        /// </summary>
        public static string CancelXSelectedRobotOrders {
            get {
                return ResourceManager.GetString("CancelXSelectedRobotOrders", resourceCulture);
            }
        }
        
        /// <summary>
        /// One of several keys starting with "Cant". The shared prefix has no meaning to the
        /// lookup, which matches whole keys only.
        /// </summary>
        public static string CantAssignValueXToY {
            get {
                return ResourceManager.GetString("CantAssignValueXToY", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain text getter with no branching. Its result depends only on the key literal and the
        /// current resourceCulture.
        /// </summary>
        public static string CantAttachFormBlocked {
            get {
                return ResourceManager.GetString("CantAttachFormBlocked", resourceCulture);
            }
        }
        
        public static string CantCalculateCashQty {
            get {
                return ResourceManager.GetString("CantCalculateCashQty", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key includes "X0" as ordinary characters. The lookup treats
        /// "CantCloseFormX0ClosingBlocked" as a single literal.
        /// </summary>
        public static string CantCloseFormX0ClosingBlocked {
            get {
                return ResourceManager.GetString("CantCloseFormX0ClosingBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        /// The longest key in this group. It is passed whole to GetString, and the property name
        /// repeats it exactly.
        /// </summary>
        public static string CantCreateOrReplaceOrderWithOrderIdAssignedAsOrigHandlStructWasLost {
            get {
                return ResourceManager.GetString("CantCreateOrReplaceOrderWithOrderIdAssignedAsOrigHandlStructWasLost", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another "Cant" key with "X0" inside, read the same way as the others: one literal,
        /// current culture, no caching.
        /// </summary>
        public static string CantFillCashQtyForNegativePxSymbolX0 {
            get {
                return ResourceManager.GetString("CantFillCashQtyForNegativePxSymbolX0", resourceCulture);
            }
        }
        
        /// <summary>
        /// Independent of CantImportBasketWithSpreadMethod below, even though both begin with
        /// CantImportBasket.
        /// </summary>
        public static string CantImportBasketBecauseofX {
            get {
                return ResourceManager.GetString("CantImportBasketBecauseofX", resourceCulture);
            }
        }
        
        public static string CantImportBasketWithSpreadMethod {
            get {
                return ResourceManager.GetString("CantImportBasketWithSpreadMethod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text getter. Because the getter is static, reads from different callers all go through
        /// the same ResourceManager and resourceCulture.
        /// </summary>
        public static string CantIncrementRoSymbolNotFound {
            get {
                return ResourceManager.GetString("CantIncrementRoSymbolNotFound", resourceCulture);
            }
        }
        
        public static string CantMergeVoForBasketImport {
            get {
                return ResourceManager.GetString("CantMergeVoForBasketImport", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same pattern as the surrounding getters. Only the key literal differs.
        /// </summary>
        public static string CantOperateSkewOfFutureOptions {
            get {
                return ResourceManager.GetString("CantOperateSkewOfFutureOptions", resourceCulture);
            }
        }
        
        public static string CantPlaceOrderBlockAssetPermission {
            get {
                return ResourceManager.GetString("CantPlaceOrderBlockAssetPermission", resourceCulture);
            }
        }
        
        /// <summary>
        /// CantReplaceFieldOnThisStrategy opens a run of CantReplace keys, each a separate entry
        /// and a separate property.
        /// </summary>
        public static string CantReplaceFieldOnThisStrategy {
            get {
                return ResourceManager.GetString("CantReplaceFieldOnThisStrategy", resourceCulture);
            }
        }
        
        public static string CantReplaceFinishedRobotOrders {
            get {
                return ResourceManager.GetString("CantReplaceFinishedRobotOrders", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads only its own entry. The other CantReplace getters next to it do not share its
        /// result.
        /// </summary>
        public static string CantReplaceNegativeVoId {
            get {
                return ResourceManager.GetString("CantReplaceNegativeVoId", resourceCulture);
            }
        }
        
        public static string CantReplaceOnStatusOrder {
            get {
                return ResourceManager.GetString("CantReplaceOnStatusOrder", resourceCulture);
            }
        }
        
        /// <summary>
        /// CantSendTheseOrders and CantSendX0ForX1 below are distinct keys with no fallback between
        /// them.
        /// </summary>
        public static string CantSendTheseOrders {
            get {
                return ResourceManager.GetString("CantSendTheseOrders", resourceCulture);
            }
        }
        
        public static string CantSendX0ForX1 {
            get {
                return ResourceManager.GetString("CantSendX0ForX1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling "CantShowWndow" used by the property. Changing one without
        /// the other breaks the letter-for-letter match the rest of the class keeps.
        /// </summary>
        public static string CantShowWndow {
            get {
                return ResourceManager.GetString("CantShowWndow", resourceCulture);
            }
        }
        
        public static string CantTradeVolOnOptionsExpireDate {
            get {
                return ResourceManager.GetString("CantTradeVolOnOptionsExpireDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long key read as one literal with the current culture, like the others.
        /// </summary>
        public static string CantUseJumpCorrectQtyWithExecutionOptionOnLimit {
            get {
                return ResourceManager.GetString("CantUseJumpCorrectQtyWithExecutionOptionOnLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cash, Cash4 and Cash6 are three separate keys. The trailing digits are part of the key,
        /// so each text is stored and localized on its own.
        /// </summary>
        public static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second of the three Cash keys, read by its own GetString call.
        /// </summary>
        public static string Cash4 {
            get {
                return ResourceManager.GetString("Cash4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last of the three Cash keys. Editing its entry leaves Cash and Cash4 as they were.
        /// </summary>
        public static string Cash6 {
            get {
                return ResourceManager.GetString("Cash6", resourceCulture);
            }
        }
        
        /// <summary>
        /// CashCarry keys start here and run through several getters. Each is a distinct lookup.
        /// </summary>
        public static string CashCarryBasketStrategy {
            get {
                return ResourceManager.GetString("CashCarryBasketStrategy", resourceCulture);
            }
        }
        
        public static string CashCarryOnCloseTitle {
            get {
                return ResourceManager.GetString("CashCarryOnCloseTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text getter whose key names an error case. It only returns text; raising or reporting
        /// any error is up to the caller.
        /// </summary>
        public static string CashCarryStockNullSymbolError {
            get {
                return ResourceManager.GetString("CashCarryStockNullSymbolError", resourceCulture);
            }
        }
        
        public static string CashCarryStrategy {
            get {
                return ResourceManager.GetString("CashCarryStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        /// CashDiffAbrev and the CashDifference keys below use different stems, so a search by one
        /// prefix will not find the other.
        /// </summary>
        public static string CashDiffAbrev {
            get {
                return ResourceManager.GetString("CashDiffAbrev", resourceCulture);
            }
        }
        
        /// <summary>
        /// Help companion on the CashDifference stem, paired with the Title getter that follows.
        /// </summary>
        public static string CashDifferenceHelp {
            get {
                return ResourceManager.GetString("CashDifferenceHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title companion on the CashDifference stem.
        /// </summary>
        public static string CashDifferenceTitle {
            get {
                return ResourceManager.GetString("CashDifferenceTitle", resourceCulture);
            }
        }
        
        public static string CashExecuteCondition {
            get {
                return ResourceManager.GetString("CashExecuteCondition", resourceCulture);
            }
        }
        
        /// <summary>
        /// CashGain, CashGainLoss and CashLoss are three separate keys, even though one key
        /// contains the words of the others.
        /// </summary>
        public static string CashGain {
            get {
                return ResourceManager.GetString("CashGain", resourceCulture);
            }
        }
        
        public static string CashGainLoss {
            get {
                return ResourceManager.GetString("CashGainLoss", resourceCulture);
            }
        }
        
        public static string CashInvestment {
            get {
                return ResourceManager.GetString("CashInvestment", resourceCulture);
            }
        }
        
        /// <summary>
        /// CashInvestmentWithdraw heads a small group with Abrev8 and Help variants, each looked up
        /// under its own key.
        /// </summary>
        public static string CashInvestmentWithdraw {
            get {
                return ResourceManager.GetString("CashInvestmentWithdraw", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Abrev8" suffix is part of the literal key, just as digits are in other keys in this
        /// class.
        /// </summary>
        public static string CashInvestmentWithdrawAbrev8 {
            get {
                return ResourceManager.GetString("CashInvestmentWithdrawAbrev8", resourceCulture);
            }
        }
        
        public static string CashInvestmentWithdrawHelp {
            get {
                return ResourceManager.GetString("CashInvestmentWithdrawHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from CashGain and CashGainLoss above. Each of the three texts is maintained
        /// individually.
        /// </summary>
        public static string CashLoss {
            get {
                return ResourceManager.GetString("CashLoss", resourceCulture);
            }
        }
        
        /// <summary>
        /// CashQty and CashQty4 below are distinct entries.
        /// </summary>
        public static string CashQty {
            get {
                return ResourceManager.GetString("CashQty", resourceCulture);
            }
        }
        
        public static string CashQty4 {
            get {
                return ResourceManager.GetString("CashQty4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as stored. Any values the caller wants shown in this text are supplied after
        /// the read, not by the getter.
        /// </summary>
        public static string CashQtyX0IsMoreThanConfiguredFatfingerX1 {
            get {
                return ResourceManager.GetString("CashQtyX0IsMoreThanConfiguredFatfingerX1", resourceCulture);
            }
        }
        
        public static string CashTwapStrategy {
            get {
                return ResourceManager.GetString("CashTwapStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last text getter before the run of ch_ images. Same GetString pattern as the rest.
        /// </summary>
        public static string CashWithdraw {
            get {
                return ResourceManager.GetString("CashWithdraw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_add_icon {
            // Image getter on the same GetObject-and-cast pattern as calendar: a null result stays
            // null, and an entry of another type throws InvalidCastException at the cast.
            get {
                object obj = ResourceManager.GetObject("ch_add_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_hover_10 {
            // First of five hover images whose keys differ only by a trailing number. Each read is
            // its own GetObject call, so a wrong entry under one key fails only that property.
            get {
                object obj = ResourceManager.GetObject("ch_button_hover_10", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_hover_2 {
            // Hover image for key suffix 2, fetched independently of the other hover keys.
            get {
                object obj = ResourceManager.GetObject("ch_button_hover_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_hover_4 {
            // Hover image for suffix 4. Like every image getter here it casts without a type
            // check, so a non-Bitmap entry throws on read.
            get {
                object obj = ResourceManager.GetObject("ch_button_hover_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_hover_6 {
            // Hover image for suffix 6, read on each access with the current resourceCulture.
            get {
                object obj = ResourceManager.GetObject("ch_button_hover_6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_hover_8 {
            // Last of the hover series, suffix 8.
            get {
                object obj = ResourceManager.GetObject("ch_button_hover_8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_normal {
            // Single normal-state image with no numbered variants, unlike the hover and press
            // series around it.
            get {
                object obj = ResourceManager.GetObject("ch_button_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_press_10 {
            // First of five press images that mirror the hover series' numbering. Each is a
            // separate key and lookup.
            get {
                object obj = ResourceManager.GetObject("ch_button_press_10", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_press_2 {
            // Press image for suffix 2.
            get {
                object obj = ResourceManager.GetObject("ch_button_press_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_press_4 {
            // Press image for suffix 4, cast to Bitmap exactly as the others are.
            get {
                object obj = ResourceManager.GetObject("ch_button_press_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_press_6 {
            // Press image for suffix 6.
            get {
                object obj = ResourceManager.GetObject("ch_button_press_6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_button_press_8 {
            // Press image for suffix 8, last of the series.
            get {
                object obj = ResourceManager.GetObject("ch_button_press_8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_subtract_icon {
            // Image getter, read and cast on every access.
            get {
                object obj = ResourceManager.GetObject("ch_subtract_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ch_toolbar_up {
            // Image getter on the same pattern. Since Bitmap derives from System.Drawing.Image,
            // the result can be passed wherever an Image is expected.
            get {
                object obj = ResourceManager.GetObject("ch_toolbar_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// One of four ChangeInterval keys here: Help, StiffMultilegHelp, StiffMultilegTitle and
        /// Title. Each has its own getter and entry.
        /// </summary>
        public static string ChangeIntervalHelp {
            get {
                return ResourceManager.GetString("ChangeIntervalHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// StiffMultileg Help variant, separate from the plain ChangeIntervalHelp above.
        /// </summary>
        public static string ChangeIntervalStiffMultilegHelp {
            get {
                return ResourceManager.GetString("ChangeIntervalStiffMultilegHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// StiffMultileg Title variant.
        /// </summary>
        public static string ChangeIntervalStiffMultilegTitle {
            get {
                return ResourceManager.GetString("ChangeIntervalStiffMultilegTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain Title variant. It comes after the StiffMultileg getters, but the order of getters
        /// has no effect on lookups.
        /// </summary>
        public static string ChangeIntervalTitle {
            get {
                return ResourceManager.GetString("ChangeIntervalTitle", resourceCulture);
            }
        }
        
        public static string ChangeOnlyAllowedWhenModifyingOrder {
            get {
                return ResourceManager.GetString("ChangeOnlyAllowedWhenModifyingOrder", resourceCulture);
            }
        }
        
        /// <summary>
        /// ChangePendingLegDec and ChangePendingLegInc are separate keys, so each text is edited on
        /// its own.
        /// </summary>
        public static string ChangePendingLegDec {
            get {
                return ResourceManager.GetString("ChangePendingLegDec", resourceCulture);
            }
        }
        
        public static string ChangePendingLegInc {
            get {
                return ResourceManager.GetString("ChangePendingLegInc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another ChangePendingLeg key. It is unrelated to the Dec and Inc entries as far as the
        /// lookup goes.
        /// </summary>
        public static string ChangePendingLegTakeTwoPercentFromLast {
            get {
                return ResourceManager.GetString("ChangePendingLegTakeTwoPercentFromLast", resourceCulture);
            }
        }
        
        /// <summary>
        /// ChangesWereMadeApply and ChangesWereMadeSave are two distinct entries read by separate
        /// getters.
        /// </summary>
        public static string ChangesWereMadeApply {
            get {
                return ResourceManager.GetString("ChangesWereMadeApply", resourceCulture);
            }
        }
        
        public static string ChangesWereMadeSave {
            get {
                return ResourceManager.GetString("ChangesWereMadeSave", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text is returned raw. Anything to be filled into it is applied by the caller after the
        /// read.
        /// </summary>
        public static string ChangingFromX0ToX1 {
            get {
                return ResourceManager.GetString("ChangingFromX0ToX1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap check_icon {
            // Image getter. A text entry stored under "check_icon" would throw
            // InvalidCastException at the cast below rather than be returned.
            get {
                object obj = ResourceManager.GetObject("check_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CheckBiAlgoOrderAutoAssignment {
            get {
                return ResourceManager.GetString("CheckBiAlgoOrderAutoAssignment", resourceCulture);
            }
        }
        
        public static string CheckBiRobotOrderAssignment {
            get {
                return ResourceManager.GetString("CheckBiRobotOrderAssignment", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain text lookup, identical in shape to the others.
        /// </summary>
        public static string CheckBoxStopTool {
            get {
                return ResourceManager.GetString("CheckBoxStopTool", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits in "CheckIfDotNet35Installed" and "CheckIfDotNet461Installed" are part of two
        /// different keys.
        /// </summary>
        public static string CheckIfDotNet35Installed {
            get {
                return ResourceManager.GetString("CheckIfDotNet35Installed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second of the two keys that differ only by their digits. Each reads its own entry.
        /// </summary>
        public static string CheckIfDotNet461Installed {
            get {
                return ResourceManager.GetString("CheckIfDotNet461Installed", resourceCulture);
            }
        }
        
        public static string CheckStrategyPermissions {
            get {
                return ResourceManager.GetString("CheckStrategyPermissions", resourceCulture);
            }
        }
        
        public static string ChosenDateInPast {
            get {
                return ResourceManager.GetString("ChosenDateInPast", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text getter. Note that it reads fresh on each access, so a long-lived caller that stores
        /// the returned string will not see later culture changes.
        /// </summary>
        public static string ClickOnChangeToAssignBIOrder {
            get {
                return ResourceManager.GetString("ClickOnChangeToAssignBIOrder", resourceCulture);
            }
        }
        
        public static string ClickOrPassMouseOverFieldForHelp {
            get {
                return ResourceManager.GetString("ClickOrPassMouseOverFieldForHelp", resourceCulture);
            }
        }
        
        public static string ClickOverFormulaTermsToEdit {
            get {
                return ResourceManager.GetString("ClickOverFormulaTermsToEdit", resourceCulture);
            }
        }
        
        public static string ClickToChange {
            get {
                return ResourceManager.GetString("ClickToChange", resourceCulture);
            }
        }
        
        /// <summary>
        /// Client, ClientAbreviation, ClientAccount and Clients are separate keys, each behind its
        /// own getter.
        /// </summary>
        public static string Client {
            get {
                return ResourceManager.GetString("Client", resourceCulture);
            }
        }
        
        public static string ClientAbreviation {
            get {
                return ResourceManager.GetString("ClientAbreviation", resourceCulture);
            }
        }
        
        public static string ClientAccount {
            get {
                return ResourceManager.GetString("ClientAccount", resourceCulture);
            }
        }
        
        public static string ClientListUpdateFromServer {
            get {
                return ResourceManager.GetString("ClientListUpdateFromServer", resourceCulture);
            }
        }
        
        public static string ClientRegistration {
            get {
                return ResourceManager.GetString("ClientRegistration", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plural form on its own key, unrelated to Client above.
        /// </summary>
        public static string Clients {
            get {
                return ResourceManager.GetString("Clients", resourceCulture);
            }
        }
        
        public static string ClipboardFormats {
            get {
                return ResourceManager.GetString("ClipboardFormats", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short key read exactly as written, with no processing of its letters.
        /// </summary>
        public static string ClockDif {
            get {
                return ResourceManager.GetString("ClockDif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close {
            // Image under "close". It is distinct from close_icon, close2, close3, close4 and the
            // other close images, each with its own key.
            get {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close_button_lorralin {
            // Image getter on the shared cast pattern, read on each access.
            get {
                object obj = ResourceManager.GetObject("close_button_lorralin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close_icon {
            get {
                object obj = ResourceManager.GetObject("close_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close_white_button {
            get {
                object obj = ResourceManager.GetObject("close_white_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close2 {
            // close2, close3 and close4 differ only by a trailing digit. They are three keys and
            // three independent lookups.
            get {
                object obj = ResourceManager.GetObject("close2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close3 {
            // Read independently of close2 and close4.
            get {
                object obj = ResourceManager.GetObject("close3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close4 {
            // Last of the numbered close images.
            get {
                object obj = ResourceManager.GetObject("close4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Text getter right after the image run. It uses GetString, so no cast is involved.
        /// </summary>
        public static string CloseAction {
            get {
                return ResourceManager.GetString("CloseAction", resourceCulture);
            }
        }
        
        public static string CloseAllFloatingWindows {
            get {
                return ResourceManager.GetString("CloseAllFloatingWindows", resourceCulture);
            }
        }
        
        public static string CloseAllTabs {
            get {
                return ResourceManager.GetString("CloseAllTabs", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each of these text getters is static and parameterless, so its result can vary only with
        /// resourceCulture and the stored entries.
        /// </summary>
        public static string CloseAuctionOnly {
            get {
                return ResourceManager.GetString("CloseAuctionOnly", resourceCulture);
            }
        }
        
        public static string ClosedRefGroup {
            get {
                return ResourceManager.GetString("ClosedRefGroup", resourceCulture);
            }
        }
        
        public static string ClosedSymbolTrading {
            get {
                return ResourceManager.GetString("ClosedSymbolTrading", resourceCulture);
            }
        }
        
        public static string CloseIncrement {
            get {
                return ResourceManager.GetString("CloseIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored text only. The getter itself performs no calculation.
        /// </summary>
        public static string ClosePxNotFoundWhenCalculatingIndex {
            get {
                return ResourceManager.GetString("ClosePxNotFoundWhenCalculatingIndex", resourceCulture);
            }
        }
        
        /// <summary>
        /// CmdArgsError and CmdArgsNotRecognized are separate entries.
        /// </summary>
        public static string CmdArgsError {
            get {
                return ResourceManager.GetString("CmdArgsError", resourceCulture);
            }
        }
        
        public static string CmdArgsNotRecognized {
            get {
                return ResourceManager.GetString("CmdArgsNotRecognized", resourceCulture);
            }
        }
        
        /// <summary>
        /// CoefExecTooltipText and CoefMercTooltipText below use separate keys despite the shared
        /// wording.
        /// </summary>
        public static string CoefExecTooltipText {
            get {
                return ResourceManager.GetString("CoefExecTooltipText", resourceCulture);
            }
        }
        
        public static string Coefficient {
            get {
                return ResourceManager.GetString("Coefficient", resourceCulture);
            }
        }
        
        public static string CoefficientAbrev4 {
            get {
                return ResourceManager.GetString("CoefficientAbrev4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the CoefficientIntoMarketWarning keys. The bare key and its two underscore
        /// variants below are three unrelated lookups.
        /// </summary>
        public static string CoefficientIntoMarketWarning {
            get {
                return ResourceManager.GetString("CoefficientIntoMarketWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore is an ordinary character of the key, so this entry has no link to the
        /// bare CoefficientIntoMarketWarning key above.
        /// </summary>
        public static string CoefficientIntoMarketWarning_SpreadWillExecuteUnless {
            get {
                return ResourceManager.GetString("CoefficientIntoMarketWarning_SpreadWillExecuteUnless", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second underscore variant. It is read by its own call and returned unchanged.
        /// </summary>
        public static string CoefficientIntoMarketWarning_ThePriceOfXVariatesY {
            get {
                return ResourceManager.GetString("CoefficientIntoMarketWarning_ThePriceOfXVariatesY", resourceCulture);
            }
        }
        
        /// <summary>
        /// Its own key, separate from the IntoMarket warnings above.
        /// </summary>
        public static string CoefficientOutOfMarketWarning {
            get {
                return ResourceManager.GetString("CoefficientOutOfMarketWarning", resourceCulture);
            }
        }
        
        public static string CoefficientWould {
            get {
                return ResourceManager.GetString("CoefficientWould", resourceCulture);
            }
        }
        
        public static string CoefMercTooltipText {
            get {
                return ResourceManager.GetString("CoefMercTooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain text getter with the same shape as the rest.
        /// </summary>
        public static string CoefUpdate {
            get {
                return ResourceManager.GetString("CoefUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap collapse_button {
            // First of four collapse images, each under its own key and cast to Bitmap on read.
            get {
                object obj = ResourceManager.GetObject("collapse_button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap collapse_icon {
            // Image getter. A null lookup result comes back as null, because casting null to a
            // reference type does not throw.
            get {
                object obj = ResourceManager.GetObject("collapse_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap collapse_pressed_icon {
            // Pressed-state collapse image, separate from collapse_icon.
            get {
                object obj = ResourceManager.GetObject("collapse_pressed_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap collapsed2 {
            // The digit in "collapsed2" belongs to the key. The getter reads it as a single
            // literal.
            get {
                object obj = ResourceManager.GetObject("collapsed2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CollectAgain {
            get {
                return ResourceManager.GetString("CollectAgain", resourceCulture);
            }
        }
        
        public static string Collecting {
            get {
                return ResourceManager.GetString("Collecting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class the simple name Color resolves to this string property, so any code in
        /// the class that needs the System.Drawing.Color type must write out its full name.
        /// </summary>
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap color_rules {
            // Image getter for "color_rules". It is distinct from the ColorRule and ColorRules
            // text keys below in both key spelling and result type.
            get {
                object obj = ResourceManager.GetObject("color_rules", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Text getter. Each of the Color keys here has its own entry.
        /// </summary>
        public static string ColorChosenColumn {
            get {
                return ResourceManager.GetString("ColorChosenColumn", resourceCulture);
            }
        }
        
        public static string ColorIsAlreadyCreated {
            get {
                return ResourceManager.GetString("ColorIsAlreadyCreated", resourceCulture);
            }
        }
        
        public static string ColorPicker {
            get {
                return ResourceManager.GetString("ColorPicker", resourceCulture);
            }
        }
        
        /// <summary>
        /// ColorRule and ColorRules are two keys that differ only by a trailing letter.
        /// </summary>
        public static string ColorRule {
            get {
                return ResourceManager.GetString("ColorRule", resourceCulture);
            }
        }
        
        public static string ColorRules {
            get {
                return ResourceManager.GetString("ColorRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_all {
            // First of four column images. The dropdown variants have their own keys.
            get {
                object obj = ResourceManager.GetObject("column_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_all_dropdown {
            // Dropdown companion of column_all, cast on read like the other images.
            get {
                object obj = ResourceManager.GetObject("column_all_dropdown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_single {
            // Image getter for "column_single".
            get {
                object obj = ResourceManager.GetObject("column_single", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap column_single_dropdown {
            // Dropdown companion of column_single.
            get {
                object obj = ResourceManager.GetObject("column_single_dropdown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Text getter. A change to resourceCulture made before this call decides which localized
        /// text comes back.
        /// </summary>
        public static string ColumnBackgroundColor {
            get {
                return ResourceManager.GetString("ColumnBackgroundColor", resourceCulture);
            }
        }
        
        public static string ColumnHasToMatchExpectedOne {
            get {
                return ResourceManager.GetString("ColumnHasToMatchExpectedOne", resourceCulture);
            }
        }
        
        public static string ColumnPattern {
            get {
                return ResourceManager.GetString("ColumnPattern", resourceCulture);
            }
        }
        
        public static string Columns {
            get {
                return ResourceManager.GetString("Columns", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "X0" and "X1" in the key are literal characters. The getter does not substitute
        /// anything.
        /// </summary>
        public static string ColumnX0IsNotValidWithX1 {
            get {
                return ResourceManager.GetString("ColumnX0IsNotValidWithX1", resourceCulture);
            }
        }
        
        public static string CombineOrderWith {
            get {
                return ResourceManager.GetString("CombineOrderWith", resourceCulture);
            }
        }
        
        /// <summary>
        /// ComboBoxAllItems, its _Orders variant and ComboBoxAllOrders are three separate entries.
        /// </summary>
        public static string ComboBoxAllItems {
            get {
                return ResourceManager.GetString("ComboBoxAllItems", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore suffix makes this a different key from ComboBoxAllItems, with no fallback
        /// between them.
        /// </summary>
        public static string ComboBoxAllItems_Orders {
            get {
                return ResourceManager.GetString("ComboBoxAllItems_Orders", resourceCulture);
            }
        }
        
        public static string ComboBoxAllOrders {
            get {
                return ResourceManager.GetString("ComboBoxAllOrders", resourceCulture);
            }
        }
        
        /// <summary>
        /// CompensateCoef heads five keys: the bare key, 12, Help, Remarks and Title. Each is read
        /// by its own getter.
        /// </summary>
        public static string CompensateCoef {
            get {
                return ResourceManager.GetString("CompensateCoef", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 12 is part of the key, like the digits in the other numbered keys.
        /// </summary>
        public static string CompensateCoef12 {
            get {
                return ResourceManager.GetString("CompensateCoef12", resourceCulture);
            }
        }
        
        /// <summary>
        /// Help variant on the CompensateCoef stem.
        /// </summary>
        public static string CompensateCoefHelp {
            get {
                return ResourceManager.GetString("CompensateCoefHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Remarks variant. It is the only getter in this file with that suffix.
        /// </summary>
        public static string CompensateCoefRemarks {
            get {
                return ResourceManager.GetString("CompensateCoefRemarks", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title variant that closes the CompensateCoef group.
        /// </summary>
        public static string CompensateCoefTitle {
            get {
                return ResourceManager.GetString("CompensateCoefTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// CompensateDifference and CompensateDifference8 are separate keys.
        /// </summary>
        public static string CompensateDifference {
            get {
                return ResourceManager.GetString("CompensateDifference", resourceCulture);
            }
        }
        
        public static string CompensateDifference8 {
            get {
                return ResourceManager.GetString("CompensateDifference8", resourceCulture);
            }
        }
        
        public static string CompSigmaWarning {
            get {
                return ResourceManager.GetString("CompSigmaWarning", resourceCulture);
            }
        }
        
        public static string ConditionIf {
            get {
                return ResourceManager.GetString("ConditionIf", resourceCulture);
            }
        }
        
        public static string ConditionResult {
            get {
                return ResourceManager.GetString("ConditionResult", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned raw. Values mentioned in the key name are not inserted by this getter.
        /// </summary>
        public static string ConditionX0MustBeX1ForX2 {
            get {
                return ResourceManager.GetString("ConditionX0MustBeX1ForX2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap config_16 {
            // Image getter. The 16 is part of the key "config_16".
            get {
                object obj = ResourceManager.GetObject("config_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Text getter. Like all of them here, it has no setter and no cache.
        /// </summary>
        public static string ConfigFileAlreadyBeingUsed {
            get {
                return ResourceManager.GetString("ConfigFileAlreadyBeingUsed", resourceCulture);
            }
        }
        
        public static string ConfigRefTime {
            get {
                return ResourceManager.GetString("ConfigRefTime", resourceCulture);
            }
        }
        
        public static string Configurations {
            get {
                return ResourceManager.GetString("Configurations", resourceCulture);
            }
        }
        
        public static string ConfigureAndExecute {
            get {
                return ResourceManager.GetString("ConfigureAndExecute", resourceCulture);
            }
        }
        
        /// <summary>
        /// Confirm and ConfirmRemovalQuestion are separate entries.
        /// </summary>
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConfirmRemovalQuestion {
            get {
                return ResourceManager.GetString("ConfirmRemovalQuestion", resourceCulture);
            }
        }
        
        public static string ConnectAction {
            get {
                return ResourceManager.GetString("ConnectAction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Connected, Connecting and ConnectingToServer are three separate keys, each with its own
        /// getter.
        /// </summary>
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }
        
        public static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        public static string ConnectingToServer {
            get {
                return ResourceManager.GetString("ConnectingToServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain text lookup on the same pattern.
        /// </summary>
        public static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        /// <summary>
        /// Conservative and Conservative_RefMode below are distinct keys, because the underscore
        /// suffix makes a new key.
        /// </summary>
        public static string Conservative {
            get {
                return ResourceManager.GetString("Conservative", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last getter in the class. It reads the underscore-suffixed key with the current
        /// resourceCulture, independently of the bare Conservative entry.
        /// </summary>
        public static string Conservative_RefMode {
            get {
                return ResourceManager.GetString("Conservative_RefMode", resourceCulture);
            }
        }
    }
}
