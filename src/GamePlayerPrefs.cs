/*
 * Stores ints, floats and strings in Unity PlayerPrefs under an MD5 hex hash of the caller's key,
 * with each value AES-CBC encrypted and Base64 encoded. Setters hash the key and encrypt the
 * value's text. Getters hash the key the same way and decrypt, and for numbers parse the text
 * back, falling back to the default. Both directions share the key and IV fields. A separate pair
 * of methods does PKCS7-padded AES-CBC with a key and IV given by the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

public static class GamePlayerPrefs
{
    /// <summary>
    /// Key and IV used by Encrypt and Decrypt. The key string is taken as UTF-8 bytes and the IV is
    /// Base64-decoded. Changing either means values already stored no longer decrypt to their
    /// original text.
    /// </summary>
    private static string sKEY = "YOUR_32_CHAR_ENCRYPTION_KEY_HERE";
    private static string sIV = "AAAAAAAAAAAAAAAAAAAAAA==";

    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetString(GetHash(key), Encrypt(val.ToString()));
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // Passing the default as text means a missing entry comes back as that text and parses to
        // the default. Text that fails to parse also yields the default.
        string res = GetString(key, defaultValue.ToString());
        int value = defaultValue;
        if (!int.TryParse(res, out value))
        {
            value = defaultValue;
        }
        return value;
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetString(GetHash(key), Encrypt(val.ToString()));
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        string res = GetString(key, defaultValue.ToString());
        float value = defaultValue;
        if (!float.TryParse(res, out value))
        {
            value = defaultValue;
        }
        return value;
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(GetHash(key), Encrypt(val));
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string result = defaultValue;
        // PlayerPrefs returns the default when the hashed key is missing. A stored value equal to
        // the default text is returned as-is without decrypting; anything else is treated as
        // Base64 ciphertext.
        string encStr = PlayerPrefs.GetString(GetHash(key), defaultValue);

        if (!result.Equals(encStr))
        {
            result = Decrypt(encStr);
        }
        return result;
    }

    public static bool HasKey(string key)
    {
        string encKey = GetHash(key);
        return PlayerPrefs.HasKey(encKey);
    }

    public static void DeleteKey(string key)
    {
        string encKey = GetHash(key);
        PlayerPrefs.DeleteKey(encKey);
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs entry, not only those written through this class.
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static string Decrypt(string encString)
    {
        string result = encString;
        RijndaelManaged _aes;
        _aes = new RijndaelManaged();
        // Zero padding must match Encrypt. The TrimEnd below strips the pad bytes, so a string
        // that itself ended in '\0' also loses those characters.
        _aes.Padding = PaddingMode.Zeros;
        _aes.Mode = CipherMode.CBC;
        _aes.KeySize = 128;
        _aes.BlockSize = 128;
        byte[] key = Encoding.UTF8.GetBytes(sKEY);
        byte[] IV = Convert.FromBase64String(sIV);
        ICryptoTransform decryptor = _aes.CreateDecryptor(key, IV);
        byte[] src = Convert.FromBase64String(result);
        byte[] dest = new byte[src.Length];
        MemoryStream msDecrypt = new MemoryStream(src);
        CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
        csDecrypt.Read(dest, 0, dest.Length);
        result = Encoding.UTF8.GetString(dest).TrimEnd('\0');
        //关闭流
        msDecrypt.Close();
        csDecrypt.Close();
        msDecrypt.Dispose();
        csDecrypt.Dispose();

        return result;
    }

    public static string Encrypt(string rawString)
    {
        RijndaelManaged _aes;
        _aes = new RijndaelManaged();
        // Zero padding fills the last block with zero bytes. For example, "42" is 2 UTF-8 bytes,
        // padded to one 16-byte block, which gives 24 Base64 characters.
        _aes.Padding = PaddingMode.Zeros;
        _aes.Mode = CipherMode.CBC;
        _aes.KeySize = 128;
        _aes.BlockSize = 128;

        byte[] key = Encoding.UTF8.GetBytes(sKEY);
        byte[] IV = Convert.FromBase64String(sIV);
        ICryptoTransform encryptor = _aes.CreateEncryptor(key, IV);
        MemoryStream msEncrypt = new MemoryStream();
        CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);


        byte[] toEncrypt = Encoding.UTF8.GetBytes(rawString);
        csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
        // Writes the padded last block into the memory stream. It must run before ToArray, or the
        // output would be short.
        csEncrypt.FlushFinalBlock();

        var dest = msEncrypt.ToArray();
        msEncrypt.Close();
        csEncrypt.Close();
        msEncrypt.Dispose();
        csEncrypt.Dispose();

        return Convert.ToBase64String(dest);
    }

    #region AES AES/CBC/PKCS5Padding
    /// <summary>
    /// Takes key and IV from the caller's strings as UTF-8 bytes rather than from the fields. Null
    /// or empty input is returned unchanged.
    /// </summary>
    public static string Decrypt_CBC_7(string encString, string sKey7, string sIV7)
    {
        if (String.IsNullOrEmpty(encString))
            return encString;

        byte[] encryptedBytes = Convert.FromBase64String(encString);

        using (RijndaelManaged rDel = new RijndaelManaged())
        {
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.FeedbackSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(sKey7);
            rDel.IV = Encoding.UTF8.GetBytes(sIV7);

            ICryptoTransform cTransform = rDel.CreateDecryptor(rDel.Key, rDel.IV);
            using (MemoryStream msDecrypt = new MemoryStream(encryptedBytes))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, cTransform, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        return srDecrypt.ReadToEnd();
                    }
                }
            }
        }
    }

    public static string Encrypt_CBC_7(string rawString, string sKey7, string sIV7)
    {
        if (String.IsNullOrEmpty(rawString))
            return rawString;

        using (RijndaelManaged rDel = new RijndaelManaged())
        {
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.FeedbackSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(sKey7);
            rDel.IV = Encoding.UTF8.GetBytes(sIV7);
            ICryptoTransform cTransform = rDel.CreateEncryptor(rDel.Key, rDel.IV);
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, cTransform, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(rawString);
                    }
                    // Read after the writer's using block ends, because disposing the writer
                    // closes the CryptoStream, which flushes the final padded block into the
                    // memory stream.
                    byte[] bytes = msEncrypt.ToArray();
                    return Convert.ToBase64String(bytes);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Hex-encodes the 16-byte MD5 of the UTF-8 key as 32 lowercase characters. Each key-taking
    /// method hashes the name this way, so PlayerPrefs only holds the hash.
    /// </summary>
    public static string GetHash(string key)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
