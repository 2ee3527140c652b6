/*
 * Looks up books on the ISBNdb web API and turns its XML replies into WebBook records, and is
 * exported to MEF hosts as an IPluginBase plugin. Searching decides whether the query is an ISBN
 * or a title and builds the request address with Key. It downloads the reply and hands the text to
 * SearchingMethod, which fills the shared ListBaseBookInfos list that Results exposes. Each parsed
 * book costs one further download for its publisher name. Parsing errors are caught and their
 * message is kept in Exception rather than thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Xml;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Reflection;
using SoltaRia.AEM;
using AmazonHelper;

namespace Isbndb
{
	/// <summary>
	/// MEF finds this class through the Export attribute and hands it to hosts that import
	/// IPluginBase.
	/// </summary>
	[Export(typeof(IPluginBase))]
    public class Isbndb : IPluginBase
    {
        private const string mainurl = "http://isbndb.com";
        /// <summary>
        /// Placeholders: {0} is the base address, {1} the Key, {2} the joined "&amp;results=" parts
        /// and {3} the ISBN or the escaped title.
        /// </summary>
        private const string urlIsbnSearch = "{0}/api/books.xml?access_key={1}{2}&index1=isbn&value1={3}";
        private const string urlTitleSearch = "{0}/api/books.xml?access_key={1}{2}&index1=title&value1={3}";
        private const string resultdetails = "&results=details";
        private const string resulttexts = "&results=texts";
        private const string resultprices = "&results=prices";
        private const string resultsubjects = "&results=subjects";
        private const string resultauthors = "&results=authors";
        private const string url = "https://isbndb.com/d/book/{0}";
        /// <summary>
        /// Filled with the base address, the Key and the publisher_id attribute read from a book's
        /// PublisherText.
        /// </summary>
        private const string urlPublisher = "{0}/api/publishers.xml?access_key={1}&results=details&index1=publisher_id&value1={2}";
        private XmlDocument xml;
		/// <summary>
		/// Set only by the catch in SearchingMethod, so it keeps the last caught message across
		/// later searches.
		/// </summary>
		private string Exception { get; set; }
		#region IInfoSite

        private readonly static string mainsite = "Isbndb.com";

        private int _totalPages;

        /// <summary>
        /// Returns the live list itself, so a caller holding it sees it emptied and refilled by
        /// every Searching call.
        /// </summary>
        public List<WebBook> Results
        {
            get { return ListBaseBookInfos; }
        }

        public XmlDocument XmlResults
        {
            get { return xml; }
        }

        public static string GetDesription()
        {
            return mainsite;
        }

        public XmlDocument ReturnData()
        {
            return xml;
        }

        List<WebBook> ListBaseBookInfos = new List<WebBook>();
        /// <summary>
        /// The same UTF-8 encoding is passed to every download, both the search and the per-book
        /// publisher lookup.
        /// </summary>
        public Encoding SiteEncoding = Encoding.GetEncoding("utf-8");

		public void Searching(string searchquery)
		{
            // Clearing comes before the empty check, so a null or blank query leaves no results
            // rather than the previous ones.
            ListBaseBookInfos.Clear();
	
			if (!string.IsNullOrEmpty(searchquery))
			{
                string code = searchquery.Trim();
                // All four result sets are requested together, so one search is a single request
                // plus one publisher request per book.
                string resultstype = resultdetails + resultsubjects + resultauthors + resulttexts;

                // The ISBN check runs on the trimmed text, and the code is sent with its hyphens
                // and spaces removed. For example, "978-0-13-110362-7" is sent as "9780131103627".
                if (ISBN.CheckISBN10(code) || ISBN.CheckISBN13(code))
                {
                    code = code.Replace("-", string.Empty).Replace(" ", string.Empty);
                    string isbnSorc = string.Format(urlIsbnSearch, mainurl, Key, resultstype, code);

                    SearchingMethod(Downloader.Download(isbnSorc, SiteEncoding));

                }
                else
                {
                    // Anything that fails both ISBN checks is sent as a title search. The text
                    // goes into the address as trimmed, URL-escaped.
                    string titleSorc = string.Format(urlTitleSearch, mainurl, Key, resultstype, Uri.EscapeDataString(code));
                    SearchingMethod(Downloader.Download(titleSorc, SiteEncoding));
                }
			}
		}

		/// <summary>
		/// Expects an ISBNdb root holding BookList, with one child per book. A missing element or
		/// attribute raises an exception that the catch below records. That ends the loop, and
		/// books already added stay in the list. Being public, it can also be fed XML text
		/// directly.
		/// </summary>
		public void SearchingMethod(string inputxml)
		{
			// Создание класса XMLDocument
			try{ 
				XmlDocument allBooksXml = new XmlDocument();
				allBooksXml.LoadXml(inputxml);
				// Делаем мягкую нормализацию
				allBooksXml.Normalize();
				XmlNode root = allBooksXml.SelectSingleNode("ISBNdb");
                XmlNode nodeBookList = root.SelectSingleNode("BookList");

                foreach (XmlNode node in nodeBookList.ChildNodes)
                {
                    WebBook book = new WebBook();
                    // Title is read first and replaced by TitleLong only when the long form is
                    // non-empty.
                    book.Title = node.SelectSingleNode("Title").InnerText;
                    string title = node.SelectSingleNode("TitleLong").InnerText;

                    if (!string.IsNullOrEmpty(title))
                    {
                        book.Title = title;
                    }

                    book.ISBN = node.Attributes["isbn"].InnerText;
                    book.ISBN13 = node.Attributes["isbn13"].InnerText;
                    book.Publisher = node.SelectSingleNode("PublisherText").InnerText;
                    // This id is used only to build the extra publisher request below.
                    string publisherId = node.SelectSingleNode("PublisherText").Attributes["publisher_id"].InnerText;
                    string detailsPublisher = string.Format(urlPublisher, mainurl, Key, publisherId);

                    // The first four-digit run starting with 1 or 2 in the publisher
                    // text becomes a January 1 date. For example, "Penguin 1998" gives
                    // "1998-01-01", and the publisher becomes "Penguin ".
                    string patternYear = @".*?([12]\d\d\d)";
                    Regex searchTextYear = new Regex(patternYear);
                    Match searchResultYear = searchTextYear.Match(book.Publisher);

                    if (searchResultYear.Success)
                    {
                        string pubYear = searchResultYear.Groups[1].Value.Trim();
                        book.PublicationDate = string.Format("{0}-01-01", pubYear);
                        // Replace removes every copy of the year from the text, not just the
                        // matched one. The date set here can still be overwritten by edition_info
                        // when Details is present.
                        book.Publisher = book.Publisher.Replace(pubYear, string.Empty);
                    }

                    string patternPublisher = "<Name>(.*?)</Name>";
                    Regex searchTextPublisher = new Regex(patternPublisher);
                    // A synchronous download inside the loop, so each book waits on its own
                    // publisher request.
                    string detailsPublisherXml = Downloader.Download(detailsPublisher, SiteEncoding);
                    // The raw reply is searched as text and not parsed as XML. The first Name
                    // element wins and replaces the publisher text entirely, year trimming
                    // included.
                    Match searchResultPublisher = searchTextPublisher.Match(detailsPublisherXml);

                    if (searchResultPublisher.Success)
                    {
                        string pubName = searchResultPublisher.Groups[1].Value.Trim();
                        book.Publisher = pubName;
                    }

                    // Enumerating an XmlNode walks its child nodes, and the text of each child
                    // becomes one author.
                    foreach (XmlNode subnode in node.SelectSingleNode("Authors"))
                    { book.Authors.Add(new BaseAuthorInfo(subnode.InnerText)); }

                    foreach (XmlNode subnode in node.SelectSingleNode("Subjects"))
                    { book.Genres.Add(subnode.InnerText); }

                    // The book_id attribute fills the detail page address.
                    book.DetailUrl = string.Format(url, node.Attributes["book_id"].InnerText);
                    XmlNode nodeDetails = node.SelectSingleNode("Details");

                    // Without Details a book gets no size, weight or page count. Its date then
                    // comes only from the publisher year.
                    if (nodeDetails != null)
                    {
                        string physicalDescription = nodeDetails.Attributes["physical_description_text"].InnerText;

                        // Each size in inches becomes hundredths of an inch, so
                        // "8.5\"x5.5\"x1.2\";" becomes 850, 550 and 120, and "8\"" becomes 800.
                        // Group 1 goes to Width, group 2 to Length and group 3 to Height.
                        string patternSize = @"(.*?)""x(.*?)""x(.*?)"";";
                        Regex searchTextSize = new Regex(patternSize);
                        Match searchResultSize = searchTextSize.Match(physicalDescription);

                        if (searchResultSize.Success && searchResultSize.Groups.Count == 4)
                        {
                            // Math.Round rounds halves to even by default, so a size of 0.125
                            // gives 12.5 and then "12", not "13".
                            double height = 0;

                            if (double.TryParse(searchResultSize.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height))
                            { book.Height = Math.Round(height * 100).ToString(); }

                            double length = 0;

                            if (double.TryParse(searchResultSize.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out length))
                            { book.Width = Math.Round(length * 100).ToString(); }

                            double width = 0;

                            if (double.TryParse(searchResultSize.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out width))
                            { book.Length = Math.Round(width * 100).ToString(); }
                        }

                        // The weight in pounds becomes hundredths of a pound, so "1.5 lb" gives a
                        // Weight of "150" and "2 lb" one of "200".
                        string patternWeight = @"(\d*?.\d*?) lb";
                        Regex searchTextWeight = new Regex(patternWeight);
                        Match searchResultWeight = searchTextWeight.Match(physicalDescription);

                        if (searchResultWeight.Success && searchResultWeight.Groups.Count > 1)
                        {
                            double weight = 0;

                            // The invariant culture keeps "." as the decimal point whatever the
                            // machine's culture. A failed parse leaves Weight unset.
                            if (double.TryParse(searchResultWeight.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out weight))
                            { book.Weight = Math.Round(weight * 100).ToString(); }
                        }

                        // Takes the first digits after a comma and whitespace, so "Hardcover, 352
                        // pages" gives "352". The fallback below reads digits before "pages", and
                        // if neither pattern matches, the whole description is kept as the page
                        // count.
                        string patternPages = @".*?,\s(\d+)";
                        Regex searchTextPages = new Regex(patternPages, RegexOptions.IgnoreCase);
                        Match searchResultPages = searchTextPages.Match(physicalDescription);

                        if (searchResultPages.Success)
                        {
                            book.NumberOfPages = searchResultPages.Groups[1].Value.Trim();
                        }
                        else
                        {
                            string patternPages1 = @".*?(\d+) pages";
                            Regex searchTextPages1 = new Regex(patternPages1, RegexOptions.IgnoreCase);
                            Match searchResultPages1 = searchTextPages1.Match(physicalDescription);

                            if (searchResultPages1.Success)
                            { book.NumberOfPages = searchResultPages1.Groups[1].Value.Trim(); }
                            else
                            { book.NumberOfPages = physicalDescription; }
                        }

                        // edition_info is tried from the most precise pattern to the least.
                        // "2004-05-17" gives "2004-05-17", "2004-05" gives "2004-05-01" and "2004"
                        // gives "2004-01-01". If none matches, the date from the publisher year
                        // stays.
                        string editionYear = nodeDetails.Attributes["edition_info"].InnerText;

                        string patternDate = @".*?([12]\d\d\d)-(\d\d)-(\d\d)";
                        Regex searchTextDate = new Regex(patternDate);
                        Match searchResultDate = searchTextDate.Match(editionYear);

                        if (searchResultDate.Success && searchResultDate.Groups.Count == 4)
                        {
                            string year = searchResultDate.Groups[1].Value.Trim();
                            string month = searchResultDate.Groups[2].Value.Trim();
                            string day = searchResultDate.Groups[3].Value.Trim();
                            book.PublicationDate = string.Format("{0}-{1}-{2}", year, month, day);
                        }
                        else
                        {
                            string patternDate1 = @".*?([12]\d\d\d)-(\d\d)";
                            Regex searchTextDate1 = new Regex(patternDate1);
                            Match searchResultDate1 = searchTextDate1.Match(editionYear);

                            if (searchResultDate1.Success && searchResultDate1.Groups.Count == 3)
                            {
                                string year = searchResultDate1.Groups[1].Value.Trim();
                                string month = searchResultDate1.Groups[2].Value.Trim();
                                book.PublicationDate = string.Format("{0}-{1}-01", year, month);
                            }
                            else
                            {
                                string patternDate2 = @".*?([12]\d\d\d)";
                                Regex searchTextDate2 = new Regex(patternDate2);
                                Match searchResultDate2 = searchTextDate2.Match(editionYear);

                                if (searchResultDate2.Success && searchResultDate2.Groups.Count == 2)
                                {
                                    string year = searchResultDate2.Groups[1].Value.Trim();
                                    book.PublicationDate = string.Format("{0}-01-01", year);
                                }
                            }
                        }
                    }

                    // Summary must exist, or the exception ends parsing for this and all later
                    // books.
                    book.Description = node.SelectSingleNode("Summary").InnerText;

                    // Books with an empty title are parsed but left out of the results.
                    if (!string.IsNullOrEmpty(book.Title))
                       
                    { ListBaseBookInfos.Add(book); }
                }

			} 
			catch (Exception ex) 
			{ Exception = ex.Message; }
		}
		
		/// <summary>
		/// The file name of the assembly that holds this plugin, not a site name.
		/// </summary>
		public string Name
		{get {
			return Path.GetFileName(Assembly.GetExecutingAssembly().Location);
        }}
        public string FullPath
        {
        	get {
        		return Assembly.GetExecutingAssembly().Location;
        	}
        }
		public string Version
		{get {
			return string.Format("{0}",Assembly.GetExecutingAssembly().GetName().Version);
        }}
        /// <summary>
        /// The assembly file's last write time, or null if reading it throws.
        /// </summary>
        public DateTime? CreationTime
        {
        	get{
        		try{
        			return File.GetLastWriteTime(FullPath);
        		}catch(Exception)
        		{ }
        		return null;
        	}
        }
		public bool IsAdvancedSearch {get;set;}
		/// <summary>
		/// The setter discards its value, so Site always reports the fixed site name.
		/// </summary>
		public string Site {
			get { return mainsite; }
			set { }
		}
		public bool IsChecked {get;set;}
		/// <summary>
		/// No icon is supplied, so callers get null.
		/// </summary>
		public byte[] Icon {get {return null;}}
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
        public XmlDocument XmlBaseBookInfos { get { return xml; } }
        private int _itemPage;
        public int ItemPage
        {
            get { return _itemPage; }
            set { _itemPage = value; }
        }
        public int TotalResults
        {
            get { return _totalResults; }
            set { _totalResults = value; }
        }
        /// <summary>
        /// Fixed to "USA", and the setter ignores any value, so SiteName never changes either.
        /// </summary>
        public string Country {
			get {return "USA";}
		 	set {}
		}
		public string SiteName
		{
			get { return string.Format("Isbndb.com, {0}",Country); }
			set {}
		}
		
		#endregion

        /// <summary>
        /// Formatted into every request address, search and publisher alike, so it must be set
        /// before Searching is called.
        /// </summary>
        public string Key { get; set; }
        private int _totalResults;
	}
}
