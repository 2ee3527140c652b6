using SoltaRia.AEM;
using Xunit;

namespace BookInfo.Tests.AEM
{
    public class IsbnTests
    {
        [Fact]
        public void AValidIsbnIsRecognisedAndConvertedBothWays()
        {
            Assert.True(ISBN.CheckISBN10("0306406152"));
            Assert.True(ISBN.CheckISBN13("9780306406157"));
            Assert.Equal("9780306406157", ISBN.ConvertISBN10toISBN13("0306406152"));
            Assert.Equal("0306406152", ISBN.ConvertISBN13toISBN10("9780306406157"));
        }

        [Fact]
        public void AnIsbnIsFoundInAFileName()
        {
            Assert.Equal("0306406152", ISBN.GetISBNfromFileName("Smith - Data Structures (0-306-40615-2).pdf"));
        }

        [Theory]
        [InlineData("0-306-40615-2", true)]   // hyphens are ignored
        [InlineData("0 306 40615 2", true)]   // and so are spaces
        [InlineData("080442957X", true)]      // X stands for 10
        [InlineData("080442957x", true)]
        [InlineData("080442957Х", true)]      // Cyrillic Х, typed on a Russian layout
        [InlineData("3064061070", true)]      // sum divisible by 11: check digit 0
        [InlineData("0306406153", false)]     // wrong check digit
        [InlineData("030640615", false)]      // too short
        [InlineData("03064A6152", false)]     // a letter among the digits
        [InlineData("030640615Y", false)]     // a letter other than X at the end
        [InlineData("0123456789", false)]     // placeholder number, although its sum is right
        [InlineData("9780306404", false)]     // 978 at the start, although its sum is right
        [InlineData(null, false)]
        public void CheckIsbn10(string isbn, bool valid)
        {
            Assert.Equal(valid, ISBN.CheckISBN10(isbn));
        }

        [Theory]
        [InlineData("978-0-306-40615-7", true)]
        [InlineData("9783161484100", true)]   // sum a multiple of 10: check digit 0
        [InlineData("9791234567896", true)]   // 979 prefix
        [InlineData("9780306406158", false)]  // wrong check digit
        [InlineData("9770306406158", false)]  // neither 978 nor 979, although its sum is right
        [InlineData("9780123456786", false)]  // placeholder number
        [InlineData("9789780306403", false)]  // doubled 978 prefix
        [InlineData("978030640615X", false)]  // non-digit check character
        [InlineData("97803064A6157", false)]  // non-digit among the first twelve
        [InlineData("978030640615", false)]   // too short
        [InlineData(null, false)]
        public void CheckIsbn13(string isbn, bool valid)
        {
            Assert.Equal(valid, ISBN.CheckISBN13(isbn));
        }

        [Theory]
        [InlineData("0-306-40615-2", "9780306406157")]
        [InlineData("316148410X", "9783161484100")]  // new check digit 0, not 10
        [InlineData("0306406150", "9780306406157")]  // the old check digit is not verified
        [InlineData("03064A6152", "")]
        [InlineData("030640615", "")]
        [InlineData(null, "")]
        public void ConvertIsbn10ToIsbn13(string isbn10, string expected)
        {
            Assert.Equal(expected, ISBN.ConvertISBN10toISBN13(isbn10));
        }

        [Theory]
        [InlineData("978-0-306-40615-7", "0306406152")]
        [InlineData("9780804429573", "080442957X")]  // check value 10 is written X
        [InlineData("9783064061071", "3064061070")]  // check value 11 is written 0
        [InlineData("9791234567896", "")]            // 979 has no ISBN-10
        [InlineData("97803064A6157", "")]
        [InlineData("978030640615", "")]
        [InlineData(null, "")]
        public void ConvertIsbn13ToIsbn10(string isbn13, string expected)
        {
            Assert.Equal(expected, ISBN.ConvertISBN13toISBN10(isbn13));
        }

        [Theory]
        [InlineData("9780306406157.pdf", "9780306406157")]
        [InlineData("book 080442957X.epub", "080442957X")]
        [InlineData("0306406152 and 080442957X.pdf", "080442957X")]            // the last valid ISBN-10 wins
        [InlineData("0306406152 978-0-8044-2957-3.pdf", "9780804429573")]      // an ISBN-13 beats an ISBN-10
        [InlineData("9780306406158 9780804429573.pdf", "9780804429573")]       // an invalid ISBN-13 is skipped
        [InlineData("0306406153.pdf", "")]                                      // invalid check digit
        [InlineData("no number here.pdf", "")]
        [InlineData(null, "")]
        public void IsbnFromFileName(string fileName, string expected)
        {
            Assert.Equal(expected, ISBN.GetISBNfromFileName(fileName));
        }
    }
}
