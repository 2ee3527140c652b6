using System.Waf.Foundation;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// The author
    /// </summary>
    interface IAuthor
    {
        /// <summary>
        /// Full author name
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessageResourceName = "AuthorMandatory", ErrorMessageResourceType = typeof(Strings))]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Name { get; set; }

        /// <summary>
        /// Author biography and description
        /// </summary>
        [Display(Name = "About")]
        [StringLength(4000, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string About { get; set; }
    }
}
