/*
 * Static helpers for files and directories, plus saving and loading LTLocalizationData. SaveData
 * writes the object's ToString text to a file, and ReadData parses JSON text, from a file or
 * passed directly, through LitJson into a new LTLocalizationData. A private Rijndael pair encrypts
 * text to Base64 and decrypts it back.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Data;
using System.Security.Cryptography;
using Mono.Data.Sqlite;
using LitJson;

namespace ZendaRa
{
    public static class SaveHelper
    {
        private const string M_KEY = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsFileExist (string filePath)
        {
            return File.Exists (filePath);
        }

        /// <summary>
        /// 检查文件夹是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsDirectoryExists (string filePath)
        {
            return Directory.Exists (filePath);
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        public static void CreateFile (string fileName, string content)
        {
            // CreateText truncates an existing file and needs the directory to exist already; the
            // writer is not closed if Write throws.
            StreamWriter sw = File.CreateText (fileName);
            sw.Write (content);
            sw.Close ();
        }

        public static void CreateDirectory (string filePath)
        {
            if (IsDirectoryExists (filePath)) {
                return;
            }
            Directory.CreateDirectory (filePath);
        }

        /// <summary>
        /// object编成string
        /// </summary>
        /// <param name="pObject"></param>
        /// <returns></returns>
        private static string SerializeObject (LTLocalizationData pObject)
        {
            return pObject.ToString ();
        }

        /// <summary>
        /// 从string里面解析object
        /// </summary>
        /// <param name="pString"></param>
        /// <returns></returns>
        private static LTLocalizationData DeserializeObject (string pString)
        {
            // A parse failure throws from ToObject, and FromJsonData then expects the top-level
            // value to be an object.
            JsonData data = JsonMapper.ToObject (pString);
            LTLocalizationData ltData = new LTLocalizationData ();
            ltData.FromJsonData (data);
            return ltData;
        }

        #region 加解密

        /// <summary>
        /// The key is the UTF-8 bytes of pKey, so it must encode to 16, 24 or 32 bytes. ECB
        /// encrypts each 16-byte block on its own, and PKCS7 pads to whole blocks: a 20-byte input
        /// becomes 32 bytes of ciphertext, or 44 Base64 characters.
        /// </summary>
        private static string RijndaelEncrypt (string pString, string pKey)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes (pKey);
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes (pString);

            var rDel = new RijndaelManaged ();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            var cTransform = rDel.CreateEncryptor ();
            var resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);

            return Convert.ToBase64String (resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Reverses RijndaelEncrypt with the same key; invalid Base64 throws FormatException, and a
        /// wrong key usually fails the padding check with CryptographicException.
        /// </summary>
        private static string RijndaelDecrypt (string pString, string pKey)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes (pKey);
            byte[] toEncryptArray = Convert.FromBase64String (pString);

            var rDel = new RijndaelManaged ();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            var cTransform = rDel.CreateDecryptor ();
            var resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);

            return UTF8Encoding.UTF8.GetString (resultArray);
        }

        #endregion

        public static void SaveData (string fileName, LTLocalizationData pObject)
        {
            // The old file is removed before the serialized text is written to a new one.
            if (File.Exists (fileName)) {
                File.Delete (fileName);
            }
            string tmpStr = SerializeObject (pObject);
            StreamWriter sw = File.CreateText (fileName);
            sw.Write (tmpStr);
            sw.Close ();
        }

        /// <summary>
        /// str is a file path when isFile is true and raw JSON text otherwise; null is returned
        /// only for a missing file, and parse errors propagate to the caller.
        /// </summary>
        public static LTLocalizationData ReadData (string str, bool isFile = true)
        {
            string tmpJson;
            if (isFile) {
                if (!File.Exists (str)) {
                    return null;
                }
                StreamReader sr = File.OpenText (str);
                tmpJson = sr.ReadToEnd ();
                sr.Close ();
            } else {
                tmpJson = str;
            }
            return DeserializeObject (tmpJson);
        }
    }
}
