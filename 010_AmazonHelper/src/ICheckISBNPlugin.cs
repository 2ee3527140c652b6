using SoltaRia.AEM.Domain;

namespace AmazonHelper
{
    /// <summary>
    /// The contract by which the catalogue program loads an online ISBN checker (MEF export).
    /// </summary>
    public interface ICheckISBNPlugin
    {
        string Name { get; set; }

        string Key { get; set; }

        BaseBookInfo Search(string isbn);
    }
}
