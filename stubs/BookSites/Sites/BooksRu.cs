// Part of the BookSites stand-in (stubs/BookSites): the Books.ru store, www.books.ru: its search
// (text queries arrive as percent-encoded windows-1251; an ISBN that it knows answers the book's
// page itself, as the store's redirect to it did), the book pages, the contents pages and the
// cover images, in UTF-8.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BookSites
{
    public class BooksRu : Site
    {
        public override string[] Hosts { get { return new[] { "www.books.ru" }; } }

        public override Response Answer(Request request)
        {
            // Any path under /img/ gets the same blank GIF, not the cover of the book whose Id the
            // path names.
            if (request.Path.StartsWith("/img/")) { return Response.Image(); }
            if (request.Path == "/shop/search")
            {
                string query = request.Query(Encoding.GetEncoding(1251))["query"];
                CatalogueBook found = Catalogue.ByIsbn(query);
                if (found != null) { return Page(found); }
                var items = Catalogue.ByWords(query).Select(b => string.Format(
                    "<li><a href=\"http://www.books.ru/books/{0}/\" title='{1}'>{1}</a> <a href=\"http://www.books.ru/books/{0}/comments/\" title='Отзывы'>Отзывы</a></li>\n",
                    b.Id, Response.Escape(b.Title)));
                return Html("Поиск", items.Any() ? "<ul class=\"search_results\">\n" + string.Concat(items) + "</ul>" : "<p>По вашему запросу ничего не найдено.</p>");
            }
            Match id = Regex.Match(request.Path, @"^/(?:shop/books|books)/(\d+)/?$");
            CatalogueBook book = Catalogue.Books.FirstOrDefault(b => b.Id == (id.Success ? id.Groups[1].Value : request["id"]));
            if (book == null) { return null; }
            if (request.Path == "/contents")
            {
                return Response.Html("<html><body><ol>" + string.Concat(book.Chapters.Select(c => "<li>" + Response.Escape(c) + "</li>")) + "</ol></body></html>", Encoding.UTF8);
            }
            return id.Success ? Page(book) : null;
        }

        private static Response Page(CatalogueBook book)
        {
            Func<string, string, string> row = (name, value) => string.Format("<tr><td>{0}:</td>\n<td>{1}</td></tr>\n", name, value);
            var html = new StringBuilder();
            html.AppendFormat("<div class=\"breadcrumbs\">{0}</div>\n<h1>{1}</h1>\n<p>{2}</p>\n",
                string.Join(" &raquo; ", book.Genres.Select((g, i) => string.Format("<a href=\"/shop/catalog/{0}{1}/\" title='{2}' >{2}</a>", book.Id, i, Response.Escape(g)))),
                Response.Escape(book.Title),
                string.Join(", ", book.Authors.Select((a, i) => string.Format("<a href=\"http://www.books.ru/author/{0}{1}/\" class=\"color-blue\" title='{2}'>{2}</a>", book.Id, i, Response.Escape(a)))));
            html.AppendFormat("<div id=\"product_preview_big\">\n<img src=\"http://www.books.ru/img/{0}.jpg\" alt=\"\" /></div>\n<table>\n", book.Id);
            html.Append(row("Издательство", string.Format("<a href=\"/shop/publisher/{0}/\" title='Издательство {1}'>{1}</a>", book.Id, Response.Escape(book.Publisher))));
            html.Append(row("Серия", string.Format("<a href=\"/shop/series/{0}/\" title='Серия {1}'>{1}</a>", book.Id, Response.Escape(book.Series))));
            html.Append(row("Дата выхода", DateTime.Parse(book.Date, CultureInfo.InvariantCulture).ToString("MMMM yyyy", new CultureInfo("ru-RU"))));
            html.Append(row("Объём", book.Pages + " страниц"));
            html.Append(row("Масса", book.Weight + " г"));
            html.Append(row("Размеры (высота, ширина, толщина), см", book.Height + "x" + book.Length + "x" + book.Width));
            html.Append(row("Обложка", Response.Escape(book.Binding)));
            html.AppendFormat("</table>\n<p>ISBN {0}</p>\n", WorldCat.Hyphenate(book.Isbn13));
            if (book.Currency == "RUB") { html.AppendFormat("<p class=\"price\"><span class=\"yspan\">{0}<span class=\"ticker\">р.</span></span></p>\n", book.Price); }
            html.AppendFormat("<a href='javascript:sod({0})' class=\"dotted\"><b>Содержание</b></a>\n<div class=\"all_note\" style=\"display: none;\">{1}</div>", book.Id, Response.Escape(book.Description));
            return Html(book.Title, html.ToString());
        }

        private static Response Html(string title, string body)
        {
            return Response.Html(string.Format("<html>\n<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><title>{0} - Books.ru</title></head>\n<body>\n{1}\n</body></html>",
                Response.Escape(title), body), Encoding.UTF8);
        }
    }
}
