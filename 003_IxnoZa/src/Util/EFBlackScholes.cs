using System;

namespace IxnoZa.Util
{
    public class EFBlackScholes
    {
        #region PRIVATE CONSTANTS
        /// <summary>
        /// Upper bound on the bisection steps in the volatility solvers and in the refining phase
        /// of BSStockPrice.
        /// </summary>
        private const int MaxIterations = 500;
        /// <summary>
        /// Price tolerance at which the volatility bisection stops: 0.00004 in option price units.
        /// </summary>
        private const double Accuracy = 0.00004;
        /// <summary>
        /// Default interval width for BSStockPrice, in underlying price units.
        /// </summary>
        private const double Accuracy2 = 0.0005;
        #endregion

        #region PUBLIC CONSTANTS
        /// <summary>
        /// Ceiling for the volatility search; once sigmaHigh passes it, the solver gives up and
        /// returns this value.
        /// </summary>
        public const double HighValue = 1e10;
        /// <summary>
        /// Smallest volatility acceptable as volatility
        /// </summary>
        public const double sLow = 0.00001;
        #endregion

        /// <summary>
        /// Calcula os parametros das estrategias dos derivativos de DI
        /// </summary>
        /// <param name="Delta">Delta</param>
        /// <param name="qtdLong">quantidade do Long Position</param>
        /// <param name="qtdShort">quantidade do Short Position</param>
        /// <param name="qtdOpcao">quantidade de Opcoes</param>
        /// <param name="optionType">Opcao Call ou Put</param>
        /// <param name="prDIlong">DI do vencimento long da opcao</param>
        /// <param name="prDIshort">DI do vencimento short da opcao</param>
        /// <param name="DUlong">DU do vencimento long da opcao</param>
        /// <param name="DUshort">DU do vencimento short da opcao</param>
        /// <param name="d1"></param>
        /// <param name="normalDist">calculo da normal</param>
        /// <param name="RoundLotDI">Tamanho do Contrato DI</param>
        public static void ComputeGreeksDI(out double Delta, out int qtdLong, out int qtdShort, int qtdOpcao, Structures.PutOrCall optionType, double prDIlong, double prDIshort, double DUlong, double DUshort, double d1, NormalDist normalDist, int RoundLotDI)
        {
            // Inicializa os valores do parametros
            Delta = double.NaN;
            // The quantities stay zero if the computation below yields NaN.
            qtdLong = 0;
            qtdShort = 0;
            // Pega a probabilidade do Call ou Put acontecer
            double prob1 = normalDist.CDF(d1);
            // calcula o Delta
            if (optionType == Structures.PutOrCall.Call)
            {
                // Discount factor with 252-business-day compounding: prDIshort = 10 and DUshort =
                // 252 give 1.10^-1 ≈ 0.909, so an at-the-money prob1 of 0.5 gives a Delta ≈ 0.455.
                Delta = Math.Exp(-Math.Log(prDIshort * 0.01 + 1) * ((double)DUshort / 252.0)) * prob1;
            }
            else
            {
                // The put delta is the call delta minus one, so it lies in [-1, 0].
                Delta = Math.Exp(-Math.Log(prDIshort * 0.01 + 1) * ((double)DUshort / 252.0)) * prob1 - 1;
            }
            // Calcula as Margens Long e Short
            qtdLong = (int)(Math.Round(Math.Abs(qtdOpcao * Delta) / RoundLotDI) * RoundLotDI);
            // Converts the long quantity into the short leg by the ratio of the two compounding
            // factors, then rounds to a whole number of lots. For example, qtdOpcao = 1000 with
            // Delta = 0.455 and a lot of 5 gives 455 / 5 = 91 lots, so qtdLong = 455. RoundLotDI
            // must be nonzero.
            qtdShort = (int)(Math.Round(((double)qtdLong * Math.Pow(prDIshort * 0.01 + 1.0, (double)DUshort / 252.0)) / (Math.Pow(prDIlong * 0.01 + 1.0, (double)DUlong / 252.0) * (double)RoundLotDI)) * RoundLotDI);
        }

        public static double BSPriceDI(double Fra, double prDIlong, double prDIshort, double DUlong, double DUshort, double DUVolshort, double strikePrice, double sigma, Structures.PutOrCall optionType, NormalDist normalDist, out double Fralin, out double Strikelin, out double d1, out double d2, out double Fator, out double prob1, out double prob2)
        {

            // Inputs arrive as percentages and are converted to fractions here; Fralin and
            // Strikelin are scaled back to percent before returning.
            Fra *= 0.01;
            prDIlong *= 0.01;
            prDIshort *= 0.01;
            strikePrice *= 0.01;

            // q is the forward period in years on a 252-day basis. DUlong must exceed DUshort,
            // because q is a divisor below.
            double q = (DUlong - DUshort) / 252.0;

            // Turns the compounded rate into a simple rate over q: Fra = 10% with q = 0.5 gives
            // (1.1^0.5 - 1) / 0.5 ≈ 9.76%.
            Fralin = (Math.Pow(1.0 + Fra, q) - 1.0) / q;
            Strikelin = (Math.Pow(1.0 + strikePrice, q) - 1.0) / q;
            // Black-style d1 on the simple rates; volatility time runs over DUVolshort, not
            // DUshort.
            d1 = (Math.Log(Fralin / Strikelin) + sigma * sigma / 2.0 * (double)DUVolshort / 252) / (sigma * Math.Sqrt((double)DUVolshort / 252));
            d2 = d1 - sigma * Math.Sqrt((double)DUVolshort / 252);

            // Scales the rate option to a notional of 100000. The strike term rebuilds 1 + strike
            // compounded over q, matching the Fralin term on the left.
            Fator = 100000 / (1 + Fralin * q) * q / (1 + (Math.Pow(1.0 + strikePrice, q) - 1.0) / q * q);

            double result;
            if (optionType == Structures.PutOrCall.Call)
            {
                prob1 = normalDist.CDF(d1);
                prob2 = normalDist.CDF(d2);
                // Both legs are discounted to the short maturity with the compounded DI factor.
                result = (Fralin * Math.Exp(-Math.Log(prDIshort + 1) * (DUshort / 252.0)) * prob1 - Strikelin * Math.Exp(-Math.Log(prDIshort + 1) * (DUshort / 252.0)) * prob2) * Fator;

            }
            else
            {
                prob1 = normalDist.CDF(-d1);
                prob2 = normalDist.CDF(-d2);
                result = (Strikelin * Math.Exp(-Math.Log(prDIshort + 1) * (DUshort / 252.0)) * prob2 - Fralin * Math.Exp(-Math.Log(prDIshort + 1) * (DUshort / 252.0)) * prob1) * Fator;
            }

            // Rescales to percent only after the price has been computed, so the formulas above
            // work in fractions.
            Fralin *= 100.0;
            Strikelin *= 100.0;

            return result;

        }

        /// <summary>
        /// Calcula a volatilidade baseado no modelo de Black-Scholes para contratos de DI.
        /// </summary>
        /// <param name="Fra">Taxa do FRA</param>
        /// <param name="prDIlong">Preco do vencimento longo do DI</param>
        /// <param name="prDIshort">Preco do vencimento curto do DI</param>
        /// <param name="optionPrice">Volatilidade do preco da Opcao</param>
        /// <param name="DUlong">DU do vencimento longo</param>
        /// <param name="DUshort">DU do vencimento curto</param>
        /// <param name="DUVolshort">DU do vencimento curto da Opcao</param>
        /// <param name="strikePrice">Strike da Opcao</param>
        /// <param name="optionType">Opcao Call ou Put</param>
        /// <param name="normalDist">Calculo da normal</param>
        /// <param name="isResult">Sucesso ao calcular a volatilidade?</param>
        /// <returns>volatility</returns>
        public static double BSVolatilityDI(double Fra, double prDIlong, double prDIshort, double optionPrice, int DUlong, int DUshort, int DUVolshort, double strikePrice, Structures.PutOrCall optionType, NormalDist normalDist, ref bool isResult)
        {
            // Same bracket-then-bisect scheme as BSVolatility, using the DI pricer. Every input
            // must be strictly positive, or the result is 0 with isResult false.
            isResult = true;
            // Verifica se os dados passados para calcular a volatilidade sao corretos
            if ((DUlong <= 0) || (DUshort <= 0) || (DUVolshort <= 0) || (Fra <= 0) || (prDIlong <= 0) || (prDIshort <= 0) || (optionPrice <= 0) || (strikePrice <= 0))
            {
                isResult = false;
                return 0;
            }

            double sigmaLow = EFBlackScholes.sLow;
            // The first guess is 60% volatility; the loop below widens the upper bound by 1.5 each
            // time (0.6, 0.9, 1.35, ...) until the price reaches the target.
            double sigmaHigh = 0.6;

            double price, Fralin, Strikelin, d1, d2, Fator, prob1, prob2;
            price = 0; Fralin = 0; Strikelin = 0; d1 = 0; d2 = 0; Fator = 0; prob1 = 0; prob2 = 0;

            price = BSPriceDI(Fra, prDIlong, prDIshort, DUlong, DUshort, DUVolshort, strikePrice, sigmaHigh, optionType, normalDist, out Fralin, out Strikelin, out d1, out d2, out Fator, out prob1, out prob2);
            while (price < optionPrice)
            {
                sigmaLow = sigmaHigh;
                sigmaHigh = 1.5 * sigmaHigh;
                price = BSPriceDI(Fra, prDIlong, prDIshort, DUlong, DUshort, DUVolshort, strikePrice, sigmaHigh, optionType, normalDist, out Fralin, out Strikelin, out d1, out d2, out Fator, out prob1, out prob2); ;
                // odd happens in par for Calls
                if (sigmaHigh > EFBlackScholes.HighValue)
                {
                    isResult = false;
                    // This is hit when the target price is above anything the model can produce at
                    // any volatility.
                    return EFBlackScholes.HighValue;
                }

            }

            // sigmaLow still equal to sLow means the first upper bound already priced above the
            // target. The price at the lower bound is checked so the bisection only runs on a real
            // bracket.
            if (sigmaLow == EFBlackScholes.sLow)
            {
                price = BSPriceDI(Fra, prDIlong, prDIshort, DUlong, DUshort, DUVolshort, strikePrice, sigmaLow, optionType, normalDist, out Fralin, out Strikelin, out d1, out d2, out Fator, out prob1, out prob2);
                if (price >= optionPrice)
                {
                    isResult = false;
                    // Even the minimum volatility prices at or above the target, so no volatility
                    // in range matches; sLow is returned with isResult false.
                    return sigmaLow;
                }
            }

            double sigma = 0.5 * (sigmaLow + sigmaHigh);

            // Bisection relies on the price rising with sigma: a price below the target moves the
            // low bound up.
            for (int n = 0; n < EFBlackScholes.MaxIterations; n++)
            {
                sigma = 0.5 * (sigmaLow + sigmaHigh);
                price = BSPriceDI(Fra, prDIlong, prDIshort, DUlong, DUshort, DUVolshort, strikePrice, sigma, optionType, normalDist, out Fralin, out Strikelin, out d1, out d2, out Fator, out prob1, out prob2); ;
                double delta = price - optionPrice;
                if (Math.Abs(delta) < EFBlackScholes.Accuracy)
                {
                    return sigma;
                }
                else if (delta < 0)
                {
                    sigmaLow = sigma;
                }
                else
                {
                    sigmaHigh = sigma;
                }
            }
            // The tolerance was not met within MaxIterations; the last midpoint is still returned,
            // with isResult false.
            isResult = false;
            return sigma;
        }



        /// <summary>
        /// Calculates the theoretical price of a european put or call option using the Black-Scholes formula. 
        /// </summary>
        /// <param name="securityPrice">Price of the underlying, taken at the option's creation</param>
        /// <param name="sigma">Annualized volatility: expression of the volatility suggested by the market, based on BS</param>
        /// <param name="dT">Time needed to optime expire, in years</param>
        /// <param name="dTSqrt">A variable used to make corrections to volatility with time, noting that it expands at a square root of time function</param>
        /// <param name="strikePrice">Strike Price of the option</param>
        /// <param name="rate">Current interest rate, at yearly basis.</param>
        /// <param name="payout">Rate of payout: monetary values, at BRL, that discount the base price of an underlying via dividends and interes on equity, during the option existance.</param> 
        /// <param name="optionType">Call or put</param>
        /// <returns>The theoretical option price</returns>
        public static double BSPrice(double securityPrice, double sigma, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist)
        {
            double N1, N2;

            // Standard Black-Scholes with a continuous payout yield. dTSqrt must equal sqrt(dT),
            // because it is not recomputed here, and sigma must be nonzero.
            double d1 = (Math.Log(securityPrice / strikePrice) + (rate - payout + 0.5 * (sigma * sigma)) * dT) / (sigma * dTSqrt);
            double d2 = d1 - sigma * dTSqrt;

            if (optionType == Structures.PutOrCall.Call)
            {
                N1 = normalDist.CDF(d1);
                N2 = normalDist.CDF(d2);
                return (securityPrice * Math.Exp(-payout * (dT)) * N1) - (strikePrice * Math.Exp(-rate * (dT)) * N2);
            }
            N1 = normalDist.CDF(-d1);
            N2 = normalDist.CDF(-d2);
            return (strikePrice * Math.Exp(-rate * (dT)) * N2) - (securityPrice * Math.Exp(-payout * (dT)) * N1);

        }

             
                        


        /// <summary>
        /// Calculates the stock price given a BS option price. 
        /// </summary>
        /// <param name="startPrice">Initial guess for the stock price</param> 
        /// <param name="sigma">Stock volatility</param>
        /// <param name="optionPrice">Observed option price</param>
        /// <param name="dT">Time until option expiry (in years)</param>
        /// <param name="dTSqrt">A variable used to make corrections to volatility with time, noting that it expands at a square root of time function</param> 
        /// <param name="strikePrice">Strike price of the option</param> 
        /// <param name="rate">Interest rate (annualized)</param> 
        /// <param name="payout">Dividend rate</param> 
        /// <param name="optionType">Call or put</param> 
        /// <param name="normalDist">Normal distribution</param> 
        /// <param name="isResult">Was the function successful in the process?</param>
        /// <returns>Guessed stock price</returns>
        public static double BSStockPrice(double startPrice, double sigma, double optionPrice, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist, ref bool isResult) 
        {
            // Default values for minimum increment and accuracy
            double minIncrement = 0.05;
            // Default tolerance of 0.0005 for the final bracket width, with a stepping increment
            // of 0.05.
            double UAccuracy = EFBlackScholes.Accuracy2;

            return BSStockPrice(startPrice, sigma, optionPrice, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist, ref isResult, minIncrement, UAccuracy);
        }

        /// <summary>
        /// Calculates the stock price given a BS option price, according to User Accuracy
        /// </summary>
        /// <param name="startPrice">Initial guess for the stock price</param>
        /// <param name="sigma">Stock volatility</param>
        /// <param name="optionPrice">Observed option price</param>
        /// <param name="dT">Time until option expiry (in years)</param>
        /// <param name="dTSqrt">A variable used to make corrections to volatility with time, noting that it expands at a square root of time function</param>
        /// <param name="strikePrice">Strike price of the option</param>
        /// <param name="rate">Interest rate (annualized)</param>
        /// <param name="payout">Dividend rate</param>
        /// <param name="optionType">Call or put</param>
        /// <param name="normalDist">Normal distribution</param>
        /// <param name="isResult">Was the function successful in the process?</param>
        /// <param name="minIncrement">Minimum increment used by the algorithm, between 0.0 and 1.0</param>
        /// <param name="UAccuracy">Function accuracy, in price: the smaller the more precise, but the calculations also take longer. </param>
        /// <returns>Estimated stock price, given the aforementioned parameters</returns>
        public static double BSStockPrice(double startPrice, double sigma, double optionPrice, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist, ref bool isResult, double minIncrement, double UAccuracy)
        {
            // Inverts BSPrice for the underlying in two phases: stepping finds a bracket [T1, T2]
            // that contains the target, and bisection then narrows it to UAccuracy. sigmaImp holds
            // a candidate underlying price, not a volatility.
            isResult = true;
            // Verify if the values ​​passed to the function are correct
            if ((dT <= 0) || (strikePrice <= 0) || (optionPrice <= 0) || (startPrice <= 0) || (sigma <= 0))
            {
                isResult = false;
                return 0;
            } 

            double T1 = startPrice - minIncrement;
            double T2 = startPrice + minIncrement;
            // Holds the start price unless the stepping loop runs.
            double sigmaImp = startPrice;

            bool estouro = true;

            int contGlobal = 0;
            // Stepping is capped at 50000 moves, so with minIncrement 0.05 the bracket can travel
            // about 2500 price units from the start.
            while ((estouro) && (contGlobal < 50000))
            {
                contGlobal++;
                if (optionType == Structures.PutOrCall.Call)
                {
                    // A call price rises with the underlying, so a price above the target at T1
                    // means the root lies lower and the bracket shifts down.
                    if (EFBlackScholes.BSPrice(T1, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist) > optionPrice)
                    {
                        T2 = T1;
                        T1 = T1 - minIncrement;
                        // The lower bound is floored at 0.001 so the log in BSPrice stays defined.
                        // Once T2 has also reached the floor, stepping stops with estouro still
                        // true, which reports failure.
                        if (T1 < 0.001)
                        {
                            T1 = 0.001;
                        }
                        if (T2 <= 0.0011)
                        {
                            break;

                        }

                    }
                    else if (EFBlackScholes.BSPrice(T2, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist) < optionPrice)
                    {
                        T1 = T2;
                        T2 = T2 + minIncrement;
                    }
                    else
                    {
                        estouro = false;
                    }
                }
                else
                {
                    // A put price falls as the underlying rises, so the comparisons are reversed
                    // relative to the call branch.
                    if (EFBlackScholes.BSPrice(T1, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist) < optionPrice)
                    {
                        T2 = T1;
                        T1 = T1 - minIncrement;
                        if (T1 < 0.001)
                        {
                            T1 = 0.001;
                        }
                        if (T2 <= 0.0011)
                        {
                            break;
                        }

                    }
                    else if (EFBlackScholes.BSPrice(T2, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist) > optionPrice)
                    {
                        T1 = T2;
                        T2 = T2 + minIncrement;
                    }
                    else
                    {
                        estouro = false;
                    }
                }
                sigmaImp = 0.5 * (T2 + T1);

            }
            // No bracket was found, either because the cap was reached or because the search hit
            // the floor.
            if (estouro)
            {
                isResult = false;
                return 0;
            }
            else
            {
                double value = EFBlackScholes.BSPrice(sigmaImp, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
                int count = 0;
                // Each pass halves the bracket, so a 0.05 bracket needs about 7 halvings to reach
                // 0.0005.
                while ((Math.Abs(T2 - T1) > UAccuracy) && (count < EFBlackScholes.MaxIterations))
                {
                    count++;
                    if (optionType == Structures.PutOrCall.Call)
                    {
                        if (value > optionPrice)
                        {
                            T2 = sigmaImp;
                        }
                        else
                        {
                            T1 = sigmaImp;
                        }
                    }
                    else
                    {
                        if (value < optionPrice)
                        {
                            T2 = sigmaImp;
                        }
                        else
                        {
                            T1 = sigmaImp;
                        }
                    }
                    sigmaImp = 0.5 * (T2 + T1);

                    value = EFBlackScholes.BSPrice(sigmaImp, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
                }
                // Not narrowed within MaxIterations; the midpoint is returned, but flagged as a
                // failure.
                if (Math.Abs(T2 - T1) > UAccuracy)
                {
                    isResult = false;
                    return sigmaImp;
                }
                else
                {
                    return sigmaImp;
                }
            }
        }


        /// <summary>
        /// Cumulative normal distribution
        /// </summary>
        /// <param name="x">Variable to be computed.</param>
        /// <returns>the result of the operation</returns>
        public static double NormalCumulativa(double x)
        {
            // Computes the cumulative normal distribution of x     
            double k;
            // Polynomial approximation of the standard normal CDF; 0.39894228 is 1 / sqrt(2π), the
            // normal density at zero.
            double[] a = new double[5];
            double[] b = new double[1];
            a[0] = 0.31938153;
            a[1] = -0.356563782;
            a[2] = 1.781477937;
            a[3] = -1.821255978;
            a[4] = 1.330274429;
            b[0] = 0.2316419;

            if (x >= 0.0)
            {
                k = 1 / (1 + (b[0] * x));
                return (1 - 0.39894228 * Math.Exp(-x * x / 2) * k *
                (a[0] + k * (a[1] + k * (a[2] + k * (a[3] + k * a[4])))));
            }
            else
            {
                // Negative x uses the symmetry N(x) = 1 - N(-x), so the same polynomial serves
                // both signs.
                k = 1 / (1 - b[0] * x);
                return (0.39894228 * Math.Exp(-x * x / 2) * k *
                (a[0] + k * (a[1] + k * (a[2] + k * (a[3] + k * a[4])))));
            }
        }

        /// <summary>
        /// Normal probability density fuction
        /// </summary>
        /// <param name="x">Parameter of the PDF</param>
        /// <returns>result of the calculus</returns>
        public static double NormalPDF(double x)
        {
            double pi = 3.141592653589793;
            return (Math.Exp(-x * x / 2) / Math.Sqrt(2 * pi));
        }

                   
        public static void ComputeGreeks(out float Delta, out float Gamma, out float Vega, out float Rho, out double BSRho, out float Theta, out double BSTheta, double stockPrice, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist, double Sigma, ref bool isResult)
        {
            // The base greeks are computed first; the textbook rho and theta are added only if the
            // base validation passed. If it failed, both stay 0.
            EFBlackScholes.ComputeGreeks(out Delta, out Gamma, out Vega, out Rho, out Theta, stockPrice, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist, Sigma, ref isResult);

            BSRho = 0;
            BSTheta = 0;

            if (isResult)
	        {
                double N1, N2, prob1;
                // Here sqrt(dT) is recomputed instead of using dTSqrt, and NormalCumulativa is
                // used instead of normalDist, so the results can differ slightly from the base
                // greeks.
                double d1 = (Math.Log(stockPrice / strikePrice) + (rate - payout + 0.5 * (Sigma * Sigma)) * dT) / (Sigma * Math.Sqrt(dT));
                double d2 = d1 - Sigma * Math.Sqrt(dT);

                

                if (optionType == Structures.PutOrCall.Call)
                {
                    N1 = EFBlackScholes.NormalCumulativa(d1);
                    N2 = EFBlackScholes.NormalCumulativa(d2);
                    prob1 = EFBlackScholes.NormalPDF(d1);

                    BSRho = (strikePrice * dT) * Math.Exp(-rate * dT) * N2;
                    BSTheta = -1 * (prob1 * Math.Exp(-payout * dT)) * stockPrice * Sigma / (2 * Math.Sqrt(dT))
                        - rate * strikePrice * Math.Exp(-rate * dT) * N2
                        + payout * stockPrice * Math.Exp(-payout * dT) * N1;
                }
                else
                {
                    N1 = EFBlackScholes.NormalCumulativa(-d1);
                    N2 = EFBlackScholes.NormalCumulativa(-d2);
                    // The density is symmetric, so PDF(d1) also serves the put.
                    prob1 = EFBlackScholes.NormalPDF(d1);
                    
                    BSRho = (-strikePrice * dT) * Math.Exp(-rate * dT) * N2;
                    BSTheta = -1 * (prob1 * Math.Exp(-payout * dT)) * stockPrice * Sigma / (2 * Math.Sqrt(dT))
                        +rate * strikePrice * Math.Exp(-rate * dT) * N2
                        - payout * stockPrice * Math.Exp(-payout * dT) * N1;
                }

	        }


        }
        /// <summary>
        /// Calculates the most sensible option greeks.
        /// </summary>
        /// <param name="Delta">Option's delta.</param>
        /// <param name="Gamma">Option's gamma.</param> 
        /// <param name="Vega">Option's vega.</param> 
        /// <param name="Rho">Option's rho.</param> 
        /// <param name="Theta">Option's theta.</param> 
        /// <param name="stockPrice">Base security price.</param> 
        /// <param name="dT">Time to option expiry (years).</param> 
        /// <param name="dTSqrt">A variable used to make corrections to volatility with time, based on the square root of time</param> 
        /// <param name="strikePrice">Option's strike price.</param> 
        /// <param name="rate">Risk-free rate.</param> 
        /// <param name="payout">dividend payment or stock lending costs.</param> 
        /// <param name="optionType">Call or put.</param> 
        /// <param name="normalDist">Normal distribution.</param> 
        /// <param name="Sigma">Option's volatility.</param> 
        /// <param name="isResult">Is the result correct?</param> 
        public static void ComputeGreeks(out float Delta, out float Gamma, out float Vega, out float Rho, out float Theta, double stockPrice, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist, double Sigma, ref bool isResult)
        {
            isResult = true;

            // Rejects negative rates and any payout above the rate. On rejection every greek is
            // returned as zero with isResult false.
            if ((dT <= 0) || (strikePrice <= 0) || (dTSqrt <= 0) || (stockPrice <= 0) || (Sigma < 0) || (normalDist == null) || (rate < 0) || (payout < 0) || (payout > rate))
            {
                Delta = 0; Gamma = 0; Theta = 0; Rho = 0; Vega = 0;
                isResult = false;
                return;
            }

            double d1 = (Math.Log(stockPrice / strikePrice) +
                                (rate - payout + 0.5 * (Sigma * Sigma)) * dT) /
                                (Sigma * dTSqrt);

            double d2 = d1 - Sigma * dTSqrt;

            // Compute the normal distribution quantities for the option delta.
            double probDensity = normalDist.PDF(d1);
            // N(d2) feeds the theta and rho of the call; the put branch uses N(d2) - 1, which
            // equals -N(-d2).
            double cumProbDensity = normalDist.CDF(d2);

            // Precalculate the discount factor exp(-RT)
            double expRT = Math.Exp(-rate * dT);

            if (optionType == Structures.PutOrCall.Call)
            {
                Delta = (float)normalDist.CDF(d1);
                // This theta keeps the decay term with a positive sign and has no strike or payout
                // factor, so it does not match BSTheta in the other overload.
                Theta = (float)((stockPrice * Sigma * probDensity) / (2.0 * dTSqrt) +
                                 rate * expRT * cumProbDensity);

                // Rho is divided by (1 + rate) and has no strike factor, so its scale differs from
                // BSRho.
                Rho = (float)((dT * expRT * cumProbDensity) / (1.0 + rate));
            }
            else
            {
                // The put delta is reported as N(-d1), a positive magnitude; that keeps it inside
                // the 0..1 check below.
                Delta = (float)normalDist.CDF(-d1);
                Theta = (float)((stockPrice * Sigma * probDensity) / (2.0 * dTSqrt) +
                                 rate * expRT * (cumProbDensity - 1.0));

                Rho = (float)((dT * expRT * (cumProbDensity - 1.0)) / (1.0 + rate));
            }
            Gamma = (float)(probDensity / (stockPrice * Sigma * dTSqrt));
            Vega = (float)(probDensity * dTSqrt * stockPrice);

            // Catches NaN or infinite results from extreme inputs, zeroing all greeks and flagging
            // failure.
            if ((Single.IsNaN(Delta)) || (Single.IsInfinity(Delta)) || (Delta < 0) || (Delta > 1))
            {
                Delta = 0; Gamma = 0; Theta = 0; Rho = 0; Vega = 0;
                isResult = false;
                return;
            }
        }


        /// <summary>
        /// Calculates the Black-Scholes volatility by bisection on the option price.
        /// </summary>
        /// <param name="securityPrice">Price of the underlying</param>
        /// <param name="optionPrice">Price of the option to be analysed</param>
        /// <param name="dT">Time to option expiry for the analysed option (in years)</param>
        /// <param name="dTSqrt">A variable used to make corrections to volatility with time, based on the square root of time</param>
        /// <param name="strikePrice">Strike price of the option</param>
        /// <param name="rate">Risk-free interest rate</param>
        /// <param name="payout">Dividend rate</param>
        /// <param name="optionType">Call or put</param>
        /// <param name="normalDist">Normal distribution</param>
        /// <param name="isResult">Is the result correct?</param>
        /// <returns>The calculated volatility</returns>
        public static double BSVolatility(double securityPrice, double optionPrice, double dT, double dTSqrt, double strikePrice, double rate, double payout, IxnoZa.Structures.PutOrCall optionType, NormalDist normalDist, ref bool isResult)
        {
            isResult = true;

            if ((dT <= 0) || (securityPrice <= 0) || (optionPrice <= 0) || (strikePrice <= 0) || (dTSqrt <= 0))
            {
                isResult = false;
                return 0;
            }

            // Bisection on volatility: the upper bound starts at 0.6 and grows by 1.5 until it
            // prices above the target, then the bracket is halved up to MaxIterations times to
            // within Accuracy.
            double sigmaLow = EFBlackScholes.sLow;
            double sigmaHigh = 0.6;

            double price = BSPrice(securityPrice, sigmaHigh, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
            while (price < optionPrice)
            {
                sigmaLow = sigmaHigh;
                sigmaHigh = 1.5 * sigmaHigh;
                price = BSPrice(securityPrice, sigmaHigh, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
                // odd happens in par for Calls
                if (sigmaHigh > EFBlackScholes.HighValue)
                {
                    isResult = false;
                    return EFBlackScholes.HighValue;
                }

            }

            // The first upper bound already priced above the target. If even sLow prices at or
            // above it, no volatility in range fits, and sLow is returned with isResult false.
            if (sigmaLow == EFBlackScholes.sLow)
            {
                price = BSPrice(securityPrice, sigmaLow, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
                if (price >= optionPrice)
                {
                    isResult = false;
                    return sigmaLow;
                }
            }

            double sigma = 0.5 * (sigmaLow + sigmaHigh);

            for (int n = 0; n < EFBlackScholes.MaxIterations; n++)
            {
                sigma = 0.5 * (sigmaLow + sigmaHigh);
                price = BSPrice(securityPrice, sigma, dT, dTSqrt, strikePrice, rate, payout, optionType, normalDist);
                double delta = price - optionPrice;
                if (Math.Abs(delta) < EFBlackScholes.Accuracy)
                {
                    return sigma;
                }
                else if (delta < 0)
                {
                    sigmaLow = sigma;
                }
                else
                {
                    sigmaHigh = sigma;
                }
            }
            // Tolerance not reached; the last midpoint is returned, flagged as a failure.
            isResult = false;
            return sigma;

        }
    }
}
