// Part of the BookSites stand-in (stubs/BookSites): Barnes & Noble, barnesandnoble.com: the ISBN
// inquiry (product) page, the title search results with their ean= links, the image viewer
// pages (front and back) and the images, in UTF-8.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BookSites
{
    public class Barnes : Site
    {
        private const string Search = "http://search.barnesandnoble.com/booksearch/";

        public override string[] Hosts
        {
            get { return new[] { "search.barnesandnoble.com", "productsearch.barnesandnoble.com", "img2.imagesbn.com", "images.barnesandnoble.com" }; }
        }

        public override Response Answer(Request request)
        {
            // Every path on the image hosts gets the same blank GIF, where the real image servers
            // send each book's own picture.
            if (request.Uri.Host.Contains("images")) { return Response.Image(); }
            if (request.Path == "/search/results.aspx")
            {
                var items = Catalogue.Find(request["WRD"]).Select(b => string.Format(
                    "<li><a href=\"{0}isbninquiry.asp?ean={1}\">{2}</a> by {3}</li>\n", Search, b.Isbn13, Response.Escape(b.Title), Response.Escape(string.Join(", ", b.Authors))));
                return Page("Search results", items.Any() ? "<ul class=\"result-set\">\n" + string.Concat(items) + "</ul>" : "<p>Sorry, we couldn't find what you're looking for.</p>");
            }
            CatalogueBook book = Catalogue.ByIsbn(request["ISBN"] ?? request["ean"]);
            string image = book == null ? null : "http://images.barnesandnoble.com/images/" + book.Id + "/" + book.Isbn13;
            if (request.Path == "/booksearch/imageviewer.asp")
            {
                return Page("Image viewer", book == null ? "<p>Image not available</p>" : string.Format(
                    "<div id=\"viewer\"><img id=\"mainImage\" src=\"{0}{1}.jpg\" fullImagePath=\"{0}{1}.jpg\" alt=\"{2}\"></div>\n" +
                    "<div class=\"thumbs\"><a href=\"imageviewer.asp?ean={3}\"><img src=\"{0}_s.jpg\" title=\"Front\" alt=\"Front\"></a>" +
                    "<a href=\"imageviewer.asp?ean={3}&amp;pos=back\"><img src=\"{0}b_s.jpg\" title=\"Back\" alt=\"Back\"></a></div>",
                    image, request["pos"] == "back" ? "b" : string.Empty, Response.Escape(book.Title), book.Isbn13));
            }
            if (request.Path != "/booksearch/isbninquiry.asp") { return null; }
            if (book == null) { return Page("Search results", "<p>Sorry, we couldn't find what you're looking for.</p>"); }
            var html = new StringBuilder();
            html.AppendFormat("<h1 itemprop=\"name\">{0}</h1>\n<span>by {1}</span>\n", Response.Escape(book.Title),
                string.Join(", ", book.Authors.Select(a => string.Format("<a href=\"http://search.barnesandnoble.com/c/{0}\">{1}</a>", Uri.EscapeDataString(a), Response.Escape(a)))));
            html.AppendFormat("<div class=\"price\" itemprop=\"price\">${0}</div>\n<img src=\"http://img2.imagesbn.com/images/{1}/{1}.JPG\" alt=\"{2}\">\n",
                book.Price, book.Id, Response.Escape(book.Title));
            html.AppendFormat("<ul class=\"product-details\">\n<li>ISBN-13: <a class=\"isbn-a\">{0}</a></li>\n<li>ISBN: <a class=\"isbn-a\">{1}</a></li>\n", book.Isbn13, book.Isbn10);
            html.AppendFormat("<li>Publisher: {0}</li>\n<li>Pub. Date: {1}</li>\n<li>Edition Number: {2}</li>\n<li>Format: {3}, {4}pp</li>\n",
                Response.Escape(book.Publisher), DateTime.Parse(book.Date, CultureInfo.InvariantCulture).ToString("M/d/yyyy", CultureInfo.InvariantCulture),
                book.Edition, Response.Escape(book.Binding), book.Pages);
            html.AppendFormat("<li>Series: <a href=\"http://search.barnesandnoble.com/s/{0}\">{1}</a></li>\n</ul>\n", Uri.EscapeDataString(book.Series), Response.Escape(book.Series));
            html.AppendFormat("<div class=\"overview\"><div class=\"product-media-placeholder\"></div>{0}</div>\n", Response.Escape(book.Description));
            html.AppendFormat("<h3>Table of Contents</h3>\n<div class=\"full-review\" data-bn-role=\"ui:swap-with\"> <p>{0}</p></div>",
                string.Join("<br>", book.Chapters.Select(Response.Escape)));
            return Page(book.Title, html.ToString());
        }

        private static Response Page(string title, string body)
        {
            return Response.Html(string.Format("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{0} | Barnes &amp; Noble</title></head>\n<body>\n{1}\n</body></html>",
                Response.Escape(title), body), Encoding.UTF8);
        }
    }
}
