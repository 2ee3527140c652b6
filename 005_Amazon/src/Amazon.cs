/*
 * Exposes a US storefront book-search plugin through MEF as an IPluginBase. It reports its own
 * name, path, version and file time from the executing assembly. Every constructor first loads the
 * base class's URL templates and regex patterns, and those with a query then call Searching.
 * Results come back through ReturnData.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Xml;
using AmazonHelper;

namespace Amazon
{
    [Export(typeof(IPluginBase))]
    public class Amazon : AmazonHelper.AmazonBase
    {
        public override string Name
        {
            // Returns only the assembly's file name, taken from the same location that FullPath
            // returns.
            get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); }
        }

        public override string FullPath
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public override string Version
        {
            get { return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version); }
        }

        public override System.DateTime? CreationTime
        {
            get
            {
                // Any exception from the file lookup turns into a null result rather than an error
                // for the caller.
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

        /// <summary>
        /// The field is static, so setting Site on one instance changes it for every instance and
        /// for GetDesription.
        /// </summary>
        static string mainsite = "Amazon.com";

        public override string Site
        {
            get { return mainsite; }
            set { mainsite = value; }
        }

        public string Country
        {
            get { return "USA"; }
            // The setter discards the value, so Country always reads "USA"; SiteName's setter
            // works the same way.
            set { }
        }

        public string SiteName
        {
            get { return "Amazon, USA"; }
            set { }
        }

        public override bool IsChecked { get; set; }

        private void SetAmazonRegex()
        {

            SearchInsideAfter = @"/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = @"http://www.amazon.com/gp/reader/";
            AMAZON_COM_WS = @"https://ecs.amazonaws.com/onca/soap?Service=AWSECommerceService/2010-10-01";
            RegBookParamLine = @"sitbBookData = {.*};";
            // Matches text such as ["Front Cover",123,1] and captures 123; the page variants below
            // accept any digits in both slots.
            RegFrontCover = @"\[""Front Cover"",(\d+),1\]";
            RegBackCover = @"\[""Back Cover"",(\d+),1\]";
            // The {0} placeholders are filled in later, for example with the ASIN in this URL.
            BOOKDATA_JSON = @"http://www.amazon.com/gp/search-inside/service-data?method=getBookData&asin={0}";
            TAGS_HTML = @"http://www.amazon.com/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
            AUTHORS_HTML = @"http://www.amazon.com/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
            REQUEST_BOOK_URL = @"http://www.amazon.com/reader/{0}?_encoding=UTF8";
            RegBackCoverPage = @"\[""Back Cover"",(\d*),\d*\]";
            RegFrontCoverPage = @"\[""Front Cover"",(\d*),\d*\]";
            // The {0} here is a quoted key, and the lazy group captures that key's string value.
            RegCover = @"""{0}"":""(.*?)""";
            SiteEncoding = System.Text.Encoding.GetEncoding("utf-8");
            RegCategory = @"<h2>Look for Similar Items by Category</h2>(.*?)</div>";
            IsAdvancedSearch = true;
            IsSearchAuthors = true;
        }

        public Amazon()
        {
            SetAmazonRegex();
        }


        public Amazon(string query)
        {
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon(string query, int itempage)
        {
            // ItemPage and IsJumbo are set before the patterns load, and Searching runs only after
            // both steps are done.
            ItemPage = itempage;
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon(string query, bool jumbo)
        {
            IsJumbo = jumbo;
            SetAmazonRegex();
            Searching(query);
        }


        public static string GetDesription()
        {
            return mainsite;
        }

        public XmlDocument ReturnData()
        {
            return XmlBaseBookInfos;
        }
      
    }
}
