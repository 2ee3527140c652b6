/*
 * Searches the Ozon.ru book catalogue and turns each hit into an AmazonHelper.WebBook, exported
 * through MEF as an AmazonHelper.IPluginBase. Searching either sends free text to the Ozon search
 * web service or tries hyphenated ISBN layouts one by one until the service answers with a small
 * result set. SearchOzonWS reads that XML response into OzonDataSet and builds up to ten WebBook
 * objects. For each one, SearchingMethod downloads the book's detail page and scrapes extra fields
 * from its HTML with regular expressions. State is passed between these steps through instance
 * fields: CheckISBN leaves the response in ozonwsxml, SearchingMethod leaves the page in OzonPage
 * for FindItemsWebPage, and errors are stored in the Exception property rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Text;
using SoltaRia.AEM;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;
using System.Web;
using SoltaRia.AEM.Domain;

namespace Ozon
{
    /// <summary>
    /// MEF discovers this class through the Export attribute and exposes it as the plugin
    /// interface, so the host only ever sees IPluginBase members.
    /// </summary>
    [Export(typeof(AmazonHelper.IPluginBase))]
    public class Ozon : AmazonHelper.IPluginBase
    {
        /// <summary>
        /// Search web service URL; {0} receives either an ISBN as typed or a percent-encoded
        /// free-text query built in Searching.
        /// </summary>
        private const string OzonService = "http://www.ozon.ru/webservice/webservice.asmx/SearchWebService?searchText={0}&searchContext=div_book";
        private const string urlOzon = "http://www.ozon.ru";
        /// <summary>
        /// Static, so GetDesription can report the site label without an instance; Site also
        /// returns it.
        /// </summary>
        private static string mainsite = "Ozon.ru";

        public List<AmazonHelper.WebBook> Results { get { return ListBaseBookInfos; } }
        public static string GetDesription() { return mainsite; }

        private XmlDocument xml;
        private string ozonwsxml;
        public XmlDocument ReturnData() { return xml; }

        private string Exception { get; set; }
        /// <summary>
        /// Pattern whose first group captures the numeric value that follows the Russian "in this
        /// section" title attribute; SearchingMethod stores it as CategoryId.
        /// </summary>
        private string regCategoryId = "title=\"В данном разделе\" value=\"(\\d+)\"";
        /// <summary>
        /// Captures the link text of each catalogue link; SearchingMethod joins the matches inside
        /// one list into a single genre path.
        /// </summary>
        private string regGenres = "<li><a href=\"/context/catalog/id/\\d*?/\">(.*?)</a>";
        /// <summary>
        /// Captures the title attribute of the series link that follows the "Серия:" label.
        /// </summary>
        private string RegSeries = "Серия: <a href=\"/context/detail/id/\\d*?/\" title=\"(.*?)\">";
        private string DetailPageUrl = "http://www.ozon.ru/context/detail/id/{0}";
        /// <summary>
        /// Matches any opening or closing HTML tag, so replacing its matches with an empty string
        /// leaves only the text of the description table.
        /// </summary>
        private string RegHTMLTag = @"\<(/?[^\>]+)\>";

        private List<AmazonHelper.WebBook> ListBaseBookInfos = new List<AmazonHelper.WebBook>();
        /// <summary>
        /// Holds the HTML of the most recently downloaded detail page; FindItemsWebPage reads this
        /// field, so it has to be set before that method is called.
        /// </summary>
        private string OzonPage = string.Empty;
        private int PageResultCount = 10;
        /// <summary>
        /// Single-byte Cyrillic code page, used both to percent-encode free-text queries and to
        /// decode detail pages; web service responses are read as UTF-8 instead.
        /// </summary>
        public Encoding SiteEncoding = Encoding.GetEncoding("windows-1251");           

        public Ozon() { }

        //поиск по запросу по умолчанию
        public void Searching(string searchquery)
        {
            // Clears the previous results first, so Results reflects only this call; every search
            // path below adds rows to this same list.
            ListBaseBookInfos.Clear();
         
            // A valid ISBN-10 or ISBN-13 is handled as a lookup by number; anything else goes to
            // the free-text branch.
            if (ISBN.CheckISBN13(searchquery) || ISBN.CheckISBN10(searchquery))
            {
                // The query is replaced by what HypHen returns, and the next test decides the
                // path: no hyphen means the layouts are tried one by one, a hyphen means the
                // returned form is sent as it is.
                searchquery = AmazonHelper.xISBN.HypHen(searchquery);
                if (!searchquery.Contains("-"))
                {
                  if(ISBN.CheckISBN13(searchquery))
                  {
                      // If no ISBN-13 layout gets an answer, the same book is tried again as an
                      // ISBN-10. The ISBN-10 branch below does the reverse, so one search may send
                      // up to eight service requests.
                      if (!FindISBN13(searchquery))
                      {
                          //пробуем найти и по  ISBN10
                          searchquery = ISBN.ConvertISBN13toISBN10(searchquery);
                          FindISBN10(searchquery);
                      }
                  }
                  else if (ISBN.CheckISBN10(searchquery))
                  {
                      if (!FindISBN10(searchquery))
                      {
                          //пробуем найти и по  ISBN13
                          searchquery = ISBN.ConvertISBN10toISBN13(searchquery);
                          FindISBN13(searchquery);
                      }
                  }
                 // The ISBN path always returns here and never falls through to the free-text
                 // search, even when nothing was found.
                 return;
                }
                // CheckISBN downloads the response and stores it in ozonwsxml; it is parsed only
                // when the answer holds between one and three <ID> elements.
                if (CheckISBN(searchquery))
                {
                  if (!string.IsNullOrEmpty(ozonwsxml))
                  {
                      SearchOzonWS(ozonwsxml);
                      return;
                  }
                }
                return;
            }
            else
            {
                // Hyphens are swapped for "*" before encoding so that they are not confused with
                // the "-" separators that BitConverter puts between bytes.
                searchquery = searchquery.Replace("-", "*");

                // Windows-1251 maps each character to exactly one byte, so the loop below writes
                // one %XX escape per character.
                byte[] encodedBytes = SiteEncoding.GetBytes(searchquery);
                // BitConverter.ToString gives uppercase hex pairs joined by "-", for example the
                // bytes 61 2A 62 become "61-2A-62".
                string urlEncoded = BitConverter.ToString(encodedBytes);
                var parts = urlEncoded.Split(Convert.ToChar("-"));
                var sb = new StringBuilder();
                foreach (var part in parts)
                {
                    sb.Append("%" + part);
                }
                // Worked example: "a-b" becomes "a*b", then "%61%2A%62", and finally "%61-%62", so
                // the hyphen is sent literally. A "*" typed by the user is turned into "-" as
                // well.
                searchquery = sb.ToString().Replace("%2A", "-");

                // The response is passed to SearchOzonWS only when the download returns text; an
                // empty result leaves Results empty.
                var result = AmazonHelper.Downloader.Download(string.Format(OzonService, searchquery), Encoding.GetEncoding("utf-8"));
                if (!string.IsNullOrEmpty(result))
                {
                    SearchOzonWS(result);
                }
               
            }
        }

        /// <summary>
        /// Tries four ways of splitting a bare 13-digit ISBN into prefix, group, publisher, title
        /// and check digit. The first layout that CheckISBN accepts is parsed and ends the search
        /// with true.
        /// </summary>
        private bool FindISBN13(string searchquery)
        {
            if (ISBN.CheckISBN13(searchquery))
            {
                if (!searchquery.Contains("-"))
                {
                    //978-5-9869-0622-7
                    string newisbn = string.Format("{0}-{1}-{2}-{3}-{4}", searchquery.Substring(0, 3), searchquery.Substring(3, 1), searchquery.Substring(4, 4), searchquery.Substring(8, 4), searchquery.Substring(12, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;
                        }
                    }
                    // Second layout keeps a three-digit publisher block, for example 9785986906227
                    // becomes 978-5-986-90622-7; the next two use two and five digits.
                    newisbn = string.Format("{0}-{1}-{2}-{3}-{4}", searchquery.Substring(0, 3), searchquery.Substring(3, 1), searchquery.Substring(4, 3), searchquery.Substring(7, 5), searchquery.Substring(12, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }

                    newisbn = string.Format("{0}-{1}-{2}-{3}-{4}", searchquery.Substring(0, 3), searchquery.Substring(3, 1), searchquery.Substring(4, 2), searchquery.Substring(6, 6), searchquery.Substring(12, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }

                    newisbn = string.Format("{0}-{1}-{2}-{3}-{4}", searchquery.Substring(0, 3), searchquery.Substring(3, 1), searchquery.Substring(4, 5), searchquery.Substring(9, 3), searchquery.Substring(12, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }


                }
            }
            // Also returned when the input already contains a hyphen or is not a valid ISBN-13, in
            // which case no request is sent at all.
            return false;
        }
        /// <summary>
        /// ISBN-10 counterpart of FindISBN13: group digit, publisher block of four, three, two or
        /// five digits, the rest as title, then the check digit, tried in that order.
        /// </summary>
        private bool FindISBN10(string searchquery)
        {
            if (ISBN.CheckISBN10(searchquery))
            {
                if (!searchquery.Contains("-"))
                {

                    // For example 5986906221 is tried first as 5-9869-0622-1, then as
                    // 5-986-90622-1.
                    string newisbn = string.Format("{0}-{1}-{2}-{3}", searchquery.Substring(0, 1), searchquery.Substring(1, 4), searchquery.Substring(5, 4), searchquery.Substring(9, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;
                        }
                    }
                    newisbn = string.Format("{0}-{1}-{2}-{3}", searchquery.Substring(0, 1), searchquery.Substring(1, 3), searchquery.Substring(4, 5), searchquery.Substring(9, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }

                    newisbn = string.Format("{0}-{1}-{2}-{3}", searchquery.Substring(0, 1), searchquery.Substring(1, 2), searchquery.Substring(3, 6), searchquery.Substring(9, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }

                    newisbn = string.Format("{0}-{1}-{2}-{3}", searchquery.Substring(0, 1), searchquery.Substring(1, 5), searchquery.Substring(6, 3), searchquery.Substring(9, 1));
                    if (CheckISBN(newisbn))
                    {
                        if (!string.IsNullOrEmpty(ozonwsxml))
                        {
                            SearchOzonWS(ozonwsxml);
                            return true;

                        }
                    }


                }
            }
            return false;
        }

        /// <summary>
        /// Parses a web service XML response into the typed dataset. It adds at most ten WebBook
        /// entries to ListBaseBookInfos, each one enriched from its detail page.
        /// </summary>
        private void SearchOzonWS(string ozonxml)
        {
            using (var ds = new OzonDataSet())
            {
                try
                {
                    // The response is re-encoded as UTF-8 bytes and read from a MemoryStream, so
                    // ReadXml parses from a stream.
                    byte[] utfBytes = Encoding.UTF8.GetBytes(ozonxml);
                    using (var ms = new MemoryStream(utfBytes))
                    {
                        ds.ReadXml(ms, XmlReadMode.Auto);
                    }
                    if ((ds != null)  && (ds.SearchItems != null))
                    {
                        int cnt = 0;
                        foreach (var row in ds.SearchItems)
                        {
                            // Only the first ten rows are taken; the loop breaks at the eleventh,
                            // which limits detail-page and image downloads to ten per search.
                            if (cnt < 10)
                            {
                                var result = new AmazonHelper.WebBook();
                                result.Identificator = row.ID.ToString();
                                if (!row.IsNameNull())
                                {
                                    result.Title = row.Name;
                                }
                                //если указанное название книги отличается от названия в MARC записи
                                //записываем его в скобках в конце названия книги
                                if (!row.IsOtherNameNull() && !string.IsNullOrEmpty(row.OtherName))
                                {
                                    result.Title = string.Format("{0} ({1})", result.Title, row.OtherName);
                                }

                                var authors = row.Author;
                                if (!string.IsNullOrEmpty(authors))
                                {
                                    var ss = authors.Split(Convert.ToChar(","));
                                    foreach (var s in ss)
                                    {
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            result.Authors.Add(new SoltaRia.AEM.BaseAuthorInfo(s.Trim()));
                                        }
                                    }
                                }
                                if (!row.IsYearNull())
                                {
                                    // Only the year is known, so the date is set to the first of
                                    // January, for example 2010 becomes "2010-01-01".
                                    result.PublicationDate = string.Format("{0}-01-01", row.Year);
                                }
                                if (!row.IsPriceNull() && (row.Price != 0 ))
                                {
                                    // Formatted as roubles with the ru-RU currency format; a price
                                    // of zero is left unset rather than shown as free.
                                    result.FormatedPrice = row.Price.ToString("C", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
                                }
                                if (!row.IsAnnotationNull())
                                {
                                    result.Description = row.Annotation;
                                }
                                if (!row.IsPictureNull())
                                {
                                    result.SmallImage = row.Picture;
                                    // The same picture URL is used for both sizes here;
                                    // SearchingMethod may later replace LargeImage with a URL
                                    // found on the detail page.
                                    result.LargeImage = row.Picture;
                                }
                                if (!string.IsNullOrEmpty(result.SmallImage))
                                {
                                    // The thumbnail is downloaded right away, so every row with a
                                    // picture costs an extra request.
                                    result.Thumb = AmazonHelper.Downloader.DownloadBytes(result.SmallImage);
                                }
                                if (!row.IsClientRatingValueNull())
                                {
                                    result.Rating = row.ClientRatingValue.ToString();
                                }


                                if (!row.IsWeightAddedNull() )
                                {
                                   // A weight of zero is treated as unknown and not set; otherwise
                                   // grams are shown with the suffix "г".
                                   if(row.WeightAdded!=0)
                                        result.Weight = string.Format("{0} г", row.WeightAdded);
                                }

                                // The detail URL must be set before SearchingMethod, which
                                // downloads exactly this address.
                                result.DetailUrl = string.Format(DetailPageUrl, row.ID);
                                // Fields scraped from the page override service values where both
                                // exist, for example Description and LargeImage.
                                SearchingMethod(result);
                                ListBaseBookInfos.Add(result);
                                cnt++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while parsing or enriching stops the remaining rows; entries
                    // already added stay in the list and only the message is kept.
                    Exception = ex.Message;
                }
            }
        }
        /// <summary>
        /// Sends one ISBN layout to the service and stores the raw answer in ozonwsxml for the
        /// caller to parse. The method therefore changes shared state even when it returns false.
        /// </summary>
        private bool CheckISBN(string isbn)
        {
            // Each call overwrites ozonwsxml, so callers must parse it before trying the next
            // layout.
            ozonwsxml = AmazonHelper.Downloader.Download(string.Format(OzonService, isbn), Encoding.GetEncoding("utf-8"));
            if (!string.IsNullOrEmpty(ozonwsxml))
            {
                Regex reg = new Regex("<ID>");
                MatchCollection mc = reg.Matches(ozonwsxml);
                // Matches are counted on the raw text: zero means no book, and more than three is
                // treated as a failed lookup.
                if (mc.Count == 0)
                {
                    return false;
                }
                if (mc.Count > 3)
                {
                    return false; //я не понимаю почему он иногда возвращает сразу все записи когда мы указываем ISBN
                }
                // One to three <ID> occurrences count as a hit.
                return true;
            }
            return false;
        }

        //получение дополнительной информации - страница ozon.ru
        private void SearchingMethod(AmazonHelper.WebBook result)
        {
            try
            {
                // Stores the page in OzonPage so that each FindItemsWebPage call below searches
                // this same HTML.
                OzonPage = AmazonHelper.Downloader.Download(result.DetailUrl, SiteEncoding);
                if (!string.IsNullOrEmpty(OzonPage))
                {
                    //категория
                    result.CategoryId = FindItemsWebPage(regCategoryId);
                    result.Series = FindItemsWebPage(RegSeries);
                    // The large picture is read from a JSON-like Picture value on the page and
                    // joined to the mmedia host to make a full URL.
                    string img = FindItemsWebPage(@"Picture"":""(.*?)""");
                    if (!string.IsNullOrEmpty(img))
                    {
                        result.LargeImage = string.Format("http://mmedia.ozon.ru/multimedia/{0}", img);
                    }
                    //фоты авторов
                    foreach (SoltaRia.AEM.BaseAuthorInfo a in result.Authors)
                    {
                        // The author name is escaped so that characters such as dots or brackets
                        // in a name match literally in the alt attribute.
                        Regex reg = new Regex(string.Format("src=\"(//mmedia.ozon.ru/.*?)\" alt=\"{0}\"" , Regex.Escape(a.Name ?? string.Empty)));

                        Match mc = reg.Match(OzonPage);
                        if (mc.Success && mc.Groups.Count > 1)
                        {
                            a.ImageURL = "http:" + mc.Groups[1].Value.ToString();
                            // The page gives a protocol-relative URL, so "http:" is added; URLs
                            // containing pushkin_120x120 are kept as ImageURL but their image is
                            // not downloaded.
                            if (!string.IsNullOrEmpty(a.ImageURL) && !a.ImageURL.Contains("pushkin_120x120"))
                            {
                                a.Image = AmazonHelper.Downloader.DownloadBytes(a.ImageURL);
                            }
                        }
                    }
                    // Takes the text between "ISBN" and the next "<" and passes it to
                    // GetISBNfromFileName to pull out a number.
                    Regex reg1 = new Regex("ISBN(.*?)<");
                    Match mc1 = reg1.Match(OzonPage);
                    if (mc1.Success && mc1.Groups.Count > 1)
                    {
                        var str = mc1.Groups[1].Value;
                        // Whichever ISBN form is valid, the other form is derived from it, so both
                        // ISBN and ISBN13 are filled in; if neither is valid, both keep their
                        // earlier values.
                        string isbn = ISBN.GetISBNfromFileName(str);
                        if (ISBN.CheckISBN10(isbn))
                        {
                            result.ISBN = isbn;
                            result.ISBN13 = ISBN.ConvertISBN10toISBN13(isbn);
                        }
                        else if (ISBN.CheckISBN13(isbn))
                        {
                            result.ISBN13 = isbn;
                            result.ISBN = ISBN.ConvertISBN13toISBN10(isbn);
                        }
                    }
                    // Each link whose markup contains TagName= adds its trimmed text as a tag;
                    // empty link texts are skipped.
                    Regex r = new Regex("TagName=.*?\">(.*?)</a>");
                    MatchCollection mcTag = r.Matches(OzonPage);
                    foreach (Match tag in mcTag)
                    {
                        string tagName = tag.Groups[1].Value;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            result.Tags.Add(tagName.Trim());
                        }
                    }

                    // Captures a single digit before "-е издание", so "3-е издание" gives "3"; an
                    // edition number of ten or more yields only its last digit.
                    result.Edition = FindItemsWebPage(@"(\d)-е издание");

                    //Описание
                    r = new Regex(@"<tbody>(.*?)</tbody>", RegexOptions.Singleline);
                    // The first <tbody> on the page is taken as the description; with tags removed
                    // and entities decoded, it replaces the service Annotation.
                    Match mcMems = r.Match(OzonPage);
                    if (mcMems.Success && mcMems.Groups.Count > 1)
                    {
                        string mems = mcMems.Groups[1].Value.ToString();
                        if (!string.IsNullOrEmpty(mems))
                        {
                            r = new Regex(RegHTMLTag);
                            mems = r.Replace(mems, string.Empty);
                            result.Description = HttpUtility.HtmlDecode(mems);
                        }
                    }

                    //Категория
                    OzonPage = OzonPage.Replace("\n", string.Empty).Replace("\r", string.Empty);
                    // Line breaks are removed on the line above because the <ul> pattern below is
                    // built without Singleline and its "." would otherwise stop at a newline.
                    string cat = FindItemsWebPage(@"<h3>Каталог</h3>(.*?)</div");
                    // Each <ul> inside the catalogue block becomes one genre entry.
                    r = new Regex(@"<ul>(.*?)</ul>");
                    MatchCollection catregs = r.Matches(cat);
                    foreach (Match m in catregs)
                    {
                        string catsearch = m.Groups[1].Value;
                        r = new Regex(regGenres);
                        if (r.IsMatch(catsearch))
                        {
                            string genre = string.Empty;
                            // Link texts within one list are joined with "/", for example "Книги"
                            // and "Фантастика" give "Книги/Фантастика"; the same path is not added
                            // twice.
                            foreach (Match mc2 in r.Matches(catsearch))
                            {
                                if (mc2.Success && mc2.Groups.Count > 1)
                                {
                                    string Ocat = mc2.Groups[1].Value;
                                    if (string.IsNullOrEmpty(genre))
                                    {
                                        genre = Ocat;
                                    }
                                    else
                                    {
                                        genre += string.Format("/{0}", Ocat);
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(genre) && !result.Genres.Contains(genre))
                            {
                                result.Genres.Add(genre);
                            }
                        }
                    }
                    //издательство
                    string pubisher = FindItemsWebPage(@">Издательство:(.*?)</p");
                    // Only the first non-empty link text after "Издательство:" is kept as the
                    // publisher.
                    r = new Regex(">(.*?)</a");
                    MatchCollection pisds = r.Matches(pubisher);
                    foreach (Match mpubl in pisds)
                    {
                        string pub = mpubl.Groups[1].Value;
                        if (!string.IsNullOrEmpty(pub))
                        {
                            result.Publisher = pub;
                            break;
                        }
                    }

                    // Page count is the digits in a paragraph ending with " стр."; they are stored
                    // as text and later used for Height.
                    r = new Regex("<p>(\\d*?) стр.</p", RegexOptions.IgnoreCase);
                    Match mcPages = r.Match(OzonPage);
                    if (mcPages.Success && mcPages.Groups.Count > 1)
                    {
                        result.NumberOfPages = mcPages.Groups[1].Value;
                    }

                    result.Binding = FindItemsWebPage("Переплет</span></td><td><p>(.*?)</p");
                    // Matches a format entry such as "84x108/32 (130x200": group 1 is the first
                    // millimetre figure and group 2 the second.
                    Regex regLengthWidth = new Regex(@"Формат</span></td><td><p>\d\dx\d\d\d?\/\d\d\s\((\d\d\d)x(\d\d\d)",RegexOptions.IgnoreCase);


                    if (regLengthWidth.IsMatch( OzonPage))
                    {
                        Match m = regLengthWidth.Match(OzonPage);

                        if (m.Groups.Count > 2)
                        {
                            // The second figure goes to Length, converted from millimetres to
                            // hundredths of an inch.
                            string len = m.Groups[2].Value;
                            double dlen = 0;

                            if (double.TryParse(len, out dlen))
                            {
                                // Worked example: 200 mm gives 200 / 25.4 * 100 = 787.4, stored as
                                // "787".
                                dlen = dlen / 25.4 * 100;
                                result.Length = Math.Round(dlen, 0).ToString();
                            }

                            // The first figure goes to Width, for example 130 mm gives 511.8,
                            // stored as "512".
                            string width = m.Groups[1].Value;
                            double dwidth = 0;

                            if (double.TryParse(width, out dwidth))
                            {
                                dwidth = dwidth / 25.4 * 100;

                                result.Width = Math.Round(dwidth, 0).ToString();
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(result.NumberOfPages))
                    {
                        double input=0;
                        if ( double.TryParse(result.NumberOfPages, out input))
                        {
                            // Height is derived from the page count alone: 260 pages / 5.2 = 50,
                            // stored as "50".
                            input = input / 5.2;

                            result.Height = Math.Round(input, 0).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the book with whatever fields were already set, and
                // SearchOzonWS still adds it to the results.
                Exception = ex.Message;
            }
        }

        //получение регуляркой из страницы ozon.ru указанного значения
        private string FindItemsWebPage(string regex)
        {
            // Runs the given pattern in Singleline mode over OzonPage and returns the first
            // capture group, trimmed. It returns an empty string when there is no page, no match,
            // or an empty group.
            if (!string.IsNullOrEmpty(OzonPage))
            {
                Regex reg1 = new Regex(regex, RegexOptions.Singleline);
                Match mc1 = reg1.Match(OzonPage);
                // Every pattern passed in is expected to define a first capture group, because
                // group 1 is read next.
                if (mc1.Success && mc1.Groups.Count > 0)
                {
                    var str = mc1.Groups[1].Value;
                    if (!string.IsNullOrEmpty(str))
                    {
                        return str.Trim();
                    }
                }
            }
            return string.Empty;
        }

        #region IPluginBase Members

        /// <summary>
        /// Name, FullPath and Version all describe the plugin assembly file rather than the
        /// website.
        /// </summary>
        public string Name { get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); } }
        public string FullPath { get { return Assembly.GetExecutingAssembly().Location; } }
        public string Version { get { return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version); } }
        public DateTime? CreationTime
        {
            get
            {
                try
                {
                    // The assembly file's last write time is used as the creation time; any file
                    // error gives null instead.
                    return File.GetLastWriteTime(FullPath);
                }
                catch (Exception)
                {
                }
                return null;
            }
        }
        public bool IsAdvancedSearch { get; set; }

        public string Site
        {
            get { return mainsite; }
            // The setter ignores its value, so Site always returns the static label; Country and
            // SiteName below work the same way.
            set { ; }
        }
        public bool IsChecked { get; set; }

        public byte[] Icon
        {
            // The icon bytes come from the embedded ozonlogo resource.
            get { return Properties.Resources.ozonlogo; }
        }

        public int TotalBaseBookInfos { get; set; }
        private int _totalPages = 0;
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
        public XmlDocument XmlBaseBookInfos { get { return xml; } }
        private int _itemPage;
        public int ItemPage
        {
            get
            {
                return _itemPage;
            }
            set
            {
                _itemPage = value;
            }
        }
        private int _totalResults;
        public int TotalResults
        {
            get
            {
                return _totalResults;
            }
            set
            {
                _totalResults = value;
            }
        }
        public string Country
        {
            get { return "Russia"; }
            set
            {
                ;
            }
        }

        public string SiteName
        {
            get
            {
                // Built from Country, which is fixed, so this always reads "Ozon.ru, Russia".
                return string.Format("Ozon.ru, {0}", Country);
            }
            set
            {
                ;
            }
        }

        public string Key { get; set; }

        #endregion
    }
}
