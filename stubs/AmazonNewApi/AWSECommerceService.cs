// Stand-in for the Product Advertising API service (AWSECommerceService), whose endpoints are gone:
// ItemSearch with only the request and response members that the project uses. The request goes
// through the policy's client output filters, is refused unless they signed it, and is answered
// from the BookSites catalogue, ten items a page, with store URLs on the host of the Destination.
using System;
using System.Globalization;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using BookSites;
using Microsoft.Web.Services3;

namespace AmazonNewApi.com.amazon.webservices
{
    public class AWSECommerceService : WebServicesClientProtocol
    {
        private const int PageSize = 10;

        public ItemSearchResponse ItemSearch(ItemSearch ItemSearch1)
        {
            var envelope = new SoapEnvelope();
            envelope.Body.AppendChild(envelope.CreateElement("ItemSearch", "http://webservices.amazon.com/AWSECommerceService/2011-08-01"));
            if (!FilterOutput(envelope))
            {
                throw new SoapException("The request was terminated by a filter.", SoapException.ClientFaultCode);
            }
            // This stub checks only that the three header values are present and non-empty and
            // never verifies the signature. The live service rejected a request whose signature
            // did not match the request.
            foreach (string name in new[] { "AWSAccessKeyId", "Timestamp", "Signature" })
            {
                XmlNode node = envelope.Header == null ? null : envelope.Header.SelectSingleNode("*[local-name()='" + name + "']");
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    throw new SoapException("The request must contain the parameter " + name + ".", SoapException.ClientFaultCode);
                }
            }

            // Only the first request in the batch is answered, and its ResponseGroup and
            // SearchIndex are ignored. The live service answered each request in a batch and used
            // ResponseGroup to choose which members returned and SearchIndex to choose the
            // catalogue searched.
            ItemSearchRequest request = ItemSearch1.Request[0];
            var found = Catalogue.Find(request.Keywords);
            int page = string.IsNullOrEmpty(request.ItemPage) ? 1 : int.Parse(request.ItemPage, CultureInfo.InvariantCulture);
            string store = StoreHost();
            var items = new Items
            {
                TotalResults = found.Count.ToString(CultureInfo.InvariantCulture),
                TotalPages = ((found.Count + PageSize - 1) / PageSize).ToString(CultureInfo.InvariantCulture),
                Item = found.Skip((page - 1) * PageSize).Take(PageSize).Select(b => ToItem(b, store)).ToArray(),
            };
            return new ItemSearchResponse { Items = new[] { items } };
        }

        /// <summary>ecs.amazonaws.de and webservices.amazon.cn give www.amazon.de and www.amazon.cn.</summary>
        private string StoreHost()
        {
            string host = Destination.Host;
            return "www.amazon." + host.Substring(host.IndexOf(host.StartsWith("ecs.") ? "amazonaws." : "amazon.") + (host.StartsWith("ecs.") ? 10 : 7));
        }

        private static Item ToItem(CatalogueBook book, string store)
        {
            string image = "http://ecx.images-amazon.com/images/I/" + book.Isbn10 + "._SL{0}_.jpg";
            return new Item
            {
                ASIN = book.Isbn10,
                DetailPageURL = "http://" + store + "/dp/" + book.Isbn10,
                SmallImage = new Image { URL = string.Format(image, 75) },
                LargeImage = new Image { URL = string.Format(image, 500) },
                EditorialReviews = new[] { new EditorialReview { Source = "Product Description", Content = book.Description } },
                ItemAttributes = new ItemAttributes
                {
                    Title = book.Title,
                    Author = book.Authors.ToArray(),
                    Publisher = book.Publisher,
                    ISBN = book.Isbn10,
                    EAN = book.Isbn13,
                    NumberOfPages = book.Pages,
                    PublicationDate = book.Date,
                    Binding = book.Binding,
                    Edition = book.Edition,
                    Languages = new[] { new ItemAttributesLanguage { Name = book.Language, Type = "Published" } },
                    ItemDimensions = new ItemAttributesItemDimensions
                    {
                        Height = Inches(book.Height), Length = Inches(book.Length), Width = Inches(book.Width),
                        Weight = new DecimalWithUnits { Units = "hundredths-pounds", Value = Math.Round(decimal.Parse(book.Weight, CultureInfo.InvariantCulture) / 4.5359237m) },
                    },
                    ListPrice = new Price
                    {
                        Amount = ((int)(decimal.Parse(book.Price, CultureInfo.InvariantCulture) * 100)).ToString(CultureInfo.InvariantCulture),
                        CurrencyCode = book.Currency,
                        FormattedPrice = book.Currency + " " + book.Price,
                    },
                },
            };
        }

        private static DecimalWithUnits Inches(string centimetres)
        {
            return new DecimalWithUnits { Units = "hundredths-inches", Value = Math.Round(decimal.Parse(centimetres, CultureInfo.InvariantCulture) / 0.0254m) };
        }
    }

    public class ItemSearch
    {
        public string AWSAccessKeyId { get; set; }
        public string AssociateTag { get; set; }
        public ItemSearchRequest[] Request { get; set; }
    }

    public class ItemSearchRequest
    {
        public string[] ResponseGroup { get; set; }
        public string SearchIndex { get; set; }
        public string Keywords { get; set; }
        public string ItemPage { get; set; }
    }

    public class ItemSearchResponse
    {
        public Items[] Items { get; set; }
    }

    public class Items
    {
        public string TotalResults { get; set; }
        public string TotalPages { get; set; }
        public Item[] Item { get; set; }
    }

    public class Item
    {
        public string ASIN { get; set; }
        public string DetailPageURL { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public ItemAttributes ItemAttributes { get; set; }
        public EditorialReview[] EditorialReviews { get; set; }
    }

    public class Image
    {
        public string URL { get; set; }
    }

    public class EditorialReview
    {
        public string Source { get; set; }
        public string Content { get; set; }
    }

    public class ItemAttributes
    {
        public string Title { get; set; }
        public string[] Author { get; set; }
        public string Publisher { get; set; }
        public string ISBN { get; set; }
        public string EAN { get; set; }
        public string NumberOfPages { get; set; }
        public string PublicationDate { get; set; }
        public string Binding { get; set; }
        public string Edition { get; set; }
        public ItemAttributesLanguage[] Languages { get; set; }
        public ItemAttributesItemDimensions ItemDimensions { get; set; }
        public Price ListPrice { get; set; }
    }

    public class ItemAttributesLanguage
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public class ItemAttributesItemDimensions
    {
        public DecimalWithUnits Height { get; set; }
        public DecimalWithUnits Length { get; set; }
        public DecimalWithUnits Width { get; set; }
        public DecimalWithUnits Weight { get; set; }
    }

    public class DecimalWithUnits
    {
        public string Units { get; set; }
        public decimal Value { get; set; }
    }

    public class Price
    {
        public string Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string FormattedPrice { get; set; }
    }
}
