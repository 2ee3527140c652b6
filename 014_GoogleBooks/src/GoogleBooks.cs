/*
 * Searches the Google Books volumes Atom feed and turns each returned entry into a WebBook
 * collected in Results, as a plugin exported through MEF. The public Searching clears the list and
 * sends a 12-character query to a single-volume lookup by ID first, falling back to a full-text
 * feed query when that adds nothing; any other non-empty query goes straight to the feed.
 * FillGBookParam maps one Atom entry to a WebBook, downloading a thumbnail and, with
 * IsAdvancedSearch set, the front and back cover HTML pages, which it scans through the shared
 * GooglePage field with FindItemsWebPage. Download and parse errors are caught and their message
 * kept in the Exception property.
 */
namespace GoogleBooks
{
    using SoltaRia.AEM;
    using SoltaRia.AEM.Domain;
    using AmazonHelper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;

    [Export(typeof(IPluginBase))]
    public class GoogleBooks : IPluginBase
    {
        /// <summary>
        /// Host name returned by GetDesription and by the Site property.
        /// </summary>
        readonly static private string mainsite = "Books.Google.com";
        /// <summary>
        /// XML namespaces that qualify element names: atom for entry, id and title, gbs for
        /// viewability, dc for creator, date and the other book fields, gd for rating, openSearch
        /// for the paging counters.
        /// </summary>
        static XNamespace atom = "http://www.w3.org/2005/Atom";
        static XNamespace gbs = "http://schemas.google.com/books/2008";
        static XNamespace dc = "http://purl.org/dc/terms";
        static XNamespace gd = "http://schemas.google.com/g/2005";
        static XNamespace openSearch = "http://a9.com/-/spec/opensearchrss/1.0/";
        /// <summary>
        /// Captures the content attribute of the page's description meta tag; FindItemsWebPage
        /// returns group 1 of the first match.
        /// </summary>
        private const string RegDescription = "<meta name=\"description\" content=\"(.*?)\"";
        /// <summary>
        /// Captures the URL inside the first CSS background-image declaration; it is used on both
        /// the front and back cover pages.
        /// </summary>
        private const string RegLinkFrontCover = "background-image:url\\(\"(.*?)\"\\);";
        private const string MainURL = "http://books.google.com/books/feeds/volumes";
        /// <summary>
        /// Query parameter templates, joined with &amp; after the q parameter in the feed URL.
        /// </summary>
        private const string start_index = "start-index={0}";
        private const string max_results = "max-results={0}";
        private const string min_viewability = "min-viewability={0}";
        private const string URL_THUMB = "http://books.google.com/books?id={0}&printsec=frontcover&img=1&zoom=1";
        private const string INFO_URL = "http://books.google.com/books?id={0}";
        private const string URL_THUMB_Z1 = "http://books.google.com/books?id={0}&printsec=frontcover&img=1&zoom=1";

        /// <summary>
        /// Cover page URLs filled with a ProductId; the HTML they return is searched with the
        /// patterns above.
        /// </summary>
        public const string URL_FRONTCOVER = "http://books.google.com/books?id={0}&printsec=frontcover&output=html";
        public const string URL_BACKCOVER = "http://books.google.com/books?id={0}&printsec=backcover&output=html";


        /// <summary>
        /// Appended as the h parameter to every thumbnail URL built in FillGBookParam.
        /// </summary>
        private const int BOOK_HEIGHT = 180;
        /// <summary>
        /// Passed by ref to Downloader.Download on the feed and ID requests, so whatever Downloader
        /// keeps in it is shared between them; the cover page downloads do not use it.
        /// </summary>
        private CookieContainer cookie;
        /// <summary>
        /// Holds the message of the last exception caught while downloading or parsing; a new
        /// search does not clear it.
        /// </summary>
        private string Exception { get; set; }
        public bool IsAdvancedSearch { get; set; }
        /// <summary>
        /// Encoding handed to Downloader for the front and back cover HTML pages.
        /// </summary>
        public Encoding SiteEncoding = Encoding.GetEncoding("utf-8");
        private string StartIndex;
        /// <summary>
        /// Sent as start-index; nothing in this class changes it, so each query asks for the first
        /// page of results.
        /// </summary>
        private int START_INDEX = 1;
        private int _itemPage = 0;
        /// <summary>
        /// Sent as max-results and replaced by the feed's itemsPerPage when that value parses.
        /// </summary>
        private int _itemPerPage = 10;
        /// <summary>
        /// Set from the feed's totalResults; int.TryParse writes 0 when that element is missing or
        /// not a number, so an old count does not survive a new feed.
        /// </summary>
        private int _totalResults = 0;
        private int _totalPages = 0;
        List<WebBook> ListBaseBookInfos = new List<WebBook>();
        XmlDocument xml;
        /// <summary>
        /// Holds the last downloaded cover page; FindItemsWebPage reads only this field, so it must
        /// be set just before each call.
        /// </summary>
        private string GooglePage;

        public int ItemPage { get { return _itemPage; } set { _itemPage = value; } }
        public int ItemPerPage { get { return _itemPerPage; } set { _itemPerPage = value; } }
        public int TotalResults { get { return _totalResults; } set { _totalResults = value; } }
        public int TotalPages { get { return _totalPages; } set { _totalPages = value; } }
        public List<WebBook> Results { get { return ListBaseBookInfos; } }
        public XmlDocument ReturnData()
        {
            return xml;
        }

        public static string GetDesription()
        {
            return mainsite;
        }
        public GoogleBooks()
        {

        }
        /// <summary>
        /// Resets Results, turns on cover page fetching and chooses between ID lookup and feed
        /// query. A trimmed query of exactly 12 characters is tried as a volume ID first; if that
        /// adds nothing, the same text goes to the feed. A null or empty query leaves Results
        /// empty.
        /// </summary>
        public  void Searching(string searchquery)
        {
            ListBaseBookInfos.Clear();
            // Makes FillGBookParam fetch both cover pages for every entry, two downloads per book
            // on top of its thumbnail.
            IsAdvancedSearch = true;
            if (!string.IsNullOrEmpty(searchquery))
            {
                string query = searchquery.Trim();
                if (query.Length == 12)
                {
                    SearchbyGBookID(query);
                    if (ListBaseBookInfos.Count == 0)
                        Searching(query, Viewability.none);
                }
                else
                    Searching(query, Viewability.none);
            }

        }
        /// <summary>
        /// Builds the feed URL, downloads it and appends one WebBook per Atom entry, updating the
        /// paging counters from the openSearch elements. With default settings, query abc gives
        /// volumes?q=abc&amp;start-index=1&amp;max-results=10&amp;min-viewability=none.
        /// </summary>
        private void Searching(string searchquery, Viewability minview)
        {
            // Only a query that validates as ISBN-10 or ISBN-13 loses its hyphens and spaces;
            // other text is sent to the feed unchanged, escaped as one parameter value.
            if (ISBN.CheckISBN10(searchquery) || ISBN.CheckISBN13(searchquery))
                searchquery = searchquery.Replace("-", string.Empty).Replace(" ", string.Empty);

            string Url = string.Format("{0}?q={1}&{2}&{3}&{4}", MainURL, Uri.EscapeDataString(searchquery), string.Format(start_index, START_INDEX),
                string.Format(max_results, ItemPerPage.ToString()),
                string.Format(min_viewability, minview.ToString()));
            // An empty or null response ends the search with Results unchanged and no message
            // recorded.
            string fileStr = Downloader.Download(Url, ref cookie);
            if (string.IsNullOrEmpty(fileStr))
                return;
            try
            {
                using (TextReader trRead = new StringReader(fileStr))
                {
                    try
                    {
                        XDocument xmlDoc = XDocument.Load(trRead);

                        if (xmlDoc.Root != null)
                        {
                            IEnumerable<XElement> totalRes = from t in xmlDoc.Root.Elements(openSearch + "totalResults")
                                                             select t;
                            string val = totalRes.FirstOrDefault() != null ? totalRes.FirstOrDefault().Value : string.Empty;
                            int.TryParse(val, out _totalResults);


                            IEnumerable<XElement> strtIndex = from t in xmlDoc.Root.Elements(openSearch + "startIndex")
                                                              select t;
                            StartIndex = strtIndex.FirstOrDefault() != null ? strtIndex.FirstOrDefault().Value : string.Empty;


                            IEnumerable<XElement> countPage = from t in xmlDoc.Root.Elements(openSearch + "itemsPerPage")
                                                              select t;
                            string pageval = countPage.FirstOrDefault() != null ? countPage.FirstOrDefault().Value : string.Empty;
                            // If the feed gives no itemsPerPage, the page size is kept.
                            int perPage;
                            if (int.TryParse(pageval, out perPage)) _itemPerPage = perPage;

                            IEnumerable<XElement> books = from t in xmlDoc.Root.Elements(atom + "entry")
                                                          select t;
                            if (books != null)
                                foreach (XElement xel_book in books)
                                {
                                    // An entry that throws while being mapped is skipped; the
                                    // remaining entries are still added.
                                    try
                                    {
                                        ListBaseBookInfos.Add(FillGBookParam(xel_book));
                                    }
                                    catch (Exception) { }
                                }
                        }
                    }
                    finally
                    {
                        if (trRead != null)
                            trRead.Dispose();
                    }
                }
            }
            catch (Exception ex)
            { Exception = ex.Message; }


        }
        //: gbook_id=12-символьный идентификатор, является полным для поиска одного тома
        private void SearchbyGBookID(string gbook_id)
        {

            // Requests the single-volume feed at volumes/{id}; the response root is itself the
            // entry, so it is mapped directly instead of being searched for entry elements.
            string Url = string.Format("{0}/{1}", MainURL, gbook_id);
            string fileStr = Downloader.Download(Url, ref cookie);
            if (string.IsNullOrEmpty(fileStr))
                return;
            try
            {

                using (TextReader trRead = new StringReader(fileStr))
                {
                    XDocument xmlDoc = XDocument.Load(trRead);
                    if (xmlDoc.Root != null)
                        ListBaseBookInfos.Add(FillGBookParam(xmlDoc.Root));
                }

            }
            catch (Exception ex)
            { Exception = ex.Message; }


        }

        /// <summary>
        /// Maps one Atom entry to a WebBook. The id's feed URL prefix is stripped to get the volume
        /// ID, which keys the thumbnail, detail and product values; an entry whose id leaves
        /// nothing yields null. Besides reading XML it makes network calls: one thumbnail download
        /// and, when IsAdvancedSearch is set and a ProductId was found, two cover page downloads.
        /// </summary>
        private WebBook FillGBookParam(XElement xel_book)
        {
            IEnumerable<XElement> bookids = from t in xel_book.Elements(atom + "id")
                                            select t;
            //: хвост идентификатора используем для быстрого поиска
            string eid = bookids.FirstOrDefault() != null ? bookids.FirstOrDefault().Value : string.Empty;
            // For example an id ending in volumes/ABC leaves ABC.
            eid = eid.Replace("http://www.google.com/books/feeds/volumes/", string.Empty);
            if (string.IsNullOrEmpty(eid))//: токо с tailid
                return null;
            //Identificator GBook используем как Identificator

            WebBook b_i = new WebBook();
            b_i.Identificator = eid;

            IEnumerable<XElement> titles = from t in xel_book.Elements(atom + "title")
                                           select t;
            b_i.Title = titles.FirstOrDefault() != null ? titles.FirstOrDefault().Value : string.Empty;
            // With eid ABC this is the zoom 1 front cover image URL for ABC plus &h=180; the
            // thumbnail bytes are downloaded right away.
            b_i.SmallImage = string.Format(URL_THUMB, eid) + string.Format("&h={0}", BOOK_HEIGHT);
            if (!string.IsNullOrEmpty(b_i.SmallImage))
                b_i.Thumb = Downloader.DownloadBytes(b_i.SmallImage);

            b_i.DetailUrl = string.Format(INFO_URL, eid);


            IEnumerable<XElement> viewability = from t in xel_book.Elements(gbs + "viewability")
                                                select t;

            // An entry without gbs:viewability gives an empty value, which falls to default. If
            // the element is present it must have a value attribute; otherwise the access throws
            // and the caller's catch skips the entry.
            string value = viewability.FirstOrDefault() != null ? viewability.FirstOrDefault().Attribute("value").Value : string.Empty;
            // Strips the namespace URI and the # so only the fragment remains, e.g.
            // books/2008#view_partial becomes view_partial.
            value = value.Replace(gbs.ToString() + "#", string.Empty);


            // The two viewable values keep the thumbnail URL set above; every other value assigns
            // the same URL again, so SmallImage is identical in every case.
            switch (value)
            {
                case "view_all_pages":
                case "view_partial":
                    break;
                case "view_no_pages":
                    b_i.SmallImage = string.Format(URL_THUMB, eid) + string.Format("&h={0}", BOOK_HEIGHT);
                    break;
                case "view_unknown":
                    b_i.SmallImage = string.Format(URL_THUMB, eid) + string.Format("&h={0}", BOOK_HEIGHT);
                    break;
                default:
                    b_i.SmallImage = string.Format(URL_THUMB, eid) + string.Format("&h={0}", BOOK_HEIGHT);
                    break;
            }

            IEnumerable<XElement> creator = from t in xel_book.Elements(dc + "creator")
                                            select t;
            foreach (XElement x in creator)
            {
                // Empty creator elements are skipped; each other one becomes an author, in
                // document order.
                if (!string.IsNullOrEmpty(x.Value))
                    b_i.Authors.Add(new BaseAuthorInfo(x.Value));
            }

            IEnumerable<XElement> indate = from t in xel_book.Elements(dc + "date")
                                           select t;
            string date = indate.FirstOrDefault() != null ? indate.FirstOrDefault().Value : string.Empty;
            // A bare year such as 1999 becomes 1999-01-01; any other text goes to
            // DateTime.TryParse under the current culture and is written back as yyyy-MM-dd.
            if (!string.IsNullOrEmpty(date) && date.Length == 4)
            {
                b_i.PublicationDate = string.Format("{0}-01-01", date);
            }
            else
            {
                // A missing date, or one that fails to parse, leaves insDateTime at
                // DateTime.MinValue and no date is stored.
                DateTime insDateTime = DateTime.MinValue;
                if (!string.IsNullOrEmpty(date))
                    DateTime.TryParse(date, out insDateTime);
                if (insDateTime != DateTime.MinValue) b_i.PublicationDate = insDateTime.ToString("yyyy-MM-dd");
            }
            IEnumerable<XElement> description = from t in xel_book.Elements(dc + "description")
                                                select t;
            // Feed description; the front cover page's meta description may replace it below.
            b_i.Description = description.FirstOrDefault() != null ? description.FirstOrDefault().Value : string.Empty;

            IEnumerable<XElement> formats = from t in xel_book.Elements(dc + "format")
                                            select t;
            foreach (XElement format in formats)//: есть два формата и книгии и журнала
            {
                // Keeps only the digits of the format text, so 356 pages becomes 356.
                if (format.Value.Contains("pages")) //: номер страницы
                {

                    string value_sum = format.Value.ToString();
                    StringBuilder new_value = new StringBuilder();

                    for (int i = 0; i < value_sum.Length; i++)
                    {
                        if (char.IsDigit(value_sum[i]))
                            new_value.Append(value_sum[i]);
                    }
                    b_i.NumberOfPages = new_value.ToString();

                }
                //: если газета например то добавляем в название газета(дата) 
                //  for search by name title txt

                else if ((!format.Value.Contains("book")) && (format.Value.Contains("magazine")))
                    if (!string.IsNullOrEmpty(b_i.PublicationDate))
                        b_i.Title = string.Format("{0}({1})", b_i.Title, b_i.PublicationDate);
            }
            //: gets isbn/issn go to product ID
            IEnumerable<XElement> identifiers = from t in xel_book.Elements(dc + "identifier")
                                                select t;
            // After removing ISBN: the value is sorted by length: 10 characters go to ISBN, 13 to
            // ISBN13, and any other length replaces Identificator with the raw value. A later
            // identifier of the same kind overwrites an earlier one.
            foreach (XElement xe_id in identifiers)
            {
                if (xe_id.Value.Contains("ISBN"))
                {
                    string bikeid = xe_id.Value.Replace("ISBN:", string.Empty).Trim();

                    if (bikeid.Length == 10)
                        b_i.ISBN = bikeid;
                    else if (bikeid.Length == 13)
                        b_i.ISBN13 = bikeid;
                    else
                        b_i.Identificator = xe_id.Value;
                }
                else
                {
                    // Both branches store the same string, since the first runs only when the
                    // value equals eid; any non-ISBN identifier therefore sets ProductId to the
                    // volume ID, and without one ProductId is not set here.
                    if (eid.CompareTo(xe_id.Value) == 0)
                        b_i.ProductId = xe_id.Value;
                    else
                        b_i.ProductId = eid;
                }
            }


            IEnumerable<XElement> publisher = from t in xel_book.Elements(dc + "publisher")
                                              select t;
            b_i.Publisher = publisher.FirstOrDefault() != null ? publisher.FirstOrDefault().Value : string.Empty;
            IEnumerable<XElement> subject = from t in xel_book.Elements(dc + "subject")
                                            select t;
            foreach (XElement xe_id in subject)
            {
                // Every subject, empty or not, is added as a genre.
                b_i.Genres.Add(xe_id.Value);
            }
            // Only gd:rating elements with an average attribute count; the text of the first one's
            // average is stored as it is.
            IEnumerable<XElement> rating = from t in xel_book.Elements(gd + "rating")
                                           where t.Attribute("average") != null
                                           select t;
            b_i.Rating = rating.FirstOrDefault() != null ? rating.FirstOrDefault().Attribute("average").Value : string.Empty;
            IEnumerable<XElement> lang = from t in xel_book.Elements(dc + "language")
                                         select t;
            b_i.Language = lang.FirstOrDefault() != null ? lang.FirstOrDefault().Value : string.Empty;


            //: можно еще раз сделать запрос по адресу найти обложки ...только таким способом skip пользователю


            if (IsAdvancedSearch)
                if (!string.IsNullOrEmpty(b_i.ProductId))
                {
                    GooglePage = Downloader.Download(string.Format(URL_FRONTCOVER, b_i.ProductId), this.SiteEncoding);
                    b_i.LargeImage = FindItemsWebPage(RegLinkFrontCover);

                    // The front cover page's meta description replaces the feed description only
                    // when it is non-empty.
                    string description_ = FindItemsWebPage(RegDescription);
                    if (!string.IsNullOrEmpty(description_))
                        b_i.Description = description_;


                    GooglePage = Downloader.Download(string.Format(URL_BACKCOVER, b_i.ProductId), this.SiteEncoding);
                    // The back cover page is scanned with the same background-image pattern, after
                    // it has overwritten the front cover page in GooglePage.
                    b_i.BackImage = FindItemsWebPage(RegLinkFrontCover);

                }
            return b_i;
        }
        /// <summary>
        /// Applies the pattern to GooglePage and returns the trimmed first capture group of the
        /// first match, or an empty string when the page is empty, nothing matches or the group is
        /// empty.
        /// </summary>
        private string FindItemsWebPage(string regex)
        {
            if (!string.IsNullOrEmpty(GooglePage))
            {
                // Singleline lets "." cross line breaks. The lazy ".*?" in the cover pattern
                // therefore stops at the first "\");" in the page.
                Regex r = new Regex(regex, System.Text.RegularExpressions.RegexOptions.Singleline);
                Match match = r.Match(GooglePage);
                if (match.Success && (match.Groups.Count > 0))
                {
                    string result = match.Groups[1].Value;
                    if (!string.IsNullOrEmpty(result))
                        return result.Trim();
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Name, FullPath and Version describe the assembly this class runs from, not the searched
        /// site.
        /// </summary>
        public string Name { get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); } }
        public string FullPath { get { return Assembly.GetExecutingAssembly().Location; } }
        public string Version { get { return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version); } }
        /// <summary>
        /// Last write time of the assembly file, or null when reading it throws.
        /// </summary>
        public DateTime? CreationTime
        {
            get
            {


                try
                {
                    return File.GetLastWriteTime(FullPath);

                }
                catch (Exception) { }
                return null;

            }
        }
        /// <summary>
        /// The setters of Site, Country and SiteName ignore the value, so these stay fixed.
        /// </summary>
        public string Site { get { return GoogleBooks.mainsite; } set { } }
        public bool IsChecked { get; set; }
        public byte[] Icon { get { return global::GoogleBooks.Properties.Resources.google; } }
        public int TotalBaseBookInfos { get; set; }
        public bool IsGetSubjects { get; set; }
        public bool IsGetTags { get; set; }
        public bool IsJumbo { get; set; }
        public bool IsSearchAuthors { get; set; }
        public XmlDocument XmlBaseBookInfos { get { return xml; } }
        public string Country { get { return "USA"; } set { } }
        /// <summary>
        /// Gives Google Library, USA, because Country is fixed.
        /// </summary>
        public string SiteName { get { return string.Format("Google Library, {0}", Country); } set { } }
        public string Key { get; set; }
    }
}
