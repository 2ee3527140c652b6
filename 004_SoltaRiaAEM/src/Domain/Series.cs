/*
 * Entity Framework entity for a book series. It has the same shape as Publisher: a Guid key, a
 * required name, optional image and description, and the Book entities reached through the
 * BookSeries association. Setters notify the change tracker around each write. IDataErrorInfo
 * queries are answered by a DataErrorInfoSupport built over the entity in the constructor.
 * Validation attributes are taken from ISeries through MetadataType.
 */
using System.Waf.Foundation;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    [Serializable()]
    [DataContract(IsReference = true)]
    [MetadataType(typeof(ISeries))]
    [EdmEntityTypeAttribute(NamespaceName = "BookLibraryModel", Name = "Series")]
    public partial class Series : EntityObject, ISeries, IDataErrorInfo, IFormattable
    {
        /// <summary>
        /// The constructor has already assigned a random Guid and the localized default name. This
        /// factory only swaps in the caller's key.
        /// </summary>
        public static Series CreateSeries(System.Guid seriesId)
        {
            Series series = new Series();
            series.SeriesId = seriesId;
            return series;
        }
        private System.Guid _SeriesId;
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        public System.Guid SeriesId
        {
            get
            {
                return _SeriesId;
            }
            set
            {
                // Skips both notifications when the new key equals the current one.
                if (_SeriesId != value)
                {
                    ReportPropertyChanging("SeriesId");
                    _SeriesId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("SeriesId");
                }
            }
        }

        /// <summary>
        /// Replaced in the constructor by Strings.NewSeries, so this literal is seen only before
        /// the constructor body runs.
        /// </summary>
        private string _Name  = "New Series";
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // Passing false makes SetValidValue treat Name as non-nullable, so assigning null
                // throws instead of storing it.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }

        private global::System.Byte[] _Image;
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.Byte[] Image
        {
            get
            {
                return StructuralObject.GetValidValue(_Image);
            }
            set
            {
                ReportPropertyChanging("Image");
                // Null is accepted here because the image is optional.
                _Image = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Image");
            }
        }

        private string _About;
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string About
        {
            get
            {
                return _About;
            }
            set
            {
                ReportPropertyChanging("About");
                // The description is optional, and null is stored as given.
                _About = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("About");
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookSeries", "Book")]
        public EntityCollection<Book> Books
        {
            get
            {
                // Books are resolved by the relationship manager using the association name and
                // the Book role. No local list exists.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Book>("BookLibraryModel.BookSeries", "Book");
            }
            set
            {
                // Assigning null leaves the existing relationship untouched.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Book>("BookLibraryModel.BookSeries", "Book", value);
                }
            }
        }


        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;

        public Series()
            : base()
        {
            // A new Guid is assigned on every construction, including construction through
            // CreateSeries, which then overwrites it.
            this.SeriesId = System.Guid.NewGuid();
            this.Name = Strings.NewSeries;
            this.dataErrorInfoSupport = new DataErrorInfoSupport(this);
        }

        string IDataErrorInfo.Error
        {
            get { return this.dataErrorInfoSupport.Error; }
        }

        string IDataErrorInfo.this[string memberName]
        {
            get { return this.dataErrorInfoSupport[memberName]; }
        }

        /// <summary>
        /// Only Name is shown, through the Strings.NameToString pattern. The format string is not
        /// used.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return String.Format(formatProvider, Strings.NameToString, Name);
        }
    }
}
