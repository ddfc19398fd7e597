/*
 * Converts between database column values and plain .NET values by using a fixed value per type to
 * mark SQL NULL. When reading, int.MinValue, DateTime.MinValue, string.Empty, '\0' and similar
 * values take the place of NULL. When writing, those same values are turned back into
 * DBNull.Value. The two reading overloads of HandleDBNull produce these values and the
 * single-argument HandleDBNull reverses them, so NULL survives a read and write through these
 * methods. The class also sorts SQL Server and Oracle exceptions into connection-level failures or
 * not, cuts text to a length, and moves dates to the end of their day. It also checks a SQL Server
 * connection string by opening it and querying the login's permissions on the catalog that
 * GetDatabaseName extracts from it.
 */
using System;
using System.Data.OracleClient;
using System.Data;
using System.Data.SqlClient;

namespace WELTERIX.Common.DBUtil.Access
{
    public class DataAccessCommon
    {
        #region const

        private const string getDatabasePermissions = "SELECT * FROM sys.fn_my_permissions(default, @databasename)";

        #endregion 

        #region public static methods

        /// <summary>
        /// Maps a raw value to type t and replaces DBNull with that type's marker value. int, long
        /// and double give their MinValue, DateTime gives DateTime.MinValue, string gives
        /// string.Empty, char gives '\0', bool gives false and bool? gives null. data must be a
        /// non-null object, because every branch calls data.GetType(). A type not listed here gives
        /// null. The numeric branches go through Convert, so a stored 12.7 requested as int becomes
        /// 13 under Convert's rounding.
        /// </summary>
        public static object HandleDBNull(object data, Type t)
        {
            if (t == typeof(int))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return int.MinValue;
                return System.Convert.ToInt32(data);
            }
            else if (t == typeof(string))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return string.Empty;
                return System.Convert.ToString(data);
            }
            else if (t == typeof(double))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return double.MinValue;
                return System.Convert.ToDouble(data);
            }
            else if (t == typeof(long))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return long.MinValue;
                return System.Convert.ToInt64(data);
            }
            else if (t == typeof(DateTime))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return DateTime.MinValue;
                return System.Convert.ToDateTime(data);
            }
            else if (t == typeof(char))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return '\0';
                // Blank or whitespace-only text is treated like NULL. Otherwise the trimmed text
                // must be exactly one character, because Convert.ToChar(string) throws
                // FormatException for input such as "AB".
                if (data.ToString().Trim().Length == 0)
                    return '\0';
                return System.Convert.ToChar(data.ToString().Trim());
            }
            else if (t == typeof(decimal))
            {
                // All three 32-bit parts are -1 with a negative sign and scale 0, which makes this
                // decimal.MinValue. The single-argument overload compares against the same
                // construction, so both sides agree on the NULL marker.
                if (data.GetType().Equals(typeof(DBNull)))
                    return new decimal(-1, -1, -1, true, 0);
                return System.Convert.ToDecimal(data);
            }
            else if (t == typeof(bool))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return false;
                return System.Convert.ToBoolean(data);
            }
            else if (t == typeof(bool?))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return null;
                return System.Convert.ToBoolean(data);
            }
            else if (t == typeof(byte[]))
            {
                if (data.GetType().Equals(typeof(DBNull)))
                    return long.MinValue;
                return (byte[])data;
            }

            return null; // Nullable
        }

        /// <summary>
        /// Reads columnName from dr as the four-argument overload does, and leaves DateTime values
        /// with the Kind the provider gave them.
        /// </summary>
        public static object HandleDBNull(DataRow dr, string columnName, Type t)
		{
			return HandleDBNull(dr, columnName, t, false);
		}

        /// <summary>
        /// Uses the same mapping as the object overload, but looks the value up by column name and
        /// also handles byte, Int16 and Guid. A name that is not a column of dr's table is read as
        /// DBNull, so it yields the marker value instead of throwing. For example, asking for
        /// "Price" as decimal on a table without that column returns decimal.MinValue.
        /// </summary>
        public static object HandleDBNull(DataRow dr, string columnName, Type t, bool assumeLocal)
        {
            object DATA = DBNull.Value;

            if (dr.Table.Columns.Contains(columnName))
            {
                DATA = dr[columnName];
            }

            if (t == typeof(int))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return int.MinValue;
                return System.Convert.ToInt32(DATA);
            }
            else if (t == typeof(string))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return string.Empty;
                return System.Convert.ToString(DATA);
            }
            else if (t == typeof(double))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return double.MinValue;
                return System.Convert.ToDouble(DATA);
            }
            else if (t == typeof(DateTime))
			{
				if (DATA.GetType().Equals(typeof(DBNull)))
				{
					return DateTime.MinValue;
				}
						
				// A DateTimeOffset is converted to the machine's local clock time, so assumeLocal
				// has no effect in this case.
				if (DATA is DateTimeOffset)
				{
					DateTimeOffset dateTimeOffset = (DateTimeOffset)DATA;
					return dateTimeOffset.LocalDateTime;
				}
				else
				{
					DateTime dtResult = System.Convert.ToDateTime(DATA);
					// Only changes the Kind to Local and keeps the same ticks; the clock time is
					// not shifted. A value of 10:00 with Kind Unspecified stays 10:00, now marked
					// Local.
					if (assumeLocal)
					{
						return new DateTime(dtResult.Ticks, DateTimeKind.Local);	
					}
					else
					{
						return dtResult;
					}
				}
			}
            else if (t == typeof(char))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return '\0';
                if (DATA.ToString().Trim().Length == 0)
                    return '\0';
                return System.Convert.ToChar(DATA.ToString().Trim());
            }
            else if (t == typeof(decimal))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return new decimal(-1, -1, -1, true, 0);
                return System.Convert.ToDecimal(DATA);
            }
            else if (t == typeof(long))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return long.MinValue;
                return System.Convert.ToInt64(DATA);
            }
            else if (t == typeof(bool))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return false;
                return System.Convert.ToBoolean(DATA);
            }
            else if (t == typeof(byte))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return System.Convert.ToByte(0);
                return System.Convert.ToByte(DATA);
            }
            else if (t == typeof(bool?))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return null;
                return System.Convert.ToBoolean(DATA);
            }
            else if (t == typeof(byte[]))
            {
                if (DATA.GetType().Equals(typeof(DBNull)))
                    return long.MinValue;
                return (byte[])DATA;
            }
            else if (t == typeof(System.Int16))
            {
                if (DATA.GetType().Equals(typeof(System.DBNull)))
                    return Int16.MinValue;
                // This is a direct unboxing cast, so the column value must be boxed exactly as
                // Int16. A value stored as int throws InvalidCastException here instead of being
                // converted.
                return (System.Int16)DATA;
            }
            else if (t == typeof(System.Guid))
            {
                if (DATA.GetType().Equals(typeof(System.DBNull)))
                    return Guid.Empty;
                // Like the Int16 case, this is an unboxing cast and requires the value to already
                // be a Guid.
                return (System.Guid)DATA;
            }
            return null; // Nullable
        }

        /// <summary>
        /// MethodDescription: 
        ///		<para>Converte os valores de primitivos para tipos que são compatíveis com banco de dados</para>
        /// </summary>
        public static object HandleDBNull(object data)
        {
            // Reverses the reading overloads. A value equal to its type's marker, or a null
            // reference, becomes DBNull.Value; anything else, including bool and unlisted types,
            // is returned unchanged. A byte of 0 and Guid.Empty also count as NULL, matching what
            // the row overload returns for DBNull in those columns. For example, DateTime.MinValue
            // becomes DBNull.Value, while the int 0 is kept as 0.
            if (data != null)
            {
                Type t = data.GetType();

                if (t == typeof(string))
                {
                    string aux = (string)data;
                    if (aux == string.Empty)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(int))
                {
                    int aux = (int)data;
                    if (aux == int.MinValue)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(long))
                {
                    long aux = (long)data;
                    if (aux == long.MinValue)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(DateTime))
                {
                    DateTime aux = (DateTime)data;
                    if (aux == DateTime.MinValue)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(double))
                {
                    double aux = (double)data;
                    if (aux == double.MinValue)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(decimal))
                {
                    decimal aux = (decimal)data;
                    if (aux == new decimal(-1, -1, -1, true, 0))
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(char))
                {
                    char aux = (char)data;
                    if (aux == '\0')
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(bool?))
                {
                    bool? aux = (bool?)data;
                    if (aux.HasValue == false)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(System.Int16))
                {
                    System.Int16 aux = (System.Int16)data;
                    if (aux == Int16.MinValue)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(System.Byte))
                {
                    System.Byte aux = (System.Byte)data;
                    if (aux == 0)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                else if (t == typeof(System.Guid))
                {
                    System.Guid aux = (System.Guid)data;
                    if (aux == Guid.Empty)
                        return System.DBNull.Value;
                    else
                        return data;
                }
                return data;
            }
            return System.DBNull.Value;
        }

		/// <summary>
		/// Cuts text to at most maximumLength characters, so "abcdef" with 3 gives "abc". Null and
		/// empty strings come back as they are, and shorter text is returned unchanged.
		/// </summary>
		public static string LimitTextLength(string text, int maximumLength)
		{
			if ((text == null) || (text.Length == 0)) return text;

			if (text.Length > maximumLength)
			{
				return text.Substring(0, maximumLength);
			}
			else
			{
				return text;
			}
		}

        /// <summary>
        /// Returns false when ex is a SqlException whose Number is one of the listed connection or
        /// login failures, meaning the server cannot currently be used with these settings. Any
        /// other number, or an exception of any other type, returns true.
        /// </summary>
        public static bool CheckSqlDbStatus(Exception ex)
        {
            bool result = true;

            if (ex.GetType() == typeof(SqlException))
            {
                SqlException sqlEx = (SqlException)ex;
                switch (sqlEx.Number)
                {
                    case 2:
                        // Could Not Open Database Connection 
                        // [code 1]: SQL Network Interfaces, error: 26 - Error Locating Server/Instance Specified

                        result = false;
                        break;
                    case 10061:
                        // Connection refused
                        result = false;
                        break;
                    case 17806:
                        // Server rejected connection due to exceeding max user connections
                        result = false;
                        break;

                    case 18452:
                        // Login failed for user. Reason: Server is in script upgrade 
                        // mode. Only administrator can connect at this time
                        result = false;
                        break;
                    case 18456:
                        // Login failed for user userblah	
                        result = false;
                        break;
                    default:
                        break;

                }
            }

            return result;
        }

        /// <summary>
        /// Oracle counterpart of CheckSqlDbStatus. It returns false for the listed error codes and
        /// for a null exception, and true for any other code.
        /// </summary>
        public static bool CheckOracleDbStatus(OracleException ex)
        {
            if (ex != null)
            {
                bool result = true;

                switch (ex.Code)
                {
                    case 600:
                    case 1017:
                    case 1033:
                    case 1034:
                    case 1092:
                    case 12154:
                    case 12203:
                    case 12514:
                    case 12535:
                    case 12545:
                    case 12560:
                        result = false;
                        break;
                    default:
                        break;
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Moves date to the last whole second of its calendar day, keeping the Kind of date:
        /// 14:30:15.500 becomes 23:59:59.000 of the same day. DateTime.MinValue is returned
        /// unchanged so that the NULL marker stays recognisable.
        /// </summary>
        public static DateTime ToEndOfDay(DateTime date)
        {
            if (date == DateTime.MinValue)
                return date;

            // AddDays(1).Date gives the midnight that starts the next day, and stepping back one
            // second lands on 23:59:59. The next line adds the difference back onto date, which
            // yields that same instant.
            DateTime d = date.AddDays(1).Date.AddSeconds(-1);
            return date.Add(d.Subtract(date));
        }

        /// <summary>
        /// Testa e retorna se a connection passada não está inválida
        /// </summary>
        public static bool TestConnection(string connectionString, out string errorMessage)
        {
            // Returns true only when the string is non-empty, the connection opens, a catalog name
            // can be extracted and the permissions query runs; the number of rows returned does
            // not matter. Any exception is caught, its Message is placed in errorMessage and false
            // is returned.
            errorMessage = String.Empty;

            try
            {
                #region validate string

                if (connectionString == String.Empty)
                {
                    errorMessage = "Connection string is empty.";
                    return false;
                }

                #endregion validate string

                #region validate connection

                // The connection and the adapter are disposed when the block exits, including on
                // the early return and on any exception, so the check leaves no connection open.
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    using (SqlDataAdapter da = new SqlDataAdapter())
                    {
                        SqlCommand cmd = new SqlCommand(getDatabasePermissions, connection);
                        // GetDatabaseName recognises only the text "initial catalog=". A string
                        // that names the database with another keyword therefore returns empty
                        // here and fails the check, even though the connection opened.
                        string databaseName = DataAccessCommon.GetDatabaseName(connectionString);

                        if (databaseName == String.Empty)
                        {
                            errorMessage = "Could not get database name from connection string";
                            return false;
                        }

                        da.SelectCommand = cmd;
                        da.SelectCommand.Parameters.AddWithValue("@databasename", databaseName);
                        DataTable dataTable = new DataTable();

                        if (da.Fill(dataTable) > 0)
                        {
                            foreach(DataRow dr in dataTable.Select())
                            {
                                string strPermission = dr[0].ToString();
                            }
                        }
                        return true;
                        

                    }
                }
                #endregion validate connection
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Pulls the value of Initial Catalog out of a connection string by text search, ignoring
        /// case in the key. For "Data Source=srv;Initial Catalog=Orders;User Id=u", i lands on
        /// "Initial" and ie on the following ';'. Skipping the 16 characters of "initial catalog="
        /// then leaves "Orders". A string without the key, or an empty string, gives String.Empty,
        /// and spaces around '=' are not matched.
        /// </summary>
        public static string GetDatabaseName(string connectionString)
        {
            string returnValue = String.Empty;
            if (connectionString == String.Empty)
                return returnValue;

            int i = connectionString.ToLower().IndexOf("initial catalog=");

            if (i < 0)
                return returnValue;

            // The search for ';' runs on the original string, starting from i. If the value is the
            // last one and has no trailing ';', the end of the string closes it.
            int ie = connectionString.IndexOf(";", i);
            if (ie < 0)
                ie = connectionString.Length;

            i = i + 16;

            returnValue = connectionString.Substring(i, ie - i);

            return returnValue;
        }

        #endregion
    }
}
