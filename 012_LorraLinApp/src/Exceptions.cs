/*
 * Builds the out-of-range exception for a bad enum value, using the value's runtime type name as
 * the parameter name and a resource-formatted message, and adds the first stack-trace line to the
 * message once the exception has been thrown.
 */
using System;
using LorraLin.App.Properties;

namespace LorraLin.App
{
    public class InvalidEnumValueException : ArgumentOutOfRangeException
    {
        public InvalidEnumValueException(object value)
            : base(value.GetType().Name, value, string.Format(Resources.InvalidEnumValue, value, value.GetType().Name))
        {
        }

        public override string Message
        {
            get {
                var msg = new System.Text.StringBuilder();
                msg.Append(base.Message);
                // StackTrace stays null until the exception is thrown, so an unthrown instance
                // reports only the base message.
                if (StackTrace != null)
                    msg.Append(ExceptionUtils.GetFirstLine(StackTrace));
                return msg.ToString();
            }
        }
    }

    static class ExceptionUtils
    {
        internal static string GetFirstLine(string str)
        {
            if (str == null)
                return null;
            int pos = str.IndexOf(Environment.NewLine);
            if (pos == -1)
                return str;
            return str.Substring(0, pos);
        }
    }
}
