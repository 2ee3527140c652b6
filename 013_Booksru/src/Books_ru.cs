/*
 * Scrapes book details from the Books.ru site for a plugin host that composes this class through a
 * MEF export of IPluginBase. Searching picks one of two paths. A query that ISBN.CheckISBN10 or
 * CheckISBN13 accepts goes straight to the search URL. Any other text is percent-encoded as
 * Windows-1251, the search page is scanned for book ids, and up to TotalResults detail pages are
 * fetched. Every download lands in the shared BooksRuPage field, which FindItemsWebPage and
 * SearchingMethod then read, so a page must be downloaded before any extraction. Parsed books
 * accumulate in the list exposed by Results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SoltaRia.AEM;
using SoltaRia.AEM.Domain;
using AmazonHelper;

namespace Books_ru
{

    /// <summary>
    /// The Export attribute lets a MEF container discover this class as an IPluginBase and build it
    /// through the public parameterless constructor.
    /// </summary>
    [Export(typeof(IPluginBase))]
    public class Books_ru : IPluginBase
    {
        private static readonly string mainsite = "Books.ru";
        /// <summary>
        /// The {0} slot receives either the stripped ISBN or the %XX-encoded text built in
        /// Searching.
        /// </summary>
        const string strBooksru = "http://www.books.ru/shop/search?search_type=+&query={0}";

        const string regTitle_B = @"<h1>(.*)</h1>";
        const string regAuthors_B = @"http://www.books.ru/author.*?"" class=""color-blue"" title='(.*?)'";
        const string regAuthorsName_B = @"<a href='/shop/authors/{0}' title='(.*): все.*?'";
        const string regAltAuthors_B = @"<br />(.*)<br /><img src=""http://www.books.ru/img/\d+.jpg""";
        const string regPublishers_B = @" title='Издательство(.*?)'";
        const string regPublishers_B2 = @"издательство:(.*?)<a";
        const string regSeries_B = @"title='Серия(.*?)'>";
        const string regPubDat_B = @"Дата выхода:</td>\s*<td>(.*?)</td>";
        const string regISBN_B = @"ISBN\s(.*)";
        const string regPages_B = @"Объём:</td>\s*<td>(.*?)страниц</td>";
        const string regWeight = @"Масса:</td>\s*<td>(.*?)г</td>";
        const string regDimension = @"Размеры \(высота, ширина, толщина\), см:</td>\s*<td>([\d.,]+x[\d.,]+x[\d.,]+)</td>";
        const string regPaperback = @"Обложка:</td>\s*<td>(.*?)</td>";
        const string regDescription_B = @"<div class=""all_note"" style=""display: none;"">(.*?)</div>";
        const string regSmallCover_B = @"id=""product_preview_big"">\s*<img src=""(.*?)""";
        const string strSmallCover_B = @"http://www.books.ru/img/{0}.jpg";
        const string regGenres_B = @" title='(.*?)' ";
        const string regprice_B = @"yspan"">(.*?)<span class=""ticker"">";
        const string regTOC = "<a href='javascript:sod\\((\\d+)\\)'.*?><b>Содержание";
        const string urlTOC = "http://www.books.ru/contents?id={0}";
        const string regBodyTOC = "<body>(.*?)</body>";


        /// <summary>
        /// Thirteen digits, each optionally followed by a dash or a space; group 1 is the whole
        /// run, and the tenth position also accepts X.
        /// </summary>
        const string regISBN13 = "(\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?([0-9xX][- ]?)\\d[- ]?\\d[- ]?\\d[- ]?)";
        /// <summary>
        /// Ten digits with optional dash or space separators, the last of which may be X, as in an
        /// ISBN-10 check digit.
        /// </summary>
        const string regISBN10 = "(\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?\\d[- ]?[0-9xX])";

        /// <summary>
        /// Group 1 is the path after /books/, which can end in /comments; Searching strips that
        /// suffix so both kinds of link reduce to one id.
        /// </summary>
        const string regBooksIds = "href=\"http://www.books.ru/books/(.*?)/\" title='.*?'";
        const string urlBooksbyId = "http://www.books.ru/shop/books/{0}";

        private XmlDocument xml;

        /// <summary>
        /// Caps how many detail pages a text search downloads; the default is 10.
        /// </summary>
        private int _totalResults = 10;
        private List<WebBook> ListBaseBookInfos = new List<WebBook>();

        public Encoding SiteEncoding = Encoding.GetEncoding("utf-8");
        /// <summary>
        /// Holds the most recently downloaded page. Each download in Searching and SearchingMethod
        /// overwrites it, and FindItemsWebPage reads from it.
        /// </summary>
        private string BooksRuPage;
        private int _totalPages;
        private int _itemPage;

        public int TotalResults
        {
            get { return _totalResults; }
            set { _totalResults = value; }
        }
        public List<WebBook> Results
        {
            get
            {
                return ListBaseBookInfos;
            }
        }

        public XmlDocument XmlResults
        {
            get
            {
                return xml;
            }
        }
        /// <summary>
        /// Receives the message of an exception caught in SearchingMethod, replacing any earlier
        /// message.
        /// </summary>
        private string Exception { get; set; }
        public static string GetDesription()
        {
            return mainsite;
        }
        public XmlDocument ReturnData()
        {
            return xml;
        }

        public Books_ru()
        {
        }

        public void Searching(string searchquery)
        {
            // Books from a previous search are dropped, so Results holds only this query's books.
            ListBaseBookInfos.Clear();
            if (!String.IsNullOrEmpty(searchquery) && !String.IsNullOrEmpty(searchquery))
            {
                var query = searchquery.Trim();

                if (ISBN.CheckISBN10(searchquery) || ISBN.CheckISBN13(searchquery))
                {
                    // Dashes and spaces are removed to give a bare digit string. The search URL
                    // itself is then parsed as a book page, and a book is added only if that page
                    // yields a title.
                    query = searchquery.Replace("-", string.Empty).Replace(" ", string.Empty).Trim();
                    SearchingMethod(string.Format(strBooksru, query));
                }
                else
                {
                    // Builds a %XX escape for each Windows-1251 byte. For example, "ab" gives
                    // bytes 0x61 0x62, BitConverter gives "61-62", and splitting on dashes yields
                    // "%61%62".
                    var unicodeEncoding = System.Text.Encoding.GetEncoding(1251);
                    byte[] buffer = unicodeEncoding.GetBytes(query);
                    string re = BitConverter.ToString(buffer);
                    string s = re;
                    string[] MyStr = s.Split(Convert.ToChar("-"));
                    StringBuilder stringBuilder = new StringBuilder();
                    foreach (string c in MyStr)
                    {
                        stringBuilder.Append("%" + c);
                    }
                    // The search results page is stored in BooksRuPage and scanned below for book
                    // ids.
                    BooksRuPage = Downloader.Download(string.Format(strBooksru, stringBuilder.ToString()), SiteEncoding);

                    List<string> idsList = new List<string>();

                    Regex regexBookIDs = new Regex(regBooksIds);
                    foreach (Match match in regexBookIDs.Matches(BooksRuPage))
                    {
                        var searchId = match.Groups[1].Value.Replace("/comments", string.Empty).Trim();
                        // Each id is kept once even when the page links it several times, in the
                        // order it was first seen.
                        if (!idsList.Contains(searchId))
                            idsList.Add(searchId);
                    }
                    // The counter advances for every id, but only the first TotalResults ids cause
                    // a download. For example, 25 ids with TotalResults 10 fetch only the first
                    // 10.
                    var counter = 0;
                    foreach (string strId in idsList)
                    {
                        if (counter < TotalResults)
                            SearchingMethod(string.Format("http://www.books.ru/books/{0}", strId));
                        counter++;
                    }

                }
            }
        }

        /// <summary>
        /// Downloads one book page, fills a WebBook from it and appends it to ListBaseBookInfos.
        /// The Add is the last step, so an exception thrown while parsing abandons the book and
        /// stores its message in Exception.
        /// </summary>
        private void SearchingMethod(string url)
        {
            BooksRuPage = Downloader.Download(url, SiteEncoding);
            if (!String.IsNullOrEmpty(BooksRuPage))
                try
                {

                    WebBook wbi = new WebBook();

                    // The title is required: with no h1 text the method returns before reading any
                    // other field, and nothing is added.
                    wbi.Title = FindItemsWebPage(regTitle_B).Trim();
                    if (String.IsNullOrEmpty(wbi.Title))
                        return;
                    wbi.DetailUrl = url;
                    #region authord

                    // Every match adds an author, so a name that the pattern matches twice on the
                    // page is added twice.
                    Regex rgxAuthors = new Regex(regAuthors_B);
                    if (rgxAuthors.IsMatch(BooksRuPage))
                        foreach (Match match in rgxAuthors.Matches(BooksRuPage))
                        {
                            if (match.Success && match.Groups.Count > 1)
                            {
                                var author = match.Groups[1].Value;
                                if (!String.IsNullOrEmpty(author))
                                {
                                    wbi.Authors.Add(new BaseAuthorInfo(author.Trim()));
                                }
                            }
                        }

                    #endregion
                    wbi.Publisher = FindItemsWebPage(regPublishers_B);

                    var date = FindItemsWebPage(regPubDat_B);

                    // With no date on the page, or one that TryParse cannot read, the value stays
                    // DateTime.MinValue and no date is stored.
                    var dtPublicationDate = DateTime.MinValue;
                    {
                        if (!String.IsNullOrEmpty(date))
                        {
                            // Parsed with Russian culture rules so that dates written in Russian
                            // format can be read.
                            CultureInfo ci = CultureInfo.CreateSpecificCulture("ru");
                            DateTimeStyles styles = DateTimeStyles.AssumeLocal;

                            DateTime.TryParse(date, ci, styles, out dtPublicationDate);

                        }

                    }
                    // Only the year and month are kept, with an unpadded month and the day fixed
                    // at 01. For example, a parsed March 2010 gives "2010-3-01".
                    if (dtPublicationDate != DateTime.MinValue) wbi.PublicationDate = String.Format("{1}-{0}-01", dtPublicationDate.Month, dtPublicationDate.Year);

                    // FindItemsWebPage applies Singleline, so this capture runs from the first
                    // "ISBN " label to the end of the page. The two regexes below each take the
                    // first matching digit run within it.
                    string ISBNdata = FindItemsWebPage(regISBN_B);
                    Regex rgxISBN10 = new Regex(regISBN10, RegexOptions.IgnoreCase);
                    Match macISBN10 = rgxISBN10.Match(ISBNdata);
                    if (macISBN10.Success && macISBN10.Groups.Count > 1)
                    {
                        var _isbn10 = macISBN10.Groups[1].Value;
                        // A ten-digit run that starts with 978 is taken as the front of an ISBN-13
                        // and skipped.
                        if (!String.IsNullOrEmpty(_isbn10) && !_isbn10.StartsWith("978"))
                            wbi.ISBN = macISBN10.Groups[1].Value.Trim();
                    }
                    Regex rgxISBN = new Regex(regISBN13, RegexOptions.IgnoreCase);
                    Match macISBN = rgxISBN.Match(ISBNdata);
                    if (macISBN.Success && macISBN.Groups.Count > 1)
                    {
                        var _isbn13 = macISBN.Groups[1].Value;

                        // Only a run with a 978 prefix is accepted as ISBN-13, and it keeps any
                        // dashes or spaces it had on the page.
                        if (!String.IsNullOrEmpty(_isbn13) && _isbn13.StartsWith("978"))
                            wbi.ISBN13 = _isbn13;
                    }

                    // Whichever form was found is converted to fill the other, so a page showing
                    // only one form still yields both.
                    if (!String.IsNullOrEmpty(wbi.ISBN) && String.IsNullOrEmpty(wbi.ISBN13))
                        wbi.ISBN13 = ISBN.ConvertISBN10toISBN13(wbi.ISBN);
                    if (!String.IsNullOrEmpty(wbi.ISBN13) && String.IsNullOrEmpty(wbi.ISBN))
                        wbi.ISBN = ISBN.ConvertISBN13toISBN10(wbi.ISBN13);

                    wbi.NumberOfPages = FindItemsWebPage(regPages_B);
                    wbi.Weight = FindItemsWebPage(regWeight);
                    string dimension = FindItemsWebPage(regDimension);
                    if (!String.IsNullOrEmpty(dimension))
                    {
                        // The dimension regex requires two x separators, so the split gives three
                        // parts. The first goes to Length, the second to Width and the third to
                        // Height.
                        string[] linesPatterns = dimension.Split(Convert.ToChar("x"));
                        switch (linesPatterns.Length)
                        {
                            case 3:
                                wbi.Height = ConvertSMtoInches(linesPatterns[2].Trim());
                                wbi.Length = ConvertSMtoInches(linesPatterns[0].Trim());
                                wbi.Width = ConvertSMtoInches(linesPatterns[1].Trim());
                                break;
                            case 2:
                                wbi.Length = ConvertSMtoInches(linesPatterns[0].Trim());
                                wbi.Width = ConvertSMtoInches(linesPatterns[1].Trim());
                                break;
                            case 1:
                                wbi.Length = ConvertSMtoInches(linesPatterns[0].Trim());
                                break;

                        }
                    }
                    wbi.Binding = FindItemsWebPage(regPaperback);

                    string _price = FindItemsWebPage(regprice_B);
                    // An empty price leaves FormatedPrice unset; otherwise a RUB suffix is added,
                    // so "450" becomes "450 RUB".
                    if (!String.IsNullOrEmpty(_price))
                        wbi.FormatedPrice = String.Format("{0} RUB", _price);
                    wbi.Series = FindItemsWebPage(regSeries_B);


                    Regex rgxSmallCover = new Regex(regSmallCover_B);
                    Match macSmallCover = rgxSmallCover.Match(BooksRuPage);
                    if (macSmallCover.Success && macSmallCover.Groups.Count > 1)
                    {
                        var imgUrl = macSmallCover.Groups[1].Value;
                        if (!String.IsNullOrEmpty(imgUrl))
                        {
                            wbi.SmallImage = imgUrl;
                            // The cover is downloaded as bytes, which adds one request for each
                            // book that has a preview image.
                            wbi.Thumb = Downloader.DownloadBytes(imgUrl);
                        }
                    }

                    // Genres come only from title attributes inside the breadcrumbs block. With no
                    // such block, genres is empty and the loop adds nothing.
                    string genres = FindItemsWebPage("<div class=\"breadcrumbs\">(.*?)</div>");

                    Regex rgxGenres = new Regex(regGenres_B);
                    foreach (Match match in rgxGenres.Matches(genres))
                    {
                        if (match.Success && match.Groups.Count > 1)
                        {
                            var strGeneres = match.Groups[1].Value;
                            if (!String.IsNullOrEmpty(strGeneres))
                            {
                                wbi.Genres.Add(strGeneres.Trim());
                            }
                        }
                    }


                    // Singleline lets the lazy group span line breaks; the captured inner HTML is
                    // stored as it is, without conversion.
                    Regex rgxDescription = new Regex(regDescription_B, RegexOptions.Singleline);
                    Match macDescription = rgxDescription.Match(BooksRuPage);
                    if (macDescription.Success && macDescription.Groups.Count > 1)
                    {
                        var strDescription = macDescription.Groups[1].Value;

                        if (!String.IsNullOrEmpty(strDescription))
                        {
                            wbi.Description = strDescription;
                        }
                    }

                    // The number in the contents link serves as ProductId. When it is present, it
                    // replaces DetailUrl with the shop URL and triggers a second download for the
                    // table of contents.
                    wbi.ProductId = FindItemsWebPage(regTOC);
                    if (!String.IsNullOrEmpty(wbi.ProductId))
                    {
                        wbi.DetailUrl = string.Format(urlBooksbyId, wbi.ProductId);
                        // The contents page goes into a local variable, so BooksRuPage keeps the
                        // book page. The inner HTML of its body becomes TOC.
                        var prg = Downloader.Download(string.Format(urlTOC, wbi.ProductId), SiteEncoding);
                        Regex r = new Regex(regBodyTOC, RegexOptions.Singleline);
                        Match m = r.Match(prg);
                        if (m.Success && m.Groups.Count > 1)
                        {
                            wbi.TOC = m.Groups[1].Value;
                        }
                    }
                    if (!String.IsNullOrEmpty(wbi.Title))
                        ListBaseBookInfos.Add(wbi);
                }
                catch (Exception ex)
                {
                    Exception = ex.Message;
                }
        }

        /// <summary>
        /// Parses with the current culture's number format; if parsing fails, res stays 0 and "0"
        /// is returned. A parsed value is divided by 25.4, multiplied by 1000 and rounded. For
        /// example, "25.4" gives "1000" and "12" gives "472".
        /// </summary>
        private string ConvertSMtoInches(string l)
        {
            double res = 0;
            if (double.TryParse(l, out res))
            {
                res = Math.Round((res / 25.4) * 1000, 0);
            }
            return res.ToString();
        }

        /// <summary>
        /// Always applies Singleline, so . also matches line breaks in every pattern passed through
        /// this overload.
        /// </summary>
        string FindItemsWebPage(string regex)
        {
            return FindItemsWebPage(regex, RegexOptions.Singleline);
        }

        /// <summary>
        /// Returns the trimmed first group of the first match in BooksRuPage. It returns an empty
        /// string when no page is loaded, nothing matches or the group is empty, and it never
        /// returns null, so callers can test or Trim the result directly.
        /// </summary>
        string FindItemsWebPage(string regex, RegexOptions regexOptions)
        {
            if (!String.IsNullOrEmpty(BooksRuPage))
            {
                Regex r = new Regex(regex, regexOptions);
                Match m = r.Match(BooksRuPage);
                if (m.Success && m.Groups.Count > 1)
                {
                    string value = m.Groups[1].Value;
                    if (!String.IsNullOrEmpty(value))
                    {
                        return value.Trim();
                    }

                }
            }
            return string.Empty;
        }
        #region Implementation of IPluginBase

        /// <summary>
        /// Name and FullPath describe the assembly file that contains this class, not the site.
        /// </summary>
        public string Name
        {
            get
            {
                return Path.GetFileName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public string FullPath
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public string Version
        {
            get
            {
                return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        /// <summary>
        /// Reports the last write time of the assembly file; any exception from that file query
        /// gives null instead.
        /// </summary>
        public DateTime? CreationTime
        {
            get
            {
                try
                {
                    return File.GetLastWriteTime(FullPath);
                }
                catch (Exception)
                {

                }
                return null;
            }
        }

        public bool IsAdvancedSearch { get; set; }

        /// <summary>
        /// The setter discards its value, so Site always reads Books.ru.
        /// </summary>
        public string Site
        {
            get
            {
                return mainsite;
            }
            set
            {
            }
        }

        public bool IsChecked { get; set; }

        /// <summary>
        /// The logo bytes come from the project's embedded resources.
        /// </summary>
        public byte[] Icon
        {
            get
            {
                return Properties.Resources.booksrulogo;
            }
        }

        public int TotalBaseBookInfos { get; set; }
        public int TotalPages
        {
            get { return _totalPages; }
            set { _totalPages = value; }
        }

        public bool IsGetSubjects { get; set; }

        public bool IsGetTags { get; set; }

        public bool IsJumbo { get; set; }

        public bool IsSearchAuthors { get; set; }


        /// <summary>
        /// Returns the same xml field as XmlResults and ReturnData.
        /// </summary>
        public XmlDocument XmlBaseBookInfos
        {
            get
            {
                return xml;
            }
        }

        public int ItemPage
        {
            get { return _itemPage; }
            set { _itemPage = value; }
        }

        /// <summary>
        /// The setter discards its value, so Country always reads Russia.
        /// </summary>
        public string Country
        {
            get
            {
                return "Russia";
            }
            set
            {

            }
        }

        /// <summary>
        /// Built from Country, giving "Books.ru, Russia"; the setter ignores its value.
        /// </summary>
        public string SiteName
        {
            get
            {
                return String.Format("Books.ru, {0}", Country);
            }
            set
            {
            }
        }

        public string Key
        {
            get;
            set;
        }

        #endregion
    }
}
