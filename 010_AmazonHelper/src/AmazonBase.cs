using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using AmazonNewApi.com.amazon.webservices;
using SoltaRia.AEM;

namespace AmazonHelper
{
    /// <summary>
    /// The search that every Amazon store plug-in shares: the Product Advertising API gives the
    /// items, and the store's own pages (book data, reader, detail, tags and authors) give the
    /// covers, genres, tags and author images. A store sets its addresses and patterns in its
    /// constructor.
    /// </summary>
    public abstract class AmazonBase : IPluginBase
    {
        /// <summary>
        /// A tag on the tags page: each link to a /tag/ address, its text the tag.
        /// </summary>
        private const string RegTag = @"<a href=""[^""]*/tag/[^""]*""[^>]*>(.*?)</a>";

        /// <summary>
        /// An author on the authors page: the portrait's address, then its alt text, the author's
        /// name.
        /// </summary>
        private const string RegAuthorImage = @"<img src=""(.*?)""[^>]*alt=""(.*?)""";

        /// <summary>
        /// The size suffix of an image address, such as ._SL500_ in ...I/0131103628._SL500_.jpg.
        /// </summary>
        private const string RegImageSize = @"\._[^./]*_(?=\.[^./]*$)";

        protected string SearchInsideAfter;
        protected string SearchInsideBefore;
        protected string AMAZON_COM_WS;
        protected string RegBookParamLine;
        protected string RegFrontCover;
        protected string RegBackCover;
        protected string RegFrontCoverPage;
        protected string RegBackCoverPage;
        protected string RegCover;
        protected string RegCategory;
        protected string BOOKDATA_JSON;
        protected string TAGS_HTML;
        protected string AUTHORS_HTML;
        protected string REQUEST_BOOK_URL;
        protected Encoding SiteEncoding;

        protected AmazonBase()
        {
            // The values the stores share; a store's constructor replaces those that differ.
            SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            RegBookParamLine = @"si_imageMetadata\[\d+\]\.src = '(.*?)';";
            RegBackCoverPage = @"\[""Back Cover"",(\d*),\d*\]";
            RegFrontCoverPage = @"\[""Front Cover"",(\d*),\d*\]";
            RegCover = @"""{0}"":""(.*?)""";
            SiteEncoding = Encoding.UTF8;
            RegCategory = @"<h2>Look for Similar Items by Category</h2>(.*?)</div>";
            IsAdvancedSearch = true;
            IsSearchAuthors = true;
            IsGetTags = true;
            Results = new List<WebBook>();
        }

        public abstract string Name { get; }

        public abstract string FullPath { get; }

        public abstract string Version { get; }

        public abstract DateTime? CreationTime { get; }

        public abstract string Site { get; set; }

        public abstract bool IsChecked { get; set; }

        /// <summary>
        /// The access key id.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The secret key that signs each request.
        /// </summary>
        public string SecureCode { get; set; }

        public byte[] Icon
        {
            get { return Properties.Resources.amazon; }
        }

        /// <summary>
        /// Reads the store's book data, reader and detail pages for covers and genres.
        /// </summary>
        public bool IsAdvancedSearch { get; set; }

        public bool IsSearchAuthors { get; set; }

        public bool IsGetTags { get; set; }

        /// <summary>
        /// The large image is asked for without its size suffix, at the size the image has.
        /// </summary>
        public bool IsJumbo { get; set; }

        /// <summary>
        /// The page of results to ask for; 0 means the first.
        /// </summary>
        public int ItemPage { get; set; }

        public int TotalResults { get; private set; }

        public int TotalPages { get; private set; }

        public XmlDocument XmlBaseBookInfos { get; private set; }

        public List<WebBook> Results { get; private set; }

        public void Searching(string query)
        {
            Results.Clear();
            XmlBaseBookInfos = XML.CreateXML();
            if (string.IsNullOrEmpty(query))
            {
                return;
            }

            // An ISBN is sent without its hyphens and spaces.
            string plain = query.Replace("-", string.Empty).Replace(" ", string.Empty);
            if (ISBN.CheckISBN10(plain) || ISBN.CheckISBN13(plain))
            {
                query = plain;
            }

            int totalResults, totalPages;
            Item[] items = Search.GetSearchResult(Key, SecureCode, query, AMAZON_COM_WS, ItemPage > 0 ? ItemPage : 1, out totalResults, out totalPages);
            TotalResults = totalResults;
            TotalPages = totalPages;
            if (items == null)
            {
                return;
            }

            foreach (Item item in items)
            {
                WebBook book = ToWebBook(item);
                if (IsAdvancedSearch)
                {
                    ReadCovers(book, item.ASIN);
                    ReadGenres(book);
                }

                if (IsSearchAuthors)
                {
                    ReadAuthorImages(book, item.ASIN);
                }

                if (IsGetTags)
                {
                    string tags = Downloader.Download(string.Format(TAGS_HTML, item.ASIN), SiteEncoding) ?? string.Empty;
                    foreach (Match tag in Regex.Matches(tags, RegTag))
                    {
                        book.Tags.Add(WebUtility.HtmlDecode(tag.Groups[1].Value).Trim());
                    }
                }

                Results.Add(book);
                XML.SaveBaseBookInfoToXML(XmlBaseBookInfos, book, Results.Count);
            }
        }

        private WebBook ToWebBook(Item item)
        {
            ItemAttributes attributes = item.ItemAttributes;
            var book = new WebBook
            {
                Title = attributes.Title,
                Publisher = attributes.Publisher,
                ISBN = attributes.ISBN,
                ISBN13 = attributes.EAN,
                NumberOfPages = attributes.NumberOfPages,
                PublicationDate = attributes.PublicationDate,
                Binding = attributes.Binding,
                Edition = attributes.Edition,
                DetailUrl = item.DetailPageURL,
                ProductId = item.ASIN,
                Plugin = this,
            };
            if (attributes.Author != null)
            {
                foreach (string author in attributes.Author)
                {
                    book.Authors.Add(new BaseAuthorInfo(author));
                }
            }

            if (attributes.Languages != null && attributes.Languages.Length > 0)
            {
                book.Language = attributes.Languages[0].Name;
            }

            if (attributes.ItemDimensions != null)
            {
                book.Height = Measure(attributes.ItemDimensions.Height);
                book.Length = Measure(attributes.ItemDimensions.Length);
                book.Width = Measure(attributes.ItemDimensions.Width);
                book.Weight = Measure(attributes.ItemDimensions.Weight);
            }

            if (attributes.ListPrice != null)
            {
                book.FormatedPrice = attributes.ListPrice.FormattedPrice;
            }

            if (item.SmallImage != null)
            {
                book.SmallImage = item.SmallImage.URL;
                book.Thumb = Downloader.DownloadBytes(book.SmallImage);
            }

            if (item.LargeImage != null)
            {
                book.LargeImage = IsJumbo ? Regex.Replace(item.LargeImage.URL, RegImageSize, string.Empty) : item.LargeImage.URL;
            }

            if (item.EditorialReviews != null && item.EditorialReviews.Length > 0)
            {
                book.Description = item.EditorialReviews[0].Content;
            }

            return book;
        }

        private static string Measure(DecimalWithUnits value)
        {
            return value == null ? null : string.Format("{0} {1}", value.Value, value.Units);
        }

        /// <summary>
        /// The front and back covers from the book data; where it names no front cover, from the
        /// reader page instead.
        /// </summary>
        private void ReadCovers(WebBook book, string asin)
        {
            string data = Downloader.Download(string.Format(BOOKDATA_JSON, asin), SiteEncoding);
            string frontPattern = string.IsNullOrEmpty(RegFrontCover) ? RegFrontCoverPage : RegFrontCover;
            string front = Group(data, frontPattern);
            if (string.IsNullOrEmpty(front))
            {
                string reader = Downloader.Download(string.Format(REQUEST_BOOK_URL, asin), SiteEncoding) ?? string.Empty;
                Match line = Regex.Match(reader, RegBookParamLine);
                if (line.Success && line.Groups.Count > 1)
                {
                    // The line names the front cover's image itself.
                    book.LargeImage = line.Groups[1].Value;
                }
                else if (line.Success)
                {
                    // The line holds the book data, which names the cover pages.
                    data = line.Value;
                    front = Group(data, frontPattern);
                }
            }

            if (!string.IsNullOrEmpty(front))
            {
                book.LargeImage = Group(data, string.Format(RegCover, front)) ?? book.LargeImage;
            }

            string back = Group(data, string.IsNullOrEmpty(RegBackCover) ? RegBackCoverPage : RegBackCover);
            if (!string.IsNullOrEmpty(back))
            {
                book.BackImage = Group(data, string.Format(RegCover, back)) ?? book.BackImage;
            }
        }

        /// <summary>
        /// The detail page's category block: each link in it is a genre.
        /// </summary>
        private void ReadGenres(WebBook book)
        {
            string page = Downloader.Download(book.DetailUrl, SiteEncoding);
            string block = Group(page, RegCategory, RegexOptions.Singleline);
            if (block == null)
            {
                return;
            }

            foreach (Match link in Regex.Matches(block, "<a [^>]*>(.*?)</a>", RegexOptions.Singleline))
            {
                book.Genres.Add(WebUtility.HtmlDecode(link.Groups[1].Value).Trim());
            }
        }

        private void ReadAuthorImages(WebBook book, string asin)
        {
            string page = Downloader.Download(string.Format(AUTHORS_HTML, asin), SiteEncoding) ?? string.Empty;
            foreach (Match image in Regex.Matches(page, RegAuthorImage))
            {
                string name = WebUtility.HtmlDecode(image.Groups[2].Value);
                foreach (BaseAuthorInfo author in book.Authors)
                {
                    if (author.Name == name)
                    {
                        author.ImageURL = image.Groups[1].Value;
                        author.Image = Downloader.DownloadBytes(author.ImageURL);
                    }
                }
            }
        }

        /// <summary>
        /// The first group of the pattern's first match, or null.
        /// </summary>
        private static string Group(string text, string pattern, RegexOptions options = RegexOptions.None)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
            {
                return null;
            }

            Match match = Regex.Match(text, pattern, options);
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
