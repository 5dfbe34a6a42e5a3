// Stand-in for Windows Phone's IsolatedStorageSettings, the phone's settings store: the values are kept
// in a file of the user's isolated storage, so the ints and bools last between runs; the rest lasts for the run.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        const string fichero = "ApplicationSettings.txt";
        static IsolatedStorageSettings applicationSettings;
        Dictionary<string, object> valores = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    applicationSettings.leer();
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return valores[key]; }
            // In this stub every write rewrites the file at once, but the phone's
            // IsolatedStorageSettings keeps changes in memory until Save is called or the
            // application closes.
            set { valores[key] = value; guardar(); }
        }

        public bool Contains(string key)
        {
            return valores.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            valores.Add(key, value);
            guardar();
        }

        void leer()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(fichero)) return;
                using (StreamReader reader = new StreamReader(store.OpenFile(fichero, FileMode.Open)))
                {
                    string linea;
                    while ((linea = reader.ReadLine()) != null)
                    {
                        string[] par = linea.Split('=');
                        valores[par[0]] = int.TryParse(par[1], out int n) ? n : bool.Parse(par[1]);
                    }
                }
            }
        }

        void guardar()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile(fichero)))
            {
                foreach (KeyValuePair<string, object> par in valores)
                {
                    if (par.Value is int || par.Value is bool)
                        writer.WriteLine(par.Key + "=" + par.Value);
                }
            }
        }
    }
}
