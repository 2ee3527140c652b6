/*
 * A plugin exported for discovery through the IPluginBase contract that points the shared
 * AmazonBase logic at the Italian store. Each constructor first fills the base's URL templates,
 * regex patterns and page encoding, and the query constructors then call Searching with those
 * settings in place. The members below report file details of the loaded assembly and fixed site
 * labels.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using AmazonHelper;

namespace Amazon_it
{
    [Export(typeof (IPluginBase))]
    public class Amazon_it : AmazonBase
    {
        private static string mainsite = "Amazon.it";

        public Amazon_it()
        {
            SetAmazonRegex();
        }

        public Amazon_it(string query)
        {
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon_it(string query, bool jumbo)
        {
            // Set before the search call so the flag is already in place when Searching runs.
            IsJumbo = jumbo;
            SetAmazonRegex();
            Searching(query);
        }

        private void SetAmazonRegex()
        {
            SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = "http://www.amazon.it/gp/reader/";
            AMAZON_COM_WS = "https://webservices.amazon.it/onca/soap?Service=AWSECommerceService";
            // Patterns use C# escaping, so the regex sees \[\d+\]; group 1 lazily captures the
            // text between the quotes.
            RegBookParamLine = "si_imageMetadata\\[\\d+\\]\\.src = '(.*?)';";
            BOOKDATA_JSON = "http://www.amazon.it/gp/search-inside/service-data?method=getBookData&asin={0}";
            TAGS_HTML = "http://www.amazon.it/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
            AUTHORS_HTML = "http://www.amazon.it/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
            REQUEST_BOOK_URL = "http://www.amazon.it/reader/{0}?_encoding=UTF8";
            RegCategory = "<h2>Ricerca articoli simili per categoria</h2>(.*?)</div>";
            // Group 1 captures the first number after the label; for ["Copertina",12,3] the
            // front-cover pattern yields 12.
            RegBackCoverPage = "\\[\"Quarta di copertina\",(\\d*),\\d*\\]";
            RegFrontCoverPage = "\\[\"Copertina\",(\\d*),\\d*\\]";
            RegCover = "\"{0}\":\"(.*?)\"";
            SiteEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
        }

        public static string GetDesription()
        {
            return mainsite;
        }
        #region IPlugin Members

        public override string Name
        {
            // Derived from the assembly location, so every instance from the same file reports the
            // same name.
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
                // Any failure reading the timestamp gives null instead of throwing.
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

        public override string Site
        {
            get { return mainsite; }
            // The setter discards the value, so Site always returns mainsite.
            set { }
        }

        public override bool IsChecked { get; set; }

        /// <summary>
        /// Declared with new, so a call through an AmazonBase reference reaches the base member,
        /// not this one; the same holds for Country and SiteName.
        /// </summary>
        public new System.Xml.XmlDocument ReturnData()
        {
            return XmlBaseBookInfos;
        }

        #endregion

        public new string Country
        {
            get { return "Italy"; }
            set { }
        }

        public new string SiteName
        {
            // This combines with Country, so it gives "Amazon, Italy".
            get { return string.Format("Amazon, {0}", Country); }

            set { }
        }
    }
}
