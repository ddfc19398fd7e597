/*
 * Wraps one SqlConnection and the SqlTransaction opened on it as an ITransaction. Begin opens the
 * connection and starts the transaction, and callers then pass the result of GetTransaction to
 * their commands. Commit or RollBack ends the transaction, and its finally block closes the
 * connection whether the call succeeds or throws. Errors are written to the shared log and
 * rethrown.
 */
using System;
using System.Data.SqlClient;

using WELTERIX.Common.DBUtil.Logic;
using WELTERIX.Common.Properties;
using WELTERIX.Common.Util;

namespace WELTERIX.Common.DBUtil.Mapper
{
    public class TransactionMapper : ITransaction
    {
        private static LogManager logManager;

        private SqlConnection connection;
        private SqlTransaction transaction;
        /// <summary>
        /// Static log shared by all instances; it writes to the same file as
        /// TransactionFactoryMapper.
        /// </summary>
        static TransactionMapper()
        {
            logManager = new LogManager("logs/transactionMapper.txt");
        }

        #region ITransaction Members

        public void Begin()
        {
            // Nothing happens when the connection is already open, so a second Begin before Commit
            // or RollBack keeps the first transaction.
            if (this.connection.State != System.Data.ConnectionState.Open)
            {
                this.connection.Open();
                this.transaction = this.connection.BeginTransaction();
            }
        }

        public void Commit()
        {
            try
            {
                // If the connection is not open, for example because Begin was never called,
                // nothing is committed, but the finally block still closes the connection.
                if (this.connection.State == System.Data.ConnectionState.Open)
                {
                    this.transaction.Commit();
                }
            }
            catch (NotSupportedException ex)
            {
                logManager.WriteException(ex);
                throw;
            }
            catch (Exception ex)
            {
                logManager.WriteException(ex);
                throw;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            
        }

        public void RollBack()
        {
            try
            {

                if (this.connection.State == System.Data.ConnectionState.Open)
                {
                    this.transaction.Rollback();
                }
            }
            catch (NotSupportedException ex)
            {
                logManager.WriteException(ex);
                throw;
            }
            catch (Exception ex)
            {
                logManager.WriteException(ex);
                throw;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }          
        }
        #endregion

        public TransactionMapper(SqlConnection sqlConnection)
        {
            try
            {
                // A null connection is rejected at construction, so the other members can use
                // connection without checking it.
                if (sqlConnection == null)
                    throw new NullReferenceException(Resources.msgConnectionNull);
                this.connection = sqlConnection;
            }
            catch (Exception ex)
            {
                logManager.WriteException(ex);
                throw;
            }
        }

        public SqlTransaction GetTransaction()
        {
            try
            {
                // Throws until Begin has run, because transaction is assigned only there. After
                // Commit or RollBack, the finished transaction is still returned.
                if (this.transaction == null)
                    throw new NullReferenceException(Resources.msgTransactionNull);
            }
            catch (Exception ex)
            {
                logManager.WriteException(ex);
                throw;
            }

            return this.transaction;
        }
    }
}
