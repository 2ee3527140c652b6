/*
 * Tests the search helper and the request-signing filter. The search tests call
 * Search.GetSearchResult with a destination and a page number, and read the totals through out
 * parameters. The signing test runs the client output filter on a hand-built SOAP envelope and
 * recomputes the signature with HMAC-SHA256.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using AmazonHelper;
using AmazonHelper.AmazonProductAdvtApi;
using Microsoft.Web.Services3;
using Xunit;

namespace BookInfo.Tests.Helper
{
    public class AmazonSearchTests
    {
        private const string Destination = "https://ecs.amazonaws.de/onca/soap?Service=AWSECommerceService";

        [Fact]
        public void GetSearchResultGivesOnePageWithTotals()
        {
            int totalResults, totalPages;
            // A hyphenated ISBN-13 query is expected to return the book under its ISBN-10, with a
            // detail URL on the .de host.
            var items = Search.GetSearchResult("KEYID", "SECRET", "978-0-13-110362-7", Destination, 1, out totalResults, out totalPages);
            Assert.Equal("0131103628", Assert.Single(items).ASIN);
            Assert.Equal("http://www.amazon.de/dp/0131103628", items[0].DetailPageURL);
            Assert.Equal(1, totalResults);
            Assert.Equal(1, totalPages);

            // Page 2 of a one-result search gives an empty list but still reports the total.
            items = Search.GetSearchResult("KEYID", "SECRET", "Programming", Destination, 2, out totalResults, out totalPages);
            Assert.Empty(items);
            Assert.Equal(1, totalResults);
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("", "")]
        public void GetSearchResultWithoutAKeyGivesNullAndZeros(string key, string secret)
        {
            int totalResults, totalPages;
            // Null and empty credentials both give null rather than an empty list, with both
            // totals set to zero.
            Assert.Null(Search.GetSearchResult(key, secret, "Programming", Destination, 1, out totalResults, out totalPages));
            Assert.Equal(0, totalResults);
            Assert.Equal(0, totalPages);
        }

        [Fact]
        public void SignatureIsTheHmacOfOperationAndTimestamp()
        {
            var envelope = new SoapEnvelope();
            envelope.Body.AppendChild(envelope.CreateElement("ItemSearch"));
            var filter = new AmazonHmacAssertion("KEYID", "1234567890", "tag").CreateClientOutputFilter(null);
            Assert.Equal(SoapFilterResult.Continue, filter.ProcessMessage(envelope));

            // The filter is expected to add three header children in order: access key, timestamp,
            // then signature. The timestamp must lie within a minute of now.
            string timestamp = envelope.Header.ChildNodes[1].InnerText;
            Assert.True(DateTime.UtcNow - DateTime.Parse(timestamp).ToUniversalTime() < TimeSpan.FromMinutes(1));
            string expected;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes("1234567890")))
            {
                // The signed text is the body's first element name followed by the timestamp,
                // keyed with the secret and Base64-encoded.
                expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes("ItemSearch" + timestamp)));
            }
            Assert.Equal("AWSAccessKeyId", envelope.Header.ChildNodes[0].LocalName);
            Assert.Equal("KEYID", envelope.Header.ChildNodes[0].InnerText);
            Assert.Equal(expected, envelope.Header.ChildNodes[2].InnerText);
        }
    }
}
