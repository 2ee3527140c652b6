/*
 * Declares validation rules for a book's text fields on an internal interface. Title must be
 * present, and every field has a maximum length. When a check fails, its message comes from the
 * Strings resource class, looked up by the property name given in the attribute.
 */
using System.ComponentModel.DataAnnotations;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    public partial class Book
    {
    }
    internal partial interface IBook
    {
        /// <summary>
        /// Title is the only required book field. Required rejects null, empty or whitespace-only
        /// text by default, and StringLength caps the text at 250 characters.
        /// </summary>
        [Display(Name = "Title")]
        [Required(ErrorMessageResourceType = typeof(Strings), ErrorMessageResourceName = "TitleMandatory")]
        [StringLength(250, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Title { get; set; }
        
        [Display(Name = "Language")]
        [StringLength(40, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Language { get; set; }

        [Display(Name = "Format")]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Format { get; set; }

        [Display(Name = "SubTitle")]
        [StringLength(250, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string SubTitle { get; set; }

        /// <summary>
        /// Only the length is checked, not the format, so any text of up to 20 characters passes. A
        /// 13-digit ISBN written with four hyphens is 17 characters and still fits.
        /// </summary>
        [Display(Name = "ISBN13")]
        [StringLength(20, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string ISBN13 { get; set; }

        [Display(Name = "ISBN10")]
        [StringLength(20, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string ISBN10 { get; set; }

        /// <summary>
        /// Weight is held as text, so no numeric range is enforced. Only its length, at most 10
        /// characters, is checked.
        /// </summary>
        [Display(Name = "Weight")]
        [StringLength(10, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Weight { get; set; }
    }

}
