/*
 * Stand-in for the SimpleJSON library: JSON nodes, arrays and objects with just the calls the game
 * makes (a string value per key, adding nodes to an array, and writing the tree as JSON text).
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// Write-only here; SimpleJSON's indexer can also be read.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            set { }
        }

        public virtual void Add(JSONNode item)
        {
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONData(value);
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            Write(text);
            return text.ToString();
        }

        internal abstract void Write(StringBuilder text);
    }

    public class JSONData : JSONNode
    {
        private readonly string Value;

        public JSONData(string value)
        {
            Value = value;
        }

        internal override void Write(StringBuilder text)
        {
            text.Append(JsonSerializer.Serialize(Value));
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> Items = new List<JSONNode>();

        public override void Add(JSONNode item)
        {
            Items.Add(item);
        }

        internal override void Write(StringBuilder text)
        {
            text.Append('[');
            for (int i = 0; i < Items.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(',');
                }
                Items[i].Write(text);
            }
            text.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> Members = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            set
            {
                int index = Members.FindIndex(member => member.Key == key);
                if (index < 0)
                {
                    Members.Add(new KeyValuePair<string, JSONNode>(key, value));
                }
                else
                {
                    Members[index] = new KeyValuePair<string, JSONNode>(key, value);
                }
            }
        }

        internal override void Write(StringBuilder text)
        {
            text.Append('{');
            for (int i = 0; i < Members.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(',');
                }
                text.Append(JsonSerializer.Serialize(Members[i].Key)).Append(':');
                Members[i].Value.Write(text);
            }
            text.Append('}');
        }
    }
}
