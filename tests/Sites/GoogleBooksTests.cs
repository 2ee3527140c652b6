/*
 * Checks the Google Books plugin from the shared fixture against fixed expected records. One test
 * requires an ISBN query and a title query to yield the same single book, with every field and
 * link. The other reuses one plugin across four queries: a twelve-character query and plain words
 * must each find a book, and an unmatched query must find nothing.
 */
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    /// <summary>
    /// Tests in this xUnit collection share one BookSitesFixture instance, which reaches them
    /// through the constructor, and they do not run in parallel with each other.
    /// </summary>
    [Collection("BookSites")]
    public class GoogleBooksTests
    {
        private readonly BookSitesFixture sites;

        public GoogleBooksTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByTitleWordsGivesTheBook()
        {
            var plugin = sites.Plugin("Books.Google.com");
            foreach (string query in new[] { "978-5-93286-250-6", "Мастер и Маргарита" })
            {
                plugin.Searching(query);
                // Single throws when a search yields no book or more than one, so each query must
                // match exactly one book.
                WebBook book = plugin.Results.Single();
                Assert.Equal("Мастер и Маргарита", book.Title);
                Assert.Equal(new[] { "Михаил Булгаков" }, book.Authors.Select(a => a.Name));
                Assert.Equal(new[] { "5932862505", "9785932862506" }, new[] { book.ISBN, book.ISBN13 });
                // Both identifiers hold the same volume id, which is also the id parameter in the
                // image and detail links below.
                Assert.Equal(new[] { "MasterMarg01", "MasterMarg01", "Азбука", "2010-05-01", "480", "ru" },
                    new[] { book.Identificator, book.ProductId, book.Publisher, book.PublicationDate, book.NumberOfPages, book.Language });
                Assert.Equal(new[] { "Художественная литература", "Классическая проза" }, book.Genres);
                Assert.Equal("Роман о визите дьявола в Москву тридцатых годов.", book.Description);
                Assert.NotNull(book.Thumb);
                Assert.Equal("http://books.google.com/books/content?id=MasterMarg01&printsec=frontcover&img=1&zoom=3", book.LargeImage);
                Assert.Equal("http://books.google.com/books/content?id=MasterMarg01&printsec=backcover&img=1&zoom=3", book.BackImage);
                Assert.Equal("http://books.google.com/books?id=MasterMarg01", book.DetailUrl);
            }
        }

        [Fact]
        public void TwelveCharactersAreAVolumeIdElseTitleWords()
        {
            var plugin = sites.Plugin("Books.Google.com");
            // The same plugin is searched four times, so each assertion also needs Results to hold
            // only the latest search's books.
            plugin.Searching("PragProg1999");
            Assert.Equal("9780201616224", plugin.Results.Single().ISBN13);
            plugin.Searching("David Thomas");
            Assert.Equal("9780201616224", plugin.Results.Single().ISBN13);
            plugin.Searching("C & Ritchie");
            Assert.Equal("9780131103627", plugin.Results.Single().ISBN13);
            // This query is twelve characters long too, yet it must give an empty list rather than
            // a book or an exception.
            plugin.Searching("NoSuchVolume");
            Assert.Empty(plugin.Results);
        }
    }
}
