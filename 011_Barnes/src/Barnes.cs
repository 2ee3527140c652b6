namespace Barnes
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.ComponentModel.Composition;

    using SoltaRia.AEM;
    using SoltaRia.AEM.Domain;
    using AmazonHelper;

    /// <summary>
    /// Class Barnes
    /// </summary>
    [Export(typeof(IPluginBase))]
    public class Barnes : IPluginBase
    {
        private static readonly string mainsite = "Barnes&Noble.com";
        
        /// <summary>
        /// The LARG e_ IMAGE_ PAGE
        /// </summary>
        private const string LargeImage = @"http://search.barnesandnoble.com/booksearch/imageviewer.asp?ean=";
        /// <summary>
        /// The REG_ AUTHORS
        /// </summary>
        private const string RegAuthors = @"<a href="".*?"">(.*?)</a";
        /// <summary>
        /// The REG_ AUTHORS_ PAGE
        /// </summary>
        private const string RegAuthorsPage = @"<span>\s*?by(.*?)</span>";
        /// <summary>
        /// The REG_ BINDING
        /// </summary>
        private const string RegBinding = @"Format: (.*?),";
        /// <summary>
        /// The REG_ DATE
        /// </summary>
        private const string RegDate = @"Pub. Date:(.*?)<";
        private const string RegDescription = @"<div class=""product-media-placeholder""></div>(.*?)</div";
        /// <summary>
        /// The REG_ EDITION
        /// </summary>
        private const string RegEdition = @">Edition Number:\s+(.*?)<";
        /// <summary>
        /// The REG_ HTML
        /// </summary>
        private const string RegHTMLTag = @"\<(/?[^\>]+)\>";
        /// <summary>
        /// The REG_ ISBN
        /// </summary>
        private const string RegISBN = @"ISBN: <a class=""isbn-a"">(.*?)</a>";
        /// <summary>
        /// The REG_ ISB N13
        /// </summary>
        private const string RegISBN13 = @"ISBN-13: <a class=""isbn-a"">(.*?)</a>";
        private const string RegISBN13_2 = @"'ean': '(.*?)'";
        /// <summary>
        /// The REG_ LARG e_ IMAGE
        /// </summary>
        private const string RegLargeImage = @"<a href=""(imageviewer.asp.*?)""><img.*?title=""Front"" alt=""Front""></a>";

        /// <summary>
        /// The REG_ BAC k_ IMAGE
        /// </summary>
        private const string RegBackImage = @"alt=""Front""></a><a href=""(imageviewer.asp.*?)""><img.*?title=""Back"" alt=""Back""></a>";
        /// <summary>
        /// The IMAGE_ VIEWER
        /// </summary>
        private const string ImageViewer = @"http://search.barnesandnoble.com/booksearch/{0}";

        /// <summary>
        /// The REG_ LIS t_ ISB ns
        /// </summary>
        private const string RegListISBNs = @"ean=(\d*)";
        /// <summary>
        /// The REG_ NUMBE r_ O f_ PAGE s
        /// </summary>
        private const string RegNumberofPages = @"Format:.*?, (\d*)pp";
        /// <summary>
        /// The REG_ PRICE
        /// </summary>
        private const string RegPrice = @"itemprop=""price"">(.*?)</div";
        /// <summary>
        /// The REG_ PRIC e2T ype
        /// </summary>
        private const string RegPriceType2 = @"price-list3""\>\D*(\$\d*?\.\d*)";
        /// <summary>
        /// The REG_ PUBLISHER
        /// </summary>
        private const string RegPublisher = @">Publisher:(.*?)</li>";
        /// <summary>
        /// The REG_ SERIE
        /// </summary>
        private const string RegSerie = @"Series: <a.*?>(.*?)</a>";
        /// <summary>
        /// The REG_ SMALL_ IMAGE
        /// </summary>
        private const string RegSmallImage = @"(http://img2.imagesbn.com/images/.*?/.*?.JPG)";
        /// <summary>
        /// The REG_ SPECIA l_ HTM l_ TAG
        /// </summary>
        private const string RegSpecialHTMLTag = @"(&.*?;)";
        /// <summary>
        /// The REG_ TITLE
        /// </summary>
        #region My
        private const string RegTitle = @"<h1 itemprop=""name"">(.*?)</h1>";
        private const string RegTitle2 = @"'title': '(.*?)'";
        #endregion
        /// <summary>
        /// The REG_ TO c_ HEADERS
        /// </summary>
        private const string RegTOC = @"<div class=""full-review"" data-bn-role=""ui:swap-with""> (<\w.*?)</div";
        /// <summary>
        /// The REG_ TO c_ HEADER s2
        /// </summary>
        private const string RegTOCHeaders = @"<TD WIDTH=""20%"">(.*?)</TD><TD WIDTH=""70%"">(.*?)</TD><TD WIDTH=""10%"" ALIGN=""RIGHT"">(.*?)</TD>";
        private const string RegTOCType2 = @"<div id=""toc"".*?>(.*?)</div>";
        /// <summary>
        /// The SEAR c h_ ISBN
        /// </summary>
        private const string SearchISBN = @"http://search.barnesandnoble.com/booksearch/isbninquiry.asp?ISBN={0}";
        /// <summary>
        /// The SEAR c h_ TITLE
        /// </summary>
        private const string SearchTitle = @"http://productsearch.barnesandnoble.com/search/results.aspx?store=BOOK&WRD={0}";
        /// <summary>
        /// Gets or sets the barnes page.
        /// </summary>
        /// <value>The barnes page.</value>
        public string BarnesPage;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is advanced search.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is advanced search; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdvancedSearch { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is get subjects.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is get subjects; otherwise, <c>false</c>.
        /// </value>
        public bool IsGetSubjects { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is get tags.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is get tags; otherwise, <c>false</c>.
        /// </value>
        public bool IsGetTags { get; set; }
        /// <summary>
        /// If true
        /// </summary>
        public bool IsJumbo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is search authors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is search authors; otherwise, <c>false</c>.
        /// </value>
        public bool IsSearchAuthors { get; set; }
        /// <summary>
        /// Gets or sets the item page.
        /// </summary>
        /// <value>
        /// The item page.
        /// </value>
        public int ItemPage { get; set; }
        /// <summary>
        /// Gets the XML base book infos.
        /// </summary>
        /// <value>
        /// The XML base book infos.
        /// </value>
        public XmlDocument XmlBaseBookInfos
        {
            get { return xml; }
        }
        /// <summary>
        /// Gets the list base book infos.
        /// </summary>
        /// <value>
        /// The list base book infos.
        /// </value>
        public List<WebBook> Results
        {
            get { return ListBaseBookInfos; }
        }
        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        private string Exception { get; set; }

        /// <summary>
        /// The site encoding
        /// </summary>
        public Encoding SiteEncoding = Encoding.GetEncoding("utf-8");
        /// <summary>
        /// The list base book infos
        /// </summary>
        private List<WebBook> ListBaseBookInfos = new List<WebBook>();
        /// <summary>
        /// The list of results isbns.
        /// </summary>
        private List<string> listIsbns = new List<string>();
        /// <summary>
        /// The xml
        /// </summary>
        private XmlDocument xml;
        /// <summary>
        /// Initializes a new instance of the <see cref="Barnes"/> class.
        /// </summary>
        public Barnes()
        {
        }
        /// <summary>
        /// Searchings the specified isbn100.
        /// </summary>
        /// <param name="isbn13">The isbn100.</param>
        public void Searching(string isbn13)
        {
            // Results from a previous search are always cleared first. With null or empty input
            // the list therefore ends up empty.
            ListBaseBookInfos.Clear();
            if (!string.IsNullOrEmpty(isbn13))
            {
                string search = isbn13.Trim();
                // Input that passes an ISBN-10 or ISBN-13 check goes straight to the product page.
                // Anything else is treated as title words, searched, and limited to the first ten
                // distinct ISBN-13s found.
                if (ISBN.CheckISBN10(search) || ISBN.CheckISBN13(search))
                {
                    // Hyphens and spaces are stripped only after validation, so
                    // "978-0-00-000000-0" is looked up as "9780000000000".
                    search = search.Replace("-", string.Empty).Replace(" ", string.Empty);
                    SearchingByISBN13(search);
                }
                else
                {
                    // Title search: the results page is kept in BarnesPage so that FindListISBNs
                    // can scan it. Each later SearchingByISBN13 call then overwrites it.
                    BarnesPage = Downloader.Download(string.Format(SearchTitle, Uri.EscapeDataString(search)), this.SiteEncoding);
                    FindListISBNs();
                    foreach (string isbn in listIsbns.Take(10))
                    {
                        SearchingByISBN13(isbn);
                    }
                }
            }
        }
        /// <summary>
        /// Fills ListBaseBookInfos for one ISBN. Every fetch reuses the shared BarnesPage field, so
        /// each FindItemsWebPage call reads whichever page was downloaded last. The order of
        /// downloads and reads below must therefore be kept.
        /// </summary>
        private void SearchingByISBN13(string isbn13)
        {
            try
            {
                BarnesPage = Downloader.Download(string.Format(SearchISBN, isbn13), this.SiteEncoding);
                if (!string.IsNullOrEmpty(BarnesPage))
                {
                    WebBook item = new WebBook();
                    // The h1 title pattern is tried first, and the script-style 'title' value is
                    // the fallback. Tags inside the title are stripped afterwards.
                    item.Title = FindItemsWebPage(RegTitle);
                    if (string.IsNullOrEmpty(item.Title))
                    {
                        item.Title = FindItemsWebPage(RegTitle2);
                    }
                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        Regex r = new Regex(RegHTMLTag);
                        item.Title = r.Replace(item.Title, string.Empty).Trim();
                    }
                    // Either ISBN form is filled in from the other when only one was found on the
                    // page. When neither is found, both stay empty, and so does the ISBN13 part of
                    // DetailUrl and the image viewer URL.
                    item.ISBN13 = FindItemsWebPage(RegISBN13);
                    if (string.IsNullOrEmpty(item.ISBN13))
                    {
                        item.ISBN13 = FindItemsWebPage(RegISBN13_2);
                    }
                    item.ISBN = FindItemsWebPage(RegISBN);
                    if (string.IsNullOrEmpty(item.ISBN13) && !string.IsNullOrEmpty(item.ISBN))
                    {
                        item.ISBN13 = ISBN.ConvertISBN10toISBN13(item.ISBN);
                    }
                    if (!string.IsNullOrEmpty(item.ISBN13) && string.IsNullOrEmpty(item.ISBN))
                    {
                        item.ISBN = ISBN.ConvertISBN13toISBN10(item.ISBN13);
                    }
                    item.Publisher = FindItemsWebPage(RegPublisher);
                    item.Edition = FindItemsWebPage(RegEdition);
                    // A second price pattern is used when the itemprop price block is absent. It
                    // takes the first dollar amount after the list-price class, for example
                    // "$12.99".
                    item.FormatedPrice = FindItemsWebPage(RegPrice);
                    if (string.IsNullOrEmpty(item.FormatedPrice))
                    {
                        item.FormatedPrice = FindItemsWebPage(RegPriceType2);
                    }
                    item.Binding = FindItemsWebPage(RegBinding);
                    if (!string.IsNullOrEmpty(item.Binding))
                    {
                        // The format text can span lines in the page. Line breaks and tabs are
                        // removed, while inner spaces are kept.
                        item.Binding = item.Binding.Replace("\r", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty);
                    }
                    item.Series = FindItemsWebPage(RegSerie);
                    // This is the digits just before "pp" that follow the format text. For
                    // "Format: Paperback, 320pp" the value is "320".
                    item.NumberOfPages = FindItemsWebPage(RegNumberofPages);
                    item.DetailUrl = string.Format(SearchISBN, item.ISBN13);

                    item.SmallImage = FindItemsWebPage(RegSmallImage);

                    if (!string.IsNullOrEmpty(item.SmallImage))
                    {
                        // The thumbnail is downloaded only when a small-image URL was found.
                        // Otherwise Thumb keeps whatever WebBook sets it to.
                        item.Thumb = Downloader.DownloadBytes(item.SmallImage);
                    }

                    string publicationDate = FindItemsWebPage(RegDate);
                    // If the date text is missing or cannot be parsed, TryParse sets dateValue to
                    // DateTime.MinValue, and no date is stored.
                    DateTime dateValue = DateTime.MinValue;
                    DateTime.TryParse(publicationDate, out dateValue);
                    if (dateValue != DateTime.MinValue) item.PublicationDate = dateValue.ToString("yyyy-MM-dd");
                    item.TOC = FindItemsWebPage(RegTOC, RegexOptions.Singleline);
                    item.Description = FindItemsWebPage(RegDescription);
                    string author = FindItemsWebPage(RegAuthorsPage);
                    // Authors are taken from the link texts inside the "by" span. An empty link
                    // text is skipped, and each name is trimmed.
                    Regex RegAuth = new Regex(RegAuthors, RegexOptions.Singleline);
                    MatchCollection matches = RegAuth.Matches(author);
                    foreach (Match match in matches)
                    {
                        if (match.Groups.Count > 0)
                        {
                            string name = match.Groups[1].Value;
                            if (!string.IsNullOrEmpty(name))
                            {
                                item.Authors.Add(new BaseAuthorInfo(name.Trim()));
                            }
                        }
                    }
                    string RegLargeHtml = @"src=""(http://images.barnesandnoble.com/images.*?)""\s*?fullImagePath";
                    // From here on BarnesPage holds the image viewer page, not the product page.
                    // Any field read from the product page has to be read above this line.
                    BarnesPage = Downloader.Download(LargeImage + item.ISBN13, this.SiteEncoding);
                    item.LargeImage = FindItemsWebPage(RegLargeHtml);
                    // The back-image link is searched for in the viewer page downloaded just
                    // above. If nothing matches, the URL is the bare viewer path and BackImage may
                    // stay empty. The "&amp;" entity is turned back into "&" so the query string
                    // is valid.
                    string locationUrl = string.Format(ImageViewer, FindItemsWebPage(RegBackImage)).Replace("&amp;", "&");
                    BarnesPage = Downloader.Download(locationUrl, this.SiteEncoding);
                    item.BackImage = FindItemsWebPage(RegLargeHtml);
                    // A book is kept only if a title was found, even when other fields were
                    // filled. A page without a usable title adds nothing to the results.
                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        ListBaseBookInfos.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, in a download or in parsing, drops only this one book and keeps the
                // message. The remaining ISBNs of a title search still run, because each one is
                // tried on its own.
                Exception = ex.Message;
            }
        }
        /// <summary>
        /// Finds the item.
        /// </summary>
        private void FindListISBNs()
        {
            // Collects "ean=" digit runs in page order. Only valid ISBN-13s are kept, and
            // duplicates are skipped, so the order of first appearance decides which ten are used.
            this.listIsbns.Clear();
            Regex r = new Regex(RegListISBNs);
            MatchCollection matches = r.Matches(this.BarnesPage);
            foreach (Match match in matches)
            {
                if (match.Groups.Count > 1)
                {
                    string isbn = match.Groups[1].Value;
                    if (ISBN.CheckISBN13(isbn) && !this.listIsbns.Contains(isbn))
                    {
                        this.listIsbns.Add(isbn);
                    }
                }
            }
        }
        /// <summary>
        /// Finds the items web page.
        /// </summary>
        /// <param name="regex">The regex.</param>
        /// <returns></returns>
        private string FindItemsWebPage(string regex)
        {
            // Singleline lets "." cross line breaks, so a field can be found even when its HTML is
            // split over several lines.
            return FindItemsWebPage(regex, RegexOptions.Singleline);
        }
        /// <summary>
        /// Finds the items web page.
        /// </summary>
        /// <param name="regex">The regex.</param>
        /// <param name="regoptions">The regoptions.</param>
        /// <returns></returns>
        private string FindItemsWebPage(string regex, RegexOptions regoptions)
        {
            // The result is group 1 of the first match, trimmed, or an empty string when there is
            // no match. It is never null, so callers can test it with IsNullOrEmpty. Every pattern
            // passed in must define a first capture group.
            Regex r = new Regex(regex, regoptions);
            Match match = r.Match(BarnesPage);
            if (match.Success && match.Groups.Count > 0)
            {
                string name = match.Groups[1].Value;
                if (!string.IsNullOrEmpty(name))
                {
                    return name.Trim();
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the desription.
        /// </summary>
        /// <returns></returns>
        public static string GetDesription()
        {
            return mainsite;
        }
        /// <summary>
        /// Returns the data.
        /// </summary>
        /// <returns></returns>
        public XmlDocument ReturnData()
        {
            return XmlBaseBookInfos;
        }


        #region IPluginBase
        public string Name { get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); } }
        public string FullPath { get { return Assembly.GetExecutingAssembly().Location; } }
        public string Version { get { return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version); } }
        public DateTime? CreationTime
        {
            get
            {
                try
                {
                    // If the assembly file's time cannot be read, the exception is swallowed and
                    // null is returned.
                    return File.GetLastWriteTime(FullPath);
                }
                catch (Exception)
                {
                }
                return null;
            }
        }
        /// <summary>
        /// Site, Country and SiteName ignore assignments and always return fixed values.
        /// </summary>
        public string Site { get { return mainsite; } set { } }
        public bool IsChecked { get; set; }
        public byte[] Icon
        {
            get { return Properties.Resources.logo_bn; }
        }
        public int TotalBaseBookInfos { get; set; }
        public int TotalPages { get; set; }
        public string Country { get { return "USA"; } set { } }
        public string SiteName { get { return string.Format("Barnes & Noble, {0}", Country); } set { } }
        public string Key { get; set; }
        #endregion
    }
}
