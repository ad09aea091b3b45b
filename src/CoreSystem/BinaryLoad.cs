/*
 * Reads and writes save data as JSON, either as files in a save folder under
 * Application.persistentDataPath or as PlayerPrefs strings keyed by the name, chosen by
 * PlayerPrefsMode at each call. It also encrypts and decrypts bytes with AES in CBC mode, under a
 * key and IV both derived from a text key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace CoreSystem
{
    /// <summary>
    /// セーブデータの読み書き（セーブフォルダのファイル、またはPlayerPrefs）
    /// </summary>
    public static class BinaryLoad
    {
        /// <summary>
        /// trueならファイルの代わりにPlayerPrefsに名前をキーにして保存する
        /// </summary>
        public static bool PlayerPrefsMode = false;

        /// <summary>
        /// Replace makes deserializing build new collections instead of adding to ones the
        /// constructor already made, so a saved list does not end up appended to a default list.
        /// </summary>
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        public static string GetSavePath()
        {
            return Path.Combine(Application.persistentDataPath, "save");
        }

        public static string GetSavePath(string name)
        {
            return Path.Combine(GetSavePath(), name);
        }

        public static string GetSaveUserPath(int n)
        {
            // Gives only the file name, for example n = 2 gives "userdata2.dat"; GetSavePath(name)
            // puts it in the folder.
            return "userdata" + n + ".dat";
        }

        public static void CreateSaveDirectory()
        {
            // Does nothing if the folder exists; in file mode WriteToJsonSave needs it, since
            // File.WriteAllText does not create folders.
            Directory.CreateDirectory(GetSavePath());
        }

        public static bool CheckData(string name)
        {
            return PlayerPrefsMode ? PlayerPrefs.HasKey(name) : File.Exists(GetSavePath(name));
        }

        public static void WriteToJsonSave<T>(T data, string name)
        {
            string json = JsonConvert.SerializeObject(data, _settings);
            if (PlayerPrefsMode) PlayerPrefs.SetString(name, json);
            else File.WriteAllText(GetSavePath(name), json);
        }

        public static T ReadToJsonSave<T>(string name)
        {
            // In file mode a missing file throws from File.ReadAllText.
            string json = PlayerPrefsMode ? PlayerPrefs.GetString(name) : File.ReadAllText(GetSavePath(name));
            T data = JsonConvert.DeserializeObject<T>(json, _settings);
            // JSON that reads as null is turned into an exception, so callers get either data or a
            // throw.
            if (data == null) throw new JsonSerializationException("No data in " + name);
            return data;
        }

        public static void SetPlayerPrefs<T>(string name, T data)
        {
            PlayerPrefs.SetString(name, JsonConvert.SerializeObject(data, _settings));
        }

        /// <summary>
        /// キーが無いか読めない時はdefを返す
        /// </summary>
        public static T GetPlayerPrefs<T>(string name, T def)
        {
            // A missing key, JSON that reads as null, or text Json.NET cannot parse all give def;
            // other exceptions still propagate.
            if (!PlayerPrefs.HasKey(name)) return def;
            try
            {
                T data = JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(name), _settings);
                return data == null ? def : data;
            }
            catch (JsonException)
            {
                return def;
            }
        }

        public static void DumpJson<T>(T data, string name)
        {
            // Writes name plus ".json" to the save folder, indented and without the shared
            // settings, regardless of PlayerPrefsMode.
            File.WriteAllText(GetSavePath(name + ".json"), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        /// <summary>
        /// keyから作った鍵でAES暗号化する
        /// </summary>
        public static byte[] EncryptBytes(byte[] b, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                // The same key string always yields the same key and IV, so DecryptBytes with that
                // string reverses this; EncryptCbc pads with PKCS7 by default.
                return aes.EncryptCbc(b, aes.IV);
            }
        }

        public static byte[] DecryptBytes(byte[] b, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                return aes.DecryptCbc(b, aes.IV);
            }
        }

        static Aes CreateAes(string key)
        {
            // SHA-256 gives 32 bytes, an AES-256 key; MD5 of that hash gives 16 bytes, the AES
            // block size the IV needs.
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            Aes aes = Aes.Create();
            aes.Key = hash;
            aes.IV = MD5.HashData(hash);
            return aes;
        }
    }
}
