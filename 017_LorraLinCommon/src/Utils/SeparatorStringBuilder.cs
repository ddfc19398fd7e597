using System.Text;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// StringBuilder that puts the separator before every appended item except the first (i.e.
    /// whenever the text is not empty). Insert writes at the given index with no separator.
    /// </summary>
    public class SeparatorStringBuilder
    {
        private readonly StringBuilder _sb;
        private readonly string _separator;

        public SeparatorStringBuilder()
            : this(", ")
        {
        }

        public SeparatorStringBuilder(int capacity)
            : this(", ", capacity)
        {
        }

        public SeparatorStringBuilder(string separator)
            : this(separator, 16)
        {
        }

        public SeparatorStringBuilder(string separator, int capacity)
        {
            _separator = separator;
            _sb = new StringBuilder(capacity);
        }

        public StringBuilder UnderlyingStringBuider
        {
            get { return _sb; }
        }

        public int Length
        {
            get { return _sb.Length; }
        }

        public SeparatorStringBuilder Append(object value)
        {
            if (_sb.Length != 0)
                _sb.Append(_separator);
            _sb.Append(value);
            return this;
        }

        public SeparatorStringBuilder AppendFormat(string format, params object[] args)
        {
            return Append(string.Format(format, args));
        }

        public SeparatorStringBuilder Insert(int index, string value)
        {
            _sb.Insert(index, value);
            return this;
        }

        public override string ToString()
        {
            return _sb.ToString();
        }
    }

    /// <summary>
    /// A plain object used as a lock, named so lock diagnostics can tell locks apart.
    /// </summary>
    public class NamedMutex
    {
        public readonly string Name;

        public NamedMutex(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
