/*
 * File helpers: size in megabytes, the MD5 hex of a file's contents, and a repeating-key XOR used
 * both to encrypt and to decrypt. There are also text write, create, read and delete helpers.
 * EncryptFile reads a whole file, applies PackXor, and writes the result to a new ".bytes" file,
 * and Decryption undoes it on a copy of the data with the same key. The text helpers join path and
 * name in different ways, so callers must pass paths that fit each.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

public class UtilFile {

    private const string TAG = "UtilFile-> ";

    /// <summary>
    /// 文件加密码
    /// </summary>
    public const string c_sEncryptCode = "ENCRYPT_CODE_PLACEHOLDER";

    /// <summary>
    /// 文件大小
    /// </summary>
    public static float GetFileSize(string sFilePath, int iDotCount = 4)
    {
        try
        {
            FileInfo fileInfo = new FileInfo(sFilePath);
            // The length is divided by 1024 twice to give megabytes, then rounded through a
            // formatted string to iDotCount decimals. For example, 1572864 bytes gives 1.5.
            float fSize = ((float)fileInfo.Length / 1024.0f / 1024.0f);
            string sRnd = fSize.ToString("f" + iDotCount);
            return float.Parse(sRnd);
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "Error in GetFileSize:" + sFilePath);
            // The error is logged and rethrown as a plain Exception that carries only the original
            // message.
            throw new Exception("UtilFile-> GetFileSize() fail, error:" + e.Message);
        }
    }

    /// <summary>
    /// 文件的MD5值
    /// </summary>
    public static string GetFileMD5(string sFilePath)
    {
        try
        {
            //calculate md5 digist  
            FileStream inFile = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);
            MD5 md5 = new MD5CryptoServiceProvider();
            // ComputeHash reads the stream to its end. The 16-byte digest becomes 32 lowercase hex
            // characters below.
            byte[] btResult = md5.ComputeHash(inFile);
            inFile.Close();

            //convert to string  （ 传统方式）
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < btResult.Length; i++)
            {
                sb.Append(btResult[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "Error in GetFileMD5:" + sFilePath);
            throw new Exception("UtilFile-> md5file() fail, error:" + e.Message);
        }
    }

    /// <summary>
    /// 加密文件
    /// </summary>
    public static void EncryptFile(string sFilePath, string sFullPathEncrypt, string sEncryptCode)
    {
        FileStream f = new FileStream(sFilePath, FileMode.Open, FileAccess.ReadWrite);
        byte[] byDatas = new byte[f.Length];
        f.Read(byDatas, 0, (int)f.Length);
        // The XOR is done in memory on the whole file, and the source file is left unchanged on
        // disk.
        UtilFile.PackXor(byDatas, byDatas.Length, sEncryptCode);
        f.Close();

        //生成加密的文件
        sFullPathEncrypt = sFullPathEncrypt + ".bytes";
        // ".bytes" has just been appended to the target path. FileMode.Create replaces any file
        // already there.
        FileStream newFile = new FileStream(sFullPathEncrypt, FileMode.Create);
        newFile.Write(byDatas, 0, byDatas.Length);
        byDatas = null;
        newFile.Close();
    }

    /// <summary>
    /// 加解密
    /// </summary>
    public static void PackXor(byte[] _data, int _len, string _pstr)
    {
        int curlen = _len;
        int curi = 0;
        for (int i = 0; i < curlen; i++)
        {
            if (curi >= _pstr.Length)
            {
                curi = 0;
            }
            // Each byte is XORed with the low 8 bits of the key's characters in turn, wrapping
            // back to the start. With key "ab", bytes 0, 1 and 2 use 'a', 'b', 'a'. Applying it
            // again with the same key restores the data.
            _data[i] ^= (byte)(_pstr[curi++]);
        }
    }

    /// <summary>
    /// 解密
    /// </summary>
    public static byte[] Decryption(byte[] data, string sEncryptCode)
    {
        // The data is copied first, so the caller's array stays encrypted and only the returned
        // copy is decoded.
        byte[] bys = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            bys[i] = data[i];
        }
        UtilFile.PackXor(bys, bys.Length, sEncryptCode);

        return bys;
    }

    /// <summary>
    /// 写入文件 （ 会覆盖 ）
    /// </summary>
    public static void WriteToFile(string sDirectory, string sFileName, string sText)
    {
        try
        {
            if (!Directory.Exists(sDirectory))
            {
                Directory.CreateDirectory(sDirectory);
            }

            // The name is appended with no separator, so sDirectory must end in one.
            // FileMode.Create replaces an existing file.
            FileStream fs = new FileStream(sDirectory + sFileName, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(sText);
            sw.Close();
            fs.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "WriteToFile,Exception:" + e.ToString());
        }
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string sPath, string sName, string sText, bool bAppend = false)
    {
        try
        {
            if (!bAppend)
            {
                // Without append, the file is deleted first, so a new file is always created
                // below. With append, an existing file is extended.
                DeleteFile(sPath, sName);
            }

            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            StreamWriter sw;
            // Path and name are joined with "//", the same join ReadFile and DeleteFile use, so
            // all three address the same file.
            FileInfo fileInfo = new FileInfo(sPath + "//" + sName);
            if (!fileInfo.Exists)
            {
                sw = fileInfo.CreateText();
            }
            else {
                if (bAppend)
                {
                    sw = fileInfo.AppendText();
                }
                else
                {
                    sw = fileInfo.CreateText();   //不会append, 每次都会覆盖
                }
            }
            //写入信息
            sw.Write(sText);
            //关闭
            sw.Close();
            //销毁流
            sw.Dispose();
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "CreateFile:" + e.ToString());
        }
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    public static string ReadFile(string sPath, string sName)
    {
        StreamReader sr = null;
        string sText = string.Empty;
        try
        {
            // Any open or read error returns an empty string, which looks the same as an existing
            // empty file.
            sr = File.OpenText(sPath + "//" + sName);
            sText = sr.ReadToEnd();
        }
        catch (Exception)
        {
            return string.Empty;
        }
        sr.Close();
        sr.Dispose();
        return sText;
    }

    /// <summary>
    /// 删除某制定文件。
    /// </summary>
    public static void DeleteFile(string sPath, string sName)
    {
        // A missing file is silently ignored.
        if (File.Exists(sPath + "//" + sName))
        {
            File.Delete(sPath + "//" + sName);
        }
    }

}
