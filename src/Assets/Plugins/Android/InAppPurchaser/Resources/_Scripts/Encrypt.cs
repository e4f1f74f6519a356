/*
 * Turns text into Base64 DES ciphertext in ECB mode and back, using the ASCII bytes of one static
 * string as both key and IV; ECB ignores the IV. Encrypt writes through a StreamWriter into a
 * CryptoStream over a MemoryStream, and Decrypt reads back through a StreamReader. Null or empty
 * input throws ArgumentNullException.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public class Encryption
{
    private static string strKey = "CHANGEME";

    /// <summary>
    /// DES needs an 8-byte key, so strKey must encode to exactly 8 ASCII bytes. Changing it stops
    /// earlier ciphertext from decrypting.
    /// </summary>
    private static byte[] bytes = Encoding.ASCII.GetBytes(strKey);

    // To encrypt string
    public static string Encrypt(string originalString)
    {
        if (String.IsNullOrEmpty(originalString))
        {
            throw new ArgumentNullException("The string which needs to be encrypted can not be null.");
        }

        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

        cryptoProvider.Mode = CipherMode.ECB;

        MemoryStream memoryStream = new MemoryStream();

        CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);

        StreamWriter writer = new StreamWriter(cryptoStream);
        writer.Write(originalString);

        writer.Flush();
        // The writer is flushed first so all the text reaches the cipher; FlushFinalBlock then
        // pads and writes the last block.
        cryptoStream.FlushFinalBlock();
        writer.Flush();

        // GetBuffer returns the whole backing array including unused capacity, so the Length bound
        // keeps only the written bytes.
        return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
    }

    // To decrypt string
    public static string Decrypt(string cryptedString)
    {
        if (String.IsNullOrEmpty(cryptedString))
        {
            throw new ArgumentNullException("The string which needs to be decrypted can not be null.");
        }

        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

        cryptoProvider.Mode = CipherMode.ECB;

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));

        CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
        StreamReader reader = new StreamReader(cryptoStream);

        return reader.ReadToEnd();
    }
}
