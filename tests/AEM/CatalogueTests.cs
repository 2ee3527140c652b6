/*
 * Tests the catalogue's domain helpers. They cover flattening a genre tree, turning an author's
 * "Last, First" name around, joining a book's authors, choosing the file name a book is saved
 * under, and ordering logical drives. Each test builds plain objects in memory and checks the
 * returned values, and the tests share no state.
 */
using System.Collections.Generic;
using System.Linq;
using SoltaRia.AEM;
using SoltaRia.AEM.Domain;
using Xunit;

namespace BookInfo.Tests.AEM
{
    public class GenreTests
    {
        [Fact]
        public void ChildGenresAreTheGenreThenItsDescendantsDepthFirst()
        {
            var root = new Genre { Name = "Books" };
            var it = new Genre { Name = "IT", ParentGenre = root };
            // This genre and the next are never stored in a variable, yet both are expected in the
            // root's list. So setting ParentGenre alone must register a child with its parent.
            new Genre { Name = "Prog", ParentGenre = it };
            new Genre { Name = "Novel", ParentGenre = root };

            // The expected order is depth-first pre-order: a genre comes before its children, and
            // IT's subtree is finished before its sibling Novel.
            Assert.Equal(new[] { "Books", "IT", "Prog", "Novel" }, root.GetChildGenres().Select(g => g.Name));
            Assert.Equal(new[] { "IT", "Prog" }, it.GetChildGenres().Select(g => g.Name));
        }
    }

    public class AuthorTests
    {
        [Fact]
        public void ViseVersaTurnsAnAuthorsLastFirstIntoFirstLast()
        {
            // This passes the Author itself, while the theory below uses the string form on a
            // name.
            Assert.Equal("John Smith", Author.ViseVersa(new Author { Name = "Smith, John" }));
        }

        [Theory]
        [InlineData("Smith , John ", "John Smith")]
        [InlineData("A, B, C", "B A")]    // only the first two comma parts
        [InlineData("Plato", "Plato")]
        [InlineData(null, "")]
        public void ViseVersaOfAName(string name, string expected)
        {
            Assert.Equal(expected, Author.ViseVersa(name));
        }
    }

    public class BaseBookInfoTests
    {
        [Fact]
        public void AuthorsToStringJoinsTheAuthorsFirstNameFirst()
        {
            var info = new BaseBookInfo();
            info.Authors.Add(new BaseAuthorInfo("Tolstoy, Leo"));
            // The null entry is expected to be skipped without an empty name or a stray separator,
            // and the padded name is expected to come out trimmed.
            info.Authors.Add(null);
            info.Authors.Add(new BaseAuthorInfo(" Pushkin "));
            Assert.Equal("Leo Tolstoy, Pushkin", info.AuthorsToString());
            Assert.Equal("Leo Tolstoy, Pushkin", info.AllAuthors);
        }

        [Theory]
        [InlineData("9780306406157", "0306406152", "9780306406157")]
        [InlineData(null, "0306406152", "0306406152")]
        [InlineData(null, null, "cover")]                       // not the title
        [InlineData("978/0306406157", null, "9780306406157")]   // characters not allowed in a file name go
        public void SavingNameIsIsbn13ThenIsbn10ThenCover(string isbn13, string isbn10, string expected)
        {
            // Title is set in every case, so the "cover" row shows the title is not used even when
            // both ISBNs are missing.
            var info = new BaseBookInfo { Title = "A Title", ISBN13 = isbn13, ISBN10 = isbn10 };
            Assert.Equal(expected, info.GetSavingName());
        }
    }

    public class LogicalDriveTests
    {
        [Fact]
        public void DrivesSortByLetter()
        {
            var drives = new List<LogicalDrive>
            {
                new LogicalDrive { Letter = "E:" }, new LogicalDrive { Letter = "C:" }, new LogicalDrive { Letter = "D:" }
            };
            drives.Sort();
            Assert.Equal(new[] { "C:", "D:", "E:" }, drives.Select(d => d.Letter));
        }

        [Fact]
        public void ComparingWithSomethingElseGivesMinusOne()
        {
            var drive = new LogicalDrive { Letter = "C:" };
            // A string argument is expected to compare as -1 rather than throw, even when it
            // equals the drive's letter.
            Assert.Equal(-1, drive.CompareTo("C:"));
        }
    }
}
