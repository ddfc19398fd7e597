/*
 * Fans each log entry out to a list of child listeners and reports the highest level any child
 * will take. Add swaps in a fresh list instead of changing the current one, so a loop already
 * running in Log or GetMaxLogLevel keeps walking its own list.
 */
namespace LorraLin.Logging
{
    using global::LorraLin.Logging;
    using System.Collections.Generic;
    using System.Windows.Forms;

    
    /// <summary>
    /// Listener that forwards logs to other IListeners.
    ///
    /// Can handle dynamically adding listeners.
    /// 
    /// </summary>

    public class CompositeListener : IListener
    {
        private List<IListener> _children = new List<IListener>();

        public void Add(IListener child)
        {          
            var newChildren = new List<IListener>(_children.Count + 1);
            newChildren.AddRange(_children);
            newChildren.Add(child);
            _children = newChildren;
        }

        

        public void Log(ILogEntry logEntry)
        {
            foreach (var child in _children) child.Log(logEntry);    
        }

        public Log.Level GetMaxLogLevel()
        {
            // With no children the result stays HighestPriority; otherwise any child level above
            // it replaces it.
            Log.Level max = LorraLin.Logging.Log.Level.HighestPriority;
            var children = _children;
            for (int i = 0; i < children.Count; ++i)
            {
                var logLevel = children[i].GetMaxLogLevel();
                if (max < logLevel) max = logLevel;
            }

            return max;
        }


    }
}
