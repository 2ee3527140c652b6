/*
 * Plugs the German site into the shared AmazonBase lookup logic as an IPluginBase export. Every
 * constructor first calls SetAmazonRegex, which fills the base class's service endpoint, URL
 * templates, regex patterns and page encoding. The query constructors then call Searching at once,
 * so those settings must already be in place. ReturnData hands back XmlBaseBookInfos afterwards.
 * The plugin metadata comes from the executing assembly's file.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.Reflection;
using AmazonHelper;
using System.Xml;
using System.Text;

namespace Amazon_de
{
    [Export(typeof(IPluginBase))]
    public class Amazon_de :AmazonBase
    {
        /// <summary>
        /// Assigns every site-specific string and the encoding on the base class; the templates
        /// with a {0} slot are left for an ASIN or id to be filled in later.
        /// </summary>
        private void SetAmazonRegex()
        {
            SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = "http://www.amazon.de/gp/reader/";
 
            AMAZON_COM_WS = "https://ecs.amazonaws.de/onca/soap?Service=AWSECommerceService";

            RegBookParamLine = @"si_imageMetadata\[\d+\]\.src = '(.*?)';";

            BOOKDATA_JSON = "http://www.amazon.de/gp/search-inside/service-data?method=getBookData&asin={0}";

            TAGS_HTML = @"http://www.amazon.de/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";

            AUTHORS_HTML = "http://www.amazon.de/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";

            REQUEST_BOOK_URL = "http://www.amazon.de/reader/{0}?_encoding=UTF8";

            RegCategory = "<h2>Ähnliche Artikel finden</h2>(.*?)</div>";

            RegBackCoverPage = "\\[\".*?fcckseite\",(\\d*),\\d*\\]";
            RegFrontCoverPage = "\\[\"Buchdeckel\",(\\d*),\\d*\\]";
            RegCover = "\"{0}\":\"(.*?)\"";

            SiteEncoding = System.Text.Encoding.GetEncoding("iso-8859-1");
        }

        public Amazon_de()
        {
            SetAmazonRegex();
        }

        public Amazon_de(string query)
        {
            SetAmazonRegex();

            Searching(query);
        }



        /// <summary>
        /// IsJumbo is assigned before Searching runs, so the search sees the requested value rather
        /// than the default.
        /// </summary>
        public Amazon_de(string query, bool jumbo)
        {
            IsJumbo = jumbo;

            SetAmazonRegex();

            Searching(query);
        }


        private static string mainsite = "Amazon.de";

        public static string GetDesription()
        {
            return mainsite;
        }

        public XmlDocument ReturnData()
        {
            return XmlBaseBookInfos;
        }

        #region IPluginBase Members

        public override string Name
        {
            get 
            {
                return Path.GetFileName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public override string FullPath
        {
            get 
            {
                string s = Assembly.GetExecutingAssembly().Location;
                return s;
            }
        }

        public override string Version
        {
            get 
            {
                return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        /// <summary>
        /// Any exception from reading the assembly file's write time is swallowed, and null is
        /// returned instead.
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

        /// <summary>
        /// The setter discards its value, so Site always reports the static mainsite string.
        /// </summary>
        public override string Site
        {
            get
            {
                return mainsite;
            }
            set
            {
            }
        }
        public override Boolean IsChecked { get; set; }

        #endregion

        #region IAmazonSite Members

        public string Country
        {
            get { return "Germany"; }
            set { }
        }

        /// <summary>
        /// Built from Country, this always yields "Amazon, Germany"; like Country, its setter
        /// ignores assignments.
        /// </summary>
        public string SiteName
        {
            get { return string.Format("Amazon, {0}", Country); }
            set { }
        }

        #endregion
    }
}
