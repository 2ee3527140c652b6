/*
 * Tests WebBook's derived properties and the XML writer that stores a book as an Item element.
 * Each test builds a WebBook from raw text fields and checks its parsed or formatted view. The
 * last test instead writes the book into a document from XML.CreateXML and inspects the element
 * order and values.
 */
using System;
using System.Linq;
using System.Xml;
using AmazonHelper;
using SoltaRia.AEM;
using Xunit;

namespace BookInfo.Tests.Helper
{
    public class WebBookTests
    {
        [Theory]
        [InlineData("2004-03-15", 2004, 3, 15)]
        [InlineData("2004-13-01", 1, 1, 1)]
        public void PubDateIsReadFromThePublicationDate(string text, int year, int month, int day)
        {
            // An unparseable date such as month 13 gives DateTime.MinValue rather than throwing.
            Assert.Equal(new DateTime(year, month, day), new WebBook { PublicationDate = text }.PubDate);
        }

        [Fact]
        public void RatingUiScalesTheRoundedRating()
        {
            // The rating is rounded, then divided by 5: 43.2 rounds to 43, giving 8.6, and
            // non-numeric text gives 0. Setting RatingUI multiplies back, so 8.6 stores "43".
            Assert.Equal(8.6, new WebBook { Rating = "43.2" }.RatingUI);
            Assert.Equal(0, new WebBook { Rating = "none" }.RatingUI);
            var book = new WebBook { RatingUI = 8.6 };
            Assert.Equal("43", book.Rating);
        }

        [Fact]
        public void ToStringShowsAuthorsThenTitle()
        {
            var book = new WebBook { Title = "Pride and Prejudice" };
            Assert.Equal("Pride and Prejudice", book.ToString());
            book.Authors.Add(new BaseAuthorInfo("Austen, Jane"));
            Assert.Equal("Jane Austen - Pride and Prejudice", book.ToString());
        }

        [Fact]
        public void SaveBaseBookInfoToXmlWritesTheItemInOrder()
        {
            var book = new WebBook { Title = " Emma ", ISBN = "0141439513", Publisher = "" };
            book.Authors.Add(new BaseAuthorInfo("Jane Austen") { ImageURL = "http://img/austen.jpg" });
            book.Authors.Add(new BaseAuthorInfo("Anon"));
            book.Authors.Add(new BaseAuthorInfo("") { ImageURL = "http://img/none.jpg" });
            book.Genres.Add("Fiction");
            XmlDocument xml = XML.CreateXML();
            // The 7 becomes the item's ID attribute.
            XML.SaveBaseBookInfoToXML(xml, book, 7);

            XmlElement item = (XmlElement)xml.DocumentElement.SelectSingleNode("Item");
            Assert.Equal("7", item.GetAttribute("ID"));
            // The author with an empty name is expected to be left out, so three added authors
            // give two Author elements. Every other element is written even when its property is
            // unset.
            Assert.Equal(new[] { "Title", "Author", "Author", "Language", "Genre", "Publisher", "Serie", "Edition", "ISBN", "ISBN13",
                "NumberOfPages", "PublicationDate", "Binding", "Weight", "Height", "Length", "Width", "FormattedPrice", "SmallImage",
                "DetailPageURL", "LargeImage", "LargeBackImage", "Description", "TOC", "Exception" },
                item.ChildNodes.Cast<XmlElement>().Select(e => e.Name));
            Assert.Equal("Emma", item["Title"].InnerText);
            Assert.Equal("http://img/austen.jpg", ((XmlElement)item.ChildNodes[1]).GetAttribute("ImageURL"));
            // An author without an image URL gets no ImageURL attribute at all.
            Assert.False(((XmlElement)item.ChildNodes[2]).HasAttribute("ImageURL"));
            Assert.Equal(string.Empty, item["Publisher"].InnerText);
        }
    }
}
