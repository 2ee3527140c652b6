/*
 * Runs one paged keyword search in the Books index of the AWSECommerceService SOAP service and
 * returns the items of the first result set along with its totals. The caller supplies the
 * credentials, the endpoint and the page number, and the SOAP policy is set on the service before
 * the call is made.
 */
using System;
using System.Security.Cryptography;
using AmazonHelper.AmazonProductAdvtApi;
using AmazonNewApi.com.amazon.webservices;

namespace AmazonHelper {
    public static class Search {
        public static Item[] GetSearchResult(string subscriptionsid, string securecode, string query, string destination, int ItemPage, out int TotalResults, out int TotalPages) {

            // Any exception thrown here jumps to the zero totals and null return below, so callers
            // must treat null as failure. That covers building the request, making the call, or
            // indexing response.Items[0].
            try {
                AWSECommerceService service = new AWSECommerceService();

                ItemSearch search = new ItemSearch();

                search.AWSAccessKeyId = "YOUR_AWS_ACCESS_KEY_ID";
                search.AssociateTag = "YOUR_ASSOCIATE_TAG";

                search.Request = new ItemSearchRequest[1];
                search.Request[0] = new ItemSearchRequest();
                search.Request[0].ResponseGroup = new string[] { "ItemAttributes", "EditorialReview", "Images", "Large" };
                search.Request[0].SearchIndex = "Books";
                search.Request[0].Keywords = query;
                search.Request[0].ItemPage = ItemPage.ToString();

                service.Destination = new Uri (destination);
                // The subscriptionsid and securecode arguments are used only here, in the
                // assertion whose policy is set on the service before ItemSearch runs.
                var policy = new AmazonHmacAssertion(subscriptionsid, securecode, "YOUR_ASSOCIATE_TAG");
                service.SetPolicy (policy.Policy ());

                ItemSearchResponse response = service.ItemSearch(search);

                // TryParse writes 0 when the string is null or not numeric, so missing totals
                // become zero without throwing.
                int.TryParse(response.Items[0].TotalResults, out TotalResults);
                int.TryParse(response.Items[0].TotalPages, out TotalPages);

                return response.Items[0].Item;
            }
            catch (Exception) {
            }

            TotalResults = 0;
            TotalPages = 0;
            return null;
        }
    }
}
