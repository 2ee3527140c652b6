// Part of the BookSites stand-in (stubs/BookSites): the xISBN service of xisbn.worldcat.org,
// its getMetadata and hyphen methods, for the catalogue's books.
using System.Linq;
using System.Text;

namespace BookSites
{
    public class WorldCat : Site
    {
        public override string[] Hosts { get { return new[] { "xisbn.worldcat.org" }; } }

        public override Response Answer(Request request)
        {
            const string prefix = "/webservices/xid/isbn/";
            if (!request.Path.StartsWith(prefix)) { return null; }
            string isbn = request.Path.Substring(prefix.Length);
            CatalogueBook book = Catalogue.ByIsbn(isbn);
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<rsp xmlns=\"http://worldcat.org/xid/isbn/\" ");
            if (book == null)
            {
                xml.Append("stat=\"unknownId\"/>");
            }
            else if (request["method"] == "hyphen")
            {
                xml.AppendFormat("stat=\"ok\">\n<isbn>{0}</isbn>\n</rsp>", Hyphenate(isbn.Replace("-", string.Empty)));
            }
            else
            {
                xml.AppendFormat("stat=\"ok\">\n<isbn url=\"http://www.worldcat.org/oclc/{0}?referer=xid\" publisher=\"{1}\" lang=\"{2}\" ed=\"{3}\" year=\"{4}\" title=\"{5}\" author=\"{6}.\">{7}</isbn>\n</rsp>",
                    book.Id, Response.Escape(book.Publisher), book.Language.Substring(0, 3).ToLowerInvariant(), book.Edition, book.Year,
                    Response.Escape(book.Title), Response.Escape(string.Join(", ", book.Authors)), book.Isbn10);
            }
            return Response.Xml(xml.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Hyphenates an ISBN of the one-digit registration groups: group, publisher (its length by
        /// the group's ranges), title, check digit.
        /// </summary>
        public static string Hyphenate(string isbn)
        {
            string prefix = isbn.Length == 13 ? isbn.Substring(0, 3) + "-" : string.Empty;
            string body = isbn.Substring(prefix.Length == 0 ? 0 : 3);
            int start = int.Parse(body.Substring(1, 7));
            // These are the publisher ranges of registration group 0, used here whatever the group
            // digit is, whereas the real hyphen method follows each group's own ranges (group 1's
            // differ, for one).
            int[] limits = { 2000000, 7000000, 8500000, 9000000, 9500000, 10000000 };
            int publisherLength = 2 + limits.TakeWhile(l => start >= l).Count();
            return prefix + body.Substring(0, 1) + "-" + body.Substring(1, publisherLength) + "-"
                + body.Substring(1 + publisherLength, 8 - publisherLength) + "-" + body.Substring(9);
        }
    }
}
