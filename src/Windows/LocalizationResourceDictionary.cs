/*
 * A ResourceDictionary that fills itself from localization resources when FileName is set, storing
 * each entry under a "loc_" key that LocBehavior looks up. The first instance for a given file and
 * type reads the entries and registers itself in a static cache. Later instances with the same
 * pair merge that first instance instead of reading again.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Resources;

#endregion

namespace MyLib.Windows
{
    /// <summary>
    /// Localized ResourceDictionary.
    /// </summary>
    public abstract class LocalizationResourceDictionary : ResourceDictionary
    {
        string fileName;
        Type type;
        /// <summary>
        /// Stays false while the name is empty, so a later non-empty FileName still loads; once it
        /// is true, further FileName changes load nothing.
        /// </summary>
        bool loaded;

        protected LocalizationResourceDictionary(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            this.type = type;
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                Load();
            }
        }

        void Load()
        {
            if (loaded || string.IsNullOrEmpty(fileName))
            {
                return;
            }
            loaded = true;

            // The cache key joins the file name and the assembly-qualified type name, so the same
            // file used with different types is read separately.
            string key = FileName + ":" + type.AssemblyQualifiedName;
            if (sharedDict.ContainsKey(key))
            {
                MergedDictionaries.Add(sharedDict[key]);
            }
            else
            {
                foreach (var pair in new MyLib.Localization.ResourceManager(type, FileName))
                {
                    Add("loc_" + pair.Key, pair.Value);
                }
                sharedDict.Add(key, this);
            }
        }

        /// <summary>
        /// Static and shared by every instance, so cached dictionaries stay referenced for the life
        /// of the process.
        /// </summary>
        static Dictionary<string, ResourceDictionary> sharedDict = new Dictionary<string, ResourceDictionary>();
    }
}
