// Stands in for the SharpConfig package: a configuration file of [sections] holding Name = Value settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SharpConfig
{
    /// <summary>
    /// The sections of a configuration file, in the order they were read or added.
    /// </summary>
    public class Configuration : IEnumerable<Section>
    {
        private readonly List<Section> _Sections = new List<Section>();

        public void Add(Section section)
        {
            _Sections.Add(section);
        }

        public void Remove(string sectionName)
        {
            _Sections.RemoveAll(s => s.Name == sectionName);
        }

        public void Remove(Section section)
        {
            _Sections.Remove(section);
        }

        /// <summary>
        /// Reads a configuration file; throws where the file can't be read or holds invalid data.
        /// </summary>
        public static Configuration LoadFromFile(string filename)
        {
            return LoadFromString(File.ReadAllText(filename));
        }

        /// <summary>
        /// Reads a configuration from its text; throws on a line that is neither a section, a setting, a comment nor blank.
        /// </summary>
        public static Configuration LoadFromString(string source)
        {
            Configuration cfg = new Configuration();
            Section current = null;
            string[] lines = source.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int equals = line.IndexOf('=');

                if (line.Length == 0 || line.StartsWith("#") || line.StartsWith(";"))
                    continue;

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Section(line.Substring(1, line.Length - 2).Trim());
                    cfg.Add(current);
                }
                else if (equals > 0 && current != null)
                {
                    Setting setting = new Setting(line.Substring(0, equals).Trim());
                    setting.StringValue = line.Substring(equals + 1).Trim();
                    current.Add(setting);
                }
                else
                {
                    throw new FormatException(string.Format("Invalid configuration data at line {0}: {1}", i + 1, lines[i]));
                }
            }
            return cfg;
        }

        public void SaveToFile(string filename)
        {
            StringBuilder text = new StringBuilder();

            foreach (Section section in _Sections)
            {
                text.AppendLine("[" + section.Name + "]");
                foreach (Setting setting in section)
                {
                    text.AppendLine(setting.Name + " = " + setting.StringValue);
                }
                text.AppendLine();
            }
            File.WriteAllText(filename, text.ToString());
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return _Sections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
