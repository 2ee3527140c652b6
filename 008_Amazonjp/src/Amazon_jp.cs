/*
 * A MEF-exported plugin that sets up the shared AmazonBase scraper for the Japanese Amazon site.
 * SetAmazonRegex fills the inherited URL templates, regex patterns and page encoding, and each
 * constructor calls it before doing anything else. Metadata properties describe the executing
 * assembly: its file name, path, version and last write time. ReturnData returns the inherited
 * XmlBaseBookInfos document.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

using System.ComponentModel.Composition;

using AmazonHelper;

namespace Amazon_jp
{
    [Export(typeof(IPluginBase))]
    public class Amazon_jp : AmazonBase
    {
        // 基本URL
        private static string mainsite = "Amazon.co.jp";


        // Set variables
        private void SetAmazonRegex()
        {
            SearchInsideAfter = @"/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = @"http://www.amazon.jp/gp/reader/";
            AMAZON_COM_WS = @"https://ecs.amazonaws.jp/onca/soap?Service=AWSECommerceService";

            // The lazy group (.*?) captures each image source assigned inside single quotes.
            RegBookParamLine = @"si_imageMetadata\[\d+\]\.src = '(.*?)';";

            BOOKDATA_JSON = @"http://www.amazon.jp/gp/search-inside/service-data?method=getBookData&asin={0}";
            TAGS_HTML = @"http://www.amazon.jp/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
            AUTHORS_HTML = @"http://www.amazon.jp/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
            REQUEST_BOOK_URL = @"http://www.amazon.jp/reader/{0}?_encoding=UTF8";


            RegCategory = @"<h2>関連商品を探す</h2>(.*?)</div>";


            RegBackCoverPage = @"\["".*?u88cf.*?u8868.*?u7d19"",(\d*),\d*\]";
            RegFrontCoverPage = @"\["".*?u8868.*?u7d19"",(\d*),\d*\]";
            // The {0} must be filled with a key before this can be used as a pattern; with key X
            // it matches "X":"..." and captures the value between the second pair of quotes.
            RegCover = @"""{0}"":""(.*?)""";


            // Set last; none of the assignments above depend on it.
            SiteEncoding = Encoding.GetEncoding("Shift_JIS");
        }



        public Amazon_jp()
        {
            SetAmazonRegex();
        }

        /// <summary>
        /// Setup has to come first so the inherited fields hold these values when Searching runs.
        /// </summary>
        public Amazon_jp(string query)
        {
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon_jp(string query, bool jumbo)
        {
            // Set before Searching so the search sees the flag.
            IsJumbo = jumbo;
            SetAmazonRegex();
            Searching(query);
        }

        /// <summary>
        /// Static, so it can be read without an instance, and returns the same text as Site.
        /// </summary>
        public static string GetDesription()
        {
            return mainsite;
        }

        public override string Name
        {
            get
            {
                return Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }

        public override string FullPath
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().Location;
            }
        }

        public override string Version
        {
            get
            {
                return string.Format("{0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        /// <summary>
        /// Any exception while reading the file time is swallowed, and null is returned instead.
        /// </summary>
        public override DateTime? CreationTime
        {
            get
            {
                try
                {
                    return File.GetLastWriteTime(this.FullPath);
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        public XmlDocument ReturnData()
        {
            return XmlBaseBookInfos;
        }

        public override string Site
        {
            get
            {
                return mainsite;
            }
            // Assignments are ignored; the getter always returns the constant.
            set
            {
            }
        }

        public override bool IsChecked
        {
            get;
            set;
        }

        public string Country
        {
            get
            {
                return "Japan";
            }
            set
            {
            }
        }

        public string SiteName
        {
            get
            {
                // Gives "Amazon, Japan".
                return string.Format("Amazon, {0}", Country);
            }
            set
            {
            }
        }
    }
}
