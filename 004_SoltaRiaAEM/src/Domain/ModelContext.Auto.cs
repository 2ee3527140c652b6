/*
 * Declares the partial entity classes of the domain model, all with empty bodies here. For genres,
 * publishers, series and tags, it also declares internal interfaces whose string properties carry
 * validation attributes. Each of these four interfaces has the same shape: a required Name of at
 * most 100 characters and an optional About of at most 4000. Failure messages are looked up in the
 * Strings resource class by property name. The Display name and the limit feed into the formatted
 * length message.
 */
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.ComponentModel.DataAnnotations;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    public partial class Ban
    {
    }

    public partial class Book
    {
    }

    public partial class BookAuthor
    {
    }

    public partial class BookContributor
    {
    }

    public partial class BookAuthorWithStoreInfo
    {
    }

    public partial class BookContributorWithStoreInfo
    {
    }

    public partial class CategoryTaxAmount
    {
    }

    public partial class Cd
    {
    }

    public partial class City
    {
    }

    public partial class Contact
    {
    }

    public partial class ContactPerson
    {
    }

    public partial class ContactPersonOccupation
    {
    }

    public partial class ContributorRole
    {
    }

    public partial class Country
    {
    }

    public partial class Currency
    {
    }

    public partial class CurrencyGlobal
    {
    }

    public partial class DocumentItemPackSize
    {
    }

    public partial class DocumentItemTaxAmount
    {
    }

    public partial class CashRegister
    {
    }

    public partial class FiscalDocumentItem
    {
    }

    public partial class FiscalDocument
    {
    }

    public partial class FiscalService
    {
    }

    public partial class Format
    {
    }

    public partial class Genre
    {
    }

    internal partial interface IGenre
    {
        /// <summary>
        /// Required and StringLength are separate checks. A null or blank Name yields the
        /// GenreMandatory message. A 101-character Name passes Required but fails StringLength.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessageResourceType = typeof(Strings), ErrorMessageResourceName = "GenreMandatory")]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Name { get; set; }

        /// <summary>
        /// About has no Required attribute, so a null value passes. StringLength skips null and
        /// measures only non-null text against 4000 characters.
        /// </summary>
        [Display(Name = "About")]
        [StringLength(4000, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string About { get; set; }
    }

    public partial class GlobalCurrency
    {
    }

    public partial class Language
    {
    }

    public partial class Manager
    {
    }

    public partial class Marker
    {
    }

    public partial class Pack
    {
    }

    public partial class Package
    {
    }

    public partial class PackingInstruction
    {
    }

    public partial class Practice
    {
    }

    public partial class Pricelist
    {
    }

    public partial class PricelistItem
    {
    }

    public partial class PublishingHouseUnit
    {
    }

    public partial class Publisher
    {
    }

    internal partial interface IPublisher
    {
        /// <summary>
        /// A publisher's Name follows the same rule as a genre's Name but reports
        /// PublisherMandatory when missing. Its 100-character cap shares the FieldMaxLenght
        /// message.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessageResourceType = typeof(Strings), ErrorMessageResourceName = "PublisherMandatory")]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Name { get; set; }

        /// <summary>
        /// When the FieldMaxLenght resource text is formatted, the Display name fills argument {0}
        /// and the maximum length fills argument {1}. Here those values are "About" and 4000.
        /// </summary>
        [Display(Name = "About")]
        [StringLength(4000, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string About { get; set; }
    }


    public partial class Series
    {
    }

    internal partial interface ISeries
    {
        /// <summary>
        /// A series Name must be non-blank and at most 100 characters. A missing value reports
        /// SeriesMandatory, and a 120-character name reports the shared length message.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessageResourceType = typeof(Strings), ErrorMessageResourceName = "SeriesMandatory")]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Name { get; set; }

        /// <summary>
        /// Series About text is optional. A 4001-character value is the shortest that fails.
        /// </summary>
        [Display(Name = "About")]
        [StringLength(4000, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string About { get; set; }
    }

    public partial class StoreItem
    {
    }

    public partial class Tag
    {
    }
    internal partial interface ITag
    {
        /// <summary>
        /// A tag Name must be non-blank and at most 100 characters. Each failure uses the resource
        /// key named in its attribute.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessageResourceType = typeof(Strings), ErrorMessageResourceName = "AuthorMandatory")]
        [StringLength(100, ErrorMessageResourceName = "FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string Name { get; set; }
        /// <summary>
        /// A tag's About field accepts null and allows up to 4000 characters, the same limit as
        /// every other About field.
        /// </summary>
        [Display(Name = "About")]
        [StringLength(4000, ErrorMessageResourceName ="FieldMaxLenght", ErrorMessageResourceType = typeof(Strings))]
        string About { get; set; }
    }
    public partial class Tax
    {
    }
}
