/*
 * Tests the IDataErrorInfo validation of the domain entities. The indexer gives the message for
 * one property and Error gives it for the whole object, and both are empty when the object is
 * valid. Some expected texts are looked up from the Strings resources by name, and others are
 * English literals.
 */
using System.ComponentModel;
using System.Linq;
using SoltaRia.AEM.Domain;
using SoltaRia.AEM.Resources;
using Xunit;

namespace BookInfo.Tests.AEM
{
    public class ValidationTests
    {
        /// <summary>
        /// Looks a text up by its resource name in the same culture Strings uses. This lets a
        /// theory pass resource names as plain strings.
        /// </summary>
        private static string Text(string resourceName)
        {
            return Strings.ResourceManager.GetString(resourceName, Strings.Culture);
        }

        [Fact]
        public void AnEmptyTitleIsReported()
        {
            IDataErrorInfo book = new Book { Title = "" };
            Assert.Equal(Strings.TitleMandatory, book["Title"]);
            Assert.Equal(Strings.TitleMandatory, book.Error);
        }

        [Fact]
        public void ANewBookIsValid()
        {
            // A Book whose Title was never set is expected to report no error, unlike a Book whose
            // Title was set to an empty string.
            IDataErrorInfo book = new Book();
            Assert.Equal("", book.Error);
            Assert.Equal("", book["Title"]);
        }

        [Theory]
        [InlineData(" ", 3, "The title is mandatory.")]   // whitespace only
        [InlineData("t", 250, "")]                         // at the limit
        [InlineData("t", 251, "The field Title must be at most 250 characters long.")]
        public void TitleRules(string fill, int count, string expected)
        {
            // Builds the title by repeating fill count times. For example, "t" repeated 251 times
            // gives 251 characters, one past the 250 limit.
            IDataErrorInfo book = new Book { Title = string.Concat(Enumerable.Repeat(fill, count)) };
            Assert.Equal(expected, book["Title"]);
        }

        [Theory]
        [InlineData("Genre", "GenreMandatory")]
        [InlineData("Publisher", "PublisherMandatory")]
        [InlineData("Series", "SeriesMandatory")]
        [InlineData("Tag", "AuthorMandatory")]   // ITag names the author text; there is no tag text
        [InlineData("Author", "AuthorMandatory")]
        public void AMissingNameIsReportedWithItsText(string entity, string resourceName)
        {
            IDataErrorInfo named = Named(entity, "");
            Assert.Equal(Text(resourceName), named["Name"]);
            Assert.Equal(Text(resourceName), named.Error);
            Assert.Equal("", Named(entity, "Some name")["Name"]);
        }

        [Fact]
        public void AnOverLongNameIsReported()
        {
            // Names allow 100 characters, so 101 is reported and exactly 100 is not.
            Assert.Equal("The field Name must be at most 100 characters long.", Named("Genre", new string('g', 101))["Name"]);
            Assert.Equal("", Named("Genre", new string('g', 100))["Name"]);
        }

        /// <summary>
        /// Maps an entity name to a new object with the given Name. Any unmatched name, "Author"
        /// included, falls through to the Author default.
        /// </summary>
        private static IDataErrorInfo Named(string entity, string name)
        {
            switch (entity)
            {
                case "Genre": return new Genre { Name = name };
                case "Publisher": return new Publisher { Name = name };
                case "Series": return new Series { Name = name };
                case "Tag": return new Tag { Name = name };
                default: return new Author { Name = name };
            }
        }
    }
}
