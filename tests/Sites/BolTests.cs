/*
 * Tests the Bol.com plug-in against the local BookSites server. An ISBN, title words and a
 * slash-joined author query should all lead to the same single book, and unmatched words should
 * give none.
 */
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    [Collection("BookSites")]
    public class BolTests
    {
        private readonly BookSitesFixture sites;

        public BolTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByTitleWordsGivesTheBook()
        {
            var plugin = sites.Plugin("Bol.com");
            // The third query joins two author surnames with a slash, checking that an
            // author-style search also finds the book.
            foreach (string query in new[] { "020161622X", "Pragmatic Programmer", "Hunt/Thomas" })
            {
                plugin.Searching(query);
                WebBook book = plugin.Results.Single();
                Assert.Equal("The Pragmatic Programmer", book.Title);
                Assert.Equal(new[] { "Andrew Hunt", "David Thomas" }, book.Authors.Select(a => a.Name));
                Assert.Equal(new[] { "020161622X", "9780201616224" }, new[] { book.ISBN, book.ISBN13 });
                // The price keeps the site's comma decimal separator as given.
                Assert.Equal(new[] { "Addison-Wesley Professional", "1999-10-01", "352", "49,99", "English" },
                    new[] { book.Publisher, book.PublicationDate, book.NumberOfPages, book.FormatedPrice, book.Language });
                // Dimensions and weight are expected as the bare numbers shown, in the order
                // width, height, length, weight.
                Assert.Equal(new[] { "79", "909", "740", "130" }, new[] { book.Width, book.Height, book.Length, book.Weight });
                // Each genre keeps its full category path as one string.
                Assert.Equal(new[] { "Boeken > Computers", "Boeken > Software Engineering" }, book.Genres);
                Assert.Equal("Straight from the programming trenches, a guide to the craft of writing software.", book.Description);
                Assert.NotNull(book.Thumb);
                Assert.Equal("http://s.s-bol.com/imgbase0/imagebase/large/FC/1187720.jpg", book.LargeImage);
                Assert.Equal("http://www.bol.com/nl/p/the-pragmatic-programmer/1001001187720/", book.DetailUrl);
            }
        }

        [Fact]
        public void UnknownBookGivesNoResults()
        {
            var plugin = sites.Plugin("Bol.com");
            plugin.Searching("No Such Book");
            Assert.Empty(plugin.Results);
        }
    }
}
