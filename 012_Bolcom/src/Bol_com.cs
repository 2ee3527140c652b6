/*
 * Searches bol.com for books and turns each result's product page into a WebBook, collected in the
 * list that Results exposes. Searching clears that list, strips hyphens and spaces from an ISBN
 * query, and passes it to SearchingMethod. SearchingMethod downloads the results page, pulls every
 * product link from it and calls SearchingBook on each one. SearchingBook downloads the detail
 * page into the shared BolPage field, and the FindItemsWebPage helpers read that field by default,
 * so each extraction must run after its page's download and before the next download. The
 * remaining members report plugin metadata and settings to the host through IPluginBase.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.Xml;
using SoltaRia.AEM;
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;
using System.Reflection;
using AmazonHelper;
using System.Globalization;

namespace Bol_com
{
    /// <summary>
    /// The MEF Export attribute publishes this class under the IPluginBase contract, so a
    /// composition container can find and create it as a plugin.
    /// </summary>
    [Export(typeof(IPluginBase))]
    public class Bol_com : IPluginBase
    {
        /// <summary>
        /// Returned by both the Site property and GetDesription.
        /// </summary>
        private static readonly string mainsite = "Bol.com";


        #region /* Parsing HTML */

        #region consts

        //const
        private const string MainUrl = "http://www.bol.com{0}";
        /// <summary>
        /// Only {0} changes per search and receives the escaped query; the rest of the path is
        /// fixed.
        /// </summary>
        private const string SearchUrl = "http://www.bol.com/nl/s/boeken/zoekresultaten/Ntt/{0}/Ntk/books_all/Nty/1/N/8299/Ne/8299/search/true/searchType/qck/index.html";

        /// <summary>
        /// Captures the href of each result title link; SearchingMethod appends it to MainUrl, so a
        /// relative path is expected.
        /// </summary>
        private const string RegBookUrl = "<a class=\"link_title\" href=\"(.*?)\">";
        private const string RegTitle = "<h1 class=\"main_header\" property=\"v:fn\">(.*?)</h1>";
        private const string RegSubTitle = "<p class=\"subtitle\">(.*?)</p>";
        /// <summary>
        /// Captures the whole author block first; RegAuthor then takes the text of every link
        /// inside it as one author.
        /// </summary>
        private const string RegAuthorsLine = "<dt>Auteur</dt>(.*?)</dd>";
        private const string RegAuthor = "<a href=\".*?\">(.*?)</a>";

        /// <summary>
        /// The captured paragraph is searched again for the page count, publisher and date, which
        /// the sub-patterns in SearchingBook expect to be separated by pipes.
        /// </summary>
        private const string RegSmallDetails = "<p class=\"small_details\">(.*?)</p>";
        /// <summary>
        /// Takes the text from the Beschrijving heading inside the description tab up to the next
        /// opening div.
        /// </summary>
        private const string RegDescription = "id=\"js_product_description\" class=\"content_tab\">.*?<h2>Beschrijving</h2>(.*?)<div";
        private const string RegLanguage = "<dt>Taal</dt>.*?<dd>(.*?)</dd>";
        /// <summary>
        /// Captures three millimetre numbers in order, for example 135x210x20 mm gives 135, 210 and
        /// 20, stored as width, height and length.
        /// </summary>
        private const string RegDimensions = @"Afmetingen</dt>.*?<dd class=""att"">(\d*?)x(\d*?)x(\d*?) mm</dd>";
        private const string RegWeight = @"Gewicht</dt>.*?<dd class=""att"">(\d*?) gr</dd>";
        private const string RegISBN = @"ISBN10</dt>.*?<dd>(.*?)</dd>";
        private const string RegISBN13 = @"ISBN13</dt>.*?<dd>(.*?)</dd>";
        private const string regPrice = @"<strong class=""price_tag price_tag_bol"" property=""v:price"">(.*?)</strong>";

        /// <summary>
        /// Captures the categories block up to its closing dl; each dd entry inside it later
        /// becomes one genre.
        /// </summary>
        private const string RegCategoriesLine = "<dl>.*?<dt>Categorie&euml;n</dt>(.*?)</dl>";

        private const string RegSmallImage = @"<img class=""product_image_regular"".*?src=""(.*?)"".*?/>";      

        /// <summary>
        /// Holds the most recently downloaded page, either the results page or a detail page, and
        /// is overwritten on every download.
        /// </summary>
        public string BolPage;

        #endregion

        #endregion

        public Encoding SiteEncoding = Encoding.GetEncoding("utf-8");

        List<string> listIsbns = new List<string>();
        /// <summary>
        /// Grows by one entry per parsed book and is emptied only by Searching.
        /// </summary>
        List<WebBook> ListBaseBookInfos = new List<WebBook>();

        public List<WebBook> Results
        {
            // Returns the live list itself, so later searches change what a caller holds.
            get { return ListBaseBookInfos; }
        }
      
        #region Public

        #region Methods
        public void Searching(string searchquery)
        {
        
            #region Searching
            // Clearing here makes each search replace the previous results; calling
            // SearchingMethod directly appends instead.
            ListBaseBookInfos.Clear();
          

            // A null or empty query performs no download and leaves Results empty.
            if (!string.IsNullOrEmpty(searchquery))
            {
                string query = searchquery.Trim();

                //IF ISBN
                if (ISBN.CheckISBN10(query) || ISBN.CheckISBN13(query))
                {

                    // Separators are removed from the untrimmed input, so leading and trailing
                    // spaces also disappear.
                    query = searchquery.Replace("-", string.Empty).Replace(" ", string.Empty);
                    SearchingMethod(query);
                }
                else
                {
                    SearchingMethod(query);
                }
            }
            #endregion
        }

        public void SearchingMethod(string query)
        {
            #region Searching By Method
            // The query is escaped into one segment of the URL path.
            BolPage = Downloader.Download(string.Format(SearchUrl, Uri.EscapeDataString(query)), SiteEncoding);

            // When the download returns nothing, no books are added.
            if (!string.IsNullOrEmpty(BolPage))
            {
                Regex regex = new Regex(RegBookUrl);

                // The match collection works on the string passed in, so SearchingBook overwriting
                // BolPage during the loop does not change which links are visited.
                foreach (Match m in regex.Matches(BolPage))
                {

                    if (m.Success)
                    {
                        if (m.Groups.Count > 1)
                        {
                            SearchingBook(string.Format(MainUrl, m.Groups[1].Value));
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Backing fields for TotalPages, ItemPage and TotalResults; nothing in the search code
        /// changes them.
        /// </summary>
        int _totalPages = 0;
        int _itemPage = 0;
        int _totalResults = 0;
        /// <summary>
        /// Parses one product page into a WebBook; any field whose pattern fails to match is left
        /// as an empty string.
        /// </summary>
        public void SearchingBook(string bookurl)
        {
            #region Parsing
            BolPage = Downloader.Download(bookurl, SiteEncoding);

            if (!string.IsNullOrEmpty(BolPage))
            {

                WebBook webBook = new WebBook();

               

                webBook.Title = FindItemsWebPage(RegTitle);

                //Fetch Subtitle and Append to the Title
                string subtitle = FindItemsWebPage(RegSubTitle);
                if (!string.IsNullOrEmpty(subtitle))
                {
                    // A book titled A with subtitle B becomes "A: B"; without a subtitle the title
                    // is unchanged.
                    webBook.Title = string.Format("{0}: {1}",webBook.Title,subtitle);
                }

                

                // Singleline lets the lazy wildcards span line breaks in the HTML; the later calls
                // that pass it do so for the same reason.
                string authorsLine = FindItemsWebPage(RegAuthorsLine, RegexOptions.Singleline);
                if (!string.IsNullOrEmpty(authorsLine))
                {
                    Regex authorsRegex = new Regex(RegAuthor, RegexOptions.Singleline);
                    foreach (Match m in authorsRegex.Matches(authorsLine))
                    {
                        if (m.Success && m.Groups.Count > 1)
                        {
                            string author = m.Groups[1].Value;
                            if (!string.IsNullOrEmpty(author))
                            {
                                webBook.Authors.Add(new BaseAuthorInfo(author.Trim()));
                            }
                        } 
                    }
                }





                // Page count, publisher and date are read only from this paragraph, so when it is
                // missing all three stay unset.
                string SmallDetails = FindItemsWebPage(RegSmallDetails, RegexOptions.Singleline);

                if (!string.IsNullOrEmpty(SmallDetails))
                {
                    //NUMBER OF PAGES
                    webBook.NumberOfPages = FindItemsWebPage(@"(\d*?)&nbsp;pagina's", SmallDetails);

                    //PUBLISHER
                    webBook.Publisher = FindItemsWebPage(@"pagina's.*?\|(.*?)\|", RegexOptions.Singleline, SmallDetails);

                    //PUBLICATION DATE
                    string date = FindItemsWebPage(@"([^|]*?\d{4})\s*(?:\||$)", SmallDetails);
                    // When no date text is found, or the text cannot be parsed, oDate stays at
                    // DateTime.MinValue and no date is stored.
                    DateTime oDate = DateTime.MinValue;
                    if (!string.IsNullOrEmpty(date))
                    {

                         // A Dutch culture is used so that month names and date order are read by
                         // Dutch conventions.
                         CultureInfo provider = CultureInfo.CreateSpecificCulture("nl");
                         
                         DateTimeStyles styles = DateTimeStyles.AssumeLocal;

                         DateTime.TryParse(date, provider, styles, out oDate);
                    }

                    // A parsed date in March 2012 gives "2012-3-01": the month is not zero-padded
                    // and the day is always 01.
                    if (oDate != DateTime.MinValue) webBook.PublicationDate = string.Format("{1}-{0}-01", oDate.Month, oDate.Year);

                }


                webBook.Description = FindItemsWebPage(RegDescription,RegexOptions.Singleline); 


                webBook.Language = FindItemsWebPage(RegLanguage,RegexOptions.Singleline);

                //WIDTH, HEIGHT, LENGTH
                Regex dimensions = new Regex(RegDimensions,RegexOptions.Singleline);
                // Matched against the whole current page.
                Match dim = dimensions.Match(BolPage);
                if (dim.Success && dim.Groups.Count > 1)
                {
                    // Every parsed number is converted to hundredths of an inch; an empty group
                    // gives "0".
                    webBook.Width = MMtoInches(dim.Groups[1].Value);
                    webBook.Height = MMtoInches(dim.Groups[2].Value);
                    webBook.Length = MMtoInches(dim.Groups[3].Value);
                }

                //WEIGHT
                string weightGrams = FindItemsWebPage(RegWeight,RegexOptions.Singleline);

                double weightLb = 0;
                // Weight stays unset when the text is not a number.
                if (double.TryParse(weightGrams, out weightLb))
                { 
                    // Dividing grams by 4.536 gives hundredths of a pound, for example 453 g gives
                    // 99.87, rounded to 100.
                    weightLb = Math.Round(weightLb/4.536);
                    webBook.Weight = weightLb.ToString();
                }

                webBook.ISBN = FindItemsWebPage(RegISBN,RegexOptions.Singleline);
                webBook.ISBN13 = FindItemsWebPage(RegISBN13, RegexOptions.Singleline);

                // The price is kept as the raw text between the tags, not as a number.
                webBook.FormatedPrice = FindItemsWebPage(regPrice,RegexOptions.Singleline);

                //Fetch Genres/Subjects/Keywords

                string categoriesLines = FindItemsWebPage(RegCategoriesLine, RegexOptions.Singleline);
                if (!string.IsNullOrEmpty(categoriesLines))
                {
                    // Each dd entry inside the block produces at most one genre path.
                    Regex categoriesRegex = new Regex("<dd>(.*?)</dd>", RegexOptions.Singleline);
                    foreach (Match m in categoriesRegex.Matches(categoriesLines))
                    {
                        string genre = string.Empty;

                        if (m.Success && m.Groups.Count > 1)
                        {
                            string categoriesLine = m.Groups[1].Value;
                            if (!string.IsNullOrEmpty(categoriesLine))
                            {

                                // Link texts within one entry are joined in page order.
                                Regex catRegex = new Regex("<a.*?>(.*?)</a>");

                                foreach (Match cm in catRegex.Matches(categoriesLine))
                                {
                                    if (cm.Success && cm.Groups.Count > 1)
                                    {
                                        // For example, links Fictie and Thrillers produce "Fictie
                                        // > Thrillers".
                                        genre = string.IsNullOrEmpty(genre) ? cm.Groups[1].Value : string.Format("{0} > {1}", genre, cm.Groups[1].Value);
                                    }
                                }


                            }
                        }

                        if (!string.IsNullOrEmpty(genre))
                        {
                            // Only the &amp; entity is decoded; other entities stay as they are.
                            webBook.Genres.Add(genre.Trim().Replace("&amp;","&"));
                        }
                    }
                }


                //GET SMALL IMAGE
                webBook.SmallImage = FindItemsWebPage(RegSmallImage);

                if (!string.IsNullOrEmpty(webBook.SmallImage))
                {
                    // The thumbnail bytes are downloaded only when an image URL was found.
                    webBook.Thumb = Downloader.DownloadBytes(webBook.SmallImage);
                }

                if (!string.IsNullOrEmpty(webBook.SmallImage))
                {
                    // The large URL is derived by text replacement and kept only if that exact URL
                    // also appears in the page; Regex.Escape makes the match literal.
                    string imageLarge = webBook.SmallImage.Replace("regular", "large");
                    Regex imageLargeRegex = new Regex(Regex.Escape(imageLarge));
                    if (imageLargeRegex.Match(BolPage).Success)
                    {
                        webBook.LargeImage = imageLarge;
                    }
                }


                // The detail URL is recorded whether or not the book is added.
                webBook.DetailUrl = bookurl;

                // A page without a title is dropped, even if other fields were found.
                if (!string.IsNullOrEmpty(webBook.Title)) //not empty, add
                {
                    ListBaseBookInfos.Add(webBook);
                }
                      
            }
            #endregion
        }

        #region Misc functions

        /// <summary>
        /// Converts a millimetre string to hundredths of an inch, rounded to a whole number: 254 mm
        /// gives 1000. Unparsable input returns "0".
        /// </summary>
        string MMtoInches(string l)
        { 
            double p = 0;
        
            if (double.TryParse(l, out p))
            {
                p = Math.Round((p / 25.4) * 100,0);
            }

            return p.ToString();
        }

        /// <summary>
        /// The overloads below default the options to None and the page to BolPage.
        /// </summary>
        string FindItemsWebPage(string regex)
        {
            return FindItemsWebPage(regex, RegexOptions.None,BolPage);
        }

        string FindItemsWebPage(string regex, RegexOptions regoptions)
        {
            return FindItemsWebPage(regex, regoptions,BolPage);
        }

        string FindItemsWebPage(string regex, string page)
        {
            return FindItemsWebPage(regex, RegexOptions.None, page);
        }

        /// <summary>
        /// Returns the first capture group of the first match, trimmed, or an empty string when
        /// nothing matches or the group is empty.
        /// </summary>
        string FindItemsWebPage(string regex, RegexOptions regoptions,string page)
        {
            Regex r = new Regex(regex, regoptions);
            Match m = r.Match(page);
            if (m.Success && m.Groups.Count > 1)
            {
                string itemValue = m.Groups[1].Value;
                if (!string.IsNullOrEmpty(itemValue))
                {
                    return itemValue.Trim();
                }
            }

            return string.Empty;
        }

  

        #endregion

        private string Exception { get; set; }

        #endregion

        #endregion

        #region IPLUGINBASE

            #region BasePlugin

            #region Info

            /// <summary>
            /// Derived from the file name of the loaded assembly.
            /// </summary>
            public string Name
            {
                get
                {
                    return System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().Location);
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
            /// Returns the assembly file's last write time, or null when reading it throws.
            /// </summary>
            public DateTime? CreationTime
            {
                get
                {
                    try
                    {
                        return File.GetLastWriteTime(FullPath);
                    }
                    catch (System.Exception)
                    { 
                    }

                    return null;
                }
            }

            public bool IsAdvancedSearch { get; set; }

            /// <summary>
            /// The setter ignores its value, so Site always returns mainsite.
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
            /// GetIcon returns the same embedded resource through a static member.
            /// </summary>
            public byte[] Icon
            {
                get
                {
                    return global::Bol_com.Properties.Resources.bol_com;
                }
            }

            public static string GetDesription()
            {
                return mainsite;
            }

            public static byte[] GetIcon()
            {
                return global::Bol_com.Properties.Resources.bol_com;
            }

            #endregion

            public int TotalBaseBookInfos
            {
                get;
                set;
            }

            public int TotalPages
            {
                get
                {
                    return _totalPages;
                }
                set
                {
                    _totalPages = value;
                }
            }

            public bool IsGetSubjects { get; set; }
            public bool IsGetTags { get; set; }
            public bool IsJumbo { get; set; }
            public bool IsSearchAuthors { get; set; }

            XmlDocument xml = null;
            /// <summary>
            /// XmlBaseBookInfos and ReturnData both return the same xml field.
            /// </summary>
            public XmlDocument XmlBaseBookInfos
            {
                get { return xml; }
            }

            public XmlDocument ReturnData()
            {
                return xml;
            }

            public int ItemPage
            {
                get { return _itemPage; }
                set
                {
                    _itemPage = value;
                }
            }

            public int TotalResults
            {
                get { return _totalResults; }
                set { _totalResults = value; }
            }

            #endregion

            #region Search site

            /// <summary>
            /// Fixed value; the setter discards its argument.
            /// </summary>
            public string Country
            {
                get
                {
                    return "Netherlands";
                }
                set
                {

                }
            }

            /// <summary>
            /// Built from Country, so it reads "Bol.com, Netherlands"; the setter discards its
            /// argument.
            /// </summary>
            public string SiteName
            {
                get
                {
                    return string.Format("Bol.com, {0}", Country);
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
        
        #endregion
    }
}
