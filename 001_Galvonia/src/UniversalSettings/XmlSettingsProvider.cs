using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Galvonia.UniversalSettings
{
    /// <summary>
    /// Keeps settings, by section and key, as text in an XML file.
    /// </summary>
    public class XmlSettingsProvider
    {
        #region Enums

        /// <summary>
        /// What loading does when the file is missing or cannot be read.
        /// </summary>
        public enum LoadSafeties
        {
            /// <summary>
            /// Start with no settings; the file is written on the next save.
            /// </summary>
            None,

            /// <summary>
            /// Start with no settings and write the file at once.
            /// </summary>
            Save
        }

        #endregion

        #region Fields

        private Dictionary<string, Dictionary<string, string>> _sections;
        #endregion

        #region Properties

        /// <summary>
        /// Name of the provider; it keeps the section of the same name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The file the settings are kept in.
        /// </summary>
        public LocalRepository Repository { get; set; }

        /// <summary>
        /// What loading does when the file is missing or cannot be read.
        /// </summary>
        public LoadSafeties LoadSafety { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the settings from the file; values not saved are dropped.
        /// </summary>
        public void Load()
        {
            _sections = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                foreach (XElement section in XDocument.Load(Repository.FilePath).Root.Elements("Section"))
                {
                    foreach (XElement value in section.Elements("Value"))
                    {
                        SetValue((string)section.Attribute("Name"), (string)value.Attribute("Key"), value.Value);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is XmlException || e is UnauthorizedAccessException)
            {
                if (LoadSafety == LoadSafeties.Save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Writes the settings to the file, if they were read or changed.
        /// </summary>
        public void Save()
        {
            if (_sections == null)
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Repository.FilePath));
            new XDocument(new XElement("Settings", _sections.Select(i_Section => new XElement("Section", new XAttribute("Name", i_Section.Key),
                i_Section.Value.Select(i_Value => new XElement("Value", new XAttribute("Key", i_Value.Key), i_Value.Value)))))).Save(Repository.FilePath);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets a value as text; null when it is not set.
        /// </summary>
        internal string GetValue(string i_Section, string i_Key)
        {
            if (_sections == null)
            {
                Load();
            }

            return _sections.TryGetValue(i_Section, out var values) && values.TryGetValue(i_Key, out string value) ? value : null;
        }

        /// <summary>
        /// Sets a value as text; null removes it.
        /// </summary>
        internal void SetValue(string i_Section, string i_Key, string i_Value)
        {
            if (_sections == null)
            {
                Load();
            }

            if (!_sections.TryGetValue(i_Section, out var values))
            {
                _sections[i_Section] = values = new Dictionary<string, string>();
            }

            if (i_Value == null)
            {
                values.Remove(i_Key);
            }
            else
            {
                values[i_Key] = i_Value;
            }
        }

        #endregion
    }
}
