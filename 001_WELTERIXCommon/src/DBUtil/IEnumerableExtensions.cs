/*
 * Turns a sequence of objects into a DataTable with one column per DbMap-marked property and one
 * row per item, in enumeration order. Column names are the property names with the first letter
 * lower-cased, so "OrderId" becomes "orderId". Each value is prepared according to the property's
 * DbMap flags. An empty sequence gives a table with the columns and no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.ComponentModel;

using WELTERIX.Common.Util;

namespace WELTERIX.Common.DBUtil
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Shared by every call; its UtcNow fills every timestamp column.
        /// </summary>
        public static HighPrecisionDateTime precisionDate = new HighPrecisionDateTime();
        public static DataTable AsDataTable<T>(this IEnumerable<T> data)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(T));
            DataTable dtRes = new DataTable();

            //setando colunas
            foreach (PropertyDescriptor pd in pdc)
            {
                DbMap dbMap = (DbMap)pd.Attributes[typeof(DbMap)];
                if (dbMap != null)
                {
                    //replicando o nome das colunas
                    string propertName = pd.Name.Substring(0, 1).ToLower() + pd.Name.Substring(1);

                    //mapeando cast
                    if (dbMap.IsPassword)
                    {
                        dtRes.Columns.Add(propertName, typeof(byte[]));
                    }
                    else
                    {
                        // A Nullable<T> property gets a column of type T, because DataColumn does
                        // not accept nullable types. A missing value is stored as DBNull instead.
                        dtRes.Columns.Add(propertName, Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType);
                    }
                }
            }
            

            foreach (T item in data)
            {
                DataRow newRow = dtRes.NewRow();
                foreach (PropertyDescriptor pd in pdc)
                {
                    DbMap dbMap = (DbMap)pd.Attributes[typeof(DbMap)];

                    if (dbMap != null)
                    {
                        string propertName = pd.Name.Substring(0, 1).ToLower() + pd.Name.Substring(1);

                        //mapeando password
                        if (dbMap.IsPassword)
                        {
                            // A null or empty password is stored as DBNull. Anything else is
                            // turned into text and passed through Criptography.Encrypt.
                            var pass = pd.GetValue(item) == null ? string.Empty : pd.GetValue(item).ToString();
                            if (pass != string.Empty)
                            {
                                var encript = Criptography.Encrypt(pass);
                                newRow[propertName] = encript;
                            }
                            else
                            {
                                newRow[propertName] = DBNull.Value;
                            }
                        }
                        else if (dbMap.IsNullable)
                        {
                            // Marker values such as int.MinValue or DateTime.MinValue become
                            // DBNull here; other values pass through unchanged.
                            newRow[propertName] = Access.DataAccessCommon.HandleDBNull(pd.GetValue(item));
                        }
                        else if (dbMap.IsDbTimeStamp)
                        {
                            // The property's own value is ignored, and each row gets the time read
                            // at the moment the row is built.
                            newRow[propertName] = precisionDate.UtcNow;
                        }
                        else
                        {
                            // A null from a plain property is stored as DBNull, because a DataRow
                            // expects DBNull rather than null.
                            newRow[propertName] = pd.GetValue(item) ?? DBNull.Value;
                        }

                        
                    }
                }
                dtRes.Rows.Add(newRow);
            }
            return dtRes;
        }
    }
}
