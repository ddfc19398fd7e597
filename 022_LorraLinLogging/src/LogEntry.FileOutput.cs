using System;
using System.IO;

namespace LorraLin.Logging
{
    /// <summary>
    /// An entry in the traditional log file
    /// </summary>
    public partial class LogEntry : ILogEntry
    {
        /// <summary>
        /// Set to true if we should stop in a breakpoint when logging this entry
        /// </summary>
        public bool ShouldBreakOnLog { get; set; }

        /// <summary>
        /// The file of the message
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The line of the message
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// Write to a stream. LogCategory, Level and MessagePrefix are not written.
        /// </summary>
        /// <param name="writer"> The stream to write to </param>
        public void WriteLine(TextWriter writer)
        {
            // Separator line keeps consecutive multi-line entries distinguishable in the file.
            // Time is formatted with the current culture, so output varies by machine settings.
            writer.WriteLine("-------------");
            writer.WriteLine("Time  : " + Time);
            writer.WriteLine("Message  : " + Message);
            writer.WriteLine("File  : " + FileName);
            writer.WriteLine("Line  : " + LineNumber);
        }
    }
}
