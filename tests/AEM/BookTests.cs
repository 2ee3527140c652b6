/*
 * Unit tests with xUnit that fix how Book should behave from outside. They cover ISBN-10 and
 * ISBN-13 setters that fill each other, locations and cover URLs built from a Drive, and joined
 * author, genre and tag lines. They also cover the genre path, SaveFileName, and the Thumb, TOC
 * and Description values held in a BookFull. Each test builds its own Book, so no state is shared
 * between tests.
 */
using System.Linq;
using SoltaRia.AEM.Domain;
using Xunit;

namespace BookInfo.Tests.AEM
{
    public class BookTests
    {
        /// <summary>
        /// Adds one Author per name in the given order; the expected joined lines depend on that
        /// order.
        /// </summary>
        private static Book BookWithAuthors(params string[] names)
        {
            var book = new Book();
            foreach (var name in names)
            {
                book.Authors.Add(new Author { Name = name });
            }
            return book;
        }

        // ISBN-10 and ISBN-13 kept in step

        [Fact]
        public void SettingEitherIsbnFillsTheOther()
        {
            // Worked example: the digits 978030640615, weighted 1 and 3 in turn, sum to 93, so the
            // check digit is 10 - 3 = 7.
            var book = new Book { ISBN10 = "0306406152" };
            Assert.Equal("9780306406157", book.ISBN13);

            // Going back, 080442957 weighted 10 down to 2 sums to 199, which leaves 1 modulo 11,
            // so the check is 11 - 1 = 10, written X.
            book = new Book { ISBN13 = "9780804429573" };
            Assert.Equal("080442957X", book.ISBN10);
        }

        [Fact]
        public void AHyphenatedIsbn10IsRewrittenPlainThroughItsIsbn13()
        {
            var book = new Book { ISBN10 = "0-306-40615-2" };
            Assert.Equal("9780306406157", book.ISBN13);
            // The hyphens are expected to be gone from ISBN10 itself, not only from the derived
            // ISBN13.
            Assert.Equal("0306406152", book.ISBN10);
        }

        [Fact]
        public void AnInvalidIsbnLeavesTheOtherAsItIs()
        {
            var book = new Book { ISBN13 = "9780306406157" };
            // 0306406153 fails its check digit (the valid one is 2), so ISBN13 must keep its
            // value; the next step shows the invalid ISBN-10 was still stored.
            book.ISBN10 = "0306406153";
            Assert.Equal("9780306406157", book.ISBN13);

            // 9780306406158 fails too (its valid check is 7), so ISBN10 must stay as it was.
            book.ISBN13 = "9780306406158";
            Assert.Equal("0306406153", book.ISBN10);
        }

        [Fact]
        public void A979Isbn13ClearsTheIsbn10()
        {
            var book = new Book { ISBN10 = "0306406152" };
            // A 979 ISBN-13 has no ISBN-10 form, so ISBN10 is expected to become the empty string,
            // not null and not the old value.
            book.ISBN13 = "9791234567896";
            Assert.Equal("", book.ISBN10);
            Assert.Equal("9791234567896", book.ISBN13);
        }

        // Locations from a Drive

        [Fact]
        public void BookAndCoverLocationsComeFromTheDrive()
        {
            // Letter is used here as a whole path prefix: Location is the path with it cut off,
            // BookLocation joins them again, and Extension is lower-cased.
            var drive = new Drive { Letter = "/mnt/books/" };
            var book = new Book();
            book.SetBookLocation(drive, "/mnt/books/it/Clean.PDF");
            book.SetFrontCoverLocation(drive, "/mnt/books/covers/front.jpg");
            book.SetBackCoverLocation(drive, "/mnt/books/covers/back.jpg");

            Assert.Equal("it/Clean.PDF", book.Location);
            Assert.Equal("/mnt/books/it/Clean.PDF", book.BookLocation);
            Assert.Equal(".pdf", book.Extension);
            Assert.Equal("/mnt/books/covers/front.jpg", book.FrontCoverLocation);
            Assert.Equal("/mnt/books/covers/back.jpg", book.BackCoverLocation);
            // Each setter is also expected to add the book to the drive's collection for that kind
            // of file.
            Assert.Contains(book, drive.Books);
            Assert.Contains(book, drive.BooksFrontCover);
            Assert.Contains(book, drive.BooksBackCover);
        }

        [Fact]
        public void CoverHtmlIsAFileUrlWithThePipeForTheDriveColon()
        {
            var book = new Book();
            book.SetFrontCoverLocation(new Drive { Letter = "C:" }, "C:covers/front.jpg");
            book.SetBackCoverLocation(new Drive { Letter = "C:" }, "C:covers/back.jpg");
            Assert.Equal("file:///C|/covers/front.jpg", book.FrontCoverHtml);
            Assert.Equal("file:///C|/covers/back.jpg", book.BackCoverHtml);
            Assert.Equal("", new Book().FrontCoverHtml);
        }

        [Fact]
        public void WithoutDriveOrLetterThereIsNoBookLocation()
        {
            var book = new Book { Location = "it/a.pdf" };
            Assert.Equal("", book.BookLocation);
            Assert.Equal("", book.Extension);

            book.DriveLocation = new Drive { Letter = "" };
            Assert.Equal("", book.BookLocation);
        }

        [Fact]
        public void ACoverOnADriveWithoutLetterKeepsItsRelativePath()
        {
            // A cover on a drive with an empty Letter keeps its stored relative path, while a
            // cover with no drive at all gives the empty string.
            var book = new Book { FrontCover = "covers/front.jpg", DriveFrontCover = new Drive { Letter = "" } };
            Assert.Equal("covers/front.jpg", book.FrontCoverLocation);
            Assert.Equal("", new Book { BackCover = "covers/back.jpg" }.BackCoverLocation);
        }

        // Authors, genres and tags lines

        [Fact]
        public void AuthorsGenresAndTagsLines()
        {
            var book = BookWithAuthors("Tolstoy, Leo", "Pushkin");
            book.Genres.Add(new Genre { Name = "Novel" });
            book.Genres.Add(new Genre { Name = "Classic" });
            book.Tags.Add(new Tag { Name = "war" });
            book.Tags.Add(new Tag { Name = "peace" });

            // Each name's two comma parts are swapped ("Tolstoy, Leo" becomes "Leo Tolstoy"); a
            // name without a comma is kept as it is.
            Assert.Equal("Leo Tolstoy, Pushkin", book.AuthorsToString(5));
            Assert.Equal("Tolstoy, Leo", book.AllAuthors);
            // Genre and tag names are joined with ", " in the order they were added.
            Assert.Equal("Novel, Classic", book.GenreLine);
            Assert.Equal("war, peace", book.TagsLine);
        }

        [Theory]
        [InlineData(1, "Leo Tolstoy")]
        [InlineData(0, "")]
        public void AuthorsToStringTakesAtMostCountAuthors(int count, string expected)
        {
            var book = BookWithAuthors("Tolstoy, Leo", "Pushkin");
            // Count 1 keeps only the first author, reordered; count 0 gives the empty string
            // rather than an error.
            Assert.Equal(expected, book.AuthorsToString(count));
        }

        [Fact]
        public void AuthorsToStringUsesOnlyTheFirstTwoCommaParts()
        {
            // Parts are trimmed and only the first two are used, swapped, so C is dropped.
            Assert.Equal("B A", BookWithAuthors(" A , B , C").AuthorsToString(1));
        }

        [Fact]
        public void EmptyLinksGiveEmptyLines()
        {
            // A new Book must start with empty, not null, collections, since the other tests add
            // to them directly.
            var book = new Book();
            Assert.Equal("", book.AllAuthors);
            Assert.Equal("", book.GenreLine);
            Assert.Equal("", book.TagsLine);
            Assert.Equal("", book.GetFullGenrePath());
        }

        // Genre path

        [Fact]
        public void GenrePathRunsThroughTheParentGenres()
        {
            var books = new Genre { Name = "Books" };
            var it = new Genre { Name = "IT", ParentGenre = books };
            var prog = new Genre { Name = "Prog", ParentGenre = it };
            var book = new Book();
            book.Genres.Add(prog);
            book.Genres.Add(new Genre { Name = "Other" });

            // Only the first genre's chain is followed, up through ParentGenre and written root
            // first; Other plays no part.
            Assert.Equal("Books/IT/Prog", book.GetFullGenrePath());
        }

        [Fact]
        public void GenrePathDropsCharactersNotAllowedInAPath()
        {
            var book = new Book();
            book.Genres.Add(new Genre { Name = "Pro\0g", ParentGenre = new Genre { Name = "I\0T" } });
            // The NUL characters are dropped from each name, so I\0T and Pro\0g give IT/Prog.
            Assert.Equal("IT/Prog", book.GetFullGenrePath());
        }

        // SaveFileName

        [Theory]
        [InlineData("0306406152", null, "Title", "0306406152")]   // ISBN-10 first (ISBN-13 is filled from it)
        [InlineData(null, "9791234567896", "Title", "9791234567896")]
        [InlineData(null, null, "C#/.NET: A Guide", "C#.NET: A Guide")]  // '/' is not allowed in a file name
        public void SaveFileNameIsIsbn10ThenIsbn13ThenTitle(string isbn10, string isbn13, string title, string expected)
        {
            var book = new Book { Title = title };
            // Only the non-null ISBN is set; in the second row the 979 ISBN-13 leaves ISBN10
            // empty, so the name comes from ISBN13.
            if (isbn10 != null) book.ISBN10 = isbn10;
            if (isbn13 != null) book.ISBN13 = isbn13;
            Assert.Equal(expected, book.SaveFileName);
        }

        // Thumb, TOC and Description in BookFull

        [Fact]
        public void ThumbTocAndDescriptionAreKeptInBookFull()
        {
            var thumb = new byte[] { 1, 2, 3 };
            // Setting these values is expected to create a BookFull that points back to this Book;
            // the values can be read there and through the Book's own getters.
            var book = new Book { Thumb = thumb, TOC = "1. Start", Description = "About it" };

            Assert.NotNull(book.BookFull);
            Assert.Same(book, book.BookFull.Book);
            Assert.Equal(thumb, book.BookFull.Thumb);
            Assert.Equal("1. Start", book.BookFull.TOC);
            Assert.Equal("About it", book.BookFull.Description);
            Assert.Equal(thumb, book.Thumb);
            Assert.Equal("1. Start", book.TOC);
            Assert.Equal("About it", book.Description);
        }

        [Fact]
        public void WithoutBookFullTheGettersCreateNothing()
        {
            // Reading never creates a BookFull: without one, Thumb gives null, while TOC and
            // Description give the empty string.
            var book = new Book();
            Assert.Null(book.Thumb);
            Assert.Equal("", book.TOC);
            Assert.Equal("", book.Description);
            Assert.Null(book.BookFull);
        }
    }
}
