/*
 * Tests the ISBN-checking plug-in against the local BookSites server through the shared fixture,
 * along with the static xISBN.HypHen formatter.
 */
using System;
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Helper
{
    [Collection("BookSites")]
    public class XisbnTests
    {
        private readonly BookSitesFixture sites;

        public XisbnTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchGivesTheCatalogueBook()
        {
            // The fixture is expected to compose exactly one ICheckISBNPlugin; otherwise Single
            // throws.
            var book = (WebBook)sites.Checkers.Single().Search("0131103628");
            Assert.True(book.IsValid);
            Assert.Equal("The C Programming Language", book.Title);
            Assert.Equal(new[] { "Brian W. Kernighan", "Dennis M. Ritchie" }, book.Authors.Select(a => a.Name));
            Assert.Equal(new DateTime(1988, 1, 1), book.PubDate);
            Assert.Equal("0131103628", book.ISBN10);
            Assert.Equal("9780131103627", book.ISBN13);
            Assert.Equal("Prentice Hall", book.Publisher);
        }

        [Fact]
        public void SearchOfAnUnknownIsbnIsNotValid()
        {
            // An ISBN missing from the catalogue still gives a book object, marked invalid and
            // with no title.
            var book = sites.Checkers.Single().Search("9781234567897");
            Assert.False(book.IsValid);
            Assert.Null(book.Title);
        }

        [Theory]
        [InlineData("020161622X", "0-201-61622-X")]
        [InlineData("9781234567897", "9781234567897")]
        public void HypHenGivesTheHyphenatedFormOrTheIsbnAsGiven(string isbn, string expected)
        {
            // A known ISBN-10 gets its hyphens, and an ISBN the formatter cannot place comes back
            // unchanged.
            Assert.Equal(expected, xISBN.HypHen(isbn));
        }
    }
}
