/*
 * Builds and reads a tree of named text values that forms a message body. Each interior Node keeps
 * an ordered child list plus a name-to-index cache. A value is stored as an interior node holding
 * one LeafNode whose name is the text, so Set("Qty", 5) appends Node("Qty") containing
 * LeafNode("5"). The named typed getters all go through GetString, which relies on GetNodeIndex,
 * and parse numbers and dates with the invariant culture. ToString walks the same tree to produce
 * name=value pairs and braced, comma-separated groups, while LeafNode throws
 * InvalidOperationException from every add, set and get method.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LorraLin.ClientServer.Binary.Messages
{
    /// <summary>
    /// Message of type StructuredTextMessage whose whole body is the INode tree declared below.
    /// </summary>
    public class StructuredTextNessage : IMessage
    {
        /// <summary>
        /// Contract shared by interior and leaf nodes so that a child list can hold either kind; on
        /// a leaf, the add, set and get members throw.
        /// </summary>
        public interface INode
        {
            string Name { get; set; }

            string ToString();
            void ToString(StringBuilder sb);

            INode AddWithNoName();
           
            // Adding nodes

            INode AddLeaf(string name);
            INode AddWithNoValue(string name);

            // Settings (Adding)
            void SetEnum<T>(string name, T value);
            void Set(string name, string singleValue);
            void Set(string name, int singleValue);
            void Set(string name, double singleValue);
            void Set(string name, TimeSpan singleValue);
            void Set(string name, bool singleValue);
            void SetDate(string name, DateTime singleValue);

            // Retrieving nodes
            int GetNodeIndex(string name);
            INode GetNode(string name);
            
            // Removing nodes
            bool Remove(string name);
            
            // Special cases of Getters
            INode GetOrCreateNode(string name);

            // Getters (Retrieving)
            string GetSingleString();
            bool GetSingleBool();
            string GetString(string name);
            int GetInt(string name);
            int GetInt(string name, int defaultValue);
            uint GetUInt(string name);
            double GetDouble(string name, double defaultValue);
            TimeSpan GetTime(string name, TimeSpan defaultValue);
            DateTime GetDate(string name, DateTime defaultValue);
            bool GetBool(string name, bool defaultValue);
            T GetEnum<T>(string name);
            T GetEnum<T>(string name, T defaultValue) where T : struct;

            IList<INode> Nodes { get; }
        }

        /// <summary>
        /// Interior node. Name may be null for an unnamed group such as the message root, and
        /// children keep their insertion order.
        /// </summary>
        internal class Node : INode
        {
            public string _name;

            /// <summary>
            /// Insertion order here is also the order in which ToString writes the children and
            /// Equals compares them.
            /// </summary>
            public List<INode> _nodes = new List<INode>();
            /// <summary>
            /// Cache from child name to index in _nodes. It can go stale after Remove, so
            /// GetNodeIndex re-checks every hit against the list before trusting it.
            /// </summary>
            public Dictionary<string, int> _nodesByName = new Dictionary<string, int>();

            public Node() {}
            public Node(string name)
            {
                Name = name;
            }

            public string Name { get { return _name; } set { _name = value; } }

            public IList<INode> Nodes { get { return _nodes; } }

            /// <summary>
            /// The invariant culture keeps number text independent of the machine, so 1.5 is
            /// written and read as "1.5" and never as "1,5".
            /// </summary>
            System.Globalization.CultureInfo CI { get { return System.Globalization.CultureInfo.InvariantCulture; } }

            /// <summary>
            /// Appends an unnamed interior child, which ToString writes as a bare braced group with
            /// no name= prefix.
            /// </summary>
            public INode AddWithNoName()
            {
                var node = new Node();
                Nodes.Add(node);
                return node;
            }


            /// <summary>
            /// Appends a named interior child with no children yet; ToString writes it as name={}
            /// until something is added to it.
            /// </summary>
            public INode AddWithNoValue(string name)
            {
                var node = new Node(name);
                Nodes.Add(node);
                return node;
            }

            /// <summary>
            /// Appends a LeafNode whose name is the value text. This is the raw value form that Set
            /// writes and the getters read.
            /// </summary>
            public INode AddLeaf(string name)
            {
                var node = new LeafNode(name);
                Nodes.Add(node);
                return node;
            }


            /// <summary>
            /// Stores the enum's ToString text, which for a defined single member is its name;
            /// GetEnum later parses that text back.
            /// </summary>
            public void SetEnum<T>(string name, T value)
            {
                Set(name, value.ToString());
            }

            /// <summary>
            /// Appends a new child on every call and never replaces an existing child of the same
            /// name. The new child holds exactly one LeafNode carrying the text.
            /// </summary>
            public void Set(string name, string singleValue)
            {
                var node = new Node(name);

                node.AddLeaf(singleValue);

                Nodes.Add(node);
            }

            /// <summary>
            /// Uses invariant formatting, so -42 is stored as "-42" and GetInt parses it back with
            /// the same culture.
            /// </summary>
            public void Set(string name, int singleValue)
            {
                Set(name, singleValue.ToString(CI));
            }

            /// <summary>
            /// Uses invariant formatting, so 0.25 is stored as "0.25" and GetDouble reads it back
            /// with the same culture.
            /// </summary>
            public void Set(string name, double singleValue)
            {
                Set(name, singleValue.ToString(CI));
            }

            /// <summary>
            /// Uses TimeSpan's default text; for example, one hour thirty minutes becomes
            /// "01:30:00", which GetTime reads back with TimeSpan.Parse.
            /// </summary>
            public void Set(string name, TimeSpan singleValue)
            {
                Set(name, singleValue.ToString());
            }

            /// <summary>
            /// Booleans are stored as "Y" or "N", the only two texts that GetBool and GetSingleBool
            /// accept.
            /// </summary>
            public void Set(string name, bool singleValue)
            {
                Set(name, singleValue ? "Y" : "N");
            }

            /// <summary>
            /// Keeps only the date part. The month is padded to two digits and the day is not, so
            /// the second day of the third month is written as yyyy-03-2. GetDate's yyyy-M-d
            /// pattern accepts either one or two month digits, so it reads this back.
            /// </summary>
            public void SetDate(string name, DateTime singleValue)
            {
                Set(name, singleValue.Date.ToString("yyyy-MM-d", CI));
            }

            /// <summary>
            /// Returns the index of the child called name, or -1 if there is none. A cached index
            /// is used only if it is still in range and the child there still has that name;
            /// otherwise the children are scanned in order. The scan also caches the names it
            /// passes while the cache has fewer entries than there are children. For example, with
            /// children a, b, c and an empty cache, looking up c caches a=0, b=1 and c=2, then
            /// returns 2. After Remove("a"), the cached 2 is out of range, so the scan finds c at
            /// index 1 and caches that instead.
            /// </summary>
            public int GetNodeIndex(string name)
            {
                bool removeFromCache = false;

                int cachedIndex;
                int count = Nodes.Count;

                if (_nodesByName.TryGetValue(name, out cachedIndex))
                {
                    if (Nodes.Count > cachedIndex && Nodes[cachedIndex].Name == name) return cachedIndex;

                    // The cached index is stale. It is dropped below if the scan also fails to
                    // find the name; a match found by the scan overwrites it instead.
                    removeFromCache = true;
                }

                for (int idx = 0; idx < count; ++idx)
                {
                    var node = Nodes[idx];

                    // Unnamed children, from AddWithNoName or AddLeaf(null), are never matched or
                    // cached. Skipping them also keeps null out of the Dictionary, which rejects
                    // null keys.
                    if (node.Name == null) continue;

                    if (node.Name == name)
                    {
                        _nodesByName[node.Name] = idx;
                        return idx;
                    }

                    if (_nodesByName.Count < count)
                        _nodesByName[node.Name] = idx;
                }

                // For example, after Remove("a") from a, b, c, the cached a=0 now points at b. A
                // lookup of a therefore ends here and deletes that entry.
                if (removeFromCache)
                    _nodesByName.Remove(name);
                
                return -1;
            }

            /// <summary>
            /// Returns null instead of throwing when no child has the name; GetString and
            /// GetOrCreateNode build on this.
            /// </summary>
            public INode GetNode(string name)
            {
                int nodeIndex = GetNodeIndex(name);

                return nodeIndex != -1 ? Nodes[nodeIndex] : null;
            }

            /// <summary>
            /// Removes only the child that GetNodeIndex finds and leaves the name cache unchanged;
            /// later lookups detect the shifted indices themselves.
            /// </summary>
            public bool Remove(string name)
            {
                int nodeIndex = GetNodeIndex(name);

                if (nodeIndex == -1) return false;

                Nodes.RemoveAt(nodeIndex);
                return true;
            }

            /// <summary>
            /// Returns the existing named child, or appends an empty one through AddWithNoValue, so
            /// repeated calls with the same name return the same node.
            /// </summary>
            public INode GetOrCreateNode(string name)
            {
                var node = GetNode(name);

                if (node != null) return node;

                return AddWithNoValue(name);
            }

            /// <summary>
            /// Reads this node's own value. The node must have exactly one child, and that child
            /// must have no children of its own, or InvalidProgramException is thrown. The value
            /// returned is that child's name.
            /// </summary>
            public string GetSingleString()
            {
                if ( Nodes.Count != 1 ) throw new InvalidProgramException(string.Format("Can't retrieve single value, there are '{0}' child nodes on current node.", Nodes.Count));

                var childNode = Nodes[0];

                if (childNode.Nodes.Count != 0) throw new InvalidProgramException(string.Format("Can't retrieve single value, there are '{0}' child nodes on single child node.", childNode.Nodes.Count));
                
                return childNode.Name;
            }

            /// <summary>
            /// Accepts only "Y" or "N" as the single value; any other text throws
            /// ApplicationException.
            /// </summary>
            public bool GetSingleBool()
            {
                string singleString = GetSingleString();

                switch (singleString)
                {
                    case "Y": return true;
                    case "N": return false;
                    default: throw new ApplicationException(string.Format("Invalid bool value, expected Y or N, found '{0}'.", singleString ));
                }
            }


            /// <summary>
            /// Looks up a named child and returns its value. A missing child, or one with no
            /// children, gives null, which the defaulting getters turn into their default. More
            /// than one child, or a child that has children of its own, throws
            /// ApplicationException.
            /// </summary>
            public string GetString(string name)
            {
                INode node = GetNode(name);

                if (node == null) return null;

                int count = node.Nodes.Count;

                // A node created by AddWithNoValue or GetOrCreateNode and never filled counts as
                // unset here.
                if (count == 0) return null;

                if (count > 1) throw new ApplicationException(string.Format("StructuredTextNessage Node '{0}' has {1} children, expected a single child with a single value.", name, count));

                var childNode = node.Nodes[0];

                if (childNode.Nodes.Count != 0) throw new ApplicationException(string.Format("StructuredTextNessage Node '{0}' has grandchildren, expected a single child with a single value.", name));

                return childNode.Name;
            }

            /// <summary>
            /// There is no default. A missing value reaches int.Parse as null, and that exception
            /// is caught and rethrown as InvalidOperationException naming the field, just as with
            /// bad text.
            /// </summary>
            public int GetInt(string name)
            {
                string text = GetString(name);

                try
                {
                    return int.Parse(text, CI);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid int", name, text), ex);
                }
            }

            /// <summary>
            /// The default covers only a missing or valueless child; text that is present but is
            /// not an int, such as "12a", still throws.
            /// </summary>
            public int GetInt(string name, int defaultValue)
            {
                string text = GetString(name);

                if (text == null) return defaultValue;

                try
                {
                    return int.Parse(text, CI);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid int", name, text), ex);
                }
            }

            /// <summary>
            /// There is no default. A missing value, or text such as "-1" that is out of range for
            /// uint, fails uint.Parse and is rethrown as InvalidOperationException.
            /// </summary>
            public uint GetUInt(string name)
            {
                string text = GetString(name);

                try
                {
                    return uint.Parse(text, CI);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid uint", name, text), ex);
                }
            }
            
            /// <summary>
            /// Parses with the invariant culture to match Set(string, double), so "2.5" reads as
            /// 2.5 on any machine; unparsable text throws rather than returning the default.
            /// </summary>
            public double GetDouble(string name, double defaultValue)
            {
                string text = GetString(name);

                if (text == null) return defaultValue;

                try
                {
                    return double.Parse(text, CI);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid double", name, text), ex);
                }
            }

            /// <summary>
            /// Reads the text written by Set(string, TimeSpan); for example, "01:30:00" gives
            /// ninety minutes. Present but unparsable text throws.
            /// </summary>
            public TimeSpan GetTime(string name, TimeSpan defaultValue)
            {
                string text = GetString(name);

                if (text == null) return defaultValue;

                try
                {
                    return TimeSpan.Parse(text);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid TimeSpan", name, text), ex);
                }
            }

            /// <summary>
            /// The pattern yyyy-M-d accepts one or two digits for the month and day, so the padded
            /// month that SetDate writes parses. The result has a time of day of midnight.
            /// </summary>
            public DateTime GetDate(string name, DateTime defaultValue)
            {
                string text = GetString(name);

                if (text == null) return defaultValue;

                try
                {
                    return DateTime.ParseExact(text, "yyyy-M-d", CI);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid DateTime", name, text), ex);
                }
            }

            /// <summary>
            /// Uses the same Y/N rule as GetSingleBool, but reports bad text with
            /// InvalidOperationException, and a missing value gives the default.
            /// </summary>
            public bool GetBool(string name, bool defaultValue)
            {
                string text = GetString(name);

                if (text == null) return defaultValue;

                switch (text)
                {
                    case "Y": return true;
                    case "N": return false;
                    default:
                        throw new InvalidOperationException(string.Format("Can't parse StructuredTextNessage's field '{0}' with value '{1}' into a valid bool. Expected Y or N.", name, text));
                }
            }

            /// <summary>
            /// Parses the member name case-sensitively. A missing field passes null to Enum.Parse,
            /// and that failure is rethrown as InvalidOperationException, just like an unknown
            /// name.
            /// </summary>
            public T GetEnum<T>(string name)
            {
                string text = GetString(name);

                try
                {
                    return (T)Enum.Parse(typeof(T), text);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Can't parse enum StructuredTextNessage on field '{0}' with value '{1}'", name, text), ex);
                }
            }

            /// <summary>
            /// Unlike the other defaulting getters, text that does not parse also yields
            /// defaultValue instead of throwing. Numeric text such as "7" is accepted even when no
            /// member has that value, and GetString's own errors still propagate.
            /// </summary>
            public T GetEnum<T>(string name, T defaultValue) where T : struct
            {
                T value;

                if (Enum.TryParse<T>(GetString(name), out value)) return value;

                return defaultValue;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Writes name= when the node is named, then either its single leaf value or a braced,
            /// comma-separated list of children, each written recursively. For example, an unnamed
            /// root after Set("A", 1) and Set("B", "x") gives {A=1,B=x}, provided neither value
            /// contains a terminator character. A node with no children is written as {}.
            /// </summary>
            public void ToString(StringBuilder sb)
            {
                if (Name != null)
                {
                    sb.Append(Name);
                    sb.Append('=');
                }

                // Only a lone LeafNode child is written bare. A lone interior child, or a leaf
                // among several children, goes inside braces.
                if (Nodes.Count == 1 && Nodes[0] is LeafNode)
                {
                    string value = Nodes[0].Name;

                    // A null leaf value writes nothing, which leaves just name=.
                    if (value != null)
                    {
                        // Values that contain any character from BinarySerializer.ValueTerminators
                        // are wrapped in double quotes.
                        bool needq = value.IndexOfAny(BinarySerializer.ValueTerminators) != -1;

                        if ( needq ) sb.Append("\"");
                        // Embedded double quotes are doubled, so a"b is written as a""b.
                        if ( value.IndexOf('"') != -1 ) value = value.Replace("\"", "\"\"");

                        sb.Append(value);

                        if ( needq ) sb.Append("\"");
                    }
                }
                else
                {
                    sb.Append('{');

                    for(int idx = 0; idx < Nodes.Count; ++idx)
                    {
                        if (idx != 0) sb.Append(',');
                        Nodes[idx].ToString(sb);
                    }

                    sb.Append('}');
                }
            }


            public override string ToString()
            {
                // Sizes the builder from the name's length, or at four characters per child for an
                // unnamed node, then hands off to ToString(StringBuilder).
                var sb = new StringBuilder(Name != null ? Name.Length : Nodes.Count * 4 );

                ToString(sb);

                return sb.ToString();
            }

            /// <summary>
            /// Structural equality: both nodes must have the same name and child count, the other
            /// node must not be a leaf, and every pair of children must be equal, in order.
            /// Children are compared recursively through their Equals(object); the name cache is
            /// not compared.
            /// </summary>
            public bool Equals(INode node)
            {
                if (Name != node.Name) return false;
                if (Nodes.Count != node.Nodes.Count) return false;

                if (node is LeafNode) return false;

                for (int idx = 0; idx < Nodes.Count; ++idx)
                {
                    if (!Nodes[idx].Equals(node.Nodes[idx])) return false;
                }

                return true;
            }

            /// <summary>
            /// Accepts any INode, so a Node can be compared with a LeafNode, which makes the INode
            /// overload return false.
            /// </summary>
            public override bool Equals(object obj)
            {
                INode rhs = obj as INode;

                if (rhs == null) return false;

                return Equals(rhs);
            }
        }

        /// <summary>
        /// Value holder whose Name is the value text. Its child list is the object itself, through
        /// the EmptyList base, and every add, set or get method throws InvalidOperationException.
        /// </summary>
        public class LeafNode : LorraLin.Common.Containers.EmptyList<INode>, INode
        {
            public string _name;

            public LeafNode(string name)
            {
                _name = name;
            }


            public string Name { get { return _name; } set { _name = value; } }

            public override string ToString()
            {
                return _name;
            }

            /// <summary>
            /// Writes the raw value without quoting; quoting happens only when a parent Node writes
            /// its lone leaf child.
            /// </summary>
            public void ToString(StringBuilder sb)
            {
                sb.Append(_name);
            }

            public INode AddWithNoName()
            {
                throw new InvalidOperationException("Can't add a child to a Structured LeafNode");
            }


            public INode AddLeaf(string name)
            {
                throw new InvalidOperationException("Can't add a child to a Structured LeafNode");
            }
            
            public INode AddWithNoValue(string name)
            {
                throw new InvalidOperationException("Can't add a child to a Structured LeafNode");
            }

            public void SetEnum<T>(string name, T value)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void Set(string name, string singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void Set(string name, int singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void Set(string name, double singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void Set(string name, TimeSpan singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void Set(string name, bool singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public void SetDate(string name, DateTime singleValue)
            {
                throw new InvalidOperationException("Can't set a child value to a Structured LeafNode");
            }

            public int GetNodeIndex(string name)
            {
                throw new InvalidOperationException(string.Format("Can't retrieve a child node '{0}' from a Structured LeafNode", name ));
            }

            public INode GetNode(string name)
            {
                throw new InvalidOperationException(string.Format("Can't retrieve a child node '{0}' from a Structured LeafNode", name));
            }

            public bool Remove(string name)
            {
                throw new InvalidOperationException(string.Format("Can't Remove a child node '{0}' from a Structured LeafNode", name));
            }

            public INode GetOrCreateNode(string name)
            {
                throw new InvalidOperationException(string.Format("Can't retrieve a child node '{0}' from a Structured LeafNode", name));
            }

            public string GetSingleString()
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public bool GetSingleBool()
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public string GetString(string name)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public int GetInt(string name)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }
            
            public int GetInt(string name, int defaultValue)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public uint GetUInt(string name)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public double GetDouble(string name, double defaultValue)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public TimeSpan GetTime(string name, TimeSpan defaultValue)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public DateTime GetDate(string name, DateTime defaultValue)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public bool GetBool(string name, bool defaultValue)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public T GetEnum<T>(string name)
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            public T GetEnum<T>(string name, T defaultValue) where T: struct
            {
                throw new InvalidOperationException("Can't get a child value to a Structured LeafNode");
            }

            /// <summary>
            /// Returning the leaf itself lets code read Nodes on any INode; GetSingleString and
            /// GetString check this count to tell a value leaf apart from a node with children.
            /// </summary>
            public IList<INode> Nodes { get { return this; } }


            /// <summary>
            /// Two leaves are equal when they have the same value text and child count and the
            /// other node is also a LeafNode.
            /// </summary>
            public bool Equals(INode node)
            {
                if (Name != node.Name) return false;
                if (Nodes.Count != node.Nodes.Count) return false;
                if (!(node is LeafNode) ) return false;

                return true;
            }

            public override bool Equals(object obj)
            {
                INode rhs = obj as INode;

                if (rhs == null) return false;

                return Equals(rhs);
            }
        }


        /// <summary>
        /// Root of the message tree; every read and write of the body goes through MsgNode.
        /// </summary>
        StructuredTextNessage.INode _node;

        /// <summary>
        /// Starts with an unnamed root Node, which ToString writes as a braced group, {} while it
        /// is empty.
        /// </summary>
        public StructuredTextNessage()
        {
            _node = new StructuredTextNessage.Node();
        }

        /// <summary>
        /// Stores the given tree by reference without copying it, so later changes to that node
        /// show in this message.
        /// </summary>
        public StructuredTextNessage(INode node)
        {
            _node = node;
        }

        // IMessage

        public MsgType MsgType { get { return MsgType.StructuredTextMessage; } }

        public INode MsgNode { get { return _node; } }

        
        public override string ToString()
        {
            return _node.ToString();
        }

        /// <summary>
        /// Two messages are equal when their root trees are structurally equal according to
        /// Node.Equals.
        /// </summary>
        public bool Equals(StructuredTextNessage msg)
        {
            return MsgNode.Equals(msg.MsgNode);
        }

        public override bool Equals(object obj)
        {
            StructuredTextNessage rhs = obj as StructuredTextNessage;

            if (rhs == null) return false;
            
            return this.Equals(rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
