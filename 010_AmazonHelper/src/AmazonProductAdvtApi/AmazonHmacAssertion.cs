using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;

namespace AmazonHelper.AmazonProductAdvtApi {
    /// <summary>
    /// The policy assertion that signs each Product Advertising API request with the secret key.
    /// </summary>
    public class AmazonHmacAssertion : PolicyAssertion {
        private readonly string accessKeyId;
        private readonly string secretKey;
        private readonly string associateTag;

        public AmazonHmacAssertion(string accessKeyId, string secretKey, string associateTag) {
            this.accessKeyId = accessKeyId;
            this.secretKey = secretKey;
            this.associateTag = associateTag;
        }

        public override SoapFilter CreateClientOutputFilter(FilterCreationContext context) {
            return new ClientOutputFilter(accessKeyId, secretKey);
        }

        public override SoapFilter CreateClientInputFilter(FilterCreationContext context) {
            return new ClientInputFilter();
        }

        /// <summary>
        /// A policy that holds this assertion alone.
        /// </summary>
        public Policy Policy() {
            var policy = new Policy();
            policy.Assertions.Add(this);
            return policy;
        }
    }
}
