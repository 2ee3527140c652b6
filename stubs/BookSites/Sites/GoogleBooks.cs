// Part of the BookSites stand-in (stubs/BookSites): Google Books, books.google.com: the Books Data
// API's Atom volumes feed (q, start-index, max-results, with its openSearch figures), one volume
// by its 12-character id (CatalogueBook.Volume), the front and back cover pages and the cover
// images and thumbnails, in UTF-8.
using System.Linq;
using System.Text;

namespace BookSites
{
    public class GoogleBooks : Site
    {
        private const string Namespaces = "xmlns=\"http://www.w3.org/2005/Atom\" xmlns:openSearch=\"http://a9.com/-/spec/opensearchrss/1.0/\" " +
            "xmlns:gbs=\"http://schemas.google.com/books/2008\" xmlns:dc=\"http://purl.org/dc/terms\" xmlns:gd=\"http://schemas.google.com/g/2005\"";

        public override string[] Hosts { get { return new[] { "books.google.com" }; } }

        public override Response Answer(Request request)
        {
            const string feed = "/books/feeds/volumes";
            if (request.Path == "/books/content" || request["img"] == "1") { return Response.Image(); }
            if (request.Path == feed)
            {
                int start = int.Parse(request["start-index"] ?? "1"), max = int.Parse(request["max-results"] ?? "10");
                var books = Catalogue.Find(request["q"]);
                return Response.Xml(string.Format("<?xml version='1.0' encoding='UTF-8'?><feed {0}><id>http://www.google.com/books/feeds/volumes</id>" +
                    "<title type='text'>Search results for {1}</title><openSearch:totalResults>{2}</openSearch:totalResults>" +
                    "<openSearch:startIndex>{3}</openSearch:startIndex><openSearch:itemsPerPage>{4}</openSearch:itemsPerPage>{5}</feed>",
                    Namespaces, Response.Escape(request["q"]), books.Count, start, max, string.Concat(books.Skip(start - 1).Take(max).Select(b => Entry(b, string.Empty)))), Encoding.UTF8);
            }
            string id = request.Path.StartsWith(feed + "/") ? request.Path.Substring(feed.Length + 1) : request["id"];
            CatalogueBook book = Catalogue.Books.FirstOrDefault(b => b.Volume == id);
            if (book == null) { return null; }
            if (request.Path != "/books") { return Response.Xml("<?xml version='1.0' encoding='UTF-8'?>" + Entry(book, " " + Namespaces), Encoding.UTF8); }
            return Response.Html(string.Format("<!DOCTYPE html><html><head><meta name=\"description\" content=\"{0}\"><title>{1} - Google Books</title>\n" +
                "<style>#viewport{{background-image:url(\"http://books.google.com/books/content?id={2}&printsec={3}&img=1&zoom=3\");}}\n#toolbar{{background-image:url(\"http://books.google.com/googlebooks/images/toolbar.png\");}}</style></head>\n" +
                "<body><div id=\"viewport\"></div></body></html>", Response.Escape(book.Description), Response.Escape(book.Title), book.Volume,
                request["printsec"] == "backcover" ? "backcover" : "frontcover"), Encoding.UTF8);
        }

        private static string Entry(CatalogueBook b, string namespaces)
        {
            var xml = new StringBuilder();
            xml.AppendFormat("<entry{0}><id>http://www.google.com/books/feeds/volumes/{1}</id><title type='text'>{2}</title>", namespaces, b.Volume, Response.Escape(b.Title));
            xml.AppendFormat("<link rel='http://schemas.google.com/books/2008/thumbnail' type='image/x-unknown' href='http://books.google.com/books?id={0}&amp;printsec=frontcover&amp;img=1&amp;zoom=5'/>", b.Volume);
            xml.AppendFormat("<link rel='http://schemas.google.com/books/2008/info' type='text/html' href='http://books.google.com/books?id={0}'/>", b.Volume);
            // Every volume is marked view_partial here, whereas the real Books Data API gives each
            // volume its own viewability, such as view_no_pages or view_all_pages.
            xml.AppendFormat("<gd:rating min='1' max='5' average='{0}'/><gbs:viewability value='http://schemas.google.com/books/2008#view_partial'/>", b.Rating);
            xml.Append(string.Concat(b.Authors.Select(a => "<dc:creator>" + Response.Escape(a) + "</dc:creator>")));
            xml.AppendFormat("<dc:date>{0}</dc:date><dc:description>{1}</dc:description><dc:format>{2} pages</dc:format><dc:format>book</dc:format>",
                b.Date, Response.Escape(b.Description), b.Pages);
            xml.AppendFormat("<dc:identifier>{0}</dc:identifier><dc:identifier>ISBN:{1}</dc:identifier><dc:identifier>ISBN:{2}</dc:identifier>", b.Volume, b.Isbn10, b.Isbn13);
            xml.AppendFormat("<dc:language>{0}</dc:language><dc:publisher>{1}</dc:publisher>", b.Language.Substring(0, 2).ToLowerInvariant(), Response.Escape(b.Publisher));
            xml.Append(string.Concat(b.Genres.Select(g => "<dc:subject>" + Response.Escape(g) + "</dc:subject>")));
            return xml.AppendFormat("<dc:title>{0}</dc:title></entry>", Response.Escape(b.Title)).ToString();
        }
    }
}
