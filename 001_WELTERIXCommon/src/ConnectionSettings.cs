/*
 * Exposes five database connection strings as static read/write properties that pass straight
 * through to the generated application settings object, so callers can read and change them
 * without touching the settings class. A value set here is stored on that shared settings
 * instance, and every later get from any caller in the process returns it.
 */
using System;

namespace WELTERIX.Common
{
    public static class ConnectionSettings
    {
        /// <summary>
        /// The getter and setter share one settings key, so a value assigned here replaces the
        /// configured string for all code that reads it afterwards.
        /// </summary>
        public static System.String BIConnectionString
        {
            get
            {
                return WELTERIX.Common.Properties.Settings.Default.BIFixDBConnectionString;
            }
            set
            {
                WELTERIX.Common.Properties.Settings.Default.BIFixDBConnectionString = value;
            }
        }

        public static System.String OMSConnectionString
        {
            get
            {
                return WELTERIX.Common.Properties.Settings.Default.OMSDBConnectionString;
            }
            set
            {
                WELTERIX.Common.Properties.Settings.Default.OMSDBConnectionString = value;
            }
        }

        public static System.String SinacorConnectionString
        {
            get
            {
                return WELTERIX.Common.Properties.Settings.Default.SinacorConnectionString;
            }
            set
            {
                WELTERIX.Common.Properties.Settings.Default.SinacorConnectionString = value;
            }
        }


        public static System.String QuotesDBConnectionString
        {
            get
            {
                return WELTERIX.Common.Properties.Settings.Default.QuotesDBConnectionString;
            }
            set
            {
                WELTERIX.Common.Properties.Settings.Default.QuotesDBConnectionString = value;
            }
        }

        public static System.String OMSOnOffConnectionString
        {
            get
            {
                return WELTERIX.Common.Properties.Settings.Default.OMSOnOffConnectionString;
            }
            set
            {
                WELTERIX.Common.Properties.Settings.Default.OMSOnOffConnectionString = value;
            }
        }




    }
}
