/*
 * Checks the Isbndb.com plugin. With a key set, an ISBN query and two word queries must each yield
 * the same single book with all its fields. Without a key, the search must find nothing.
 */
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    [Collection("BookSites")]
    public class IsbndbTests
    {
        private readonly BookSitesFixture sites;

        public IsbndbTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByTitleWordsGivesTheBook()
        {
            var plugin = sites.Plugin("Isbndb.com");
            // The key is set before the first search, and the second test below relies on getting
            // a plugin without one.
            plugin.Key = "KEY";
            foreach (string query in new[] { "978-0-13-110362-7", "Programming Language", "C & Ritchie" })
            {
                plugin.Searching(query);
                WebBook book = plugin.Results.Single();
                Assert.Equal("The C Programming Language", book.Title);
                Assert.Equal(new[] { "Brian W. Kernighan", "Dennis M. Ritchie" }, book.Authors.Select(a => a.Name));
                Assert.Equal(new[] { "0131103628", "9780131103627" }, new[] { book.ISBN, book.ISBN13 });
                Assert.Equal(new[] { "Prentice Hall", "1988-03-22", "272" }, new[] { book.Publisher, book.PublicationDate, book.NumberOfPages });
                // Sizes and weight are compared as bare number strings, with no unit attached.
                Assert.Equal(new[] { "920", "700", "60", "100" }, new[] { book.Width, book.Length, book.Height, book.Weight });
                Assert.Equal(new[] { "Computers", "Programming Languages" }, book.Genres);
                Assert.Equal("The authors present the complete guide to ANSI standard C language programming.", book.Description);
                Assert.Equal("https://isbndb.com/d/book/the_c_programming_language", book.DetailUrl);
            }
        }

        [Fact]
        public void WithoutAKeyTheServiceRefusesAndNothingIsFound()
        {
            var plugin = sites.Plugin("Isbndb.com");
            // A valid thirteen-digit ISBN of a book found in the other test is used, so the empty
            // result points to the missing key and not to an unknown book.
            plugin.Searching("9780131103627");
            Assert.Empty(plugin.Results);
        }
    }
}
