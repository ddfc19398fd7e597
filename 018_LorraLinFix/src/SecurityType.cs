using System; 
using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Define the class of security
	/// </summary>
	public enum SecurityType : ushort 
	{
        /// <summary>
        /// Members after Unknown are numbered implicitly in order, so inserting a member renumbers
        /// every member after it.
        /// </summary>
        Unknown = 0,

        /// <summary>
		/// Treasury
		/// </summary>
		Treasury,

		/// <summary>
		/// A Provincial Bond
		/// </summary>
		Province,

		/// <summary>
		/// Agency - a FGCI security guaranteed by Ginnie Mae
		/// </summary>
		Agency,

		/// <summary>
		/// Mortgage backed security
		/// </summary>
		Mortgage,

		/// <summary>
		/// Commercial Paper - a short term debt obligation
		/// </summary>
		Cp,

		/// <summary>
		/// A corporate bond
		/// </summary>
		Corp,

		/// <summary>
		/// Common or preferred stock
		/// </summary>
		Equity,

		/// <summary>
		/// Supranational - debt of a Supranational, e.g. World Bank
		/// </summary>
		Supra,

		/// <summary>
		/// Cash
		/// </summary>
		Cash,

		/// <summary>
		/// Euro Supranational = debt of a Supranational whose coupon or 
		/// principal payment is denominated in Euro Currency.
		/// </summary>
		Eusupra,

		/// <summary>
		/// credit-Linked = Notes that derive their value from the credit 
		/// characteristics of an underlying asset.
		/// </summary>
		Xlinkd,

		/// <summary>
		/// Structured Notes
		/// </summary>
		Struct,

		/// <summary>
		/// Yankee Corporate Debt = A USD corporate bond issued in the US by a foreign corporation.
		/// </summary>
		Yank,

		/// <summary>
		/// Foreign debt = A corporate bond issued in a foreign market by a foreign corporation in the foreign currency.
		/// </summary>
		For,

		/// <summary>
		/// Common Stock = Ownership in a company.
		/// </summary>
		Cs,

		/// <summary>
		/// Preferred Stock
		/// </summary>
		Ps,

		/// <summary>
		/// Brandy - A Brady Bond, debt issued under the Brady Plan to facilitate the restructuring of nonperforming loans.
		/// </summary>
		Brandy,

		/// <summary>
		/// Index - A composite of underlyer prices such as a stock index.
		/// </summary>
		Index,

		/// <summary>
		/// multileg security
		/// </summary>
		Mleg,

		/// <summary>
		/// none
		/// </summary>
		None,
		/// <summary>
		/// wildcard - used for GetSecurities command
		/// </summary>
		Wildcard
	}
}
