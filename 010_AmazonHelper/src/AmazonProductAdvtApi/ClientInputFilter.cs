/*
 * A WSE SOAP filter that lets every incoming message pass through unchanged.
 */
using Microsoft.Web.Services3;

namespace AmazonHelper.AmazonProductAdvtApi {
    class ClientInputFilter : SoapFilter {

        public override SoapFilterResult ProcessMessage(SoapEnvelope envelope) {
            return SoapFilterResult.Continue;
        }
    }
}
