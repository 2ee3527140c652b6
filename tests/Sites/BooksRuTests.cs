/*
 * Tests the Books.ru plug-in against the local BookSites server. A search by ISBN-13 or by
 * Cyrillic title words should give the same single book, and an unknown ISBN none.
 */
using System.Linq;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests.Sites
{
    [Collection("BookSites")]
    public class BooksRuTests
    {
        private readonly BookSitesFixture sites;

        public BooksRuTests(BookSitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void SearchByIsbnAndByCyrillicTitleWordsGivesTheBook()
        {
            var plugin = sites.Plugin("Books.ru");
            // Both queries share one plug-in, so each search is expected to replace the earlier
            // results. The Cyrillic query must reach the same book as the ISBN.
            foreach (string query in new[] { "9785932862506", "Мастер и Маргарита" })
            {
                plugin.Searching(query);
                WebBook book = plugin.Results.Single();
                Assert.Equal("Мастер и Маргарита", book.Title);
                Assert.Equal(new[] { "Михаил Булгаков" }, book.Authors.Select(a => a.Name));
                // ISBN is expected without hyphens, while ISBN13 keeps the hyphens as the site
                // shows them.
                Assert.Equal(new[] { "5932862505", "978-5-932862-50-6" }, new[] { book.ISBN, book.ISBN13 });
                // The date keeps the site's unpadded month, 2010-5-01, and Weight is expected as
                // 420.
                Assert.Equal(new[] { "Азбука", "Азбука-классика", "2010-5-01", "480", "420", "Твердый переплет", "350.00 RUB" },
                    new[] { book.Publisher, book.Series, book.PublicationDate, book.NumberOfPages, book.Weight, book.Binding, book.FormatedPrice });
                // The page's row 20.6x13.0x2.8 (cm) goes to Length, Width and Height in that order, in thousandths of an inch.
                Assert.Equal(new[] { "811", "512", "110" }, new[] { book.Length, book.Width, book.Height });
                Assert.Equal(new[] { "Художественная литература", "Классическая проза" }, book.Genres);
                Assert.Equal("Роман о визите дьявола в Москву тридцатых годов.", book.Description);
                // TOC keeps its HTML list markup.
                Assert.Equal("<ol><li>Часть первая</li><li>Часть вторая</li></ol>", book.TOC);
                // The small image and the detail page share the site's numeric item id.
                Assert.Equal("http://www.books.ru/img/5573310.jpg", book.SmallImage);
                Assert.NotNull(book.Thumb);
                Assert.Equal("http://www.books.ru/shop/books/5573310", book.DetailUrl);
            }
        }

        [Fact]
        public void UnknownIsbnGivesNoResults()
        {
            // The ISBN search takes the search page as the book's page: one without a book gives no record.
            var plugin = sites.Plugin("Books.ru");
            plugin.Searching("9780306406157");
            Assert.Empty(plugin.Results);
        }
    }
}
