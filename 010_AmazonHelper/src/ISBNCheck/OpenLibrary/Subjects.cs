/*
 * Data contract for one subject entry, with a name and a URL.
 */
namespace AmazonHelper.ISBNCheck.OpenLibrary
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Subjects
    {
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string url { get; set; }
    }
}
