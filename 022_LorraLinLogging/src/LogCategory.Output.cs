namespace LorraLin.Logging
{
    /// <summary>
    /// This is a category that describes the context the log is written in.
    /// </summary>
    public partial class LogCategory
    {
        /// <summary>
        /// indicates if we should break execution when a log message
        ///  in this category is getting written out
        /// </summary>
        public bool ShouldBreakWhenLogging { get; set; }

        /// <summary>
        /// The level to Exclude in the context of this category
        /// </summary>
        public Log.Level LevelToExclude { get; set; }

        /// <summary>
        /// Should this category also be written to a file?
        /// </summary>
        public bool WriteToFile { get; set; }

        /// <summary>
        /// Should this category also be written to the log console?
        /// </summary>
        public bool WriteToConsole { get; set; }

        /// <summary>
        /// The uniqueNumber argument is accepted but never stored, so it has no effect on the
        /// category. Internal, so only this assembly can create categories.
        /// </summary>
        internal LogCategory(string name, int uniqueNumber)
        {
            Name = name;
            // New categories exclude Debug (the verbose level) by default; callers must lower this
            // to see verbose output.
            LevelToExclude = Log.Level.Debug;
            ShouldBreakWhenLogging = false;
            // Console and file output start off and must be enabled explicitly per category.
            WriteToConsole = false;
            WriteToFile = false;
        }
    }
}
