/*
 * Data contract for an author entry, carrying a name and a URL.
 */
namespace AmazonHelper.ISBNCheck.OpenLibrary
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Author
    {
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string url { get; set; }
    }
}
