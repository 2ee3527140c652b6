/*
 * Configures a MEF-exported book-data plugin for the French Amazon site by filling inherited
 * AmazonBase fields with site URLs, regex patterns and the ISO-8859-15 encoding. Every constructor
 * calls SetAmazonRegex first, and the query constructors then hand the query to the base Searching
 * method. ReturnData exposes the resulting XmlBaseBookInfos document. The other properties
 * describe the plugin from its own assembly's location and version, and from the fixed site name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.ComponentModel.Composition;
using AmazonHelper;

namespace Amazon_fr
{
  [Export(typeof(IPluginBase))]
  public class Amazon_fr : AmazonBase
  {
    private static readonly string mainsite = "Amazon.fr";

    /// <summary>
    /// Templates containing {0} take one format argument, which is the ASIN in BOOKDATA_JSON and
    /// AUTHORS_HTML. The two cover-page patterns capture the page number that follows the French
    /// page label.
    /// </summary>
    private void SetAmazonRegex()
    {
      SearchInsideAfter = "/ref=sib_dp_pt/102-4499764-9330511#reader-link";
      SearchInsideBefore = "http://www.amazon.fr/gp/reader/";

      AMAZON_COM_WS = "https://ecs.amazonaws.fr/onca/soap?Service=AWSECommerceService";
      RegBookParamLine = "si_imageMetadata\\[\\d+\\]\\.src = '(.*?)';";
      BOOKDATA_JSON = "http://www.amazon.fr/gp/search-inside/service-data?method=getBookData&asin={0}";
      TAGS_HTML = "http://www.amazon.fr/gp/rcxll/dpview/{0}?ie=UTF8&vi=tagging";
      AUTHORS_HTML = "http://www.amazon.fr/gp/product/features/entity-teaser/books-entity-teaser-ajax.html?ASIN={0}";
      REQUEST_BOOK_URL = "http://www.amazon.fr/reader/{0}?_encoding=UTF8";
      RegCategory = "<h2>Rechercher des articles similaires par rubrique</h2>(.*?)</div>";
      RegFrontCoverPage = "\\[\"Couverture\",(\\d*),\\d*\\]";
      RegBackCoverPage = "\\[\"Quatri.*.*00e8me de couverture\",(\\d*),\\d*\\]";
      RegCover = "\"{0}\":\"(.*?)\"";
      SiteEncoding = Encoding.GetEncoding("iso-8859-15");
    }

    public Amazon_fr()
    {
      SetAmazonRegex();
    }

    public Amazon_fr(string query)
    {
      SetAmazonRegex();
      base.Searching(query);
    }

    /// <summary>
    /// IsJumbo is assigned before SetAmazonRegex and Searching run, so its value is already set
    /// when the search starts.
    /// </summary>
    public Amazon_fr (string query, bool jumbo)
    {
      IsJumbo = jumbo;

      SetAmazonRegex();
      base.Searching(query);
    }

    public static string GetDesription()
    {
      return mainsite;
    }

    public XmlDocument ReturnData()
    {
      return XmlBaseBookInfos;
    }

    #region property
    public override string Name
    {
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

    public override DateTime? CreationTime
    {
      get
      {
        // Any exception from reading the file time gives null instead of being thrown.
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

    /// <summary>
    /// Site always returns mainsite, and the setter ignores any assigned value.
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

    public override bool IsChecked
    {
      get;
      set;
    }

    public string Country
    {
      get
      {
        return "France";
      }

      set
      {
      }
    }

    public string SiteName
    {
      get
      {
        // Because Country is fixed, this gives "Amazon, France".
        return string.Format("Amazon, {0}", Country);
      }

      set
      {
      }
    }
    #endregion
  }
}
