// Part of the BookSites stand-in (stubs/BookSites): Bol.com, www.bol.com: the search results with
// their detail links (the query is the path segment between /Ntt/ and /Ntk/), the detail pages and the images
// of s.s-bol.com, in UTF-8.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BookSites
{
    public class Bol : Site
    {
        public override string[] Hosts { get { return new[] { "www.bol.com", "s.s-bol.com" }; } }

        public override Response Answer(Request request)
        {
            // Every path on s.s-bol.com gets the same blank GIF, whatever size or book the path
            // names, where the real image server sends that cover.
            if (request.Uri.Host == "s.s-bol.com") { return Response.Image(); }
            string[] parts = request.Path.Split('/');
            if (request.Path.StartsWith("/nl/s/boeken/zoekresultaten/Ntt/") && parts.Length > 7 && parts[7] == "Ntk")
            {
                var items = Catalogue.Find(Uri.UnescapeDataString(parts[6])).Select(b => string.Format(
                    "<li class=\"product\"><a class=\"link_title\" href=\"{0}\">{1}</a></li>\n", DetailPath(b), Response.Escape(b.Title)));
                return Page("Zoekresultaten", items.Any() ? "<ul class=\"search_results\">\n" + string.Concat(items) + "</ul>" : "<p>Helaas, er zijn geen resultaten gevonden.</p>");
            }
            CatalogueBook book = request.Path.StartsWith("/nl/p/") ? Catalogue.Books.FirstOrDefault(b => parts.Length > 4 && parts[4] == "100100" + b.Id) : null;
            if (book == null) { return null; }
            string image = "http://s.s-bol.com/imgbase0/imagebase/{0}/FC/" + book.Id + ".jpg";
            Func<string, string> mm = cm => Math.Round(double.Parse(cm, CultureInfo.InvariantCulture) * 10).ToString(CultureInfo.InvariantCulture);
            var html = new StringBuilder();
            html.AppendFormat("<h1 class=\"main_header\" property=\"v:fn\">{0}</h1>\n<dl class=\"product_heading\">\n<dt>Auteur</dt>\n<dd>{1}</dd>\n</dl>\n",
                Response.Escape(book.Title), string.Join(", ", book.Authors.Select(a => string.Format("<a href=\"/nl/s/boeken/zoekresultaten/Ntt/{0}/\">{1}</a>", Uri.EscapeDataString(a), Response.Escape(a)))));
            html.AppendFormat("<p class=\"small_details\">{3} | {1}&nbsp;pagina's | {2} | {0}</p>\n",
                DateTime.Parse(book.Date, CultureInfo.InvariantCulture).ToString("MMMM yyyy", new CultureInfo("nl-NL")), book.Pages, Response.Escape(book.Publisher), Response.Escape(book.Binding));
            html.AppendFormat("<strong class=\"price_tag price_tag_bol\" property=\"v:price\">{0}</strong>\n", book.Price.Replace('.', ','));
            html.AppendFormat("<img class=\"product_image_regular\" alt=\"{0}\" src=\"{1}\" />\n<a class=\"product_image_zoom\" href=\"{2}\">Vergroten</a>\n",
                Response.Escape(book.Title), string.Format(image, "regular"), string.Format(image, "large"));
            html.AppendFormat("<div id=\"js_product_description\" class=\"content_tab\">\n<h2>Beschrijving</h2>\n{0}\n<div class=\"specs\">\n<dl>\n", Response.Escape(book.Description));
            html.AppendFormat("<dt>Taal</dt>\n<dd>{0}</dd>\n<dt>Afmetingen</dt>\n<dd class=\"att\">{1}x{2}x{3} mm</dd>\n<dt>Gewicht</dt>\n<dd class=\"att\">{4} gr</dd>\n",
                book.Language, mm(book.Width), mm(book.Height), mm(book.Length), book.Weight);
            html.AppendFormat("<dt>ISBN10</dt>\n<dd>{0}</dd>\n<dt>ISBN13</dt>\n<dd>{1}</dd>\n</dl>\n<dl>\n<dt>Categorie&euml;n</dt>\n{2}</dl>\n</div>\n</div>",
                book.Isbn10, book.Isbn13, string.Concat(book.Genres.Select(g => string.Format(
                    "<dd><a href=\"/nl/l/boeken/N/8299/\">Boeken</a> <a href=\"/nl/l/boeken/N/8299+{0}/\">{1}</a></dd>\n", Regex.Replace(g, @"\W+", "-").ToLowerInvariant(), Response.Escape(g)))));
            return Page(book.Title, html.ToString());
        }

        private static string DetailPath(CatalogueBook book)
        {
            return "/nl/p/" + Uri.EscapeDataString(Regex.Replace(book.Title.ToLowerInvariant(), @"\W+", "-")) + "/100100" + book.Id + "/";
        }

        private static Response Page(string title, string body)
        {
            return Response.Html(string.Format("<!DOCTYPE html>\n<html lang=\"nl\"><head><meta charset=\"utf-8\"><title>{0} | bol.com</title></head>\n<body>\n{1}\n</body></html>",
                Response.Escape(title), body), Encoding.UTF8);
        }
    }
}
