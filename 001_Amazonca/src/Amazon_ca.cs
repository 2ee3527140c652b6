/*
 * Configures a plugin, exported through MEF as IPluginBase, for the Canadian storefront. Every
 * constructor first fills the inherited URL templates, regex patterns and encoding through
 * SetAmazonRegex. The constructors that take a query then run the inherited Searching, and
 * ReturnData hands back the inherited XmlBaseBookInfos document. The remaining members report the
 * assembly's file name, path, version and last write time, plus fixed site and country text, and
 * their setters discard values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.ComponentModel.Composition;
using AmazonHelper;
 
namespace Amazon_ca
{
    [Export(typeof(IPluginBase))]
    public class Amazon_ca : AmazonBase
    {
         
        /// <summary>
        /// The {0} slots in the URL templates and RegCover are format placeholders. Each
        /// constructor calls this method before Searching, so these values are already set when a
        /// search starts.
        /// </summary>
        private void SetAmazonRegex()
        {
            SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = "http://www.amazon.ca/gp/reader/";
            AMAZON_COM_WS = "https://ecs.amazonaws.ca/onca/soap?Service=AWSECommerceService";
            RegBookParamLine = "si_imageMetadata\\[\\d+\\]\\.src = '(.*?)';";
            BOOKDATA_JSON = "http://www.amazon.ca/gp/search-inside/service-data?method=getBookData&asin={0}";
            TAGS_HTML = "http://www.amazon.ca/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
            AUTHORS_HTML = "http://www.amazon.ca/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
            REQUEST_BOOK_URL = "http://www.amazon.ca/reader/{0}?_encoding=UTF8";
            RegBackCoverPage = "\\[\"Back Cover\",(\\d*),\\d*\\]";
            RegFrontCoverPage = "\\[\"Front Cover\",(\\d*),\\d*\\]";
            RegCover = "\"{0}\":\"(.*?)\"";
            SiteEncoding = Encoding.GetEncoding("utf-8");
            RegCategory = "<h2>Look for Similar Items by Category</h2>(.*?)</div>";
            
        }
        
        public Amazon_ca()
            :base()
        {
            SetAmazonRegex();
        }

        public Amazon_ca(string query)
            : base()
        {
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon_ca(string query, bool jumbo)
            : base()
        {
            // IsJumbo is set before SetAmazonRegex and Searching, so the flag is already in place
            // when the search runs.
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
                return Assembly.GetExecutingAssembly().Location;
            }
        }
        public override string Version
        {
            get
            {
                return $"{Assembly.GetExecutingAssembly().GetName().Version}";
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the write time cannot be read, for example when
        /// Location is empty for an assembly loaded from memory.
        /// </summary>
        public override DateTime? CreationTime
        {
            get
            {
                try
                {
                    return File.GetLastWriteTime(FullPath);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public override string Site
        {
            get
            {
                return mainsite;
            }

            // The setter ignores writes, so Site always returns mainsite.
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
                return "Canada";
            }

            set
            {
            }
        }

        public string SiteName
        {
            get
            {
                // Because Country is fixed, this always yields "Amazon, Canada".
                return $"Amazon, {Country}";
            }

            set
            {
            }
        }

        /// <summary>
        /// The field is static so the static GetDesription can read it without an instance.
        /// </summary>
        private static string mainsite = "Amazon.ca";
    }
}
