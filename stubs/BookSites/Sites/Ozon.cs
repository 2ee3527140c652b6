// Part of the BookSites stand-in (stubs/BookSites): Ozon.ru: the SearchWebService of
// www.ozon.ru/webservice/webservice.asmx in UTF-8 (its searchText is either an ISBN, hyphenated,
// or title words percent-encoded in windows-1251), the detail pages /context/detail/id/ID in windows-1251, and the images of
// www.ozon.ru/multimedia and mmedia.ozon.ru.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BookSites
{
    public class Ozon : Site
    {
        public override string[] Hosts { get { return new[] { "www.ozon.ru", "mmedia.ozon.ru" }; } }

        public override Response Answer(Request request)
        {
            if (request.Uri.Host == "mmedia.ozon.ru" || request.Path.StartsWith("/multimedia/")) { return Response.Image(); }
            if (request.Path == "/webservice/webservice.asmx/SearchWebService")
            {
                string text = request.Query(Encoding.GetEncoding(1251))["searchText"];
                var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<SearchResult>\n");
                foreach (CatalogueBook b in Catalogue.Find(text))
                {
                    xml.AppendFormat("<SearchItems>\n<ID>{0}</ID>\n<Name>{1}</Name>\n<Author>{2}</Author>\n<Year>{3}</Year>\n{4}<Annotation>{5}</Annotation>\n",
                        b.Id, Response.Escape(b.Title), Response.Escape(string.Join(", ", b.Authors)), b.Year,
                        b.Currency == "RUB" ? "<Price>" + b.Price + "</Price>\n" : string.Empty, Response.Escape(b.Description));
                    xml.AppendFormat("<Picture>http://www.ozon.ru/multimedia/books_covers/c200/{0}.jpg</Picture>\n<ClientRatingValue>{1}</ClientRatingValue>\n<WeightAdded>{2}</WeightAdded>\n</SearchItems>\n",
                        b.Id, b.Rating, b.Weight);
                }
                return Response.Xml(xml.Append("</SearchResult>").ToString(), Encoding.UTF8);
            }
            Match id = Regex.Match(request.Path, @"^/context/detail/id/(\d+)/?$");
            CatalogueBook book = Catalogue.Books.FirstOrDefault(b => id.Success && b.Id == id.Groups[1].Value);
            if (book == null) { return null; }
            var html = new StringBuilder();
            html.AppendFormat("<html>\n<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=windows-1251\"><title>{0} | OZON.ru</title></head>\n<body>\n<h1>{0}</h1>\n", Response.Escape(book.Title));
            html.AppendFormat("<script>var detail = {{\"ID\":{0},\"Picture\":\"books_covers/{0}.jpg\"}};</script>\n", book.Id);
            for (int i = 0; i < book.Authors.Count; i++)
            {
                html.AppendFormat("<p><a href=\"/context/person/id/{0}{1}/\"><img src=\"//mmedia.ozon.ru/multimedia/persons/{0}{1}.jpg\" alt=\"{2}\" /></a></p>\n", book.Id, i, Response.Escape(book.Authors[i]));
            }
            html.AppendFormat("<p>Серия: <a href=\"/context/detail/id/{0}1/\" title=\"{1}\">{1}</a></p>\n<p>Издательство: <a href=\"/context/publisher/id/{0}2/\">{2}</a>, {3}</p>\n<p>ISBN {4}</p>\n<p>{5}-е издание</p>\n",
                book.Id, Response.Escape(book.Series), Response.Escape(book.Publisher), book.Year, WorldCat.Hyphenate(Isbn(book)), book.Edition);
            html.AppendFormat("<p>Теги: {0}</p>\n", string.Join(", ", book.Tags.Select(t => string.Format("<a href=\"/context/search/?TagName={0}\">{1}</a>", System.Web.HttpUtility.UrlEncode(t, Encoding.GetEncoding(1251)), Response.Escape(t)))));
            html.AppendFormat("<table class=\"annotation\"><tbody><tr><td>{0}</td></tr></tbody></table>\n", Response.Escape(book.Description));
            // The format is written as 60x90/16 for every book, whereas the real page gives each
            // book's own format; only the size in millimetres varies here.
            html.AppendFormat("<table class=\"specs\">\n<tr><td><span>Переплет</span></td><td><p>{0}</p></td></tr>\n<tr><td><span>Формат</span></td><td><p>60x90/16 ({1}x{2} мм)</p></td></tr>\n<tr><td><span>Страниц</span></td><td><p>{3} стр.</p></td></tr>\n</table>\n",
                Response.Escape(book.Binding), Mm(book.Length), Mm(book.Height), book.Pages);
            html.AppendFormat("<div class=\"catalog\"><h3>Каталог</h3>\n<ul>{0}</ul>\n</div>\n</body></html>",
                string.Concat(book.Genres.Select((g, i) => string.Format("<li><a href=\"/context/catalog/id/{0}{1}/\">{2}</a></li>", book.Id, i, Response.Escape(g)))));
            return Response.Html(html.ToString(), Encoding.GetEncoding(1251));
        }

        /// <summary>The ISBN that the detail page shows: the ISBN-10 before 2000, the ISBN-13 since.</summary>
        private static string Isbn(CatalogueBook book)
        {
            return string.CompareOrdinal(book.Date, "2000") < 0 ? book.Isbn10 : book.Isbn13;
        }

        private static string Mm(string cm)
        {
            return Math.Round(double.Parse(cm, CultureInfo.InvariantCulture) * 10).ToString(CultureInfo.InvariantCulture);
        }
    }
}
