/*
 * Maps a log level to its localised label from the resource strings, with one label per named
 * level. Any other value falls back to the enum's own name through ToString.
 */
namespace LorraLin.Logging {
  public static class Utils {
    public static string GetName(Log.Level level) {
      switch(level) {
        case Log.Level.CriticalError:
          return Logging.Properties.Resources.LabelCriticalError;
        case Log.Level.Error:
          return Logging.Properties.Resources.LabelError;
        case Log.Level.Warning:
          return Logging.Properties.Resources.LabelWarning;
        case Log.Level.Info:
          return Logging.Properties.Resources.LabelInfo;
        case Log.Level.Trace:
          return Logging.Properties.Resources.LabelTrace;
        case Log.Level.Debug:
          return Logging.Properties.Resources.LabelDebug;
        default:
          return level.ToString();
      }
    }
  }
}
