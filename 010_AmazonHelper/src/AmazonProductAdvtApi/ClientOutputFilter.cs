/*
 * Signs each outgoing Product Advertising API SOAP message. AmazonHmacAssertion creates this
 * filter with its key pair, and WSE runs ProcessMessage on the request envelope before sending it.
 * ProcessMessage adds three header elements in the aws namespace: the key id, a timestamp, and a
 * signature computed over that same timestamp.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Web.Services3;

namespace AmazonHelper.AmazonProductAdvtApi {
    class ClientOutputFilter : SoapFilter {
        private const string AuthNamespace = "http://security.amazonaws.com/doc/2007-01-01/";

        private readonly string accessKeyId;
        private readonly string secretKey;

        public ClientOutputFilter(string accessKeyId, string secretKey) {
            this.accessKeyId = accessKeyId;
            this.secretKey = secretKey;
        }

        /// <summary>
        /// Adds AWSAccessKeyId, Timestamp and Signature to the header. The signature is the Base64
        /// HMAC-SHA256, under the secret key, of the operation name followed by the timestamp.
        /// </summary>
        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope) {
            // The signed operation is the local name of the body's first child, e.g. ItemSearch
            // for an ItemSearch request.
            string operation = envelope.Body.FirstChild.LocalName;
            // UTC to the second, with literal T and Z. The invariant culture keeps ':' and the
            // digits independent of the user's locale. The same string is both signed and sent, so
            // it is computed once.
            string timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            string signature;
            // Key and message are both taken as UTF-8 bytes; using disposes the HMAC after the
            // single hash.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey))) {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(operation + timestamp)));
            }

            XmlElement header = envelope.CreateHeader();
            AddHeader(envelope, header, "AWSAccessKeyId", accessKeyId);
            AddHeader(envelope, header, "Timestamp", timestamp);
            AddHeader(envelope, header, "Signature", signature);
            return SoapFilterResult.Continue;
        }

        /// <summary>
        /// Appends one text element, prefixed aws and in AuthNamespace, to the given header.
        /// </summary>
        private static void AddHeader(SoapEnvelope envelope, XmlElement header, string name, string value) {
            XmlElement element = envelope.CreateElement("aws", name, AuthNamespace);
            element.InnerText = value;
            header.AppendChild(element);
        }
    }
}
