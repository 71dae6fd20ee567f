// Stand-in for Standard.Licensing (not served here): reads a licence document (type, expiry,
// attributes, signature) and checks its ECDSA signature against a public key. It signs nothing
// and holds no key.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Standard.Licensing
{
    public enum LicenseType
    {
        Trial = 1,
        Standard = 2
    }

    public class LicenseAttributes
    {
        private readonly XElement _element;

        internal LicenseAttributes(XElement element)
        {
            _element = element;
        }

        public string Get(string name) => _element?.Elements().FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;

        public bool Contains(string name) => Get(name) != null;
    }

    public class License
    {
        private readonly XElement _root;

        private License(XElement root)
        {
            _root = root;
        }

        public static License Load(string xmlData) => new License(XElement.Parse(xmlData, LoadOptions.None));

        public Guid Id => Guid.TryParse(_root.Element("Id")?.Value, out var id) ? id : Guid.Empty;

        public LicenseType Type => Enum.TryParse<LicenseType>(_root.Element("Type")?.Value, out var type) ? type : LicenseType.Trial;

        /// <summary>Expiry in UTC; a licence without one never expires.</summary>
        public DateTime Expiration => DateTime.TryParse(_root.Element("Expiration")?.Value, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : DateTime.MaxValue;

        public LicenseAttributes AdditionalAttributes => new LicenseAttributes(_root.Element("LicenseAttributes"));

        public string Signature => _root.Element("Signature")?.Value;

        /// <summary>
        /// True when Signature is a valid ECDSA SHA-512 signature, under the base64 public key, of
        /// the document without its Signature element.
        /// </summary>
        public bool VerifySignature(string publicKey)
        {
            if (string.IsNullOrWhiteSpace(publicKey) || string.IsNullOrWhiteSpace(Signature)) return false;
            try
            {
                var unsigned = new XElement(_root);
                unsigned.Element("Signature")?.Remove();
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                return ecdsa.VerifyData(Encoding.UTF8.GetBytes(unsigned.ToString(SaveOptions.DisableFormatting)),
                    Convert.FromBase64String(Signature), HashAlgorithmName.SHA512, DSASignatureFormat.Rfc3279DerSequence);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return false;
            }
        }
    }
}
