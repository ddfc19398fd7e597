/*
 * Attribute that marks a property as a column for IEnumerableExtensions.AsDataTable. Its three
 * flags choose how the value is written: encrypted into a byte[] column, passed through the NULL
 * marker mapping, or replaced with the current UTC time. Properties without this attribute get no
 * column.
 */
using System;

namespace WELTERIX.Common.DBUtil
{
    /// <summary>
    /// Utilizado para replicar o mapeamento de um bo para uma DataTable
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DbMap : Attribute
    {
        /// <summary>
        /// AsDataTable tests these flags in the order password, nullable, timestamp, so only the
        /// first flag that is set takes effect.
        /// </summary>
        private bool _isPassword;
        private bool _isNullable;
        private bool _isDbTimeStamp;

        /// <summary>
        /// Campo é senha
        /// </summary>
        public bool IsPassword
        {
            get { return _isPassword; }
            set { _isPassword = value; }
        }

        /// <summary>
        /// Campo pode ser nulo
        /// </summary>
        public bool IsNullable
        {
            get { return _isNullable; }
            set { _isNullable = value; }
        }

        public bool IsDbTimeStamp
        {
            get { return _isDbTimeStamp; }
            set { _isDbTimeStamp = value; }
        }

        public DbMap()
        {
            _isPassword = false;
            _isNullable = false;
            _isDbTimeStamp = false;
        }

        /// <summary>
        /// Constructors that do not take a flag leave it false.
        /// </summary>
        public DbMap(bool isPassword)
        {
            _isPassword = isPassword;
            _isNullable = false;
        }
        public DbMap(bool isPassword, bool isNullable)
        {
            _isPassword = isPassword;
            _isNullable = isNullable;
        }
        public DbMap(bool isPassword, bool isNullable, bool isDbTimeStamp)
        {
            _isPassword = isPassword;
            _isNullable = isNullable;
            _isDbTimeStamp = isDbTimeStamp;
        }
    }
}
