/*
 * Tests the Barnes & Noble plug-in against the local BookSites server. A search by ISBN or by
 * title words should give one fully filled book, and an unknown ISBN or an empty query should give
 * none.
 */
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    [Collection("BookSites")]
    public class BarnesTests
    {
        private readonly BookSitesFixture sites;

        public BarnesTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByTitleWordsGivesTheBook()
        {
            // One plug-in serves both queries, so each Searching call is expected to replace the
            // earlier results rather than add to them.
            var plugin = sites.Plugin("Barnes&Noble.com");
            foreach (string query in new[] { "978-0-13-110362-7", "C Programming Language" })
            {
                plugin.Searching(query);
                WebBook book = plugin.Results.Single();
                Assert.Equal("The C Programming Language", book.Title);
                Assert.Equal(new[] { "Brian W. Kernighan", "Dennis M. Ritchie" }, book.Authors.Select(a => a.Name));
                // A hyphenated ISBN-13 query yields both ISBN forms without hyphens.
                Assert.Equal(new[] { "0131103628", "9780131103627" }, new[] { book.ISBN, book.ISBN13 });
                Assert.Equal(new[] { "Prentice Hall", "1988-03-22", "2", "Paperback", "272", "$67.00", "Prentice Hall Software Series" },
                    new[] { book.Publisher, book.PublicationDate, book.Edition, book.Binding, book.NumberOfPages, book.FormatedPrice, book.Series });
                Assert.Equal("The authors present the complete guide to ANSI standard C language programming.", book.Description);
                // TOC keeps its HTML markup, while Description is plain text.
                Assert.Equal("<p>A Tutorial Introduction<br>Types, Operators, and Expressions<br>Control Flow</p>", book.TOC);
                Assert.NotNull(book.Thumb);
                Assert.Equal("http://images.barnesandnoble.com/images/1029384/9780131103627.jpg", book.LargeImage);
                // The back cover URL is the front cover URL with "b" before the extension.
                Assert.Equal("http://images.barnesandnoble.com/images/1029384/9780131103627b.jpg", book.BackImage);
                Assert.Equal("http://search.barnesandnoble.com/booksearch/isbninquiry.asp?ISBN=9780131103627", book.DetailUrl);
            }
        }

        [Fact]
        public void UnknownBookOrEmptyQueryGivesNoResults()
        {
            var plugin = sites.Plugin("Barnes&Noble.com");
            plugin.Searching("9780306406157");
            Assert.Empty(plugin.Results);
            // A successful search runs first, so the empty query must clear those results, not
            // merely find nothing.
            plugin.Searching("0131103628");
            plugin.Searching(string.Empty);
            Assert.Empty(plugin.Results);
        }
    }
}
