// Part of the BookSites stand-in (stubs/BookSites): the ISBNdb.com XML API, isbndb.com/api:
// books.xml by isbn or title with the requested results (details, texts, subjects, authors) and
// publishers.xml by publisher_id, in UTF-8; an empty access_key gets the service's error.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BookSites
{
    public class Isbndb : Site
    {
        public override string[] Hosts { get { return new[] { "isbndb.com" }; } }

        public override Response Answer(Request request)
        {
            var query = request.Query(Encoding.UTF8);
            string value = query["value1"];
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ISBNdb server_time=\"" + DateTime.UtcNow.ToString("s") + "\">\n");
            // Any non-empty access_key passes here, whereas the real service accepts only a
            // registered key and answers any other key with this error.
            if (string.IsNullOrEmpty(query["access_key"]))
            {
                xml.Append("<ErrorMessage>Access key error</ErrorMessage>\n");
            }
            else if (request.Path == "/api/publishers.xml")
            {
                var names = Catalogue.Books.Select(b => b.Publisher).Distinct().Where(p => Slug(p) == value).ToList();
                // Here and in the BookList below, page_size and page_number are fixed and every
                // match is listed at once, so shown_results equals total_results; the real API
                // pages its results ten at a time.
                xml.AppendFormat("<PublisherList total_results=\"{0}\" page_size=\"10\" page_number=\"1\" shown_results=\"{0}\">\n", names.Count);
                foreach (string name in names)
                {
                    xml.AppendFormat("<PublisherData publisher_id=\"{0}\">\n<Name>{1}</Name>\n<Details location=\"\" />\n</PublisherData>\n", Slug(name), Response.Escape(name));
                }
                xml.Append("</PublisherList>\n");
            }
            else if (request.Path == "/api/books.xml")
            {
                var results = (query["results"] ?? string.Empty).Split(',');
                var books = query["index1"] == "isbn" ? new[] { Catalogue.ByIsbn(value) }.Where(b => b != null).ToList() : Catalogue.ByWords(value);
                xml.AppendFormat("<BookList total_results=\"{0}\" page_size=\"10\" page_number=\"1\" shown_results=\"{0}\">\n", books.Count);
                Func<string, string> inches = cm => (double.Parse(cm, CultureInfo.InvariantCulture) / 2.54).ToString("0.0", CultureInfo.InvariantCulture) + "&quot;";
                foreach (CatalogueBook b in books)
                {
                    xml.AppendFormat("<BookData book_id=\"{0}\" isbn=\"{1}\" isbn13=\"{2}\">\n<Title>{3}</Title>\n<TitleLong></TitleLong>\n<AuthorsText>{4}</AuthorsText>\n<PublisherText publisher_id=\"{5}\">{6}</PublisherText>\n",
                        Slug(b.Title), b.Isbn10, b.Isbn13, Response.Escape(b.Title), Response.Escape(string.Join(", ", b.Authors)), Slug(b.Publisher), Response.Escape(b.Publisher));
                    if (results.Contains("details"))
                    {
                        xml.AppendFormat("<Details edition_info=\"{0}; {1}\" language=\"{2}\" physical_description_text=\"{3}x{4}x{5}; {6} lb; {7} pages\" />\n",
                            Response.Escape(b.Binding), b.Date, b.Language.Substring(0, 3).ToLowerInvariant(), inches(b.Height), inches(b.Length), inches(b.Width),
                            (double.Parse(b.Weight, CultureInfo.InvariantCulture) / 453.6).ToString("0.0", CultureInfo.InvariantCulture), b.Pages);
                    }
                    if (results.Contains("texts")) { xml.AppendFormat("<Summary>{0}</Summary>\n<Notes></Notes>\n<UrlsText></UrlsText>\n<AwardsText></AwardsText>\n", Response.Escape(b.Description)); }
                    if (results.Contains("subjects")) { xml.AppendFormat("<Subjects>\n{0}</Subjects>\n", string.Concat(b.Genres.Select(g => string.Format("<Subject subject_id=\"{0}\">{1}</Subject>\n", Slug(g), Response.Escape(g))))); }
                    if (results.Contains("authors")) { xml.AppendFormat("<Authors>\n{0}</Authors>\n", string.Concat(b.Authors.Select(a => string.Format("<Person person_id=\"{0}\">{1}</Person>\n", Slug(a), Response.Escape(a))))); }
                    xml.Append("</BookData>\n");
                }
                xml.Append("</BookList>\n");
            }
            else
            {
                return null;
            }
            return Response.Xml(xml.Append("</ISBNdb>").ToString(), Encoding.UTF8);
        }

        private static string Slug(string text)
        {
            return Regex.Replace(text.ToLowerInvariant(), @"\W+", "_").Trim('_');
        }
    }
}
