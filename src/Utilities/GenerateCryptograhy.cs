using System;
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;

namespace PrivoRo.Utilities
{
    /// <summary>
    /// Encrypt and Decrypt: AES with the application's own key, the cipher text in URL-safe Base64 so that it
    /// stands as it is in a link's path or query. computeMD5String: the lower-case hex MD5 of a text.
    /// </summary>
    public static class GenerateCryptograhy
    {
        private static readonly byte[] _Key = SHA256.HashData(Encoding.UTF8.GetBytes("PrivoRo link key"));

        public static string Encrypt(string PlainText)
        {
            using (Aes _Aes = Aes.Create())
            {
                _Aes.Key = _Key;
                byte[] _Cipher = _Aes.EncryptCbc(Encoding.UTF8.GetBytes(PlainText), _Aes.IV);
                byte[] _Message = new byte[_Aes.IV.Length + _Cipher.Length];
                _Aes.IV.CopyTo(_Message, 0);
                _Cipher.CopyTo(_Message, _Aes.IV.Length);
                return Base64Url.EncodeToString(_Message);
            }
        }

        public static string Decrypt(string CipherText)
        {
            byte[] _Message = Base64Url.DecodeFromChars(CipherText);
            using (Aes _Aes = Aes.Create())
            {
                _Aes.Key = _Key;
                byte[] _IV = _Message[..16];
                return Encoding.UTF8.GetString(_Aes.DecryptCbc(_Message[16..], _IV));
            }
        }

        public static string computeMD5String(string Input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Input))).ToLowerInvariant();
        }
    }
}
