/*
 * Keeps the list of recently run routines and playlists and persists it as XML in a "Playlists"
 * folder under the settings path, next to one XML file per playlist's routine sets. AddRecentItem
 * builds an entry and hands it to UpdateItem, which either appends it or refreshes the matching
 * entry, re-sorts newest first, fetches a thumbnail and saves. LoadAll reads the saved list back
 * into a fresh collection and keeps an entry only if it can be bound again to a container service
 * through its stored ServiceId; playlists also need their routine sets file. Remove by routine id
 * strips that routine from the list and from each playlist's first routine set, then rewrites or
 * recycles the affected playlist files and saves. RecentExecutedItem holds one entry; of its
 * properties only Type, Name, LastExecutedTime, RoutineId and ServiceId are marked for XML, and
 * the rest is rebuilt at load time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Extensions;
using Beehive.Models.SortableCollectionComponent;
using Galvonia.Infrastructure;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.VisualBasic.FileIO;
using WpfWebUpdaterMVVM.Utility;
using StringExtensions = Beehive.Extensions.StringExtensions;
using System.Xml.Serialization;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Models
{
    [XmlRoot]
    public class RecentExecutedFiles : SuperSimpleModelBase
    {
        /// <summary>
        /// Set only by the container constructor; the parameterless constructor leaves it null, and
        /// UpdateThumbnailFromService then returns without doing anything.
        /// </summary>
        private readonly IHoneycombContainer _container;
        /// <summary>
        /// With XmlElement on a collection, the serializer writes each entry as a repeated
        /// ExecutedItem element directly under the root, with no wrapping element.
        /// </summary>
        [XmlElement("ExecutedItem")]
        public SortableObservableCollection<RecentExecutedItem> RecentExecutedItems
        {
            get { return Get<SortableObservableCollection<RecentExecutedItem>>("RecentExecutedItems"); }
            set { Set(value, true); }
        }




        /// <summary>
        /// Creates the folder when it is missing, so callers can write into the returned path
        /// straight away; because of this, the existence check in LoadAll never fails.
        /// </summary>
        private string GetPath()
        {
            string ret = Path.Combine(Settings.Get<string>("SettingsPath"), "Playlists");
            if (!Directory.Exists(ret))
            {
                Directory.CreateDirectory(ret);
            }
            return ret;
        }

        /// <summary>
        /// LastExecutedTime is stamped with local time. ServiceId is not passed in; it is filled
        /// when the constructor assigns ParentService.
        /// </summary>
        public async Task AddRecentItem(IAdapterService i_HostingService, RecentExecutedItem.RecentExecutedType i_Type, string i_Name, string i_RoutineId = null, SortableObservableCollection<RoutineSet> i_SelectedRoutines = null, RoutineSets i_RoutineSets = null)
        {
            var newItem = new RecentExecutedItem(i_HostingService)
            {
                Type = i_Type,
                Name = i_Name,
                RoutineId = i_RoutineId,
                RoutineSets = i_RoutineSets,
                SelectedRoutines = i_SelectedRoutines,
                LastExecutedTime = DateTime.Now
            };
            await UpdateItem(newItem);
        }

        /// <summary>
        /// Returns false only when there is no collection. An entry matches on RoutineId for
        /// routines and on Name for playlists. A match is refreshed in place; otherwise the new
        /// entry is added.
        /// </summary>
        private async Task<bool> UpdateItem(RecentExecutedItem i_RecentExecutedItem)
        {
            if (RecentExecutedItems == null)
            {
                return false;
            }

            RecentExecutedItem itemFound = null;

            // Each pass repeats the same full search, and the next pass stops as soon as a match
            // is set. On an empty list the loop body never runs, so the entry is added.
            foreach (RecentExecutedItem item in RecentExecutedItems)
            {
                if (itemFound != null)
                {
                    break;
                }
                switch (i_RecentExecutedItem.Type)
                {
                    case RecentExecutedItem.RecentExecutedType.Routine:
                        itemFound = RecentExecutedItems.Where(i_Item => i_Item.Type == RecentExecutedItem.RecentExecutedType.Routine).FirstOrDefault(i_Item => i_Item.RoutineId.Equals(i_RecentExecutedItem.RoutineId));
                        break;
                    case RecentExecutedItem.RecentExecutedType.PlayList:
                        itemFound = RecentExecutedItems.Where(i_Item => i_Item.Type == RecentExecutedItem.RecentExecutedType.PlayList).FirstOrDefault(i_Item => i_Item.Name.Equals(i_RecentExecutedItem.Name));
                        break;
                }
            }

            if (itemFound == null)
            {
                RecentExecutedItems.Add(i_RecentExecutedItem);
                await i_RecentExecutedItem.UpdateThumbnailFromService(_container);
            }
            else
            {
                // The existing entry keeps its own Name, Type, RoutineId and RoutineSets. Only the
                // time, the selection and the service id are copied over.
                itemFound.LastExecutedTime = i_RecentExecutedItem.LastExecutedTime;
                itemFound.SelectedRoutines = i_RecentExecutedItem.SelectedRoutines;
                itemFound.ServiceId = i_RecentExecutedItem.ServiceId;
              
            }
            // Re-applies the LastExecutedTime descending order set in the constructor, so the
            // entry just stamped moves to the front.
            RecentExecutedItems.RefreshSort();
            await i_RecentExecutedItem.UpdateThumbnailFromService(_container);
            Save();
            return true;
        }

        /// <summary>
        /// Serializes this whole object and overwrites RecentExecutedFiles.xml. Any exception is
        /// printed to the console and swallowed, so callers are never told that saving failed.
        /// </summary>
        public void Save()
        {
            try
            {
                string path = GetPath();
                string output = StringExtensions.ObjectToXml(this);

                var sw = new StreamWriter(Path.Combine(path, "RecentExecutedFiles.xml"));
                sw.Write(output);
                sw.Close();
            }

            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// A missing file or XML that parses to null leaves the current list untouched. Otherwise
        /// the list is replaced and refilled only with entries that resolve.
        /// </summary>
        public void LoadAll()
        {
            string path = GetPath();
            if (!Directory.Exists(path))
            {
                return;
            }
            string fileName = Path.Combine(path, "RecentExecutedFiles.xml");
            if (!File.Exists(fileName))
            {
                return;
            }
            var source = new StreamReader(fileName);
            string output = source.ReadToEnd();
            source.Close();

            // Parsed into a separate instance; its entries are then checked one by one before
            // being copied into this object's list.
            RecentExecutedFiles recentExecutedFiles = StringExtensions.XmlToObject<RecentExecutedFiles>(output);
            if (recentExecutedFiles == null)
            {
                return;
            }

            RecentExecutedItems = new SortableObservableCollection<RecentExecutedItem>()
            {
                SortDescription = new SortDescription()
                {
                    PropertyName = "LastExecutedTime",
                    Direction = SortDirection.Descending
                }
            };
            // The async lambda is handed to a void ForEach, so LoadAll does not wait for it.
            // Everything before the await runs synchronously, so entries are added in file order
            // before LoadAll returns, while thumbnail loads finish later.
            recentExecutedFiles.RecentExecutedItems.ForEach(async i_Item =>
            {
                if (i_Item.Type == RecentExecutedItem.RecentExecutedType.PlayList)
                {
                    // Loads the playlist's routine sets from "<Name>.xml". An early return here,
                    // or at any of the checks below, drops the entry and skips its thumbnail.
                    i_Item.RoutineSets = LoadRoutineSets(i_Item.Name);
                    if (i_Item.RoutineSets == null)
                    {
                        return;
                    }

                    if (!i_Item.RoutineSets.InitService(_container.Services))
                    {
                        return;
                    }

                    if (!i_Item.InitService(_container.Services))
                    {
                        return;
                    }

                    // Rebuilds the selection from the routines checked in the loaded sets, ordered
                    // by ascending ExecutionIndex.
                    i_Item.SelectedRoutines = new SortableObservableCollection<RoutineSet>()
                    {
                        SortDescription = new SortDescription()
                        {
                            PropertyName = "ExecutionIndex",
                            Direction = SortDirection.Ascending
                        }
                    };
                    i_Item.RoutineSets?.FindAllCheckedRoutines()?.ForEach(i_Routine =>
                    {
                        i_Item.SelectedRoutines.Add(i_Routine);
                    });

                    // A playlist with no checked routines is left out of the list.
                    if (i_Item.SelectedRoutines?.Count != 0)
                    {
                        RecentExecutedItems.Add(i_Item);
                    }

                }
                else
                {
                    if (!i_Item.InitService(_container.Services))
                    {
                        return;
                    }
                    RecentExecutedItems.Add(i_Item);
                }
                await i_Item.UpdateThumbnailFromService(_container);
            });
        }




        /// <summary>
        /// Newest-first ordering is set up here, so RefreshSort and every later sort keep the most
        /// recent entry on top.
        /// </summary>
        public RecentExecutedFiles()
        {
            RecentExecutedItems = new SortableObservableCollection<RecentExecutedItem>()
            {
                SortDescription = new SortDescription()
                {
                    PropertyName = "LastExecutedTime",
                    Direction = SortDirection.Descending
                }
            };
        }

        public RecentExecutedFiles(IHoneycombContainer i_Container)
            : this()
        {
            _container = i_Container;
        }

        /// <summary>
        /// Returns true if any entry or playlist changed. A null or empty id changes nothing and
        /// returns false.
        /// </summary>
        public bool Remove(string i_MeasurementRoutineUid)
        {
            if (i_MeasurementRoutineUid.IsNullOrEmpty())
            {
                return false;
            }
            var playListToRemove = new List<string>();
            var itemsToRemove = new ConcurrentList<RecentExecutedItem>();
            bool somethingRemoved = false;
            // Only the first routine entry with this id is removed.
            var routineToRemoveItem = RecentExecutedItems.FirstOrDefault(i_ExecutedItem => i_ExecutedItem.Type == RecentExecutedItem.RecentExecutedType.Routine && i_ExecutedItem.RoutineId.Equals(i_MeasurementRoutineUid));
            if (routineToRemoveItem != null)
            {
                RecentExecutedItems.Remove(routineToRemoveItem);
                somethingRemoved = true;
            }

            // Only the first RoutineSet of each entry is searched, and at most one child with a
            // matching Uid is removed from it. Routine entries built by the default constructor
            // have no sets, so they are skipped.
            foreach (var recentExecutedItem in RecentExecutedItems)
            {
                RoutineSets recentExecutedItemRoutineSets = recentExecutedItem.RoutineSets;
                RoutineSet initialRoutineSet = recentExecutedItemRoutineSets?.Routines?.FirstOrDefault();
                RoutineSet routineToRemove = initialRoutineSet?.Routines?.FirstOrDefault(i_Routine => i_Routine.Uid.Equals(i_MeasurementRoutineUid));

                if (routineToRemove != null && initialRoutineSet.Routines.Remove(routineToRemove))
                {
                    // The selection is rebuilt from the checked routines, and the playlist file is
                    // rewritten with the routine removed.
                    recentExecutedItem.SelectedRoutines = new SortableObservableCollection<RoutineSet>()
                    {
                        SortDescription = new SortDescription()
                        {
                            PropertyName = "ExecutionIndex",
                            Direction = SortDirection.Ascending
                        }
                    };
                    recentExecutedItem.RoutineSets?.FindAllCheckedRoutines()?.ForEach(i_Routine =>
                    {
                        recentExecutedItem.SelectedRoutines.Add(i_Routine);
                    });
                    SaveRoutineSets(recentExecutedItem.RoutineSets);
                    somethingRemoved = true;
                    // When the first set becomes empty, the entry and its playlist file are marked
                    // for removal. They are removed after the loop, because changing
                    // RecentExecutedItems while the loop enumerates it would break the
                    // enumeration.
                    if (!initialRoutineSet.Routines.Any())
                    {
                        playListToRemove.Add(recentExecutedItem.RoutineSets.Name);
                        itemsToRemove.Add(recentExecutedItem);
                    }
                }
            }
            if (somethingRemoved)
            {
                // Resolves to Remove(RecentExecutedItem), which saves after each removal. The Save
                // below then writes the final state once more.
                itemsToRemove.ForEach(Remove);
                playListToRemove.ForEach(RemoveRoutineSetFile);
                Save();
            }


            return somethingRemoved;
        }

        /// <summary>
        /// The file name comes from the sets' Name. Nothing is written when serialization yields
        /// empty output. No exceptions are caught here, so a failed write propagates out of Remove.
        /// </summary>
        private void SaveRoutineSets(RoutineSets i_RoutineSets)
        {
            string path = GetPath();
            string output = StringExtensions.ObjectToXml(i_RoutineSets);

            if (output.IsNullOrEmpty())
            {
                return;
            }

            var sw = new StreamWriter(Path.Combine(path, i_RoutineSets.Name + ".xml"));
            sw.Write(output);
            sw.Close();
        }

        /// <summary>
        /// Returns null both when the file is missing and when reading or parsing fails. Failures
        /// are printed to the console, and LoadAll drops the playlist in either case.
        /// </summary>
        private RoutineSets LoadRoutineSets(string i_RoutineSetsName)
        {
            RoutineSets ret = null; ;

            try
            {
                string playListFileName = Path.Combine(GetPath(), i_RoutineSetsName + ".xml");
                if (!File.Exists(playListFileName))
                {
                    return null;
                }
                var source = new StreamReader(playListFileName);
                string output = source.ReadToEnd();
                source.Close();

                ret = StringExtensions.XmlToObject<RoutineSets>(output);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }


            return ret;
        }

        private void RemoveRoutineSetFile(string i_RoutineSetFileName)
        {
            var path = Path.Combine(GetPath(), i_RoutineSetFileName + ".xml");
            if (File.Exists(path))
            {
                // Moves the file to the recycle bin instead of deleting it outright. A dialog
                // appears only if the operation fails.
                FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
        }

        /// <summary>
        /// A null item is ignored. Otherwise the list is saved even when the item was not in it.
        /// </summary>
        public void Remove(RecentExecutedItem i_SelectedRecentExecuted)
        {
            if (i_SelectedRecentExecuted == null)
            {
                return;
            }
            RecentExecutedItems.Remove(i_SelectedRecentExecuted);
            Save();
        }
    }


    [XmlRoot("ExecutedItem")]
    public class RecentExecutedItem : SuperSimpleModelBase, IHasThumbnail, INode
    {
        private IAdapterService _parentService;

        #region Ctor

        /// <summary>
        /// Entries default to the Routine type with an empty RoutineSets. ParentService is still
        /// null here, so those sets are always built without a service.
        /// </summary>
        public RecentExecutedItem()
        {
            Type = RecentExecutedType.Routine;
            RoutineSets = new RoutineSets(ParentService)
            {
                Routines = new ObservableCollection<RoutineSet>()
            };
        }

        /// <summary>
        /// The service is assigned after the default constructor has run, which also fills
        /// ServiceId through the setter.
        /// </summary>
        public RecentExecutedItem(IAdapterService i_HostingService) : this()
        {
            ParentService = i_HostingService;
        }
        #endregion

        [XmlElement]
        public RecentExecutedType Type
        {
            get { return Get<RecentExecutedType>("Type"); }
            set { Set(value, true); }
        }

        [XmlElement]
        public string Name
        {
            get { return Get<string>("Name"); }
            set { Set(value, true); }
        }

        [XmlElement]
        public DateTime LastExecutedTime
        {
            get { return Get<DateTime>("LastExecutedTime"); }
            set { Set(value, true); }
        }

        [XmlElement]
        public string RoutineId
        {
            get { return Get<string>("RoutineId"); }
            set { Set(value, true); }
        }

        [XmlElement]
        public string ServiceId { get; set; }

        [XmlIgnore]
        public IAdapterService ParentService
        {
            get { return _parentService; }
            // Assigning null also clears ServiceId. A failed InitService therefore leaves the
            // entry with no stored service id for the next Save.
            set
            {
                _parentService = value;
                ServiceId = _parentService?.Identity;
            }
        }
        [XmlIgnore]
        public dynamic Data
        {
            get { return Get<dynamic>("Data"); }
            set { Set(value); }
        }
        [XmlIgnore]
        public string UID { get { return RoutineId; } }
        [XmlIgnore]
        public System.Windows.Media.Imaging.BitmapImage Thumbnail
        {
            get { return Get<System.Windows.Media.Imaging.BitmapImage>("Thumbnail"); }
            set { Set(value, true); }
        }

        [XmlIgnore]
        public RoutineSets RoutineSets
        {
            get { return Get<RoutineSets>("RoutineSets"); }
            set { Set(value, true); }
        }
        [XmlIgnore]
        public SortableObservableCollection<RoutineSet> SelectedRoutines
        {
            get { return Get<SortableObservableCollection<RoutineSet>>("SelectedRoutines"); }
            set
            {
                Set(value, true);
            }
        }

        public enum RecentExecutedType
        {
            Routine = 0,
            PlayList = 1,
        }

        /// <summary>
        /// Binds the first service whose Identity equals the stored ServiceId as an ordinal string
        /// comparison. A null services list returns false without touching ParentService.
        /// </summary>
        public bool InitService(IEnumerable<IAdapterService> i_ContainerServices)
        {
            if (i_ContainerServices == null)
            {
                return false;
            }

            var services = i_ContainerServices as IAdapterService[] ?? i_ContainerServices.ToArray();
            ParentService = services.FirstOrDefault(i_X => i_X.Identity == ServiceId);
            return ParentService != null;
        }

        /// <summary>
        /// Requires both a container and a RoutineId, so playlist entries added without a routine
        /// id never get a thumbnail. The element is read by RoutineId through the service's CRUD
        /// interface. If the service can also load thumbnails, it fills the element's thumbnail
        /// first.
        /// </summary>
        public async Task UpdateThumbnailFromService(IHoneycombContainer i_HoneycombContainer)
        {
            if (i_HoneycombContainer == null) { return; }
            if (RoutineId.IsNullOrEmpty()) { return; }

            try
            {
                IList<ISecurityToken> securityTokens = i_HoneycombContainer.SecurityTokens;
                var crudableService = ParentService as IServiceCRUDable;
                if (crudableService == null)
                {
                    return;
                }
                var element = await crudableService.ReadFromUniqueIdentifier(i_HoneycombContainer.SecurityTokens, RoutineId);

                var thumbnailLoadService = ParentService as IServiceThumbnailLoad;
                if (thumbnailLoadService != null)
                {
                    await thumbnailLoadService.ThumbnailLoad(securityTokens, element as IHasThumbnail);
                }

                var thumbnail = element as IHasThumbnail;
                if (thumbnail != null)
                {
                    // Data that is not a BitmapImage yields a null thumbnail. Any exception above
                    // is swallowed and leaves the current thumbnail unchanged.
                    Thumbnail = thumbnail.Data as System.Windows.Media.Imaging.BitmapImage;
                }
            }
            catch (Exception)
            {
                
            }


        }
    }
}
