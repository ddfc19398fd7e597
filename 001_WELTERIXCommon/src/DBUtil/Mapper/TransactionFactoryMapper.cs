/*
 * Hands out ITransaction objects backed by new SqlConnections. The connection string comes either
 * from the application's Settings for a DataBase value or directly from the caller. Instance
 * creates a single object lazily, sets up the shared log and registers the object in
 * EFSystem.Registry under "ITransactionFactory". Because the constructor is private, the log
 * exists before any GetTransaction call. Each call logs the target with its password masked, and
 * returns null when no usable connection string is available.
 */
using System;

using WELTERIX.Common.DBUtil.Logic;
using System.Data.SqlClient;
using WELTERIX.Common.Util;
using WELTERIX.Common.Properties;
using EFSystem = WELTERIX.Common.Util.EFSystem;

namespace WELTERIX.Common.DBUtil.Mapper
{
    public class TransactionFactoryMapper
    {
        private static TransactionFactoryMapper _instance;

        private static LogManager logManager;

        public static TransactionFactoryMapper  Instance()

        {
            // The first call builds the log, the instance and the registry entry; later calls
            // return the stored instance.
            if (_instance == null)
            {
                logManager = new LogManager("logs/transactionMapper.txt");
                _instance = new TransactionFactoryMapper();

                //registrando a instância no sistema
                EFSystem.Registry.Register("ITransactionFactory", _instance);
            }
            return _instance;
        }

        private TransactionFactoryMapper()
        {
        }

        public ITransaction GetTransaction(DataBase chosenDB)
        {
            string connString = string.Empty;

            try 
	            {	        
                    // A DataBase value without a case here falls to an empty string, which the
                    // length test below turns into a null result.
                    switch (chosenDB)
                    {
                        case DataBase.BIFixDB:
                            connString = Settings.Default.BIFixDBConnectionString;
                            break;
                        case DataBase.OMS:
                            connString = Settings.Default.OMSDBConnectionString;
                            break;
                        case DataBase.QuotesDB:
                            connString = Settings.Default.QuotesDBConnectionString;
                            break;
                        case DataBase.MultiDB:
                            connString = Settings.Default.MultiDBConnectionString;
                            break;
                        case DataBase.OMSOnOff:
                            connString = Settings.Default.OMSOnOffConnectionString;
                            break;
                        default:
                            connString = string.Empty;
                            break;
                    }

                    logManager.WriteInfo("trying connection to: " + HidePassword(connString));

                    // A string of zero or one characters gives null instead of an exception. The
                    // SqlConnection is created unopened; opening happens in
                    // TransactionMapper.Begin.
                    if (connString.Length > 1)
                    {
                        return new TransactionMapper(new SqlConnection(connString));
                    }
	        }
	        catch (Exception ex)
	        {
                // A malformed connection string makes the SqlConnection constructor throw; the
                // error is logged and then rethrown unchanged.
                logManager.WriteException(ex);
                throw;
	        }
            
            return null;
        }

        public ITransaction GetTransaction(string connString)
        {
            try
            {
                logManager.WriteInfo("trying connection to: " + HidePassword(connString));

                if (connString.Length > 1)
                {
                    return new TransactionMapper(new SqlConnection(connString));
                }
            }
            catch (Exception ex)
            {
                logManager.WriteException(ex);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the connection string with any non-empty password replaced by asterisks, so
        /// "User Id=u;Password=secret" is logged as "User Id=u;Password=*****". If the string
        /// cannot be parsed, an empty string is logged instead of the raw text.
        /// </summary>
        private static string HidePassword(string connString)
        {
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString);
                if (builder.Password.Length > 0)
                    builder.Password = "*****";
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


    }
}
