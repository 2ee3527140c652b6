// Part of the BookSites stand-in (stubs/BookSites): the Amazon stores' web pages that AmazonBase
// reads, on www.amazon.com, .ca, .de, .fr, .cn, .it, .jp and .co.uk, each in its store's encoding:
// the look-inside book data (service-data?method=getBookData, JSON with the page list under the
// store's cover labels, non-ASCII as \u escapes, and the page images), the look-inside reader page
// (sitbBookData and si_imageMetadata lines), the tags page, the authors' entity teaser, and the
// detail page /dp/{ASIN} with its category block under the store's heading; and the images of
// ecx.images-amazon.com. The ASIN is the ISBN-10. A book that is not in English has no front
// cover in its look-inside, so only its reader page shows the cover.
using System;
using System.Linq;
using System.Text;

namespace BookSites
{
    public class Amazon : Site
    {
        private const string Images = "http://ecx.images-amazon.com/images/I/";

        /// <summary>Host, encoding, front and back cover labels, category heading.</summary>
        private static readonly string[][] Stores =
        {
            new[] { "www.amazon.com", "utf-8", "Front Cover", "Back Cover", "Look for Similar Items by Category" },
            new[] { "www.amazon.ca", "utf-8", "Front Cover", "Back Cover", "Look for Similar Items by Category" },
            new[] { "www.amazon.co.uk", "utf-8", "Front Cover", "Back Cover", "Look for Similar Items by Category" },
            new[] { "www.amazon.de", "iso-8859-1", "Buchdeckel", "Rückseite", "Ähnliche Artikel finden" },
            new[] { "www.amazon.it", "iso-8859-1", "Copertina", "Quarta di copertina", "Ricerca articoli simili per categoria" },
            new[] { "www.amazon.fr", "iso-8859-15", "Couverture", "Quatrième de couverture", "Rechercher des articles similaires par rubrique" },
            new[] { "www.amazon.cn", "utf-8", "封面", "封底", "查找其它相似商品" },
            new[] { "www.amazon.jp", "shift_jis", "表紙", "裏表紙", "関連商品を探す" },
        };

        public override string[] Hosts
        {
            get { return Stores.Select(s => s[0]).Concat(new[] { "ecx.images-amazon.com" }).ToArray(); }
        }

        public override Response Answer(Request request)
        {
            if (request.Uri.Host == "ecx.images-amazon.com") { return Response.Image(); }
            string[] store = Stores.First(s => s[0] == request.Uri.Host.ToLowerInvariant());
            Encoding encoding = Encoding.GetEncoding(store[1]);
            string path = request.Path, host = "http://" + store[0];
            string asin = path == "/gp/search-inside/service-data" && request["method"] == "getBookData" ? request["asin"]
                : path == "/gp/product/features/entity-teaser/books-entity-teaser-ajax.html" ? request["ASIN"]
                : new[] { "/reader/", "/gp/rcxll/dpview/", "/dp/" }.Where(path.StartsWith).Select(p => path.Substring(p.Length)).FirstOrDefault();
            CatalogueBook book = asin == null ? null : Catalogue.Books.FirstOrDefault(b => b.Isbn10 == asin);
            if (book == null) { return null; }

            // The look-inside pages: the front cover, the chapters, the back cover.
            var pages = book.Chapters.Select((c, i) => Tuple.Create(c, 11 + 20 * i)).ToList();
            if (book.Language == "English") { pages.Insert(0, Tuple.Create(store[2], 1)); }
            pages.Add(Tuple.Create(store[3], int.Parse(book.Pages)));
            string data = string.Format("{{\"ASIN\":\"{0}\",\"title\":\"{1}\",\"litbPages\":[{2}],\"largeImageUrls\":{{{3}}}}}", book.Isbn10, Json(book.Title),
                string.Join(",", pages.Select(p => string.Format("[\"{0}\",{1},1]", Json(p.Item1), p.Item2))),
                string.Join(",", pages.Select(p => string.Format("\"{0}\":\"{1}{2}.{0}._SCLZZZZZZZ_.jpg\"", p.Item2, Images, book.Isbn10))));

            if (path.StartsWith("/gp/search-inside/")) { return Response.Text(data, "application/json", encoding); }
            string html;
            if (path.StartsWith("/reader/"))
            {
                var images = new[] { Images + book.Isbn10 + "._SX500_.jpg" }.Concat(pages.Select(p => Images + book.Isbn10 + "." + p.Item2 + "._SCLZZZZZZZ_.jpg"));
                html = string.Format("<title>{0}: Look Inside</title>\n<script type=\"text/javascript\">\nvar sitbBookData = {1};\nvar si_imageMetadata = new Array();\n{2}</script>\n" +
                    "</head><body><div id=\"sitbReaderFrame\"></div>", Response.Escape(book.Title), data,
                    string.Concat(images.Select((src, i) => string.Format("si_imageMetadata[{0}] = new Object();\nsi_imageMetadata[{0}].src = '{1}';\n", i, src))));
            }
            else if (path.StartsWith("/gp/rcxll/"))
            {
                html = "<title>Tags Customers Associate with This Product</title></head><body>\n<div id=\"tagContentHolder\">\n" + string.Concat(book.Tags.Select(t => string.Format(
                    "<span class=\"tag\"><a href=\"{0}/tag/{1}/ref=tag_dpv_cust_itdp_t\">{2}</a></span>\n", host, Uri.EscapeDataString(t), Response.Escape(t)))) + "</div>";
            }
            else if (path.StartsWith("/gp/product/"))
            {
                html = "</head><body>\n" + string.Concat(book.Authors.Select((a, i) => string.Format(
                    "<div class=\"entityTeaser\"><a href=\"{0}/e/{1}{2}\"><img src=\"{3}{1}-{2}._SX100_.jpg\" alt=\"{4}\" width=\"100\" height=\"100\" border=\"0\" /></a>\n" +
                    "<a href=\"{0}/e/{1}{2}\">{4}</a></div>\n", host, book.Isbn10, i, Images, Response.Escape(a))));
            }
            else
            {
                html = string.Format("<title>{0}: {1}</title></head><body>\n<h1 class=\"parseasinTitle\"><span id=\"btAsinTitle\">{0}</span></h1>\n" +
                    "<div class=\"bucket\">\n<h2>{2}</h2>\n<div class=\"content\">\n<ul>\n<li>{3}</li>\n</ul>\n</div>\n</div>", Response.Escape(book.Title),
                    Response.Escape(string.Join(", ", book.Authors)), store[4], string.Join(" &rsaquo; ", book.Genres.Select((g, i) => string.Format(
                        "<a href=\"{0}/b/ref=dp_brlad_entry?ie=UTF8&amp;node={1}\">{2}</a>", host, 1000 + i, Response.Escape(g)))));
            }
            return Response.Html(string.Format("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset={0}\" />\n{1}\n</body></html>", store[1], html), encoding);
        }

        /// <summary>A JSON string's text: quotes and backslashes escaped, and non-ASCII as \u escapes.</summary>
        private static string Json(string text)
        {
            return string.Concat(text.Select(c => c == '"' || c == '\\' ? "\\" + c : c > 127 ? string.Format("\\u{0:x4}", (int)c) : c.ToString()));
        }
    }
}
