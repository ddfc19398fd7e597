/*
 * Does the same fan-out as CompositeListener, but on top of DefaultListenerLogger, so convenience
 * methods such as Error and Info also reach every child. Its level is never stored; it is always
 * computed from the children.
 */
namespace LorraLin.Logging
{
    using global::LorraLin.Common.Utils;
     using global::LorraLin.Common;
    using global::LorraLin.Logging;
    using System.Collections.Generic;
    using System.Windows.Forms;

    
    /// <summary>
    /// Listener that forwards logs to other IListeners.
    ///
    /// Can handle dynamically adding listeners.
    /// 
    /// </summary>

    public class CompositeListenerLogger : DefaultListenerLogger
    {
        private List<IListener> _children = new List<IListener>();

        public override Log.Level LogLevel
        {
            get
            {
                return GetMaxLogLevel();
            }
            // Assignments are dropped, so setting LogLevel has no effect on what the children
            // receive.
            set
            {
            }
        }

        public void Add(IListener child)
        {          
            // Copy-on-write: Log and GetMaxLogLevel read _children once, so they never see a list
            // while it is being changed.
            var newChildren = new List<IListener>(_children.Count + 1);
            newChildren.AddRange(_children);
            newChildren.Add(child);
            _children = newChildren;
        }

        

        public override void Log(ILogEntry logEntry)
        {
            foreach (var child in _children) child.Log(logEntry);    
        }

        public override Log.Level GetMaxLogLevel()
        {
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
