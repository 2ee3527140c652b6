using System.Collections.Generic;
using System.Xml;

namespace AmazonHelper
{
    /// <summary>
    /// The contract by which the catalogue program loads a store plug-in (MEF export).
    /// </summary>
    public interface IPluginBase
    {
        string Name { get; }

        string Site { get; set; }

        string Key { get; set; }

        byte[] Icon { get; }

        XmlDocument XmlBaseBookInfos { get; }

        List<WebBook> Results { get; }

        void Searching(string query);
    }
}
