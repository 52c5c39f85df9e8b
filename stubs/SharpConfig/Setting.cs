// Stands in for the SharpConfig package: one Name = Value setting.
using System;

namespace SharpConfig
{
    /// <summary>
    /// A named value of a section, kept as its text.
    /// </summary>
    public class Setting
    {
        public Setting(string name)
        {
            Name = name;
            StringValue = "";
        }

        public string Name { get; private set; }

        public string StringValue { get; set; }

        public bool BoolValue
        {
            get { return bool.Parse(StringValue); }
            set { StringValue = value ? "True" : "False"; }
        }

        /// <summary>
        /// True for a value written as {a,b,...}.
        /// </summary>
        public bool IsArray
        {
            get { return StringValue.StartsWith("{") && StringValue.EndsWith("}"); }
        }
    }
}
