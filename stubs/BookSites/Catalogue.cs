// Part of the BookSites stand-in (stubs/BookSites): the books that the stand-in sites and the
// AWSECommerceService stand-in know, read from the catalogue.xml embedded in their assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BookSites
{
    public class CatalogueBook
    {
        public string Id, Volume, Isbn10, Isbn13, Title, Publisher, Date, Pages, Binding, Edition, Language;
        public string Price, Currency, Series, Rating, Description, Height, Length, Width, Weight;
        public List<string> Authors, Genres, Tags, Chapters;

        public string Year { get { return Date.Substring(0, 4); } }
    }

    public static class Catalogue
    {
        public static readonly List<CatalogueBook> Books = Load();

        private static List<CatalogueBook> Load()
        {
            var assembly = typeof(Catalogue).Assembly;
            string name = assembly.GetManifestResourceNames().First(n => n.EndsWith("catalogue.xml"));
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                return XDocument.Load(stream).Root.Elements("book").Select(b => new CatalogueBook
                {
                    Id = (string)b.Attribute("id"),
                    Volume = (string)b.Attribute("volume"),
                    Isbn10 = (string)b.Attribute("isbn10"),
                    Isbn13 = (string)b.Attribute("isbn13"),
                    Title = (string)b.Element("title"),
                    Publisher = (string)b.Element("publisher"),
                    Date = (string)b.Element("date"),
                    Pages = (string)b.Element("pages"),
                    Binding = (string)b.Element("binding"),
                    Edition = (string)b.Element("edition"),
                    Language = (string)b.Element("language"),
                    Price = (string)b.Element("price"),
                    Currency = (string)b.Element("price").Attribute("currency"),
                    Series = (string)b.Element("series"),
                    Rating = (string)b.Element("rating"),
                    Description = (string)b.Element("description"),
                    Height = (string)b.Element("size").Attribute("height"),
                    Length = (string)b.Element("size").Attribute("length"),
                    Width = (string)b.Element("size").Attribute("width"),
                    Weight = (string)b.Element("size").Attribute("weight"),
                    Authors = b.Elements("author").Select(e => e.Value).ToList(),
                    Genres = b.Elements("genre").Select(e => e.Value).ToList(),
                    Tags = b.Elements("tag").Select(e => e.Value).ToList(),
                    Chapters = b.Element("toc").Elements("chapter").Select(e => e.Value).ToList(),
                }).ToList();
            }
        }

        /// <summary>The book with this ISBN-10 or ISBN-13, hyphens and spaces ignored; or null.</summary>
        public static CatalogueBook ByIsbn(string isbn)
        {
            string plain = Regex.Replace(isbn ?? string.Empty, "[- ]", string.Empty);
            return Books.FirstOrDefault(b => string.Equals(b.Isbn10, plain, StringComparison.OrdinalIgnoreCase) || b.Isbn13 == plain);
        }

        /// <summary>The books whose title or authors hold every word of the query.</summary>
        public static List<CatalogueBook> ByWords(string query)
        {
            var words = Regex.Split(query ?? string.Empty, @"\W+").Where(w => w.Length > 0).ToList();
            if (words.Count == 0) { return new List<CatalogueBook>(); }
            return Books.Where(b => words.All(w => (b.Title + " " + string.Join(" ", b.Authors)).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }

        /// <summary>The book of an ISBN, or else the books that match the words.</summary>
        public static List<CatalogueBook> Find(string query)
        {
            var book = ByIsbn(query);
            return book != null ? new List<CatalogueBook> { book } : ByWords(query);
        }
    }
}
