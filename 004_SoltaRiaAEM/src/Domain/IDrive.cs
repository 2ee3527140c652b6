using System.ComponentModel.DataAnnotations;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// The drive that holds books and covers; Drive names it as its metadata type.
    /// </summary>
    interface IDrive
    {
        [Display(Name = "Name")]
        string Name { get; set; }

        [Display(Name = "Letter")]
        string Letter { get; set; }

        [Display(Name = "Serial")]
        string Serial { get; set; }

        [Display(Name = "Type")]
        string Type { get; set; }
    }
}
