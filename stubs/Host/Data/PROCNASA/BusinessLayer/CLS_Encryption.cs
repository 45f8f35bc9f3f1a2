// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BusinessLayer.CLS_Encryption: a real reversible encryption
// (AES-256-CBC, key derived from a fixed passphrase, Base64 of IV + cipher text). src/ only decrypts; Encrypt is its
// counterpart, for the host example and tests to make a stored value. Decrypt answers "" for text that is not a value
// it encrypted (its caller then takes the text as stored in clear).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Encryption
    {
        private static readonly byte[] key = DeriveKey();

        public static string Encrypt(string Text)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(Text ?? string.Empty);
                        crypto.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return string.Empty;
            try
            {
                byte[] data = Convert.FromBase64String(Text);
                using (Aes aes = CreateAes())
                {
                    int ivLength = aes.BlockSize / 8;
                    if (data.Length <= ivLength || (data.Length - ivLength) % ivLength != 0) return string.Empty;
                    byte[] iv = new byte[ivLength];
                    Array.Copy(data, iv, ivLength);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (FormatException) { return string.Empty; }
            catch (CryptographicException) { return string.Empty; }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            return aes;
        }

        private static byte[] DeriveKey()
        {
            byte[] salt = Encoding.ASCII.GetBytes("MINETRA.Stubs.CLS_Encryption");
            using (var derive = new Rfc2898DeriveBytes("LORVAVEX.PROCNASA stand-in", salt, 1000))
                return derive.GetBytes(32);
        }
    }
}
