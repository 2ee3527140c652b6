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
            var book = sites.Checkers.Single().Search("0131103628");
            Assert.True(book.IsValid);
            Assert.Equal("The C Programming Language", book.Title);
            Assert.Equal(new[] { "Brian W. Kernighan", "Dennis M. Ritchie" }, book.Authors.Select(a => a.Name));
            Assert.Equal("9780131103627", book.ISBN13);
        }
    }
}
