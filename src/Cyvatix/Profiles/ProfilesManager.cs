/*
 * A lazily created, process-wide store of player profiles, kept in memory and rewritten as a whole
 * file on every create, select, delete or Save. Initialize must run first: it stores the default
 * providers used for new profiles and loads the file. Each profile is saved as a list of key/value
 * items carrying the value's full type name, and the current profile is saved as its list index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Cyvatix.Tools;
using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Профили игроков; хранятся в profiles.json в Application.persistentDataPath
    /// </summary>
    public class ProfilesManager
    {
        const string FILE_NAME = "profiles.json";

        private static ProfilesManager instance;

        private BaseValueProvider[] m_defaultProviders = new BaseValueProvider[0];
        private List<Profile> m_profiles = new List<Profile>();

        public static ProfilesManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilesManager();
                }
                return instance;
            }
        }

        #region Publics

        public bool IsInitialized { get; private set; }

        public ICrypt Crypter { get; private set; }

        public IList<Profile> Profiles
        {
            get
            {
                return m_profiles;
            }
        }

        public Profile CurrentProfile { get; private set; }

        public string CurrentProfileName
        {
            get
            {
                return CurrentProfile != null ? CurrentProfile.Name : null;
            }
        }

        public void Initialize(BaseValueProvider[] common, BaseValueProvider[] defaults, float version, ICrypt crypt)
        {
            m_defaultProviders = defaults;
            Crypter = crypt;
            Load();
            IsInitialized = true;
        }

        public Profile CreateProfile(string name)
        {
            // New profiles start from the defaults passed to Initialize; before Initialize that
            // set is empty.
            Profile profile = Profile.Create(m_defaultProviders, name);
            m_profiles.Add(profile);
            Save();
            return profile;
        }

        public void SetCurrentProfile(string name)
        {
            // An unknown name leaves no current profile, and that state is saved.
            CurrentProfile = m_profiles.FirstOrDefault(x => x.Name == name);
            Save();
        }

        public void DeleteProfile(string name)
        {
            Profile profile = m_profiles.FirstOrDefault(x => x.Name == name);
            // Removing an unknown name changes nothing but still rewrites the file.
            m_profiles.Remove(profile);
            if (CurrentProfile == profile)
            {
                CurrentProfile = null;
            }
            Save();
        }

        public void Save()
        {
            var file = new SavedFile
            {
                Current = m_profiles.IndexOf(CurrentProfile),
                Profiles = m_profiles.Select(x => x.GetData().Select(ToSaved).ToList()).ToList()
            };
            // Creates the folder if it is missing, then overwrites the whole file.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        #endregion

        #region Privates

        string FilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, FILE_NAME);
            }
        }

        // значения сохраняются такими, какими их оставил шифр, с именем типа для чтения
        void Load()
        {
            // Replaces the in-memory state, so any unsaved changes are lost.
            m_profiles.Clear();
            CurrentProfile = null;
            if (!File.Exists(FilePath))
            {
                return;
            }
            var file = JsonSerializer.Deserialize<SavedFile>(File.ReadAllText(FilePath));
            foreach (var items in file.Profiles)
            {
                // Loaded profiles start with no defaults; their data comes only from the file.
                Profile profile = Profile.Create(new BaseValueProvider[0]);
                profile.SetData(items.Select(FromSaved).ToList());
                m_profiles.Add(profile);
            }
            if (file.Current >= 0)
            {
                // The stored index follows the saved list order, e.g. 1 selects the second
                // profile.
                CurrentProfile = m_profiles[file.Current];
            }
        }

        static SavedItem ToSaved(PersistentItem item)
        {
            return new SavedItem
            {
                Key = (string)item.Key,
                Type = item.Value != null ? item.Value.GetType().FullName : null,
                Value = JsonSerializer.SerializeToElement(item.Value)
            };
        }

        static PersistentItem FromSaved(SavedItem item)
        {
            // Type.GetType resolves the saved full name so the JSON is read back into the same
            // type.
            object value = item.Type != null ? item.Value.Deserialize(Type.GetType(item.Type)) : null;
            return new PersistentItem(item.Key, value);
        }

        class SavedFile
        {
            public int Current { get; set; }
            public List<List<SavedItem>> Profiles { get; set; }
        }

        class SavedItem
        {
            public string Key { get; set; }
            public string Type { get; set; }
            public JsonElement Value { get; set; }
        }

        #endregion
    }
}
