/*
 * Looks up book metadata for an ISBN through the WorldCat xISBN web service and is exported
 * through MEF as an ICheckISBNPlugin. Search builds a getMetadata URL, downloads the XML, and
 * copies the attributes of each isbn element into a WebBook. HypHen calls the hyphen method and
 * returns the text of the first isbn element. Both fail quietly when the download is empty, the
 * parsing throws, or stat is not "ok": Search then returns a book with IsValid not set to true,
 * and HypHen returns its input.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace AmazonHelper
{
    using System.IO;

    using SoltaRia.AEM;
    using SoltaRia.AEM.Domain;

    [Export(typeof(ICheckISBNPlugin))]
    public class xISBN : ICheckISBNPlugin
    {
        /// <summary>
        /// Response elements live in this namespace, so queries must write rsp + "isbn"; a bare
        /// "isbn" would match nothing.
        /// </summary>
        private static readonly XNamespace rsp = "http://worldcat.org/xid/isbn/";

        private const string requestUrl =
            "http://xisbn.worldcat.org/webservices/xid/isbn/{0}?method={1}&format=xml";

        private const string getMetadata = "getMetadata";

        private const string hyphen = "hyphen";

        /// <summary>
        /// An extra query parameter asking for all fields; RequestBuilder appends it after an
        /// ampersand.
        /// </summary>
        private const string fl = @"fl=*";

        /// <summary>
        /// The setter ignores assignments, so Name always reads the fixed display name.
        /// </summary>
        public string Name { get { return "WorldCat xISBN"; } set { } }

        public string Key { get; set; }

        /// <summary>
        /// For example, with method hyphen and an empty fl, the URL ends in
        /// ?method=hyphen&amp;format=xml. With fl=* it ends in &amp;format=xml&amp;fl=*. The isbn
        /// is inserted as given, without escaping.
        /// </summary>
        private static string RequestBuilder(string isbn, string method, string fl)
        {
            string url = string.Format(requestUrl, isbn, method);
            if (!string.IsNullOrEmpty(fl))
            {
                url = url + "&" + fl;
            }

            return url;
        }

        public BaseBookInfo Search(string isbn)
        {
            // A new book is returned on every path, so callers never get null and should check
            // IsValid instead.
            var res = new WebBook();

            string url = RequestBuilder(isbn, getMetadata, fl);

            var rssteam = Downloader.Download(url, Encoding.UTF8);
            if (!string.IsNullOrEmpty(rssteam))
            {
                using (TextReader tReader = new StringReader(rssteam))
                {
                    try
                    {
                        var doc = XDocument.Load(tReader);

                        if (doc.Root != null)
                        {
                            var attribute = doc.Root.Attribute("stat");
                            if (attribute != null && attribute.Value == "ok")
                            {
                                // Each isbn element overwrites the same scalar fields, so the last
                                // element's values win. Authors, however, accumulate across all
                                // the elements.
                                var results = from isbnnode in doc.Root.Elements(rsp + "isbn")
                                              select isbnnode;

                                foreach (XElement isbnnode in results)
                                {
                                    res.Title = isbnnode.Attribute("title") != null ? isbnnode.Attribute("title").Value : string.Empty;

                                    res.LCCN = isbnnode.Attribute("lccn") != null ? isbnnode.Attribute("lccn").Value : string.Empty;

                                    // Only a year is available, so the date is padded to January
                                    // 1st; year 1999 becomes 1999-01-01.
                                    string ancode = isbnnode.Attribute("year") != null ? isbnnode.Attribute("year").Value : string.Empty;
                                    if (!string.IsNullOrEmpty(ancode))
                                    {
                                        res.PublicationDate = string.Format("{0}-01-01", ancode);
                                    }

                                    res.Edition = isbnnode.Attribute("ed") != null ? isbnnode.Attribute("ed").Value : string.Empty;

                                    string authors = isbnnode.Attribute("author") != null ? isbnnode.Attribute("author").Value : string.Empty;
                                    if (!string.IsNullOrEmpty(authors))
                                    {
                                        // Authors arrive as one comma-separated string, and empty
                                        // pieces are dropped. Each piece has its surrounding
                                        // periods and then its spaces trimmed, so "A. Smith, B.
                                        // Jones." yields "A. Smith" and "B. Jones".
                                        string[] list = authors.Split(new[] { Convert.ToChar(",") }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (var a in list)
                                        {
                                            res.Authors.Add(new BaseAuthorInfo(a.Trim(new[] { Convert.ToChar(".") }).Trim()));
                                        }
                                    }

                                    res.Language = isbnnode.Attribute("lang") != null ? isbnnode.Attribute("lang").Value : string.Empty;

                                    res.Publisher = isbnnode.Attribute("publisher") != null ? isbnnode.Attribute("publisher").Value : string.Empty;

                                    res.DetailUrl = isbnnode.Attribute("url") != null ? isbnnode.Attribute("url").Value : string.Empty;

                                    // The element text is the ISBN itself. The two checks below
                                    // are independent: a value CheckISBN10 accepts fills ISBN10
                                    // plus a converted ISBN13, while a value CheckISBN13 accepts
                                    // goes straight into ISBN13.
                                    var isbn10 = isbnnode.Value;

                                    var isISBN10 = ISBN.CheckISBN10(isbn10);
                                    if (isISBN10)
                                    {
                                        res.ISBN10 = isbn10;
                                        res.ISBN13 = ISBN.ConvertISBN10toISBN13(isbn10);
                                    }

                                    var isISBN13 = ISBN.CheckISBN13(isbn10);
                                    if (isISBN13)
                                    {
                                        res.ISBN13 = isbn10;
                                    }

                                    // Validity depends only on a non-empty title, and once set to
                                    // true it is not reset by later elements.
                                    if (!string.IsNullOrEmpty(res.Title))
                                    {
                                        res.IsValid = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the text of the first isbn element in the hyphen response. On an empty download,
        /// a parse failure, a non-ok stat or no elements, it returns the input isbn unchanged.
        /// </summary>
        public static string HypHen(string isbn)
        {
            string url = RequestBuilder(isbn, hyphen, string.Empty);

            var rssteam = Downloader.Download(url, Encoding.UTF8);
            if (!string.IsNullOrEmpty(rssteam)) {

                using (TextReader tReader = new StringReader(rssteam)) {

                    try {

                        var doc = XDocument.Load(tReader);

                        if (doc.Root != null) {

                            var attribute = doc.Root.Attribute("stat");

                            if (attribute != null && attribute.Value == "ok") {
                                var results = from isbnnode in doc.Root.Elements(rsp + "isbn")
                                    select isbnnode;

                                // The loop returns on its first pass, so any later elements are
                                // ignored.
                                foreach (XElement isbnnode in results) {
                                    var isbn10 = isbnnode.Value;
                                    return isbn10;
                                }
                            }
                        }
                    }
                    catch (Exception) {
                    }
                }
            }

            return isbn;
        }
    }
}
