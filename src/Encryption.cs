/*
 * Turns strings into Base64 ciphertext and back with Rijndael in ECB mode and PKCS7 padding, both
 * directions keyed by the UTF-8 bytes of one static string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Encryption : MonoBehaviour
{
    /// <summary>
    /// Its UTF-8 byte length must be a key size Rijndael accepts (16, 24 or 32 bytes), or setting
    /// Key throws.
    /// </summary>
    private static string mKey = "YOUR_32_CHARACTER_ENCRYPTION_KEY";

    public static string EncryptData(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(mKey);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
 
    public static string DecryptData(string toDecrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(mKey);
        // Input that is not valid Base64 throws here; with a different key or altered data,
        // TransformFinalBlock can throw on bad padding.
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }
}
