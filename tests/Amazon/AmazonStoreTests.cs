/*
 * Runs the Amazon site plug-ins against the local BookSites server held by the shared fixture.
 * Each test takes a newly composed plug-in, gives it test credentials and calls Searching. It then
 * reads Results, the paging totals and the XmlBaseBookInfos document filled by the search. The
 * main theory compares each result field, and the matching XML item, with the book in the
 * catalogue.xml resource embedded in the BookSites assembly.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Amazon
{
    [Collection("BookSites")]
    public class AmazonStoreTests
    {
        /// <summary>
        /// Every cover URL checked below is this prefix followed by the ISBN-10, which the test
        /// also expects as ProductId.
        /// </summary>
        private const string Images = "http://ecx.images-amazon.com/images/I/";

        private readonly BookSitesFixture sites;

        public AmazonStoreTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        /// <summary>
        /// Each call composes a new plug-in, so IsJumbo or ItemPage set in one test do not carry
        /// into another. A null key is passed through unchanged.
        /// </summary>
        private AmazonBase Store(string site, string key = "KEYID")
        {
            var store = (AmazonBase)sites.Plugin(site);
            store.Key = key;
            store.SecureCode = "SECRET";
            return store;
        }

        /// <summary>
        /// front: the front cover's address after the ASIN, from the book data (".1._SCLZZZZZZZ_")
        /// or, for the book whose book data names no front cover, from the reader page.
        /// </summary>
        [Theory]
        [InlineData("Amazon.com", "www.amazon.com", "0-201-61622-X", "pragmatic programmer", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.ca", "www.amazon.ca", "978 0 13 110362 7", "C Programming Language", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.de", "www.amazon.de", "0141439513", "Pride Prejudice", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.fr", "www.amazon.fr", "978-0-14-143951-8", "Austen", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.cn", "www.amazon.cn", "5932862505", "Мастер Маргарита", "._SX500_")]
        [InlineData("Amazon.it", "www.amazon.it", "9780131103627", "Kernighan Ritchie", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.co.jp", "www.amazon.jp", "020161622X", "Pragmatic", ".1._SCLZZZZZZZ_")]
        [InlineData("Amazon.co.uk", "www.amazon.co.uk", "978-5-93286-250-6", "Булгаков", "._SX500_")]
        public void SearchGivesTheCatalogueBook(string site, string host, string isbn, string words, string front)
        {
            // Hyphens and spaces are stripped only to find the catalogue entry. The query keeps
            // them, so the plug-in must accept either form.
            string plain = isbn.Replace("-", string.Empty).Replace(" ", string.Empty);
            XElement book = XDocument.Load(typeof(BookSites.Server).Assembly.GetManifestResourceStream("BookSites.catalogue.xml")).Root.Elements("book")
                .Single(b => (string)b.Attribute("isbn10") == plain || (string)b.Attribute("isbn13") == plain);
            string isbn10 = (string)book.Attribute("isbn10"), isbn13 = (string)book.Attribute("isbn13"), pages = (string)book.Element("pages");
            var genres = book.Elements("genre").Select(e => e.Value).ToList();
            // The same checks run for an ISBN query and a words query, each on a new store. Both
            // search paths must therefore resolve to the one book.
            foreach (string query in new[] { isbn, words })
            {
                AmazonBase store = Store(site);
                store.Searching(query);

                WebBook result = Assert.Single(store.Results);
                Assert.Same(store, result.Plugin);
                Assert.Equal((string)book.Element("title"), result.Title);
                Assert.Equal(book.Elements("author").Select(e => e.Value), result.Authors.Select(a => a.Name));
                // Catalogue fields and result properties are paired by position. The ISBN-10
                // appears twice because it is expected both as ISBN and as ProductId.
                Assert.Equal(
                    new[] { "publisher", "date", "binding", "edition", "language", "description" }.Select(e => (string)book.Element(e)).Concat(new[] { isbn10, isbn13, pages, isbn10 }),
                    new[] { result.Publisher, result.PublicationDate, result.Binding, result.Edition, result.Language, result.Description, result.ISBN, result.ISBN13, result.NumberOfPages, result.ProductId });
                Assert.Contains((string)book.Element("price"), result.FormatedPrice);
                Assert.All(new[] { result.Height, result.Length, result.Width, result.Weight }, s => Assert.False(string.IsNullOrEmpty(s)));
                Assert.Equal("http://" + host + "/dp/" + isbn10, result.DetailUrl);
                Assert.Equal(Images + isbn10 + "._SL75_.jpg", result.SmallImage);
                Assert.NotNull(result.Thumb);
                Assert.Equal(Images + isbn10 + front + ".jpg", result.LargeImage);
                // The back image puts the page count between the ASIN and the suffix. For example,
                // 352 pages gives the ISBN-10, then .352._SCLZZZZZZZ_.jpg.
                Assert.Equal(Images + isbn10 + "." + pages + "._SCLZZZZZZZ_.jpg", result.BackImage);
                Assert.Equal(genres, result.Genres);
                // Tags and author images depend on the plug-in's own IsGetTags and IsSearchAuthors
                // settings, so this assertion holds for plug-ins with either setting.
                Assert.Equal(store.IsGetTags ? book.Elements("tag").Select(e => e.Value) : new string[0], result.Tags);
                Assert.All(result.Authors, a => Assert.Equal(store.IsSearchAuthors, a.Image != null && a.ImageURL.StartsWith(Images)));

                XmlElement item = Assert.IsAssignableFrom<XmlElement>(Assert.Single(store.XmlBaseBookInfos.DocumentElement.ChildNodes.Cast<XmlNode>()));
                Assert.Equal(
                    new[] { (string)book.Element("title"), isbn13, result.LargeImage, result.BackImage, result.DetailUrl },
                    new[] { item["Title"].InnerText, item["ISBN13"].InnerText, item["LargeImage"].InnerText, item["LargeBackImage"].InnerText, item["DetailPageURL"].InnerText });
                // An author without an image URL compares as empty, which GetAttribute also
                // returns when the attribute is missing.
                Assert.Equal(result.Authors.Select(a => a.ImageURL ?? string.Empty), item.SelectNodes("Author").Cast<XmlElement>().Select(e => e.GetAttribute("ImageURL")));
                Assert.Equal(genres, item.SelectNodes("Genre").Cast<XmlNode>().Select(n => n.InnerText));
            }
        }

        [Fact]
        public void JumboWithoutALookInsideCoverGivesTheLargeImageWithoutItsSize()
        {
            AmazonBase store = Store("Amazon.com");
            store.IsJumbo = true;
            store.Searching("Булгаков");
            // With IsJumbo set, the expected large image is the bare ISBN with no size suffix.
            Assert.Equal(Images + "5932862505.jpg", Assert.Single(store.Results).LargeImage);
        }

        [Fact]
        public void ItemPageAndTotals()
        {
            AmazonBase store = Store("Amazon.de");
            store.Searching("programm");
            Assert.Equal(2, store.Results.Count);
            Assert.Equal(new[] { 2, 1 }, new[] { store.TotalResults, store.TotalPages });

            store.ItemPage = 2;
            // Two results fit on one page, so page 2 is expected to be empty while both totals
            // stay the same.
            store.Searching("programm");
            Assert.Empty(store.Results);
            Assert.Empty(store.XmlBaseBookInfos.DocumentElement.ChildNodes);
            Assert.Equal(new[] { 2, 1 }, new[] { store.TotalResults, store.TotalPages });
        }

        [Fact]
        public void WithoutAKeyNoResults()
        {
            // A null key is expected to give no results and an empty XML document rather than an
            // exception.
            AmazonBase store = Store("Amazon.co.uk", null);
            store.Searching("0131103628");
            Assert.Empty(store.Results);
            Assert.Empty(store.XmlBaseBookInfos.DocumentElement.ChildNodes);
        }

        [Fact]
        public void AnUnknownBookGivesNone()
        {
            AmazonBase store = Store("Amazon.fr");
            store.Searching("0306406152");
            Assert.Empty(store.Results);
            Assert.Equal(0, store.TotalResults);
        }
    }
}
