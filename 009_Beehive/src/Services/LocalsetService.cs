/*
 * Keeps a list of strings saved as localset.xml in a version-specific folder under common
 * application data. The static constructor loads the file once. Each successful AddItem,
 * RemoveItem or UpdateSet rewrites the whole file, while RemoveSet deletes the file and leaves the
 * in-memory list as it is. Loading and saving catch exceptions and return false instead.
 */
using Beehive.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Beehive.Services
{
    public static class LocalsetService
    {
        private const string LocalsetFileName = "localset.xml";
        public static List<string> LocalSet { get; set; }

        static LocalsetService()
        {
            LoadLocalSet();
        }
        private static string GetSystemPath()
        {
            // Only major and minor are used: version 4.2.x.y maps to a folder named 4.2, so builds
            // with the same major and minor share one file. The folder is created if it is
            // missing.
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            string systemPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                string.Format(@"Garrolor\Inspect\{0}.{1}", v.Major, v.Minor));
            if (!Directory.Exists(systemPath))
                Directory.CreateDirectory(systemPath);
            return systemPath;
        }

        private static bool LoadLocalSet()
        {
            try
            {
                // Set to an empty list before reading, so a missing or unreadable file leaves an
                // empty list and returns false.
                LocalSet = new List<string>();
                string path = Path.Combine(GetSystemPath(), LocalsetFileName);
                if (File.Exists(path))
                {
                    StreamReader streamReader = new StreamReader(path);
                    string text = streamReader.ReadToEnd();
                    streamReader.Close();
                    LocalSet = text.XmlToObject<List<string>>();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        private static bool SaveLoacalSet()
        {
            if (LocalSet == null)
                return false;
            try
            {
                string path = Path.Combine(GetSystemPath(), LocalsetFileName);
                string text = LocalSet.ObjectToXml();
                StreamWriter streamWriter = new StreamWriter(path);
                streamWriter.Write(text);
                streamWriter.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool Any()
        {
            return LocalSet != null && LocalSet.Any();
        }

        /// <summary>
        /// Returns false without saving when the list is null or already holds the item. Otherwise
        /// the item is appended, and the result reports whether the save succeeded; the item stays
        /// in memory even if the save fails.
        /// </summary>
        public static bool AddItem(string i_Item)
        {
            if (LocalSet == null)
                return false;
            if (LocalSet.Contains(i_Item))
                return false;
            LocalSet.Add(i_Item);
            return SaveLoacalSet();
        }

        /// <summary>
        /// A null list is replaced with an empty one, so the removal then fails and returns false.
        /// Only the first matching entry is removed.
        /// </summary>
        public static bool RemoveItem(string i_Item)
        {
            if (LocalSet == null)
                LocalSet = new List<string>();
            if (!LocalSet.Remove(i_Item))
                return false;
            return SaveLoacalSet();
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes made by the caller show up here.
        /// Passing null makes the save return false, and after that Any is false and AddItem fails.
        /// </summary>
        public static bool UpdateSet(List<string> i_Set)
        {
            LocalSet = i_Set;
            return SaveLoacalSet();
        }

        public static void RemoveSet()
        {
            string path = Path.Combine(GetSystemPath(), LocalsetFileName);
            if (File.Exists(path))
                File.Delete(path);
        }
    }

}
