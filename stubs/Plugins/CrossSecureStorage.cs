// Stand-in for Plugin.SecureStorage (not served here): only the members the app calls, kept in a
// file under the user's application-data folder so that a sign-in lasts across starts.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.SecureStorage
{
    public class CrossSecureStorage
    {
        public static CrossSecureStorage Current { get; } = new CrossSecureStorage();

        static string Arquivo
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Aplicativo", "SecureStorage.json"); }
        }

        static Dictionary<string, string> Ler()
        {
            return File.Exists(Arquivo) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Arquivo)) : new Dictionary<string, string>();
        }

        public bool HasKey(string key)
        {
            return Ler().ContainsKey(key);
        }

        public string GetValue(string key, string defaultValue = null)
        {
            return Ler().TryGetValue(key, out var valor) ? valor : defaultValue;
        }

        public bool SetValue(string key, string value)
        {
            var valores = Ler();
            valores[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Arquivo));
            File.WriteAllText(Arquivo, JsonConvert.SerializeObject(valores));
            return true;
        }
    }
}
