using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace Galvonia.UniversalSettings
{
    /// <summary>
    /// The application's settings, by section and key. A section is kept by the provider of the same name, or else
    /// by the default provider, which keeps the default section "Settings" in Settings.xml in the user's folder
    /// &lt;company&gt;\&lt;product&gt; of the entry assembly. Values are kept as text; an enum reads back from its
    /// name or number.
    /// </summary>
    public static class Settings
    {
        #region Fields

        /// <summary>
        /// The default section, and the name of the default provider.
        /// </summary>
        public const string DefaultSection = "Settings";

        private static readonly Dictionary<string, XmlSettingsProvider> _providers = new Dictionary<string, XmlSettingsProvider>();
        private static readonly object _sync = new object();
        #endregion

        #region Constructors

        static Settings()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string company = entry?.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;
            string product = entry?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? string.Empty;
            var user = new LocalRepository(company, product, "Settings.xml", Scope.User);
            AddProvider(new XmlSettingsProvider { Name = DefaultSection, Repository = user });
        }

        #endregion

        #region Providers

        /// <summary>
        /// Adds a provider, in place of one of the same name.
        /// </summary>
        public static void AddProvider(XmlSettingsProvider i_Provider)
        {
            lock (_sync)
            {
                _providers[i_Provider.Name] = i_Provider;
            }
        }

        /// <summary>
        /// Gets the provider of the given name; null when there is none.
        /// </summary>
        public static XmlSettingsProvider GetProvider(string i_Name)
        {
            lock (_sync)
            {
                return _providers.TryGetValue(i_Name, out var provider) ? provider : null;
            }
        }

        #endregion

        #region Get and Set

        /// <summary>
        /// Gets a value of the default section.
        /// </summary>
        public static T Get<T>(string i_Key, T i_Default = default(T))
        {
            return Get(DefaultSection, i_Key, i_Default);
        }

        /// <summary>
        /// Gets the value of the default section named after the given property.
        /// </summary>
        public static T Get<T>(Expression<Func<T>> i_Property, T i_Default = default(T))
        {
            return Get(DefaultSection, NameOf(i_Property), i_Default);
        }

        /// <summary>
        /// Gets a value; the default when it is not set or does not read as a <typeparamref name="T"/>.
        /// </summary>
        public static T Get<T>(string i_Section, string i_Key, T i_Default)
        {
            string value;
            lock (_sync)
            {
                value = ProviderOf(i_Section).GetValue(i_Section, i_Key);
            }

            if (value == null)
            {
                return i_Default;
            }

            try
            {
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value, true) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                return i_Default;
            }
        }

        /// <summary>
        /// Sets a value of the default section.
        /// </summary>
        public static void Set<T>(string i_Key, T i_Value)
        {
            Set(DefaultSection, i_Key, i_Value);
        }

        /// <summary>
        /// Sets the value of the default section named after the given property to the property's value.
        /// </summary>
        public static void Set<T>(Expression<Func<T>> i_Property)
        {
            Set(DefaultSection, NameOf(i_Property), i_Property.Compile()());
        }

        /// <summary>
        /// Sets a value; null removes it.
        /// </summary>
        public static void Set<T>(string i_Section, string i_Key, T i_Value)
        {
            lock (_sync)
            {
                ProviderOf(i_Section).SetValue(i_Section, i_Key, i_Value == null ? null : Convert.ToString(i_Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Removes a value.
        /// </summary>
        public static void Remove(string i_Section, string i_Key)
        {
            Set<string>(i_Section, i_Key, null);
        }

        #endregion

        #region Load and Save

        /// <summary>
        /// Reads every provider's file again; values not saved are dropped.
        /// </summary>
        public static void Load()
        {
            lock (_sync)
            {
                foreach (XmlSettingsProvider provider in _providers.Values)
                {
                    provider.Load();
                }
            }
        }

        /// <summary>
        /// Writes every provider's file.
        /// </summary>
        public static void Save()
        {
            lock (_sync)
            {
                foreach (XmlSettingsProvider provider in _providers.Values)
                {
                    provider.Save();
                }
            }
        }

        #endregion

        #region Private Methods

        private static XmlSettingsProvider ProviderOf(string i_Section)
        {
            return _providers.TryGetValue(i_Section, out var provider) ? provider : _providers[DefaultSection];
        }

        private static string NameOf<T>(Expression<Func<T>> i_Property)
        {
            return ((MemberExpression)i_Property.Body).Member.Name;
        }

        #endregion
    }
}
