/*
 * Extracts data from the text of a web page describing the bmf index: its validity date, a
 * quantity per symbol, and a reductor that scales those quantities. The constructor only stores
 * the page and the two caller-supplied patterns, and every parse runs against that stored text.
 * ParseQtys both returns the quantities and sets Reductor as a side effect, so Reductor is
 * meaningful only after that call. Parse failures surface as InvalidOperationException carrying
 * the offending text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using LorraLin.Logging;


namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Processador de string do índice da bmf.
    /// </summary>
    class IndexParser
    {
        /// <summary>
        /// Stays decimal.MinusOne until ParseQtys finds a reductor it can parse.
        /// </summary>
        public decimal Reductor
        {
            get { return _reductor; }
            set { _reductor = value; }
        }

        /// <summary>
        /// Processador de string do índice da bmf.
        /// </summary>
        public IndexParser(string str, string regexStr, string bmfBovespaReductorParseRegex)
        {
            _str = str;
            _regexStr = regexStr;
            _bmfBovespaReductorParseRegex = bmfBovespaReductorParseRegex;
        }

        /// <summary>
        /// Processa a data de validade do índice.
        /// </summary>
        public DateTime ParseValidDate()
        {
            // Captures the run of digits and slashes that follows "lida para" and ends before the
            // next "</".
            Regex regex = new Regex(@"lida para (?<date>[0-9/]+)</", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            Match m = regex.Match(_str);
            if (!m.Success)
                throw new System.InvalidOperationException("Valid date not found in webpage.");

            try
            {
                CultureInfo culture = CultureInfo.GetCultureInfo("pt-BR");
                string dateString = m.Groups["date"].Value;
                // Both two-digit and four-digit years are accepted, read with pt-BR culture rules,
                // and leading whitespace is allowed.
                return System.DateTime.ParseExact(dateString, VALID_DATE_FORMATS, culture, System.Globalization.DateTimeStyles.AllowLeadingWhite);
            }
            catch (Exception ex)
            {
                // Any parse failure is rethrown with the whole matched fragment, so the page text
                // can be inspected.
                throw new System.InvalidOperationException("Error parsing valid date '" + m.Value + "':" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Processa las cantidades do índice.
        /// </summary>
        public SortedList<string, double> ParseQtys()
        {
            SortedList<string, double> index = new SortedList<string, double>();
            CultureInfo culture = CultureInfo.GetCultureInfo("pt-BR");
            // The caller's pattern must define the named groups symbol, qty and partic, and a
            // group the pattern lacks reads as an empty string.
            Regex regex = new Regex(_regexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            MatchCollection matches = regex.Matches(_str);
            foreach (Match match in matches)
            {
                try
                {
                    string shortName = match.Groups["symbol"].Value;
                    string qty = match.Groups["qty"].Value.Trim();
                    string partic = match.Groups["partic"].Value.Trim();
                    // Rows whose partic text begins with "100" are left out of the result.
                    if (partic.StartsWith("100"))
                        continue;
                    // pt-BR uses '.' for thousands and ',' for decimals, so "1.234,5" parses as
                    // 1234.5.
                    double qtyValue = double.Parse(qty, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, culture);
                    // A symbol appearing twice makes Add throw, and that error is wrapped below
                    // like any other row failure.
                    index.Add(shortName, qtyValue);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error parsing table row '" + match.Value + "': " + ex.Message, ex);
                }
            }

            Regex regexReductor = new Regex(_bmfBovespaReductorParseRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            MatchCollection reductorMatches = regexReductor.Matches(_str);
            if (reductorMatches.Count >= 1)
            {
                // Only the first reductor match is used; extra matches are just logged.
                if (reductorMatches.Count > 1)
                    Log.Error("Multiple reducers found in parsed index: {0}", reductorMatches.Count);
                Match reductorMatch = reductorMatches[0];
                string qty = reductorMatch.Groups["qty"].Value.Trim();
                // Unparsable reductor text sets Reductor to -1 and leaves the quantities unscaled.
                if (!decimal.TryParse(qty, System.Globalization.NumberStyles.Number, culture, out _reductor))
                {
                    _reductor = decimal.MinusOne;
                }
                else if (_reductor != 1)
                {
                    // Each quantity is divided by the reductor; for example, a reductor of 2 gives
                    // a multiplier of 0.5, turning 1000 into 500. A reductor of exactly 1 keeps
                    // the list unchanged.
                    double multiplier = 1.0 / (double)_reductor;

                    SortedList<string, double> result = new SortedList<string, double>();
                    foreach (KeyValuePair<string, double> kvp in index)
                        result[kvp.Key] = kvp.Value * multiplier;
                    index = result;
                }
            }
            else
            {
                // No reductor on the page also leaves Reductor at -1 and the quantities unscaled.
                _reductor = decimal.MinusOne;
            }

            return index;
        }

        private string _str;
        private string _regexStr;
        private string _bmfBovespaReductorParseRegex;
        decimal _reductor = decimal.MinusOne;
        private static readonly string[] VALID_DATE_FORMATS = { "dd/MM/yy", "dd/MM/yyyy" };
    }
}
