// Replacement for the phone's settings store: the values live in the file "settings.txt", one
// "key<TAB>value" a line, in the user's isolated storage. It is read once and written on every set.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "settings.txt";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!storage.FileExists(FileName))
                {
                    return;
                }
                using (StreamReader reader = new StreamReader(storage.OpenFile(FileName, FileMode.Open)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] parts = line.Split('\t');
                        // Every value read from the file comes back as a string, whatever type was
                        // set, unlike the phone's IsolatedStorageSettings, which gives back the
                        // type that was saved.
                        this.values[parts[0]] = parts[1];
                    }
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get
            {
                // The dictionary throws KeyNotFoundException for a missing key.
                return this.values[key];
            }
            set
            {
                this.values[key] = value;
                using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
                using (StreamWriter writer = new StreamWriter(storage.OpenFile(FileName, FileMode.Create)))
                {
                    foreach (KeyValuePair<string, object> pair in this.values)
                    {
                        writer.WriteLine(pair.Key + "\t" + pair.Value);
                    }
                }
            }
        }
    }
}
