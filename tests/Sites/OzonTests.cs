/*
 * Checks the Ozon.ru plugin. An ISBN query and a Cyrillic title query must yield the same single
 * book, with every field, the author's image and the links. With the process-wide proxy swapped so
 * that xisbn.worldcat.org cannot be reached, plain ISBNs must still find their titles. An unknown
 * ISBN or an empty query must give no results.
 */
using System;
using System.Linq;
using System.Net;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    [Collection("BookSites")]
    public class OzonTests
    {
        private readonly BookSitesFixture sites;

        public OzonTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByCyrillicTitleWordsGivesTheBook()
        {
            var plugin = sites.Plugin("Ozon.ru");
            foreach (string query in new[] { "9785932862506", "Мастер и Маргарита" })
            {
                plugin.Searching(query);
                WebBook book = plugin.Results.Single();
                Assert.Equal("Мастер и Маргарита", book.Title);
                var author = book.Authors.Single();
                // The author must carry both an image URL and a non-null image.
                Assert.Equal(new[] { "Михаил Булгаков", "http://mmedia.ozon.ru/multimedia/persons/55733100.jpg" }, new[] { author.Name, author.ImageURL });
                Assert.NotNull(author.Image);
                // The same identifier reappears in the cover and detail links below.
                Assert.Equal(new[] { "5573310", "5932862505", "9785932862506" }, new[] { book.Identificator, book.ISBN, book.ISBN13 });
                Assert.Equal(new[] { "Азбука", "Азбука-классика", "2010-01-01", "3", "480", "Твердый переплет", "420 г", "4.9" },
                    new[] { book.Publisher, book.Series, book.PublicationDate, book.Edition, book.NumberOfPages, book.Binding, book.Weight, book.Rating });
                // Only the start of the formatted price is checked, so whatever follows the amount
                // is not pinned; the amount uses a comma as its decimal separator.
                Assert.StartsWith("350,00", book.FormatedPrice);
                Assert.Equal(new[] { "512", "811", "92" }, new[] { book.Width, book.Length, book.Height });
                // Unlike the Google Books record, the genre path arrives as a single string joined
                // with a slash.
                Assert.Equal(new[] { "Художественная литература/Классическая проза" }, book.Genres);
                Assert.Equal(new[] { "роман", "классика" }, book.Tags);
                Assert.Equal("Роман о визите дьявола в Москву тридцатых годов.", book.Description);
                Assert.NotNull(book.Thumb);
                Assert.Equal("http://mmedia.ozon.ru/multimedia/books_covers/5573310.jpg", book.LargeImage);
                Assert.Equal("http://www.ozon.ru/context/detail/id/5573310", book.DetailUrl);
            }
        }

        [Theory]
        [InlineData("020161622X", "The Pragmatic Programmer")]           // 0-201-61622-X, the second ISBN-10 layout
        [InlineData("9780141439518", "Pride and Prejudice")]             // 978-0-14-143951-8, the third ISBN-13 layout
        public void WithoutXisbnTheIsbnLayoutsAreTried(string isbn, string title)
        {
            // DefaultWebProxy is static and used by every request in the process, so the old value
            // is saved here and put back in the finally block, even when an assertion fails.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new NoWorldCat(proxy);
            try
            {
                var plugin = sites.Plugin("Ozon.ru");
                plugin.Searching(isbn);
                Assert.Equal(title, plugin.Results.Single().Title);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Theory]
        [InlineData("9780306406157")]   // unknown: xISBN, then every layout of both forms, finds nothing
        [InlineData("")]                // empty: sent to the service as it is
        public void UnknownBookOrEmptyQueryGivesNoResults(string query)
        {
            var plugin = sites.Plugin("Ozon.ru");
            plugin.Searching(query);
            Assert.Empty(plugin.Results);
        }

        /// <summary>The stand-in sites, but xisbn.worldcat.org is unreachable.</summary>
        private sealed class NoWorldCat : IWebProxy
        {
            /// <summary>
            /// The proxy that was the default before, which still handles every host except the
            /// blocked one.
            /// </summary>
            private readonly IWebProxy sites;

            public NoWorldCat(IWebProxy sites) { this.sites = sites; }

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                // Only an exact host match is sent to port 1 on the loopback address; every other
                // destination goes through the wrapped proxy.
                return destination.Host == "xisbn.worldcat.org" ? new Uri("http://127.0.0.1:1") : sites.GetProxy(destination);
            }

            /// <summary>
            /// Returning false sends every request through GetProxy, so no host can skip the
            /// redirect.
            /// </summary>
            public bool IsBypassed(Uri host) { return false; }
        }
    }
}
