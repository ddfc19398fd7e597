/*
 * Calendar and rate helpers built on two holiday tables, each a per-year array of ddmm strings.
 * computeMobHolidays and computeBVMFHolidays fill in fixed dates and add movable dates derived
 * from Easter, then cache each year's array in a static dictionary under a lock. isHoliday and
 * isBVMFHoliday format a date as ddmm and search that array. The working-day helpers step day by
 * day past Saturdays, Sundays and holidays, most of them through isHoliday and LastWorkingDay
 * through isBVMFHoliday. The remaining methods convert rates, prices and a contract code, and
 * merge two holiday lists.
 */
using System;
using System.Collections.Generic;

namespace IxnoZa.Util
{
    public class WorkDays
    {
        /// <summary>
        /// Accepts full English day names or their three-letter abbreviations, in any letter case
        /// and with surrounding spaces, so " fri " becomes FRI and maps to Friday. Any other text
        /// throws, and a null string fails at Trim.
        /// </summary>
        public static DayOfWeek ConvertToDayOfWeek(string dayOfWeek)
        {
            dayOfWeek = dayOfWeek.Trim().ToUpper();

            if (dayOfWeek == "MONDAY" || dayOfWeek == "MON") return DayOfWeek.Monday;
            if (dayOfWeek == "TUESDAY" || dayOfWeek == "TUE") return DayOfWeek.Tuesday;
            if (dayOfWeek == "WEDNESDAY" || dayOfWeek == "WED") return DayOfWeek.Wednesday;
            if (dayOfWeek == "THURSDAY" || dayOfWeek == "THU") return DayOfWeek.Thursday;
            if (dayOfWeek == "FRIDAY" || dayOfWeek == "FRI") return DayOfWeek.Friday;
            if (dayOfWeek == "SATURDAY" || dayOfWeek == "SAT") return DayOfWeek.Saturday;
            if (dayOfWeek == "SUNDAY" || dayOfWeek == "SUN") return DayOfWeek.Sunday;

            throw new Exception("Could not convert from string to DayOfWeek.");
        }

        /// <summary>
        /// Weekends are rejected first; any other day is checked against the computeMobHolidays
        /// calendar for its own year.
        /// </summary>
        public static bool isWorkingDay(DateTime dt)
        {
            if (dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday || isHoliday(dt.Year, dt.Month, dt.Day))
                return false;

            return true;
        }

        /// <summary>
        /// Drops the time of day, then moves forward until it reaches a weekday that is not a
        /// holiday. A date that already qualifies comes back unchanged at midnight; a Saturday
        /// gives the following Monday when that Monday is not a holiday.
        /// </summary>
        public static DateTime fisrtWorkingDay(DateTime date)
        {
            DateTime date2 = new DateTime(date.Year,date.Month,date.Day);
            while (date2.DayOfWeek == DayOfWeek.Saturday || date2.DayOfWeek == DayOfWeek.Sunday || isHoliday(date2.Year, date2.Month, date2.Day))
            {
                date2 = date2.AddDays(1);
            }
            return date2;
        }

        /// <summary>
        /// Starts one day earlier, so the result is strictly before the given date even when that
        /// date is a working day. The time of day is dropped.
        /// </summary>
        public static DateTime PrevWorkingDay(DateTime date)
        {
            DateTime date2 = new DateTime(date.Year,date.Month,date.Day).AddDays(-1);
            while (date2.DayOfWeek == DayOfWeek.Saturday || date2.DayOfWeek == DayOfWeek.Sunday || isHoliday(date2.Year, date2.Month, date2.Day))
            {
                date2 = date2.AddDays(-1);
            }
            return date2;
        }

        //formato dos feriados nas datas são ddmm

        public static Dictionary<string, string[]> Years = new Dictionary<string, string[]>();

        /// <summary>
        /// The two tables differ only by one extra entry, 2011, in the table used for years after
        /// 2023. Single-space entries are placeholders that computeMobHolidays replaces with
        /// movable dates, so they must stay at the same indexes.
        /// </summary>
        private static string[] holydaysAfter2023 = { "0101", " ", " ", " ", "2104", "0105", " ", "0709", "1210", "0211", "1511", "2011", "2512" };

        private static string[] holydaysBefor2023 = { "0101", " ", " ", " ", "2104", "0105", " ", "0709", "1210", "0211", "1511", "2512" };

        public static bool isHoliday(DateTime dt)
        {
            return isHoliday(dt.Year, dt.Month, dt.Day);
        }

        /// <summary>
        /// Builds the ddmm key with zero padding and compares it to each entry of that year's
        /// table. For example, 5 March gives "05" + "03" = "0503".
        /// </summary>
        public static bool isHoliday(int year, int month, int day)
        {
            string[] holydays = computeMobHolidays(year);

            string mths;
            if (month < 10)
                mths = "0" + month;
            else mths = month.ToString();

            string dts;
            if (day < 10) dts = "0" + day;
            else dts = day.ToString();

            string dm = dts + mths;

            foreach (string ss in holydays)
            {
                if (dm.Equals(ss)) return true;
            }
            return false;
        }

        /// <summary>
        /// Retorna uma lista de feriados da bolsa em determinado período
        /// </summary>
        /// <param name="startDate">Data inicial (retorno incluso)</param>
        /// <param name="endDate">Data final (retorno incluso)</param>
        /// <returns></returns>
        public static List<DateTime> BVMFHolidays(DateTime startDate, DateTime endDate)
        {
            List<DateTime> holidays = new List<DateTime>();

            if (endDate < startDate) return holidays;

            // Loops over every calendar year the range touches, both end years included. For
            // example, 20 December 2023 to 10 January 2024 gives numberYears = 1 and checks the
            // 2023 and 2024 tables.
            int numberYears = endDate.Year - startDate.Year;
            for (int i = 0; i <= numberYears; i++)
            {
                foreach (string ss in computeBVMFHolidays(startDate.Year + i))
                {
                    // ParseExact works because every entry is a four-digit ddmm once the
                    // placeholders are filled. The range test compares dates only, so the times on
                    // startDate or endDate do not exclude a holiday on those days.
                    DateTime dt = DateTime.ParseExact(ss + (startDate.Year + i).ToString(), "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture);
                    if (dt.Date >= startDate.Date && dt.Date <= endDate.Date)
                        holidays.Add(dt);
                }
            }
            return holidays;
        }

        /// <summary>
        /// Returns a list of holidays for a given period. 
        /// </summary>
        /// <param name="startDate">Initial date (the return includes the initial date)</param>
        /// <param name="endDate">Final date (the return includes the final date)</param>
        public static List<DateTime> Holidays(DateTime startDate, DateTime endDate)
        {
            List<DateTime> holidays = new List<DateTime>();

            if (endDate < startDate) return holidays;

            int numberYears = endDate.Year - startDate.Year;
            for (int i = 0; i <= numberYears; i++)
            {
                // Same walk as BVMFHolidays but over the computeMobHolidays table, so the result
                // matches what isHoliday reports for each day.
                foreach (string ss in computeMobHolidays(startDate.Year + i))
                {
                    DateTime dt = DateTime.ParseExact(ss + (startDate.Year + i).ToString(), "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture);
                    if (dt.Date >= startDate.Date && dt.Date <= endDate.Date)
                        holidays.Add(dt);
                }
            }
            return holidays;
        }


        //holidays of the year, the movable ones (carnaval, paixao de cristo, corpus christi) are computed
        public static string[] computeMobHolidays(int year)
        {
            // The lock keeps concurrent callers from computing and adding the same year twice,
            // which would make Add throw. The cached array is returned as is, so a caller that
            // changes its entries changes what isHoliday sees later.
            lock (Years)
            {
                if (Years.ContainsKey(year.ToString()))
                {
                    return Years[year.ToString()];
                }
                else
                {
                    //carnaval as segunda e terça
                    int dayEaster = 0;
                    int monthEaster = 0;

                    int M = 24;
                    int N = 5;

                    // Gauss's Easter algorithm with M = 24 and N = 5, the Gregorian constants for
                    // 1900–2099. Example for 2024: a = 10, b = 0, c = 1, d = 4, e = 5, and since d
                    // + e = 9 ≤ 9, Easter falls on 31 March.
                    int a = year % 19;
                    int b = year % 4;
                    int c = year % 7;

                    int d = ((19 * a) + M) % 30;

                    int e = ((2 * b) + (4 * c) + (6 * d) + N) % 7;

                    // d ranges from 0 to 29 and e from 0 to 6, so Easter falls between 22 March
                    // and 26 April. Every movable date derived below therefore lands between
                    // February and June.
                    if (d + e > 9)
                    {
                        dayEaster = (d + e) - 9;
                        monthEaster = 4;
                    }
                    else
                    {
                        dayEaster = (d + e) + 22;
                        monthEaster = 3;
                    }

                    DateTime dateEaster;
                    dateEaster = new DateTime(year, monthEaster, dayEaster);
                    // The offsets are -48, -47, -2 and +60 days. Because the resulting months are
                    // always 2 to 6, the formatting below can put a single 0 before the month and
                    // still get two digits; for example, 9 March becomes "0903".
                    DateTime dateSecFeira = dateEaster.AddDays(-48);
                    DateTime dateTercFeira = dateEaster.AddDays(-47);
                    DateTime dateGoodFriday = dateEaster.AddDays(-2);
                    DateTime dateCorpusChristi = dateEaster.AddDays(60);

                    string[] holydays;
                    // The static table is copied because the placeholders at indexes 1, 2, 3 and 6
                    // are overwritten for this year. Writing into the shared table would make
                    // every cached year share one array holding the last year's movable dates.
                    if (year > 2023)
                    {
                        holydays = new string[holydaysAfter2023.Length];
                        Array.Copy(holydaysAfter2023, holydays, holydaysAfter2023.Length);
                    }
                    else
                    {
                        holydays = new string[holydaysBefor2023.Length];
                        Array.Copy(holydaysBefor2023, holydays, holydaysBefor2023.Length);
                    }


                    //insert segunda de carnaval na lista de feriados
                    if (dateSecFeira.Day < 10)
                        holydays[1] = "0" + dateSecFeira.Day + "0" + dateSecFeira.Month;
                    else
                        holydays[1] = dateSecFeira.Day + "0" + dateSecFeira.Month;

                    //insert terça de carnaval na lista de feriados
                    if (dateTercFeira.Day < 10)
                        holydays[2] = "0" + dateTercFeira.Day + "0" + dateTercFeira.Month;
                    else
                        holydays[2] = dateTercFeira.Day + "0" + dateTercFeira.Month;

                    //insert sexta-feira santa na lista de feriados
                    if (dateGoodFriday.Day < 10)
                        holydays[3] = "0" + dateGoodFriday.Day + "0" + dateGoodFriday.Month;
                    else
                        holydays[3] = dateGoodFriday.Day + "0" + dateGoodFriday.Month;

                    //inserir corpus christti
                    if (dateCorpusChristi.Day < 10)
                        holydays[6] = "0" + dateCorpusChristi.Day + "0" + dateCorpusChristi.Month;
                    else
                        holydays[6] = dateCorpusChristi.Day + "0" + dateCorpusChristi.Month;

                    Years.Add(year.ToString(), holydays);
                    return holydays;
                }
            }
        }

        /// <summary>
        /// Cache for computeBVMFHolidays, kept apart from Years because the two calendars hold
        /// different fixed dates and keep their placeholders at different indexes.
        /// </summary>
        public static Dictionary<string, string[]> YearsBMF = new Dictionary<string, string[]>();

        public static string[] computeBVMFHolidays(int year)
        {
            lock (YearsBMF)
            {
                if (YearsBMF.ContainsKey(year.ToString()))
                {
                    return YearsBMF[year.ToString()];
                }
                else
                {
                    //datas de carnaval e da paixão de cristo variam, então calcula-se
                    string[] holydays = {   "0101",
                                "2501",
                                " ",
                                " ",
                                " ",
                                "2104", 
                                "0105", 
                                " ",
                                "0907", 
                                "0709", 
                                "1210", 
                                "0211", 
                                "1511",
                                "2011",
                                "2412",
                                 "2512",
                                  "3112"
                    };

                    // The table above is created fresh on each cache miss, so its placeholders at
                    // indexes 2, 3, 4 and 7 can be filled directly. The Easter computation repeats
                    // the one in computeMobHolidays with the same constants.
                    int dayEaster = 0;
                    int monthEaster = 0;

                    int M = 24;
                    int N = 5;

                    int a = year % 19;
                    int b = year % 4;
                    int c = year % 7;

                    int d = ((19 * a) + M) % 30;

                    int e = ((2 * b) + (4 * c) + (6 * d) + N) % 7;

                    if (d + e > 9)
                    {
                        dayEaster = (d + e) - 9;
                        monthEaster = 4;
                    }
                    else
                    {
                        dayEaster = (d + e) + 22;
                        monthEaster = 3;
                    }

                    DateTime dateEaster;
                    dateEaster = new DateTime(year, monthEaster, dayEaster);
                    DateTime dateSecFeira = dateEaster.AddDays(-48);
                    DateTime dateTercFeira = dateEaster.AddDays(-47);
                    DateTime dateGoodFriday = dateEaster.AddDays(-2);
                    DateTime dateCorpusChristi = dateEaster.AddDays(60);

                    //insert segunda de carnaval na lista de feriados
                    if (dateSecFeira.Day < 10)
                        holydays[2] = "0" + dateSecFeira.Day + "0" + dateSecFeira.Month;
                    else
                        holydays[2] = dateSecFeira.Day + "0" + dateSecFeira.Month;

                    //insert terça de carnaval na lista de feriados
                    if (dateTercFeira.Day < 10)
                        holydays[3] = "0" + dateTercFeira.Day + "0" + dateTercFeira.Month;
                    else
                        holydays[3] = dateTercFeira.Day + "0" + dateTercFeira.Month;

                    //insert sexta-feira santa na lista de feriados
                    if (dateGoodFriday.Day < 10)
                        holydays[4] = "0" + dateGoodFriday.Day + "0" + dateGoodFriday.Month;
                    else
                        holydays[4] = dateGoodFriday.Day + "0" + dateGoodFriday.Month;

                    //inserir corpus christti
                    if (dateCorpusChristi.Day < 10)
                        holydays[7] = "0" + dateCorpusChristi.Day + "0" + dateCorpusChristi.Month;
                    else
                        holydays[7] = dateCorpusChristi.Day + "0" + dateCorpusChristi.Month;

                    YearsBMF.Add(year.ToString(), holydays);
                    return holydays;
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="NoMarketWorkingDays"></param>
        /// <param name="date"></param>
        /// <param name="DU">days, in respect to market open days</param>
        /// <returns></returns>
        public static DateTime AddWorkingDaysToADate(List<DateTime> NoMarketWorkingDays, DateTime date, int DU)
        {
            // First advances DU working days by the isHoliday calendar. Whenever the result
            // matches an entry of NoMarketWorkingDays by date, it moves one more working day. For
            // example, from a Monday with DU = 1 and that Tuesday listed, the result becomes
            // Wednesday, if no weekend or holiday falls in between.
            date = AddWorkingDaysToADate(date, DU);
            bool change = true;
            // After each move the scan restarts, because the new date may match an entry the loop
            // has already passed. The loop ends only after a full pass finds no match.
            while (change)
            {
                change = false;
                foreach (DateTime dt in NoMarketWorkingDays)
                {
                    if (date.Date == dt.Date)
                    {
                        date = AddWorkingDaysToADate(date, 1);
                        change = true;
                    }

                }
            }

            return date;

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="date"></param>
        /// <param name="DU">days, in respect to market open days</param>
        /// <returns></returns>
        public static DateTime AddWorkingDaysToADate(DateTime date, int DU)
        {
            // A day on a weekend or holiday decrements i, so only working days count toward DU;
            // Friday plus 1 walks through Saturday and Sunday and returns Monday. A DU of zero or
            // less returns the date unchanged, and the time of day is always kept.
            for (int i = 0; i < DU; i++)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday || isHoliday(date.Year, date.Month, date.Day))
                {
                    i--;
                }
            }
            return date;
        }

        public static int computeAllDaysBetweenDates(DateTime date1, DateTime date2)
        {
            // The same calendar date gives 0 whatever the times, and a later date1 gives the
            // sentinel -1. Otherwise it counts whole-day steps until reaching date2, so a leftover
            // partial day counts as one: day D at 00:00 to D+1 at 12:00 gives 2.
            if (date1.Date == date2.Date)
                return 0;
            if (date1 > date2)
                return -1;//somente para identificar essa condição

            DateTime date = date1;
            int numdays = 0;
            while (date < date2)
            {
                numdays++;
                date = date.AddDays(1);
            }

            return numdays;
        }

        public static int computeWorkingDaysBetweenDates(DateTime date1, DateTime date2)
        {
            if (date1.Date == date2.Date)
                return 0;
            if (date1 > date2)
                return -1;//somente para identificar essa condição
            int numdays = 0;
            // Both ends move forward to their first working day, and working days are counted in
            // the half-open range [start, end). With no holidays in between, Friday to the next
            // Monday gives 1 and Saturday to Monday gives 0.
            DateTime date = fisrtWorkingDay(date1);
            DateTime date3 = fisrtWorkingDay(date2);

            while (date < date3)
            {
                if ((date.DayOfWeek != DayOfWeek.Saturday) && (date.DayOfWeek != DayOfWeek.Sunday) && (!isHoliday(date.Year, date.Month, date.Day)))
                {
                    numdays++;
                }
                date = date.AddDays(1);
            }

            return numdays;
        }

        /// <summary>
        /// gera lista com datas validas (representando datas de dias uteis) entre as datas argumentadas, 
        /// sem incluir a data final.
        /// </summary>
        /// <param name="minDate"></param>
        /// <param name="maxDate"></param>
        /// <returns></returns>
        public static IList<DateTime> computeWorkingDatesBetween(DateTime minDate, DateTime maxDate)
        {
            List<DateTime> Dates = new List<DateTime>();

            // These checks compare full DateTime values, so equal instants give an empty list and
            // a later minDate gives null. Two different times on the same day both move to the
            // same working day and also give an empty list.
            if (minDate == maxDate)
                return Dates;
            if (minDate > maxDate)
                return null;//somente para identificar essa condição

            DateTime actuallDate = fisrtWorkingDay(minDate);
            DateTime lastDate = fisrtWorkingDay(maxDate);
            while (actuallDate < lastDate)
            {
                if ((actuallDate.DayOfWeek != DayOfWeek.Saturday) && (actuallDate.DayOfWeek != DayOfWeek.Sunday) && (!isHoliday(actuallDate.Year, actuallDate.Month, actuallDate.Day)))
                    Dates.Add(actuallDate);

                actuallDate = actuallDate.AddDays(1);
            }
            return Dates;
        }

        public static IList<DateTime> computeAllDatesBetween(DateTime minDate, DateTime maxDate)
        {
            List<DateTime> Dates = new List<DateTime>();

            if (minDate.Date == maxDate.Date)
                return Dates;
            if (minDate > maxDate)
                return Dates;

            // Starts at minDate with its time of day and steps one day at a time while still below
            // maxDate, so maxDate itself is left out. Both early exits return an empty list, never
            // null.
            for (DateTime actuallDate = minDate; actuallDate < maxDate; actuallDate = actuallDate.AddDays(1))
            {
                Dates.Add(actuallDate);
            }
            return Dates;
        }

        public static double computeCoeficient(int days, double percent)
        {
            // days / 252.0 is a floating division, so fewer than 252 days still give a fractional
            // exponent instead of 0. The result is the drop in value when the growth factor rises
            // by 0.0001: days = 252 and percent = 10 give 100000 / 1.1 ≈ 90909.09 minus 100000 /
            // 1.1001 ≈ 90900.83, about 8.26.
            double pu = 100000 / Math.Pow((1 + (percent / 100)), (days / 252.0));
            double puPercami1bp = 100000 / Math.Pow((1 + (percent / 100) + 0.0001), (days / 252.0));
            return pu - puPercami1bp;
        }

        public static DateTime transformDItoDate(string DI, int typeStock)
        {
            int month = 0;
            // The characters from index 4 on are read as a year in the 2000s, so a code ending in
            // "F25" gives year 2025. A non-numeric tail makes int.Parse throw.
            int year = int.Parse("20" + DI.Substring(4));
            int char2;
            switch (typeStock)//tipo de ativo travado em DI
            {
                case 1: char2 = 3; break;//DI
                case 2: char2 = 3; break;//DAPREF
                case 3: char2 = 3; break;//ColCDI
                default: char2 = 3; break;
            }
            // Every typeStock case picks index 3, so the month letter is always the fourth
            // character. Letters F to Z map to months 1 to 12, any other letter falls back to
            // January, and the day is always 1.
            char ymonth = DI.Substring(char2)[0];
            switch (ymonth)
            {
                case 'F': month = 1; break;
                case 'G': month = 2; break;
                case 'H': month = 3; break;
                case 'J': month = 4; break;
                case 'K': month = 5; break;
                case 'M': month = 6; break;
                case 'N': month = 7; break;
                case 'Q': month = 8; break;
                case 'U': month = 9; break;
                case 'V': month = 10; break;
                case 'X': month = 11; break;
                case 'Z': month = 12; break;
                default: month = 1; break;
            }
            return new DateTime(year, month, 1);
        }

        public static double ConvertToPresentPrice(double curPrice, double dt, double rate)
        {
            // Continuous discounting, the inverse of ConvertToFuturePrice: converting with the
            // same dt and rate in both directions gives back the starting price.
            return curPrice / Math.Exp(dt * rate);
        }

        public static double ConvertToFuturePrice(double curPrice, double dt, double rate)
        {
            return curPrice * Math.Exp(dt * rate);
        }

        public static double ToContinuousRate(double discreetRate)
        {
            // Takes a percentage; 10 gives ln(1.1) ≈ 0.0953, and passing that rate with dt = 1 to
            // ConvertToFuturePrice multiplies a price by 1.1.
            return Math.Log(1 + (discreetRate / 100.0));
        }

        /// <summary>
        /// Return last working day before or equal the date point.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime LastWorkingDay(DateTime date, bool includeDate)
        {
            // Unlike PrevWorkingDay, this uses the computeBVMFHolidays calendar. With includeDate
            // true, a working date comes back as is at midnight; otherwise the search starts on
            // the day before.
            DateTime date2 = new DateTime(date.Year, date.Month, date.Day);
            if (!includeDate)
                date2 = date2.AddDays(-1);
            while (date2.DayOfWeek == DayOfWeek.Saturday || date2.DayOfWeek == DayOfWeek.Sunday || isBVMFHoliday(date2.Year, date2.Month, date2.Day))
            {
                date2 = date2.AddDays(-1);
            }
            return date2;
        }

        public static DateTime LastWorkingDay(DateTime date, bool includeDate, string[] holidays)
        {
            DateTime date2 = new DateTime(date.Year, date.Month, date.Day);
            if (!includeDate)
                date2 = date2.AddDays(-1);
            // Checks the caller's ddmm list instead of a computed calendar, so the same days apply
            // to every year the search passes through.
            while (date2.DayOfWeek == DayOfWeek.Saturday || date2.DayOfWeek == DayOfWeek.Sunday || isBVMFHoliday(date2.Year, date2.Month, date2.Day, holidays))
            {
                date2 = date2.AddDays(-1);
            }
            return date2;
        }

        public static bool isBVMFHoliday(int year, int month, int day)
        {
            // Same ddmm matching as isHoliday, but against the cached computeBVMFHolidays table
            // for that year.
            string[] holydays = computeBVMFHolidays(year);

            string mths;
            if (month < 10)
                mths = "0" + month;
            else mths = month.ToString();

            string dts;
            if (day < 10) dts = "0" + day;
            else dts = day.ToString();

            string dm = dts + mths;

            foreach (string ss in holydays)
            {
                if (dm.Equals(ss)) return true;
            }
            return false;
        }

        public static bool isBVMFHoliday(int year, int month, int day, string[] holidays)
        {
            // Matches only against the given list; no movable dates for the year are added.
            string mths;
            if (month < 10)
                mths = "0" + month;
            else mths = month.ToString();

            string dts;
            if (day < 10) dts = "0" + day;
            else dts = day.ToString();

            string dm = dts + mths;

            foreach (string ss in holidays)
            {
                if (dm.Equals(ss)) return true;
            }
            return false;
        }

        public static string[] MergeHolidays(string[] list1, string[] list2)
        {
            // Entries of list1 are copied in their given order and are not sorted or
            // de-duplicated. The insertion of list2 entries below assumes this list is already in
            // date order.
            List<string> finalList = new List<string>();

            for (int t1 = 0; t1 < list1.Length; ++t1)
            {
                if (list1[t1] != string.Empty)
                {
                    finalList.Add(list1[t1]);
                }
            }


            for (int t2 = 0; t2 < list2.Length; ++t2)
            {
                if (list2[t2] != string.Empty)
                {
                    if (finalList.Count == 0)
                    {
                        finalList.Add(list2[t2]);
                    }
                    else
                    {
                        // counter moves together with t3, so Insert(counter) places the new entry
                        // before finalList[t3], and Insert(++counter) places it after the last
                        // entry. Every entry must have at least four ddmm digits, otherwise
                        // Substring or int.Parse throws.
                        int counter = 0;
                        for (int t3 = 0; t3 < finalList.Count; ++t3, ++counter)
                        {
                            // Compares the month (characters 2–3) first, then the day (characters
                            // 0–1). An equal date stops the scan without inserting, so duplicates
                            // from list2 are dropped. For example, with 0101 and 2104 already in
                            // the list, 1503 passes 0101 and is inserted before 2104.
                            if (int.Parse(finalList[t3].Substring(2, 2)) == int.Parse(list2[t2].Substring(2, 2)))
                            {
                                if (int.Parse(finalList[t3].Substring(0, 2)) == int.Parse(list2[t2].Substring(0, 2)))
                                {
                                    break;
                                }
                                else if (int.Parse(finalList[t3].Substring(0, 2)) > int.Parse(list2[t2].Substring(0, 2)))
                                {
                                    finalList.Insert(counter, list2[t2]);
                                    break;
                                }
                                else if (int.Parse(finalList[t3].Substring(0, 2)) < int.Parse(list2[t2].Substring(0, 2)))
                                {
                                    if (t3 == finalList.Count - 1)
                                    {
                                        //Inserir no último
                                        finalList.Insert(++counter, list2[t2]);
                                        break;
                                    }
                                }
                            }
                            else if (int.Parse(finalList[t3].Substring(2, 2)) > int.Parse(list2[t2].Substring(2, 2)))
                            {
                                finalList.Insert(counter, list2[t2]);
                                break;
                            }
                            else if (int.Parse(finalList[t3].Substring(2, 2)) < int.Parse(list2[t2].Substring(2, 2)))
                            {
                                if (t3 == finalList.Count - 1)
                                {
                                    finalList.Insert(++counter, list2[t2]);
                                    break;
                                }
                            }

                        }//for final list
                    }//else

                }//if != empty

            }//for list 2

            return finalList.ToArray();

        }//MergeHolidays

    }//class
}//namespace
