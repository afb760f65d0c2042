/*
 * Keeps the ordered list of home page items and stores it as XML in Settings.xml, inside a
 * HomePageElements folder under the SettingsPath setting. InitDefault seeds the list from the
 * Recent and Favorites adapter services. Load replaces the list with the saved items whose
 * identity still matches an adapter service, and Save writes the whole object back. Only the
 * container constructor sets _container, which InitDefault and Load both read. That constructor
 * does not create HomePageItems; InitDefault does.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Beehive.Extensions;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Microsoft.Practices.ObjectBuilder2;
using NLog;
using Galvonia.UniversalSettings;

namespace Beehive.Models
{
    [System.Xml.Serialization.XmlRoot(ElementName = "HomePageItemsContainer")]
    public class HomePageItemsContainer : SuperSimpleModelBase
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source of the adapters that identities are matched against. Instances made by the
        /// parameterless constructor leave it null.
        /// </summary>
        private readonly IHoneycombContainer _container;

        #endregion

        #region Public Properties

        [System.Xml.Serialization.XmlElement(ElementName = "HomePageItem")]
        public ObservableCollection<HomePageItem> HomePageItems
        {
            get => Get<ObservableCollection<HomePageItem>>();
            set => Set(value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with an empty list and no container.
        /// </summary>
        public HomePageItemsContainer()
        {
            HomePageItems = new ObservableCollection<HomePageItem>();
        }

        public HomePageItemsContainer(IHoneycombContainer i_Container)
        {
            _container = i_Container;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the HomePageElements folder, creating it on first use so Load and Save can build
        /// the Settings.xml path without checking for it.
        /// </summary>
        private static string GetPath()
        {
            string settingsFolderPath = Path.Combine(Settings.Get<string>("SettingsPath"), "HomePageElements");

            // If it doesn't exist create the HomePageElements folder
            if (!Directory.Exists(settingsFolderPath))
                Directory.CreateDirectory(settingsFolderPath);

            return settingsFolderPath;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds the list from scratch with at most two entries, Recent first and then
        /// Favorites. Each is added only when an adapter with that identity exists and is an
        /// IAdapterService.
        /// </summary>
        public void InitDefault()
        {
            HomePageItems = new ObservableCollection<HomePageItem>();

            // Setup the Recent object...
            if (_container.Adapters.FirstOrDefault(i_X => i_X.Identity == "AdapterServiceRecent") is IAdapterService recent)
                HomePageItems.Add(new HomePageItem { Identity = recent.Identity, Name = recent.Name });

            if (_container.Adapters.FirstOrDefault(i_X => i_X.Identity == "AdapterServiceFavorites") is IAdapterService favorites)
                HomePageItems.Add(new HomePageItem { Identity = favorites.Identity, Name = favorites.Name });
        }

        /// <summary>
        /// When the file is missing, the current list is kept unchanged. Otherwise the saved items
        /// are filtered against the current adapters, so entries for add-ons that are no longer
        /// loaded are dropped.
        /// </summary>
        public void Load()
        {
            string filePath = Path.Combine(GetPath(), "Settings.xml");

            if (!File.Exists(filePath))
                return;

            StreamReader reader = new StreamReader(filePath);
            string fileSource = reader.ReadToEnd();
            reader.Close();
            HomePageItemsContainer homePageItems = fileSource.XmlToObject<HomePageItemsContainer>();

            // Clearing only after a successful parse keeps the current items when the file yields
            // null.
            if (homePageItems != null)
                HomePageItems.Clear();

            homePageItems?.HomePageItems.ForEach(i_Item =>
            {
                // The identity match uses string.Equals, which is ordinal and case-sensitive.
                if (_container.Adapters.FirstOrDefault(i_AddOn => i_AddOn is IAdapterService s && s.Identity.Equals(i_Item.Identity)) !=
                    null)
                    HomePageItems.Add(i_Item);
            });
        }

        /// <summary>
        /// Serializes this container, including HomePageItems, to Settings.xml and replaces any
        /// earlier file. Any failure is logged as fatal and swallowed, so the caller gets no
        /// signal.
        /// </summary>
        public void Save()
        {
            string filePath = Path.Combine(GetPath(), "Settings.xml");

            try
            {
                string filecontent = this.ObjectToXml();

                StreamWriter writer = new StreamWriter(filePath);
                writer.Write(filecontent);
                writer.Close();
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception);
            }
        }

        #endregion
    }
}
