/*
 * Turns values into text: byte arrays to and from lowercase hex, a first-letter capitaliser, and
 * integers or decimal amounts spelled out in words. The spelling methods pad the number to fifteen
 * digits and walk it in five three-digit groups, from the trillions down. Each group is spelled by
 * a private helper. Then, if anything has been written so far, the group is followed by its scale
 * word, plus a conjunction when lower digits remain. The two IntToExtensiveFormat overloads take
 * their words from resource entries, one by key for a given culture and one through the static
 * accessors. ToCurrencyLiteral uses fixed Portuguese words and wraps the currency and cents
 * wording around the same group walk.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace IxnoZa.Util {
    public class Conversion {
        /// <summary>
        /// Writes each byte as exactly two lowercase hex digits, so {0x0A, 0xFF} becomes "0aff" and
        /// the output is always twice the array length. An empty array gives an empty string, and
        /// ToByteArray reverses the conversion.
        /// </summary>
        public static String ToString(byte[] a) {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < a.Length; i++) {
                str.Append(a[i].ToString("x2"));
            }
            return str.ToString();
        }

        /// <summary>
        /// Reads the string two characters at a time as one hex byte, so "0aff" gives {0x0A, 0xFF};
        /// uppercase and lowercase digits both parse.
        /// </summary>
        public static byte[] ToByteArray(String s) {
            // The length is halved with integer division, so a trailing odd character is dropped:
            // "abc" yields the single byte 0xAB.
            byte[] bytes = new byte[s.Length / 2];
            for (int i = 0; i < s.Length / 2; i++) {
                String hex = s[i * 2].ToString() + s[i * 2 + 1].ToString();
                // A pair that is not valid hex makes byte.Parse throw a FormatException rather
                // than skipping that byte.
                bytes[i] = byte.Parse(hex, System.Globalization.NumberStyles.HexNumber);
            }
            return bytes;
        }

        /// <summary>
        /// Upper-cases only the first character, using the current culture's rules, and leaves the
        /// rest as given, so "rEAL" becomes "REAL". Null and empty input both return an empty
        /// string.
        /// </summary>
        public static String ToUpperOnlyFirst(String s) {
            if (String.IsNullOrEmpty(s))
                return string.Empty;

            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Spells n in words, using resource entries looked up by key for the given culture. Zero
        /// leaves every group empty, so the result is an empty string. The conjunction is always
        /// read through the static Conjunction accessor rather than looked up with culture.
        /// </summary>
        public static String IntToExtensiveFormat(int n, CultureInfo culture) {
            // The custom format pads to fifteen digits so that fixed offsets address each group.
            // For example, 1002003 becomes "000000001002003", with groups 000, 000, 001, 002 and
            // 003 for trillions, billions, millions, thousands and units.
            String number = n.ToString("000000000000000");

            String escrita = String.Empty;
            // cont walks the group start offsets 0, 3, 6, 9 and 12. Each pass spells one group and
            // then, in the matching branch below, adds that group's scale word.
            for (int cont = 0; cont <= 12; cont += 3) {
                // Tracing 1002003: the pass at 6 writes the word for one, the pass at 9 the word
                // for two, and the pass at 12 the word for three. The scale words between them
                // come from the branches below.
                escrita += WriteNumberSection(Convert.ToInt32(number.Substring(cont, 3)), culture);

                // The test is on the whole text built so far, not on this group, so leading zero
                // groups add nothing. The scale word is singular for a group of exactly 1 and
                // plural above that. The conjunction is added only when the digits to the right
                // are not all zero.
                if (cont == 0 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(0, 3)) == 1)
                        escrita += Properties.Resources.ResourceManager.GetString("TrillionLiteral", culture) + ((Convert.ToDecimal(number.Substring(3, 12))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(0, 3)) > 1)
                        escrita += Properties.Resources.ResourceManager.GetString("TrillionsLiteral", culture) + ((Convert.ToDecimal(number.Substring(3, 12))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 3 && escrita != String.Empty) {
                    // For 1002003 the millions group is 001, so the singular million word is
                    // added. Since the remaining "002003" is above zero, the conjunction follows.
                    if (Convert.ToInt32(number.Substring(3, 3)) == 1)
                        escrita += Properties.Resources.ResourceManager.GetString("BillionLiteral", culture) + ((Convert.ToDecimal(number.Substring(6, 9))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(3, 3)) > 1)
                        escrita += Properties.Resources.ResourceManager.GetString("BillionsLiteral", culture) + ((Convert.ToDecimal(number.Substring(6, 9))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 6 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(6, 3)) == 1)
                        escrita += Properties.Resources.ResourceManager.GetString("MillionLiteral", culture) + ((Convert.ToDecimal(number.Substring(9, 6))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(6, 3)) > 1)
                        escrita += Properties.Resources.ResourceManager.GetString("MillionsLiteral", culture) + ((Convert.ToDecimal(number.Substring(9, 6))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 9 && escrita != String.Empty) {
                    // Thousands have one word for every count. A zero thousands group adds nothing
                    // even when higher groups were written, so 1000005 goes straight from the
                    // million word and its conjunction to the units.
                    if (Convert.ToInt32(number.Substring(9, 3)) > 0)
                        escrita += Properties.Resources.ResourceManager.GetString("ThousandLiteral", culture) + ((Convert.ToDecimal(number.Substring(12, 3))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                }
            }

            return escrita;
        }

        /// <summary>
        /// Uses the same group walk as the overload above, but every word comes from the static
        /// resource accessors. The language therefore follows whatever culture those accessors
        /// resolve with, not a passed one.
        /// </summary>
        public static String IntToExtensiveFormat(int n) {
            String number = n.ToString("000000000000000");

            String escrita = String.Empty;
            for (int cont = 0; cont <= 12; cont += 3) {
                escrita += WriteNumberSection(Convert.ToInt32(number.Substring(cont, 3)));

                if (cont == 0 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(0, 3)) == 1)
                        escrita += Properties.Resources.TrillionLiteral + ((Convert.ToDecimal(number.Substring(3, 12))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(0, 3)) > 1)
                        escrita += Properties.Resources.TrillionsLiteral + ((Convert.ToDecimal(number.Substring(3, 12))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 3 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(3, 3)) == 1)
                        escrita += Properties.Resources.BillionLiteral + ((Convert.ToDecimal(number.Substring(6, 9))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(3, 3)) > 1)
                        escrita += Properties.Resources.BillionsLiteral + ((Convert.ToDecimal(number.Substring(6, 9))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 6 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(6, 3)) == 1)
                        escrita += Properties.Resources.MillionLiteral + ((Convert.ToDecimal(number.Substring(9, 6))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                    else if (Convert.ToInt32(number.Substring(6, 3)) > 1)
                        escrita += Properties.Resources.MillionsLiteral + ((Convert.ToDecimal(number.Substring(9, 6))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                } else if (cont == 9 && escrita != String.Empty) {
                    if (Convert.ToInt32(number.Substring(9, 3)) > 0)
                        escrita += Properties.Resources.ThousandLiteral + ((Convert.ToDecimal(number.Substring(12, 3))) > 0 ? Properties.Resources.Conjunction : String.Empty);
                }
            }

            return escrita;
        }

        /// <summary>
        /// Converte o valor para formato extenso com a moeda BRL.
        /// </summary>
        /// <param name="valor">Valor a converter.</param>
        /// <returns>O valor convertido em formato extenso.</returns>
        public static String ToCurrencyLiteral(decimal valor, String currency) {
            // Only amounts strictly between zero and 10^15 are spelled. Zero, negatives and larger
            // values return a fixed Portuguese message instead of throwing, so a caller cannot
            // detect failure by an exception.
            if (valor <= 0 | valor >= 1000000000000000) {
                return "Valor não suportado pelo sistema.";
            } else {
                // The format gives fifteen integer digits, the decimal separator at index 15 and
                // two cent digits at 16 and 17, so 1.01 becomes "000000000000001.01".
                String strValor = valor.ToString("000000000000000.00");

                String escrita = string.Empty;
                // There are six passes: offsets 0 to 12 are the integer groups, as in
                // IntToExtensiveFormat, and offset 15 takes the separator plus the two cent
                // digits.
                for (int cont = 0; cont <= 15; cont += 3) {
                    // At offset 15 the slice is the separator and the cents, such as ".01".
                    // Convert.ToDecimal parses it with the same current culture that wrote it,
                    // giving 0.01, and escreva_parte then scales that by 100.
                    escrita += escreva_parte(Convert.ToDecimal(strValor.Substring(cont, 3)));
                    // Scale words are appended only when some text already exists: singular for a
                    // group of 1, plural above that. Each is followed by " E " when the lower
                    // integer digits are non-zero; the cents are not counted in that check.
                    if (cont == 0 && escrita != string.Empty) {
                        if (Convert.ToInt32(strValor.Substring(0, 3)) == 1)
                            escrita = escrita + " TRILHÃO" + ((Convert.ToDecimal(strValor.Substring(3, 12))) > 0 ? " E " : string.Empty);
                        else if (Convert.ToInt32(strValor.Substring(0, 3)) > 1)
                            escrita = escrita + " TRILHÕES" + ((Convert.ToDecimal(strValor.Substring(3, 12))) > 0 ? " E " : string.Empty);
                    } else if (cont == 3 && escrita != string.Empty) {
                        if (Convert.ToInt32(strValor.Substring(3, 3)) == 1)
                            escrita = escrita + " BILHÃO" + ((Convert.ToDecimal(strValor.Substring(6, 9))) > 0 ? " E " : string.Empty);
                        else if (Convert.ToInt32(strValor.Substring(3, 3)) > 1)
                            escrita = escrita + " BILHÕES" + ((Convert.ToDecimal(strValor.Substring(6, 9))) > 0 ? " E " : string.Empty);
                    } else if (cont == 6 && escrita != string.Empty) {
                        if (Convert.ToInt32(strValor.Substring(6, 3)) == 1)
                            escrita = escrita + " MILHÃO" + ((Convert.ToDecimal(strValor.Substring(9, 6))) > 0 ? " E " : string.Empty);
                        else if (Convert.ToInt32(strValor.Substring(6, 3)) > 1)
                            escrita = escrita + " MILHÕES" + ((Convert.ToDecimal(strValor.Substring(9, 6))) > 0 ? " E " : string.Empty);
                    } else if (cont == 9 && escrita != string.Empty && Convert.ToInt32(strValor.Substring(9, 3)) > 0)
                        escrita = escrita + " MIL" + ((Convert.ToDecimal(strValor.Substring(12, 3))) > 0 ? " E " : string.Empty);

                    // After the units group, the currency word is attached. " DE" is inserted
                    // first when the text ends in a bare million, billion or trillion word, so
                    // 1000000 reads "UM MILHÃO DE REAIS" while 1000001 reads "UM MILHÃO E UM
                    // REAIS".
                    if (cont == 12) {
                        // The length check keeps the suffix slices in range, since the longest one
                        // starts eight characters from the end.
                        if (escrita.Length > 8)
                            if (escrita.Substring(escrita.Length - 6, 6) == "BILHÃO" || escrita.Substring(escrita.Length - 6, 6) == "MILHÃO")
                                escrita += " DE";
                            else if (escrita.Substring(escrita.Length - 7, 7) == "BILHÕES" || escrita.Substring(escrita.Length - 7, 7) == "MILHÕES" || escrita.Substring(escrita.Length - 8, 7) == "TRILHÕES")
                                escrita += " DE";
                            else if (escrita.Substring(escrita.Length - 8, 8) == "TRILHÕES")
                                escrita += " DE";

                        // The singular is used only when the integer part is exactly 1. An integer
                        // part of 0 adds no currency word, so 0.50 reads just "CINQUENTA
                        // CENTAVOS".
                        if (Convert.ToInt64(strValor.Substring(0, 15)) == 1)
                            escrita += " REAL";
                        else if (Convert.ToInt64(strValor.Substring(0, 15)) > 1)
                            escrita += " REAIS";

                        // The joining " E " is added only when there are cents and something was
                        // already written. This keeps an amount under one real from starting with
                        // a conjunction.
                        if (Convert.ToInt32(strValor.Substring(16, 2)) > 0 && escrita != string.Empty)
                            escrita += " E ";
                    }

                    // Cents use the singular only for exactly 01; for 1.01 the full result is "UM
                    // REAL E UM CENTAVO".
                    if (cont == 15)
                        if (Convert.ToInt32(strValor.Substring(16, 2)) == 1)
                            escrita += " CENTAVO";
                        else if (Convert.ToInt32(strValor.Substring(16, 2)) > 1)
                            escrita += " CENTAVOS";
                }

                return escrita;
            }
        }

        /// <summary>
        /// Spells a single group of up to three digits from resource entries for the given culture.
        /// Zero or less gives an empty string, so the caller adds no scale word for it. The
        /// hundreds, tens and units digits are read from the zero-padded text, so 215 gives 2, 1
        /// and 5.
        /// </summary>
        private static String WriteNumberSection(int value, CultureInfo culture) {
            if (value <= 0)
                return String.Empty;

            String escrita = String.Empty;
            String strValor = value.ToString("000");
            int centena = Convert.ToInt32(strValor.Substring(0, 1));
            int dezena = Convert.ToInt32(strValor.Substring(1, 1));
            int unidade = Convert.ToInt32(strValor.Substring(2, 1));

            // A hundreds digit of 1 uses one key when the group is exactly 100 and another when
            // tens or units follow, as in 100 versus 115.
            if (centena == 1)
                escrita += ((dezena + unidade) == 0 ? Properties.Resources.ResourceManager.GetString("HundredNumberLiteral", culture) : Properties.Resources.ResourceManager.GetString("HundredQtyLiteral", culture));
            else if (centena == 2)
                escrita += Properties.Resources.ResourceManager.GetString("TwoHundredLiteral", culture);
            else if (centena == 3)
                escrita += Properties.Resources.ResourceManager.GetString("ThreeHundredLiteral", culture);
            else if (centena == 4)
                escrita += Properties.Resources.ResourceManager.GetString("FourHundredLiteral", culture);
            else if (centena == 5)
                escrita += Properties.Resources.ResourceManager.GetString("FiveHundredLiteral", culture);
            else if (centena == 6)
                escrita += Properties.Resources.ResourceManager.GetString("SixHundredLiteral", culture);
            else if (centena == 7)
                escrita += Properties.Resources.ResourceManager.GetString("SevenHundredLiteral", culture);
            else if (centena == 8)
                escrita += Properties.Resources.ResourceManager.GetString("EightHundredLiteral", culture);
            else if (centena == 9)
                escrita += Properties.Resources.ResourceManager.GetString("NineHundredLiteral", culture);

            // A tens digit of 1 selects one of the ten-to-nineteen words, which already include
            // the units value, and the units steps below skip on the same digit. Any tens word is
            // preceded by the conjunction only when a hundreds word was written.
            if (dezena == 1) {
                if (unidade == 0)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("TenLiteral", culture));
                else if (unidade == 1)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("ElevenLiteral", culture));
                else if (unidade == 2)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("TwelveLiteral", culture));
                else if (unidade == 3)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("ThirteenLiteral", culture));
                else if (unidade == 4)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("FourteenLiteral", culture));
                else if (unidade == 5)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("FifteenLiteral", culture));
                else if (unidade == 6)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("SixteenLiteral", culture));
                else if (unidade == 7)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("SeventeenLiteral", culture));
                else if (unidade == 8)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("EighteenLiteral", culture));
                else if (unidade == 9)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("NineteenLiteral", culture));
            } else if (dezena == 2)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("TwentyLiteral", culture));
            else if (dezena == 3)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("ThirtyLiteral", culture));
            else if (dezena == 4)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("FortyLiteral", culture));
            else if (dezena == 5)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("FiftyLiteral", culture));
            else if (dezena == 6)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("SixtyLiteral", culture));
            else if (dezena == 7)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("SeventyLiteral", culture));
            else if (dezena == 8)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("EightyLiteral", culture));
            else if (dezena == 9)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ResourceManager.GetString("NinetyLiteral", culture));

            // The units word gets a conjunction only if something came before it. So 305 gives the
            // three-hundred word, the conjunction and five, while 5 alone gets no conjunction. For
            // 215 this step and the next are skipped, because the teen word already covered the 5.
            if (strValor.Substring(1, 1) != "1" && unidade != 0 && escrita != String.Empty)
                escrita += Properties.Resources.Conjunction;

            if (strValor.Substring(1, 1) != "1")
                if (unidade == 1)
                    escrita += Properties.Resources.ResourceManager.GetString("OneLiteral", culture);
                else if (unidade == 2)
                    escrita += Properties.Resources.ResourceManager.GetString("TwoLiteral", culture);
                else if (unidade == 3)
                    escrita += Properties.Resources.ResourceManager.GetString("ThreeLiteral", culture);
                else if (unidade == 4)
                    escrita += Properties.Resources.ResourceManager.GetString("FourLiteral", culture);
                else if (unidade == 5)
                    escrita += Properties.Resources.ResourceManager.GetString("FiveLiteral", culture);
                else if (unidade == 6)
                    escrita += Properties.Resources.ResourceManager.GetString("SixLiteral", culture);
                else if (unidade == 7)
                    escrita += Properties.Resources.ResourceManager.GetString("SevenLiteral", culture);
                else if (unidade == 8)
                    escrita += Properties.Resources.ResourceManager.GetString("EightLiteral", culture);
                else if (unidade == 9)
                    escrita += Properties.Resources.ResourceManager.GetString("NineLiteral", culture);

            return escrita;
        }

        /// <summary>
        /// Follows the same digit split and rules as the culture overload, but takes every word
        /// from the static resource accessors instead of looking it up by key.
        /// </summary>
        private static String WriteNumberSection(int value) {
            if (value <= 0)
                return String.Empty;

            String escrita = String.Empty;
            String strValor = value.ToString("000");
            int centena = Convert.ToInt32(strValor.Substring(0, 1));
            int dezena = Convert.ToInt32(strValor.Substring(1, 1));
            int unidade = Convert.ToInt32(strValor.Substring(2, 1));

            if (centena == 1)
                escrita += ((dezena + unidade) == 0 ? Properties.Resources.HundredNumberLiteral : Properties.Resources.HundredQtyLiteral);
            else if (centena == 2)
                escrita += Properties.Resources.TwoHundredLiteral;
            else if (centena == 3)
                escrita += Properties.Resources.ThreeHundredLiteral;
            else if (centena == 4)
                escrita += Properties.Resources.FourHundredLiteral;
            else if (centena == 5)
                escrita += Properties.Resources.FiveHundredLiteral;
            else if (centena == 6)
                escrita += Properties.Resources.SixHundredLiteral;
            else if (centena == 7)
                escrita += Properties.Resources.SevenHundredLiteral;
            else if (centena == 8)
                escrita += Properties.Resources.EightHundredLiteral;
            else if (centena == 9)
                escrita += Properties.Resources.NineHundredLiteral;

            if (dezena == 1) {
                if (unidade == 0)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.TenLiteral);
                else if (unidade == 1)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ElevenLiteral);
                else if (unidade == 2)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.TwelveLiteral);
                else if (unidade == 3)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ThirteenLiteral);
                else if (unidade == 4)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.FourteenLiteral);
                else if (unidade == 5)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.FifteenLiteral);
                else if (unidade == 6)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.SixteenLiteral);
                else if (unidade == 7)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.SeventeenLiteral);
                else if (unidade == 8)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.EighteenLiteral);
                else if (unidade == 9)
                    escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.NineteenLiteral);
            } else if (dezena == 2)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.TwentyLiteral);
            else if (dezena == 3)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.ThirtyLiteral);
            else if (dezena == 4)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.FortyLiteral);
            else if (dezena == 5)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.FiftyLiteral);
            else if (dezena == 6)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.SixtyLiteral);
            else if (dezena == 7)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.SeventyLiteral);
            else if (dezena == 8)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.EightyLiteral);
            else if (dezena == 9)
                escrita += ((centena > 0 ? Properties.Resources.Conjunction : String.Empty) + Properties.Resources.NinetyLiteral);

            // As above, a teen group ends at the tens step. Other groups add the conjunction and
            // the units word only when the units digit is non-zero.
            if (strValor.Substring(1, 1) != "1" && unidade != 0 && escrita != String.Empty)
                escrita += Properties.Resources.Conjunction;

            if (strValor.Substring(1, 1) != "1")
                if (unidade == 1)
                    escrita += Properties.Resources.OneLiteral;
                else if (unidade == 2)
                    escrita += Properties.Resources.TwoLiteral;
                else if (unidade == 3)
                    escrita += Properties.Resources.ThreeLiteral;
                else if (unidade == 4)
                    escrita += Properties.Resources.FourLiteral;
                else if (unidade == 5)
                    escrita += Properties.Resources.FiveLiteral;
                else if (unidade == 6)
                    escrita += Properties.Resources.SixLiteral;
                else if (unidade == 7)
                    escrita += Properties.Resources.SevenLiteral;
                else if (unidade == 8)
                    escrita += Properties.Resources.EightLiteral;
                else if (unidade == 9)
                    escrita += Properties.Resources.NineLiteral;

            return escrita;
        }

        /// <summary>
        /// Spells one three-digit group in fixed uppercase Portuguese for ToCurrencyLiteral. Zero
        /// or less returns an empty string, so no scale word follows it.
        /// </summary>
        private static String escreva_parte(decimal valor) {
            if (valor <= 0) {
                return string.Empty;
            } else {
                string montagem = String.Empty;
                // A value strictly between 0 and 1 is the cents slice, so it is scaled to a whole
                // count: 0.45 becomes 45.00 and then reads "QUARENTA E CINCO".
                if (valor > 0 && valor < 1) {
                    valor *= 100;
                }
                // The "000" format pads the value and drops the fraction, so 45.00 becomes "045"
                // and the digits split as 0, 4 and 5.
                string strValor = valor.ToString("000");
                int centena = Convert.ToInt32(strValor.Substring(0, 1));
                int dezena = Convert.ToInt32(strValor.Substring(1, 1));
                int unidade = Convert.ToInt32(strValor.Substring(2, 1));
                // 100 alone reads "CEM", while 101 to 199 begin with "CENTO", as in "CENTO E
                // QUINZE" for 115.
                if (centena == 1) {
                    montagem += ((dezena + unidade) == 0 ? "CEM" : "CENTO");
                } else if (centena == 2) {
                    montagem += "DUZENTOS";
                } else if (centena == 3) {
                    montagem += "TREZENTOS";
                } else if (centena == 4) {
                    montagem += "QUATROCENTOS";
                } else if (centena == 5) {
                    montagem += "QUINHENTOS";
                } else if (centena == 6) {
                    montagem += "SEISCENTOS";
                } else if (centena == 7) {
                    montagem += "SETECENTOS";
                } else if (centena == 8) {
                    montagem += "OITOCENTOS";
                } else if (centena == 9) {
                    montagem += "NOVECENTOS";
                }
                // Teen numbers are single words chosen here, and they end the group, because the
                // units steps below skip when the tens digit is 1.
                if (dezena == 1) {
                    if (unidade == 0) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DEZ");
                    } else if (unidade == 1) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "ONZE");
                    } else if (unidade == 2) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DOZE");
                    } else if (unidade == 3) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "TREZE");
                    } else if (unidade == 4) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "QUATORZE");
                    } else if (unidade == 5) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "QUINZE");
                    } else if (unidade == 6) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DEZESSEIS");
                    } else if (unidade == 7) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DEZESSETE");
                    } else if (unidade == 8) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DEZOITO");
                    } else if (unidade == 9) {
                        montagem += ((centena > 0 ? " E " : string.Empty) + "DEZENOVE");
                    }
                } else if (dezena == 2) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "VINTE");
                } else if (dezena == 3) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "TRINTA");
                } else if (dezena == 4) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "QUARENTA");
                } else if (dezena == 5) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "CINQUENTA");
                } else if (dezena == 6) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "SESSENTA");
                } else if (dezena == 7) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "SETENTA");
                } else if (dezena == 8) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "OITENTA");
                } else if (dezena == 9) {
                    montagem += ((centena > 0 ? " E " : string.Empty) + "NOVENTA");
                }
                // " E " goes before the units word only when tens or hundreds were already
                // written, so 5 reads "CINCO" and 205 reads "DUZENTOS E CINCO".
                if (strValor.Substring(1, 1) != "1" && unidade != 0 && montagem != string.Empty) {
                    montagem += " E ";
                }
                if (strValor.Substring(1, 1) != "1") {
                    if (unidade == 1) {
                        montagem += "UM";
                    } else if (unidade == 2) {
                        montagem += "DOIS";
                    } else if (unidade == 3) {
                        montagem += "TRÊS";
                    } else if (unidade == 4) {
                        montagem += "QUATRO";
                    } else if (unidade == 5) {
                        montagem += "CINCO";
                    } else if (unidade == 6) {
                        montagem += "SEIS";
                    } else if (unidade == 7) {
                        montagem += "SETE";
                    } else if (unidade == 8) {
                        montagem += "OITO";
                    } else if (unidade == 9) {
                        montagem += "NOVE";
                    }
                }
                return montagem;
            }
        }
    }
}
