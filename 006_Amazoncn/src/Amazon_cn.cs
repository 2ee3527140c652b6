/*
 * Sets up a MEF-exported Amazon plugin for the Chinese site. Each constructor fills the inherited
 * base's URL templates, regex patterns, encoding and feature flags, and the constructors that take
 * a query then start a search at once. The metadata properties report the executing assembly's
 * file name, path, version and last write time. Site, Country and SiteName return fixed strings,
 * and their setters do nothing. ReturnData hands back the base's XML results.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using AmazonHelper;

namespace Amazon_cn
{
    [Export(typeof(IPluginBase))]
    public class Amazon_cn : AmazonBase
    {

        private static string mainsite = "Amazon.cn";
        
        /// <summary>
        /// Every constructor calls this before Searching, so the base holds this site's settings
        /// before any search begins.
        /// </summary>
        private void SetAmazonRegex()
        {
            SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
            SearchInsideBefore = "http://www.amazon.cn/gp/reader/";
            AMAZON_COM_WS = "https://webservices.amazon.cn/onca/soap?Service=AWSECommerceService";
            RegBookParamLine = @"si_imageMetadata\[\d+\]\.src = '(.*?)';";
            BOOKDATA_JSON = @"http://www.amazon.cn/gp/search-inside/service-data?method=getBookData&asin={0}";
            TAGS_HTML = @"http://www.amazon.cn/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
            AUTHORS_HTML = @"http://www.amazon.cn/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
            REQUEST_BOOK_URL = @"http://www.amazon.cn/reader/{0}?_encoding=UTF8";
            RegBackCoverPage = @"\[\""\\u5c01\\u5e95\"",(\d*),\d*\]";
            RegFrontCoverPage = @"\[\""\\u5c01\\u9762\"",(\d*),\d*\]";
            RegCover = @"""{0}"":""(.*?)""";
            SiteEncoding = Encoding.GetEncoding("utf-8");
            RegCategory = @"<h2>查找其它相似商品</h2>(.*?)</div>";
            IsSearchAuthors = false;
            IsGetTags = false;
            
        }

        #region IPluginBase 成员

        public Amazon_cn()
        {
            SetAmazonRegex();
        }

        public Amazon_cn(string query)
        {
            SetAmazonRegex();
            Searching(query);
        }

        public Amazon_cn(string query, Boolean jumbo)
        {
            // IsJumbo is set before SetAmazonRegex and Searching, and SetAmazonRegex never touches
            // it, so the search sees the caller's choice.
            IsJumbo = jumbo;
            SetAmazonRegex();
            Searching(query);
        }
        /// <summary>
        /// Being static, this reads the site label without building an instance, so no search is
        /// started.
        /// </summary>
        public static string GetDesription()
        {
            return mainsite;
        }

        public override string Name
        {
            get
            {
                // The executing assembly is the one holding this class, so this gives the plugin
                // DLL's own file name.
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
                return string.Format("{0}", Assembly.GetExecutingAssembly().GetName().Version);
            }
        }

        public override DateTime? CreationTime
        {
            get
            {
                // An error from File.GetLastWriteTime, such as an empty or invalid path, yields
                // null instead of an exception.
                try
                {
                    return File.GetLastWriteTime(FullPath);
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        public override string Site
        {
            get
            {
                return mainsite;
            }
            // The assigned value is discarded, so Site always returns mainsite.
            set
            {
                ;
            }
        }

        public override bool IsChecked
        {
            get;
            set;
        }

        public String Country
        {
            get
            {
                return "China"; 
            }
            set
            {
                ;
            }
        }

        public String SiteName
        {
            get
            {
                // With Country fixed, this always gives "Amazon, China".
                return String.Format("Amazon, {0}", Country);
            }
            set { ; }
        }
        #endregion

        public XmlDocument ReturnData()
        {
            // XmlDocument is a reference type, so callers get the base's own instance and any
            // changes they make affect it.
            return XmlBaseBookInfos;
        }
    }
}
