using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using AmazonHelper;
using Xunit;

namespace BookInfo.Tests
{
    /// <summary>
    /// Starts the BookSites stand-in on a free loopback port, points every web request at it, and
    /// composes the plug-ins from the test's folder as the catalogue program does.
    /// </summary>
    public class BookSitesFixture : IDisposable
    {
        private readonly BookSites.Server server;

        public BookSitesFixture()
        {
            server = BookSites.Server.Start(0);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
            var container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
            container.ComposeParts(this);
        }

        [ImportMany(typeof(IPluginBase))]
        public List<IPluginBase> Plugins { get; set; }

        [ImportMany(typeof(ICheckISBNPlugin))]
        public List<ICheckISBNPlugin> Checkers { get; set; }

        /// <summary>A new plug-in for the site, as MEF composes it.</summary>
        public IPluginBase Plugin(string site)
        {
            var container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
            return container.GetExportedValues<IPluginBase>().Single(p => string.Equals(p.Site, site, StringComparison.OrdinalIgnoreCase));
        }

        public void Dispose()
        {
            server.Stop();
            WebRequest.DefaultWebProxy = null;
        }
    }

    [CollectionDefinition("BookSites")]
    public class BookSitesCollection : ICollectionFixture<BookSitesFixture>
    {
    }
}
