/*
 * Holds a named on/off flag for a log category. The constructor is internal, so only this assembly
 * can create one, starting with the given flag.
 */
namespace LorraLin.Logging
{
    using global::LorraLin.Common.Utils;
    using System.Windows.Forms;

    public partial class LogCategory : ILogCategory
    {
        public string Name;


        private bool _active = true;
        internal LogCategory(string name, bool active)
        {
            Name = name;
            _active = active;
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
    }
}
