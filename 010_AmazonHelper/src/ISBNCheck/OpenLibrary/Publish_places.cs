/*
 * Data contract for a place of publication, holding only its name.
 */
namespace AmazonHelper.ISBNCheck.OpenLibrary
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Publish_places
    {
        [DataMember]
        public string name { get; set; }
    }
}
