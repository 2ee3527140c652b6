/*
 * Provides a UK Amazon lookup plugin, exported to MEF as an IPluginBase and built on AmazonBase.
 * Every constructor first calls SetAmazonRegex to point the inherited endpoint templates at UK
 * hosts. The query constructors then call Searching. ReturnData hands back the inherited
 * XmlBaseBookInfos document. The properties describe the plugin's own assembly and fixed site
 * labels.
 */
namespace Amazon_uk {
    using System;
    using System.IO;
    using System.Xml;
    using System.Reflection;
    using System.ComponentModel.Composition;

    using AmazonHelper;

    [Export(typeof(IPluginBase))]
    public class Amazon_uk : AmazonBase {
        /// <summary>
        /// Overwrites the base class's endpoint fields with UK hosts; each template containing {0}
        /// expects one formatted argument, such as the asin or ASIN query value.
        /// </summary>
        private void SetAmazonRegex () {
            AMAZON_COM_WS = "https://ecs.amazonaws.co.uk/onca/soap?Service=AWSECommerceService";
            SearchInsideBefore = "http://www.amazon.co.uk/gp/reader/";

            //Request url fort check "search inside" - coding cover\back cover
            //example: http://www.amazon.com/gp/search-inside/service-data?method=getBookData&isbn={0}
            BOOKDATA_JSON = "http://www.amazon.co.uk/gp/search-inside/service-data?method=getBookData&asin={0}";

            //Request url for get kindle tags - example: http://www.amazon.com/gp/rcxll/dpview/B004O6R8YM?ie=UTF8&vi=tagging
            TAGS_HTML = "http://www.amazon.co.uk/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";

            //Request for entity authors looking like-> http://www.amazon.com/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN=B001IOWQLU
            AUTHORS_HTML =
                "http://www.amazon.co.uk/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";

            REQUEST_BOOK_URL = "http://www.amazon.co.uk/reader/{0}?_encoding=UTF8";
        }

        private static string mainsite = "Amazon.co.uk";

        public Amazon_uk () {
            SetAmazonRegex();
        }

        /// <summary>
        /// Search and parse incoming query 
        /// </summary>
        /// <param name="query">isbn or asin</param>
        public Amazon_uk (string query) {
            SetAmazonRegex();
            // Comes after SetAmazonRegex so the search already sees the UK endpoints rather than
            // the base class's values.
            Searching(query);
        }

        public Amazon_uk (string query, bool jumbo) {
            // Set before Searching so the flag is already in place when the search runs.
            IsJumbo = jumbo;
            SetAmazonRegex  ();
            Searching(query);
        }

        public static string GetDesription () {
            return mainsite;
        }

        /// <summary>
        /// Returns the inherited XmlBaseBookInfos, which is only meaningful once a query
        /// constructor has run Searching.
        /// </summary>
        public XmlDocument ReturnData () {
            return XmlBaseBookInfos;
        }

        #region Properties

        public override string Name {
            // Name, FullPath and Version all describe the assembly that contains this class, not
            // the site.
            get { return Path.GetFileName(Assembly.GetExecutingAssembly().Location); }
        }

        public override string FullPath {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public override string Version {
            get {
                return
                    String.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        public override DateTime? CreationTime {
            get {
                // Any exception while reading the file time is swallowed, so callers get null
                // instead.
                try {
                    return File.GetLastWriteTime(FullPath);
                } catch (Exception) {
                }
                return null;
            }
        }

        public override String Site {
            get { return mainsite; }
            // Site, Country and SiteName ignore assigned values, so SiteName always reads "Amazon,
            // UK".
            set { }
        }

        public override Boolean IsChecked { get; set; }

        public String Country {
            get { return "UK"; }
            set { }
        }

        public String SiteName {
            get { return String.Format("Amazon, {0}", Country); }
            set { }
        }

        #endregion
    }
}
