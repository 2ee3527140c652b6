// Stand-in for Web Services Enhancements (WSE) 3.0, which is not served here: only the members
// that the project's own code calls. A client protocol holds a Policy; the messages it sends
// pass through the client output filters of the policy's assertions.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.Web.Services3
{
    public enum SoapFilterResult
    {
        Continue,
        Terminate
    }

    public abstract class SoapFilter
    {
        public abstract SoapFilterResult ProcessMessage(SoapEnvelope envelope);
    }

    /// <summary>A SOAP 1.1 envelope with its Header and Body.</summary>
    public class SoapEnvelope : XmlDocument
    {
        public const string Namespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public SoapEnvelope()
        {
            var envelope = CreateElement("soap", "Envelope", Namespace);
            AppendChild(envelope);
            envelope.AppendChild(CreateElement("soap", "Body", Namespace));
        }

        public XmlElement Header
        {
            get { return (XmlElement)DocumentElement.SelectSingleNode("*[local-name()='Header']"); }
        }

        public XmlElement Body
        {
            get { return (XmlElement)DocumentElement.SelectSingleNode("*[local-name()='Body']"); }
        }

        public XmlElement CreateHeader()
        {
            return Header ?? (XmlElement)DocumentElement.PrependChild(CreateElement("soap", "Header", Namespace));
        }
    }
}

namespace Microsoft.Web.Services3.Design
{
    public class FilterCreationContext
    {
    }

    public abstract class PolicyAssertion
    {
        public abstract SoapFilter CreateClientOutputFilter(FilterCreationContext context);

        public abstract SoapFilter CreateClientInputFilter(FilterCreationContext context);
    }

    public class Policy
    {
        public Policy()
        {
            Assertions = new List<PolicyAssertion>();
        }

        public List<PolicyAssertion> Assertions { get; private set; }
    }
}

namespace Microsoft.Web.Services3
{
    using Microsoft.Web.Services3.Design;

    public class WebServicesClientProtocol
    {
        private Policy policy = new Policy();

        public Uri Destination { get; set; }

        public void SetPolicy(Policy policy)
        {
            this.policy = policy;
        }

        /// <summary>Runs an outgoing envelope through the client output filters; false when one terminates it.</summary>
        protected bool FilterOutput(SoapEnvelope envelope)
        {
            var context = new FilterCreationContext();
            foreach (PolicyAssertion assertion in policy.Assertions)
            {
                SoapFilter filter = assertion.CreateClientOutputFilter(context);
                if (filter != null && filter.ProcessMessage(envelope) == SoapFilterResult.Terminate)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
