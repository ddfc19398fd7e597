using System;
using System.Text;
using System.Text.RegularExpressions;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Basic taxpayers vaidator.
    /// </summary>
    public static class TaxpayerValidator
    {
        #region CPF

        /// <summary>
        /// Validate a CPF number.
        /// </summary>
        /// <param name="cpfCnpj">CPF atributed to individual people.</param>
        /// <returns>True if cpf is OK, false otherwise.</returns>
        public static bool ValidateCPF(string cpfCnpj)
        {
            if (String.IsNullOrEmpty(cpfCnpj))
                return false;

            // The pattern below has no anchors, so any 11-digit substring in a longer text passes
            // it. The real length check is done by ValidateCpfCheckDigit after the separators are
            // removed.
            cpfCnpj = cpfCnpj.Trim();

            // Checks XXX.XXX.XXX-XX format
            Regex reg = new Regex(@"(([0-9]{3}[\.]?[0-9]{3}[\.]?[0-9]{3}[-]?[0-9]{2}))");
            if (!reg.IsMatch(cpfCnpj))
                return false;

            // Only '.' and '-' are removed. Any other leftover characters change the length, and
            // the check digit step then rejects the input.
            cpfCnpj = cpfCnpj.Replace(".", "");
            cpfCnpj = cpfCnpj.Replace("-", "");

            return ValidateCpfCheckDigit(cpfCnpj);
        }

        /// <summary>
        /// Check the check digits of the CPF number.
        /// </summary>
        /// <param name="cpf">CPF atributed to individual people.</param>
        /// <returns>True if cpf is OK, false otherwise.</returns>
        public static bool ValidateCpfCheckDigit(string cpf)
        {
            if (String.IsNullOrEmpty(cpf))
                return false;

            // Input must be exactly 11 chars, all digits, so the digit calculators never receive
            // a non-digit char.
            if (cpf.Length != 11 || !Regex.IsMatch(cpf, @"^[0-9]+\z"))
                return false;

            // The first check digit covers digits 0-8. The second covers digits 0-9, including the
            // first check digit, so the two checks must run in this order.
            if (CalculateFirstCheckDigitCPF(cpf.Substring(0, 9)) != cpf[9].ToString())
            {
                return false;
            }

            if (CalculateSecondCheckDigitCPF(cpf.Substring(0, 10)) != cpf[10].ToString())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generate a random CPF number that is valid.
        /// </summary>
        /// <returns>A random CPF number that is valid.</returns>
        public static string GenerateValidCPF()
        {
            StringBuilder str = new StringBuilder(9);
            // Seeding with the millisecond allows only 1000 sequences, and calls made within the
            // same millisecond return the same number.
            var rnd = new Random(DateTime.Now.Millisecond);

            for (int i = 0; i < 9; i++)
            {
                // Next(9) yields 0-8, so the digit 9 never appears in the random part.
                var val = rnd.Next(9);
                str.Append(val.ToString());
            }

            // The first digit is appended before the second is calculated, because the second
            // digit's input is the 10-char string that includes it.
            str.Append(CalculateFirstCheckDigitCPF(str.ToString()));
            str.Append(CalculateSecondCheckDigitCPF(str.ToString()));

            return str.ToString();
        }

        /// <summary>
        /// Calculate the first check digit of CPF.
        /// </summary>
        /// <param name="cpf">CPF to be calculated, needs only the 9 first digits.</param>
        /// <returns>First check digit.</returns>
        public static string CalculateFirstCheckDigitCPF(string cpf)
        {
            if (String.IsNullOrEmpty(cpf))
                throw new ArgumentException("parameter is empty", "cpf");

            if (cpf.Length != 9)
                throw new ArgumentException("parameter must have 9 chars.", "cpf");

            int sum = 0;

            for (int i = 0; i < 9; i++)
            {
                // Weights run from 10 down to 2. Example: 111444777 sums to 1*(10+9+8) + 4*(7+6+5)
                // + 7*(4+3+2) = 162, 162 % 11 = 8, 11 - 8 = 3.
                sum += Int32.Parse(cpf[i].ToString()) * (10 - i);
            }

            int result = sum % 11;
            result = 11 - result;

            // A remainder of 0 or 1 gives 11 or 10, which is not a single digit, so the result is
            // mapped to 0.
            if (result >= 10)
                return 0.ToString();
            else
                return result.ToString();
        }

        /// <summary>
        /// Calculate the second check digit of CPF.
        /// </summary>
        /// <param name="cpf">CPF to be calculated, needs only the 10 first digits.</param>
        /// <returns>Second check digit.</returns>
        public static string CalculateSecondCheckDigitCPF(string cpf)
        {
            if (String.IsNullOrEmpty(cpf))
                throw new ArgumentException("parameter is empty", "cpf");

            if (cpf.Length != 10)
                throw new ArgumentException("parameter must have 10 chars.", "cpf");

            int sum = 0;

            for (int i = 0; i < 10; i++)
            {
                // Weights run from 11 down to 2 over 10 digits. Continuing the example, 1114447773
                // sums to 204, 204 % 11 = 6, 11 - 6 = 5, so the full number is 11144477735.
                sum += Int32.Parse(cpf[i].ToString()) * (11 - i);
            }

            int result = sum % 11;
            result = 11 - result;

            if (result >= 10)
                return 0.ToString();
            else
                return result.ToString();
        }
        #endregion

        #region CNPJ

        /// <summary>
        /// Validate a CNPJ number.
        /// </summary>
        /// <param name="cnpj">CNPJ atributed to a organization.</param>
        /// <returns>True if cnpj is OK, false otherwise.</returns>
        public static bool ValidateCNPJ(string cnpj)
        {
            if (String.IsNullOrEmpty(cnpj))
                return false;

            // As with CPF, the unanchored pattern matches a qualifying substring anywhere. The
            // length is enforced after '.', '-' and '/' are removed.
            cnpj = cnpj.Trim();

            // Checks XX.XXX.XXX/XXXX-XX format
            Regex reg = new Regex(@"(([0-9]{2}[\.]?[0-9]{3}[\.]?[0-9]{3}[/]?[0-9]{4}[-]?[0-9]{2}))");
            if (!reg.IsMatch(cnpj))
                return false;

            cnpj = cnpj.Replace(".", "");
            cnpj = cnpj.Replace("-", "");
            cnpj = cnpj.Replace("/", "");

            return ValidateCnpjCheckDigit(cnpj);
        }

        /// <summary>
        /// Check the check digits of the CNPJ.
        /// </summary>
        /// <param name="cnpj">CNPJ atributed to a organization.</param>
        /// <returns>True if cnpj is OK, false otherwise.</returns>
        public static bool ValidateCnpjCheckDigit(string cnpj)
        {
            if (String.IsNullOrEmpty(cnpj))
                return false;

            // Exactly 14 chars are required, all digits, so the digit calculators never receive
            // a non-digit char.
            if (cnpj.Length != 14 || !Regex.IsMatch(cnpj, @"^[0-9]+\z"))
                return false;

            if (CalculateFirstCheckDigitCNPJ(cnpj.Substring(0, 12)) != cnpj[12].ToString())
            {
                return false;
            }

            if (CalculateSecondCheckDigitCNPJ(cnpj.Substring(0, 13)) != cnpj[13].ToString())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generate a random CNPJ number that is valid.
        /// </summary>
        /// <returns>A random CNPJ number that is valid.</returns>
        public static string GenerateValidCNPJ()
        {
            // The capacity is only an initial size and grows as needed for the 14 chars. Next(9)
            // never yields 9.
            StringBuilder str = new StringBuilder(9);
            var rnd = new Random(DateTime.Now.Millisecond);

            for (int i = 0; i < 12; i++)
            {
                var val = rnd.Next(9);
                str.Append(val.ToString());
            }

            str.Append(CalculateFirstCheckDigitCNPJ(str.ToString()));
            str.Append(CalculateSecondCheckDigitCNPJ(str.ToString()));

            return str.ToString();
        }

        /// <summary>
        /// Calculate the first check digit of CNPJ.
        /// </summary>
        /// <param name="cnpj">CNPJ to be calculated, needs only the 12 first digits.</param>
        /// <returns>First check digit.</returns>
        public static string CalculateFirstCheckDigitCNPJ(string cnpj)
        {
            if (String.IsNullOrEmpty(cnpj))
                throw new ArgumentException("parameter is empty", "cnpj");

            if (cnpj.Length != 12)
                throw new ArgumentException("parameter must have 12 chars.", "cnpj");

            int sum = 0;

            for (int i = 0; i < 12; i++)
            {
                // Weights are applied from the rightmost digit leftward as 2..9 and then wrap back
                // to 2, so the 12 digits get, left to right, 5,4,3,2,9,8,7,6,5,4,3,2.
                sum += Int32.Parse(cnpj[11-i].ToString()) * ((i % 8) + 2);
            }

            int result = sum % 11;
            result = 11 - result;

            if (result >= 10)
                return 0.ToString();
            else
                return result.ToString();
        }

        /// <summary>
        /// Calculate the second check digit of CNPJ.
        /// </summary>
        /// <param name="cnpj">CNPJ to be calculated, needs only the 13 first digits.</param>
        /// <returns>Second check digit.</returns>
        public static string CalculateSecondCheckDigitCNPJ(string cnpj)
        {
            if (String.IsNullOrEmpty(cnpj))
                throw new ArgumentException("parameter is empty", "cnpj");

            if (cnpj.Length != 13)
                throw new ArgumentException("parameter must have 13 chars.", "cnpj");

            int sum = 0;

            for (int i = 0; i < 13; i++)
            {
                // The 13-digit input includes the first check digit. The wrapping weights give,
                // left to right, 6,5,4,3,2,9,8,7,6,5,4,3,2.
                sum += Int32.Parse(cnpj[12 - i].ToString()) * ((i % 8) + 2);
            }

            int result = sum % 11;
            result = 11 - result;

            if (result >= 10)
                return 0.ToString();
            else
                return result.ToString();
        }
        #endregion
    }
}
