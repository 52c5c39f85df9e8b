// Stands in for the SharpConfig package: a named section of settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SharpConfig
{
    /// <summary>
    /// A named group of settings, in the order they were read or added.
    /// </summary>
    public class Section : IEnumerable<Setting>
    {
        private readonly List<Setting> _Settings = new List<Setting>();

        public Section(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void Add(Setting setting)
        {
            _Settings.Add(setting);
        }

        /// <summary>
        /// Makes a section with a setting for each public readable instance property of obj, valued with its text.
        /// </summary>
        public static Section FromObject<T>(string name, T obj)
        {
            Section section = new Section(name);

            // Only properties become settings in this stub, while SharpConfig's FromObject also
            // takes public fields.
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    Setting setting = new Setting(property.Name);
                    setting.StringValue = Convert.ToString(property.GetValue(obj, null));
                    section.Add(setting);
                }
            }
            return section;
        }

        public IEnumerator<Setting> GetEnumerator()
        {
            return _Settings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
