/*
 * Encrypts strings with DES into Base64 and decrypts them back. Both the key and the IV come from
 * the same UTF-8 bytes of the password, fitted to length by ResizeBytesArray, so equal passwords
 * give equal key and IV. Decryption turns every failure into an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ZendeZa
{
    class CryptUtility
    {
        /// <summary>
        /// DES暗号化
        /// </summary>
        /// <param name="str">
        /// 暗号化したい文字列
        /// </param>
        /// <param name="key">
        /// 8byte以上の長さの暗号化キー
        /// </param>
        /// <returns>
        /// Base64で表現された暗号化済み文字列
        /// </returns>
        public static string EncryptString(string str, string key)
        {
            //文字列をByte型配列に変換
            byte[] bs = Encoding.UTF8.GetBytes(str);

            //DES暗号サービスプロバイダのインスタンスを作成
            DESCryptoServiceProvider des =
                new DESCryptoServiceProvider();
            //パスワードを適切なサイズにリサイズして、キーとする
            byte[] bsKey = Encoding.UTF8.GetBytes(key);
            // DES keys and IVs are 8 bytes. A longer password is XOR-folded and a shorter one is
            // zero-padded.
            des.Key = ResizeBytesArray(bsKey, des.Key.Length);
            //暗号化のIV(DESでは初期化ベクタと呼ぶ)を決める
            des.IV = ResizeBytesArray(bsKey, des.IV.Length);

            //暗号化するためのストリーム
            MemoryStream msEncrypt = new MemoryStream();
            //暗号化、書き込み用のCryptStreamを作成
            ICryptoTransform encryptor = des.CreateEncryptor();
            // FlushFinalBlock writes the padded last block; without it, ToArray would lack the
            // final block. Empty input still gives one 8-byte padding block, which is 12 Base64
            // characters.
            CryptoStream csEncrypt = new CryptoStream(
                msEncrypt, encryptor, CryptoStreamMode.Write);

            //暗号化されたデータを書き込む
            csEncrypt.Write(bs, 0, bs.Length);
            //最後の状態にする
            csEncrypt.FlushFinalBlock();

            //暗号化されたデータを取得して、Base64でエンコードする
            byte[] encrypted = msEncrypt.ToArray();
            csEncrypt.Close();
            msEncrypt.Close();
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// DES複号化
        /// </summary>
        /// <param name="str">
        /// 複号化したい文字列
        /// </param>
        /// <param name="key">
        /// EncryptStringメソッドに渡したキーと同じ文字列
        /// </param>
        /// <returns>
        /// 複号化された文字列
        /// </returns>
        public static string DecryptString(string str, string key)
        {
            // A null str passes this test, but the exception it causes later is caught, so it also
            // returns empty.
            if (str == "")
            {
                return "";
            }
            string decrypted = "";
            // Invalid Base64, or the padding error a wrong password usually causes, lands in the
            // catch. An empty result is therefore indistinguishable from an empty plaintext.
            try
            {
                //DES暗号サービスプロバイダのインスタンスを作成
                DESCryptoServiceProvider des =
                    new DESCryptoServiceProvider();
                //パスワードを適切なサイズにリサイズして、キーとする
                byte[] bsKey = Encoding.UTF8.GetBytes(key);
                des.Key = ResizeBytesArray(bsKey, des.Key.Length);
                //暗号化のIV(DESでは初期化ベクタと呼ぶ)を決める
                des.IV = ResizeBytesArray(bsKey, des.IV.Length);

                //Base64で文字列をByte型配列に戻す
                byte[] bs = Convert.FromBase64String(str);
                //複合化するためのストリーム
                MemoryStream msDecrypt = new MemoryStream(bs);
                //複合化、読み込み用のCryptStreamを作成
                ICryptoTransform decryptor = des.CreateDecryptor();
                CryptoStream csDecrypt = new CryptoStream(
                    msDecrypt, decryptor, CryptoStreamMode.Read);
                StreamReader srDecrypt = new StreamReader(
                    csDecrypt, Encoding.UTF8);

                //復号化された文字列を取得する
                decrypted = srDecrypt.ReadToEnd();

                srDecrypt.Close();
                csDecrypt.Close();
                msDecrypt.Close();
            }
            catch
            {
                decrypted = "";
            }
            return decrypted;
        }

        /// <summary>
        /// バイト配列のサイズを変更して、
        /// キーを適切な長さにする
        /// </summary>
        /// <param name="bytes">
        /// 長さを変更するバイト配列
        /// </param>
        /// <param name="newSize">
        /// 新しいバイト配列の長さ
        /// </param>
        /// <returns>
        /// 長さが変更された配列
        /// </returns>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            // newBytes starts all zero, which both the padding and the XOR folding rely on.
            byte[] newBytes = new byte[newSize];

            if (bytes.Length <= newSize)
            {
                //元の配列の方が小さい時は、
                //そのまま使えるところまでコピー
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                //元の配列の方が大きい時は、
                //1バイトずつxorって、
                //新しい配列が終わったら、
                //新しい配列の頭から順にxorしていく
                int pos = 0;
                // For example, with 10 bytes and newSize 8, bytes 0-7 fill positions 0-7. pos then
                // wraps, and bytes 8 and 9 are XORed into positions 0 and 1.
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[pos++] ^= bytes[i];
                    if (pos >= newBytes.Length)
                    {
                        pos = 0;
                    }
                }
            }

            return newBytes;
        }
    }
}
