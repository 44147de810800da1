using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES for the local files, the preferences and the web posts: UTF-8 text, the first 8 bytes of
/// the key as key and IV, Base64 cipher text.
/// </summary>
public class DESHelp
{
    public static string Encrypt(string sText, string sKey, CipherMode mode, PaddingMode padding)
    {
        using (DES des = CreateDES(sKey, mode, padding))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(sText);
            return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    /// <summary>
    /// Returns "" for empty or undecipherable text.
    /// </summary>
    public static string Decipher(string sText, string sKey, CipherMode mode, PaddingMode padding)
    {
        try
        {
            using (DES des = CreateDES(sKey, mode, padding))
            {
                byte[] bytes = Convert.FromBase64String(sText);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    private static DES CreateDES(string sKey, CipherMode mode, PaddingMode padding)
    {
        DES des = DES.Create();
        byte[] key = new byte[8];
        byte[] keyText = Encoding.UTF8.GetBytes(sKey);
        Array.Copy(keyText, key, Math.Min(keyText.Length, 8));
        des.Key = key;
        des.IV = key;
        des.Mode = mode;
        des.Padding = padding;
        return des;
    }
}
