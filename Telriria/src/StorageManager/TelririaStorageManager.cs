using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace StorageManager
{
    /// <summary>
    /// The app's key-value store, kept across runs: each value is stored as JSON under its key in
    /// one file of the documents folder, written again on every change.
    /// </summary>
    public class TelririaStorageManager
    {
        static readonly Lazy<TelririaStorageManager> lazy = new Lazy<TelririaStorageManager>(() => new TelririaStorageManager());

        public static TelririaStorageManager Instance => lazy.Value;

        readonly object sync = new object();
        readonly string filePath;
        readonly Dictionary<string, string> values;

        TelririaStorageManager()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
            filePath = Path.Combine(folder, "TelririaStorage.json");
            values = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        /// <summary>
        /// The value stored under the key, or default(T) when there is none.
        /// </summary>
        public T ObjectForKey<T>(string key)
        {
            string json;
            lock (sync)
            {
                if (!values.TryGetValue(key, out json))
                    return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        public void SetObjectForKey(object value, string key)
        {
            lock (sync)
            {
                values[key] = JsonConvert.SerializeObject(value);
                Write();
            }
        }

        public void RemoveObjectForKey(string key)
        {
            lock (sync)
            {
                if (values.Remove(key))
                    Write();
            }
        }

        public bool BoolForKey(string key)
        {
            return ObjectForKey<bool>(key);
        }

        public void SetBoolForKey(bool value, string key)
        {
            SetObjectForKey(value, key);
        }

        /// <summary>
        /// The value stored encrypted under the key with the secret, or default(T) when there is none.
        /// </summary>
        public T DecryptedObjectForKey<T>(string key, string secret)
        {
            var cipherText = ObjectForKey<string>(key);
            if (cipherText == null)
                return default(T);

            var data = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(secret))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                var plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(plain));
            }
        }

        /// <summary>
        /// Stores the value as JSON encrypted with AES (key from the secret's SHA-256, a new IV
        /// before the cipher text).
        /// </summary>
        public void SetEncryptedObjectForKey(object value, string key, string secret)
        {
            var plain = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            using (var aes = CreateAes(secret))
            {
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(plain, aes.IV);
                var data = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(data, 0);
                cipher.CopyTo(data, aes.IV.Length);
                SetObjectForKey(Convert.ToBase64String(data), key);
            }
        }

        static Aes CreateAes(string secret)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(secret));
            return aes;
        }

        void Write()
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(values));
        }
    }
}
