/*
 * Persists a set of true flags and a map of integer counters in one encrypted file. The
 * constructor loads the file at once; callers change values in memory with SetBool and SetInt and
 * must call Save to write them. The file holds ';'-separated tokens, each flag key alone and each
 * counter as key:value, encrypted with Rijndael under a key and IV derived from the device model.
 * A missing, unreadable or unparsable file, or one lacking the PREFIX marker, leaves only that
 * marker in storage.
 */
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataStorange {
    /// <summary>
    /// Marker flag put into every reset storage; Load treats its absence after decryption as a bad
    /// file.
    /// </summary>
    const string PREFIX = "SuperPrefix";

    string fileName = string.Empty;
    /// <summary>
    /// A flag is true exactly when its key is in this set; false flags are not stored.
    /// </summary>
    HashSet<string> bools = new HashSet<string>();
    Dictionary<string, int> ints = new Dictionary<string, int>();
    CryptoProvider crypto = new CryptoProvider();

    public DataStorange(string fileName) {
        this.fileName = fileName;
        Load();
    }

    public bool GetBool(string key) {
        return bools.Contains(key);
    }

    /// <summary>
    /// Returns true only when the call changed the set, e.g. setting an already true flag returns
    /// false, which lets callers skip a save.
    /// </summary>
    public bool SetBool(string key, bool value) {
        bool refresh = false;
        if (value) {
            refresh = bools.Add(key);
        } else {
            refresh = bools.Remove(key);
        }

        return refresh;
    }

    /// <summary>
    /// Missing counters read as 0, since TryGetValue leaves the out value at its default.
    /// </summary>
    public int GetInt(string key) {
        int value = 0;
        ints.TryGetValue(key, out value);
        return value;
    }

    public void SetInt(string key, int value) {
        ints[key] = value;
    }

    public void Reset() {
        bools = new HashSet<string>();
        ints = new Dictionary<string, int>();

        bools.Add(PREFIX);
    }

    public void Save() {
        // FileMode.Create truncates the old file, so each save rewrites the whole state; the
        // nested usings finish the final cipher block before the file closes.
        using (FileStream fileStream = new FileStream(fileName, FileMode.Create)) {
            using (CryptoStream cryptoStream = new CryptoStream(fileStream, crypto.GetEncryptor(), CryptoStreamMode.Write)) {
                using (StreamWriter writer = new StreamWriter(cryptoStream)) {
                    Save(writer);
                }
            }
        }
    }

    /// <summary>
    /// Keys must not contain ';' or ':', as these split tokens on load. Example: flags A and B with
    /// counter H=2 give "A;B;H:2".
    /// </summary>
    void Save(StreamWriter writer) {
        writer.Write(string.Join(";", bools.ToArray()));
        writer.Write(";");
        writer.Write(string.Join(";", ints.Select(kv => string.Format("{0}:{1}", kv.Key, kv.Value)).ToArray()));
    }

    void Load() {
        try {
            if (File.Exists(fileName)) {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open)) {
                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, crypto.GetDecryptor(), CryptoStreamMode.Read)) {
                        using (StreamReader reader = new StreamReader(cryptoStream)) {
                            Load(reader);
                        }
                    }
                }
            } else {
                Reset();
            }
        }
        catch (Exception) {
            // Any failure, such as an int.Parse error or a decryption failure, resets storage
            // instead of throwing.
            Reset();
        }
    }

    void Load(StreamReader reader) {
        bools = new HashSet<string>();
        ints = new Dictionary<string, int>();

        string[] tokens = reader.ReadToEnd().Split(';');
        foreach (string t in tokens) {
            ProcessToken(t);
        }

        // A wrong key, e.g. from a different device model, can decrypt to text without the marker;
        // such data is discarded.
        if (!bools.Contains(PREFIX)) { 
            Reset();
        }
    }

    void ProcessToken(string token) {
        // A token with exactly one ':' is a counter; anything else, an empty token included, is
        // stored as a flag.
        string[] kv = token.Split(':');

        if (kv.Length == 2) {
            ints[kv[0]] = int.Parse(kv[1]);
        } else {
            bools.Add(kv[0]);
        }
    }

    class CryptoProvider {
        ICryptoTransform encryptor, decryptor;
        Rijndael rijAlg = Rijndael.Create();
        byte[] key, iv;

        public CryptoProvider() {
            key = Key();
            iv = IV();
        }

        public ICryptoTransform GetEncryptor() {
            // Reuses the transform when it reports it can be reused; otherwise disposes it and
            // creates a new one for the next stream.
            if (encryptor == null || !encryptor.CanReuseTransform) {
                if (encryptor != null) {
                    encryptor.Dispose();
                }

                encryptor = rijAlg.CreateEncryptor(key, iv);
            }

            return encryptor;
        }

        public ICryptoTransform GetDecryptor() {
            if (decryptor == null || !decryptor.CanReuseTransform) {
                if (decryptor != null) {
                    decryptor.Dispose();
                }

                decryptor = rijAlg.CreateDecryptor(key, iv);
            }

            return decryptor;
        }

        byte[] IV() {
            UnicodeEncoding encoding = new UnicodeEncoding();
            byte[] hashBytes = encoding.GetBytes("Asdasqwe");
            // The device model is the password and the fixed string's UTF-16 bytes are the salt,
            // so the same device model derives the same bytes.
            Rfc2898DeriveBytes hashstring = new Rfc2898DeriveBytes(SystemInfo.deviceModel, hashBytes);

            // 16 bytes match the 128-bit block size the IV needs.
            return hashstring.GetBytes(16);
        }

        byte[] Key() {
            UnicodeEncoding encoding = new UnicodeEncoding();
            byte[] hashBytes = encoding.GetBytes("23aSwwAa");
            Rfc2898DeriveBytes hashstring = new Rfc2898DeriveBytes(SystemInfo.deviceModel, hashBytes);

            // 16 bytes give a 128-bit key.
            return hashstring.GetBytes(16);
        }
    }
}
