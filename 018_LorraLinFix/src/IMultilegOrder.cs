using LorraLin.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Order that carries its instrument legs in the Legs group instead of a single instrument.
    /// </summary>
    public interface IMultilegOrder
        : IOrder, IClOrdIDContainer, ISideContainer
    {
        /// <summary>
        /// The number of strategy legs
        /// </summary>
        [Browsable(false)]
        int NoLegs { get; set; }

        /// <summary>
        /// The strategy rule leg group.
        /// <para>Standard group data type:</para>
        /// 2005  <?quickfix message="MultilegOrder" ?>
        /// 		
        ///
        ///  <group name="NoLegs" required="N" numInGroupFieldNumber="555" numInGroupFieldRequired="N" fieldOrder="LegSymbol,LegSymbolSfx,LegSecurityID,LegSecurityIDSource,LegProduct,LegCFICode,LegSecurityType,LegMaturityMonthYear,LegMaturityDate,LegCouponPaymentDate,LegIssueDate,LegRepoCollateralSecurityType,LegRepurchaseTerm,LegRepurchaseRate,LegFactor,LegCreditRating,LegSecurityDesc,LegContractMultiplier,LegCouponRate,LegSecurityExchange,LegIssuer,EncodedLegIssuerLen,EncodedLegIssuer,LegSecurityDescLen,LegSecurityDesc,LegRatioQty,LegSide,LegCurrency,LegPool,LegDatedDate,LegContractSettlMonth,LegInterestAccrualDate">
        ///		<field name="LegSymbol" number="600" required="N"/>
        ///		<field name="LegSymbolSfx" number="601" required="N"/>
        ///		<field name="LegSecurityID" number="602" required="N"/>
        ///		<field name="LegSecurityIDSource" number="603" required="N"/>
        ///		<field name="LegProduct" number="607" required="N"/>
        ///		<field name="LegCFICode" number="608" required="N"/>
        ///		<field name="LegSecurityType" number="609" required="N"/>
        ///		<field name="LegMaturityMonthYear" number="610" required="N"/>
        ///		<field name="LegMaturityDate" number="611" required="N"/>
        ///		<field name="LegCouponPaymentDate" number="248" required="N"/>
        ///		<field name="LegIssueDate" number="249" required="N"/>
        ///		<field name="LegRepoCollateralSecurityType" number="250" required="N"/>
        ///		<field name="LegRepurchaseTerm" number="252" required="N"/>
        ///		<field name="LegRepurchaseRate" number="253" required="N"/>
        ///		<field name="LegFactor" number="253" required="N"/>
        ///		<field name="LegCreditRating" number="257" required="N"/>
        ///		<field name="LegSecurityDesc" number="620" required="N"/>
        ///		<field name="LegContractMultiplier" number="614" required="N"/>
        ///		<field name="LegCouponRate" number="615" required="N"/>
        ///		<field name="LegSecurityExchange" number="616" required="N"/>
        ///		<field name="LegIssuer" number="617" required="N"/>
        ///		<field name="EncodedLegIssuerLen" number="618" required="N"/>
        ///		<field name="EncodedLegIssuer" number="619" required="N"/>
        ///		<field name="LegSecurityDescLen" number="620" required="N"/>
        ///		<field name="LegSecurityDesc" number="621" required="N"/>
        ///		<field name="LegRatioQty" number="623" required="Y"/>
        ///		<field name="LegSide" number="624" required="N"/>
        ///		<field name="LegCurrency" number="556" required="N"/>
        ///		<field name="LegPool" number="246" required="N"/>
        ///		<field name="LegDatedDate" number="245" required="N"/>
        ///		<field name="LegContractSettlMonth" number="955" required="N"/>
        ///		<field name="LegInterestAccrualDate" number="956" required="N"/>
        ///		<component name="LegSecAltIDGrp" required="N"/>
        ///		<component name="LegStipulations" required="N"/>
        ///	</group>
        /// </summary>
        [Browsable(false)]
        IGroup<ILeg> Legs { get; }
    }
}
