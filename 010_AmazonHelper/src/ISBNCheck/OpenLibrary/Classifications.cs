/*
 * Data contract holding two string arrays of classification codes, one per classification scheme.
 */
namespace AmazonHelper.ISBNCheck.OpenLibrary
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Classifications
    {
        [DataMember]
        public string[] dewey_decimal_class { get; set; }

        [DataMember]
        public string[] lc_classifications { get; set; }
    }
}
