/*
 * Encrypts UTF-8 text or an XML-serialized object into one Base64 envelope. A fresh symmetric key
 * and IV encrypt the payload, and the RSA public key read from an embedded resource of another
 * assembly wraps that key. Both public methods end in Encrypt, which reuses the RSA instance set
 * up in the constructor.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace CALVILIO.POS.Infrastructure.Crypto.Impl
{
	public class CryptoServiceProvider : ICryptoServiceProvider
	{
		private RSACryptoServiceProvider rsa;

		public CryptoServiceProvider()
		{
            string resourceName = "CALVILIO.POS.Domain.agora_public_key.xml";
            // The resource is read to the end once, and the RSA instance is set up from its XML
            // text.
            using (Stream stream = Assembly.Load("CALVILIO.POS.Domain").GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(reader.ReadToEnd());
            }
		}

        public string EncryptTextToBase64(string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            return Encrypt(data);
        }

        private string Encrypt(byte[] data)
        {
            // A new key and IV are made on each call, so every envelope carries its own key.
            SymmetricAlgorithm aes = SymmetricAlgorithm.Create();
            ICryptoTransform sa = aes.CreateEncryptor();

            byte[] dataBA = sa.TransformFinalBlock(data, 0, data.Length);
            RSAPKCS1KeyExchangeFormatter kf = new RSAPKCS1KeyExchangeFormatter(rsa);
            byte[] keyBA = kf.CreateKeyExchange(aes.Key);

            // The layout is the wrapped key, then the IV, then the ciphertext. With a 2048-bit RSA
            // key and a 16-byte IV, bytes 0–255 hold the key and bytes 256–271 hold the IV.
            byte[] encryptedBatch = new byte[keyBA.Length + aes.IV.Length + dataBA.Length];

            Buffer.BlockCopy(keyBA, 0, encryptedBatch, 0, keyBA.Length);
            Buffer.BlockCopy(aes.IV, 0, encryptedBatch, keyBA.Length, aes.IV.Length);
            Buffer.BlockCopy(dataBA, 0, encryptedBatch, keyBA.Length + aes.IV.Length, dataBA.Length);

            return Convert.ToBase64String(encryptedBatch);
        }

        /// <summary>
        /// The payload is the XmlSerializer output bytes, encrypted the same way as text.
        /// </summary>
        public string EncryptXmlToBase64<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (MemoryStream output = new MemoryStream())
            {
                serializer.Serialize(output, value);
                byte[] data = output.ToArray();
                return Encrypt(data);
            }
        }
    }
}
