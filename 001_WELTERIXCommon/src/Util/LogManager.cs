/*
 * Formats timestamped log messages and sends each one to two optional outputs: a LogTextBox and a
 * file StreamWriter that appends. Start opens the writer from the stored path, ChangeLogFile swaps
 * it while logging runs, and Stop flushes and closes it and also drops the text box. File writes,
 * the swap and the close all lock on the current writer instance. If writing a message throws,
 * Stop runs, so one failure switches off both outputs until Start is called and TextBoxMessages is
 * set again.
 */
using System;
using WELTERIX.Common.Windows.Controls;
using System.IO;
using System.Text;

namespace WELTERIX.Common.Util
{
    public class LogManager
    {
        bool printDate = true;
        bool printMiliSeconds = false;
        LogTextBox ltxtMessages;
        /// <summary>
        /// Null whenever no file is open; IsOpen and every file write test this field.
        /// </summary>
        StreamWriter swFileMessages;
        string logFilePath;
        
        /// <summary>
        /// Has the same signature as LogTextBox.WriteLogMessage so that method can be marshalled to
        /// the UI thread through Control.Invoke.
        /// </summary>
        public delegate void WriteLogMessageDelegate(string message, LogLevel level);

        public bool IsOpen
        {
            get { return swFileMessages != null; }
        }

        public string LogFilePath
        {
            get { return logFilePath; }
        }

        public LogTextBox TextBoxMessages
        {
            get { return ltxtMessages; }
            set { ltxtMessages = value; }
        }

        public bool PrintDate
        {
            get { return printDate; }
            set { printDate = value; }
        }

        public bool PrintMiliSeconds
        {
            get { return printMiliSeconds; }
            set { printMiliSeconds = value; }
        }

        public LogManager()
        {
        }

        public LogManager(string logFilePath)
        {
            this.logFilePath = logFilePath;
        }

        public LogManager(string logFilePath, bool printDate, bool printMiliSeconds)
        {            
            this.logFilePath = logFilePath;
            this.printDate = printDate;
            this.printMiliSeconds = printMiliSeconds;
        }
        
        /// <summary>
        /// Returns false when no path is set or the file cannot be opened; otherwise the file is
        /// opened for appending, so earlier content is kept.
        /// </summary>
        public bool Start() 
        {
            
            if (logFilePath != null)
            {
                try
                {
                    swFileMessages = new StreamWriter(logFilePath, true);
                }
                catch
                {
                    // When the constructor throws, the field still holds whatever writer it had
                    // before, so that writer is closed and a failed Start leaves no file open.
                    if (swFileMessages != null)
                        swFileMessages.Close();
                    swFileMessages = null;
                    return false;
                }
            }
            else
                return false;
            
            return true;
        }
        
        public void Stop()
        {
            if (swFileMessages != null)
            {
                lock (swFileMessages)
                {
                    swFileMessages.Flush();
                    swFileMessages.Close();
                    swFileMessages = null;
                }                
            }
            // The text box is released as well, so after Stop no output receives messages.
            ltxtMessages = null;
        }
        
        /// <summary>
        /// With no file open, the new path is only stored for the next Start. Otherwise the new
        /// file is opened first, so if opening fails, false is returned and logging carries on to
        /// the old file.
        /// </summary>
        public bool ChangeLogFile(string newLogFilePath)
        {
            
            if (newLogFilePath == null)
                return false;
            
            if (newLogFilePath.Equals(this.logFilePath))
                return true;
            
            if (swFileMessages == null)
            {
                logFilePath = newLogFilePath;
                return true;
            }
            
            StreamWriter tempSW = null;

            try
            {
                tempSW = new StreamWriter(newLogFilePath, true);
                // The swap happens under the old writer's lock, so a concurrent write goes wholly
                // to the old file or to the new one.
                lock (swFileMessages)
                {
                    swFileMessages.Flush();
                    swFileMessages.Close();
                    swFileMessages = tempSW;
                }
                this.logFilePath = newLogFilePath;
                return true;
            }
            catch
            {
                if (tempSW != null)
                    tempSW.Close();
                tempSW = null;
                return false;
            }            
        }
        
        /// <summary>
        /// With printDate on and milliseconds off, "done" becomes the current culture's short date,
        /// then ", 14:03:07 - done". The extra 50 characters of capacity leave room for that
        /// prefix. A null message throws here, and the catch then calls Stop.
        /// </summary>
        public void WriteLogMessage(string message, LogLevel level)
        {
            try
            {
                StringBuilder msgBuilder = new StringBuilder(message.Length + 50);

                if (printDate)
                {
                    msgBuilder.Append(DateTime.Now.ToShortDateString());
                    msgBuilder.Append(", ");
                }

                if (printMiliSeconds)
                    msgBuilder.Append(DateTime.Now.ToString("HH:mm:ss.fff - "));
                else
                    msgBuilder.Append(DateTime.Now.ToString("HH:mm:ss - "));

                msgBuilder.Append(message);

                // The box is written only while its handle exists and it is not disposed. Off the
                // UI thread, Invoke runs the write there and blocks the caller until it completes.
                if (ltxtMessages != null && ltxtMessages.Created && !ltxtMessages.IsDisposed && !ltxtMessages.Disposing)
                {
                    if (ltxtMessages.InvokeRequired)
                        this.ltxtMessages.Invoke(new WriteLogMessageDelegate(ltxtMessages.WriteLogMessage), new object[] { msgBuilder.ToString(), level });
                    else
                        this.ltxtMessages.WriteLogMessage(msgBuilder.ToString(), level);
                }

                if (swFileMessages != null)
                {
                    lock (swFileMessages)
                    {
                        swFileMessages.WriteLine(msgBuilder.ToString());
                        // Flushing after every line keeps the file current if the process ends
                        // abruptly.
                        swFileMessages.Flush();
                    }
                }
            }
            catch
            {
                // A failure in either output, including a UI Invoke error, closes the file and
                // detaches the box.
                this.Stop();
            }
        }
        
        public void WriteError(string message)
        {
            WriteLogMessage(message, LogLevel.Error);
        }

        public void WriteExecution(string message)
        {
            WriteLogMessage(message, LogLevel.Execution);
        }

        public void WriteInfo(string message)
        {
            WriteLogMessage(message, LogLevel.Information);
        }

        public void WriteVerbose(string message)
        {
            WriteLogMessage(message, LogLevel.Verbose);
        }

        public void WriteWarning(string message)
        {
            WriteLogMessage(message, LogLevel.Warning);
        }
        
        public void WriteException(Exception ex)
        {
            WriteException(string.Empty, ex);
        }
        
        /// <summary>
        /// Each detail becomes a separate Error line, and an empty or null message is skipped. ex
        /// must not be null, because its members are read outside WriteLogMessage's try. For an
        /// exception with one inner exception, five detail lines and one Verbose line are written,
        /// then the loop adds the inner exception's message and a Verbose line again.
        /// </summary>
        public void WriteException(string message, Exception ex)
        {
            if (message != null && !message.Equals(string.Empty))
                WriteError(message);
            
            WriteError(" Message: " + ex.Message);
            WriteError(" Location: " + ex.Source);
            WriteError(" Stack: " + ex.StackTrace);
            WriteError(" InnerException: " + (ex.InnerException != null ? ex.InnerException.ToString() : string.Empty));
            WriteError(" Method: " + ((ex.TargetSite != null) ? ex.TargetSite.ToString() : string.Empty));
            WriteVerbose(ex.GetType().ToString() + ex.StackTrace);
            
            Exception tempException = ex.InnerException;
            
            while (tempException != null)
            {
                WriteError(tempException.Message);
                WriteVerbose(tempException.GetType().ToString() + tempException.StackTrace);
                tempException = tempException.InnerException;
            }
        }
    }

    
}
