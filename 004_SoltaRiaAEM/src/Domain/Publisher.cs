/*
 * Entity Framework entity for a publisher. It holds a Guid key, a required name, an optional image
 * and description, and the Book entities linked through the BookPublisher association. Scalar
 * setters report each change to the change tracker with ReportPropertyChanging and
 * ReportPropertyChanged. IDataErrorInfo queries are passed to a DataErrorInfoSupport created in
 * the constructor. MetadataType points the validation attributes at IPublisher.
 */
using System.Waf.Foundation;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="BookLibraryModel", Name="Publisher")]
    [DataContract(IsReference=true)]
    [MetadataType(typeof(IPublisher))]
    public partial class Publisher : EntityObject, IPublisher, IDataErrorInfo, IFormattable
    {
        /// <summary>
        /// Runs the constructor, which assigns a fresh Guid, and then replaces that key with the
        /// one supplied. The Name and the error support set up by the constructor are kept.
        /// </summary>
        public static Publisher CreatePublisher(global::System.Guid publisherId)
        {
            Publisher publisher = new Publisher();
            publisher.PublisherId = publisherId;
            return publisher;
        }

        private System.Guid _PublisherId;
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public System.Guid PublisherId
        {
            get
            {
                return _PublisherId;
            }
            set
            {
                // Reports a change only when the key actually differs. Assigning the same Guid
                // again is a no-op for the change tracker.
                if (_PublisherId != value)
                {
                    ReportPropertyChanging("PublisherId");
                    _PublisherId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("PublisherId");
                }
            }
        }

        /// <summary>
        /// This initial value is overwritten by the constructor with the Strings.NewPublisher
        /// resource.
        /// </summary>
        private string _Name = "New Publisher";
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // The false argument marks Name as non-nullable. Entity Framework's SetValidValue
                // rejects a null name with an exception, after ReportPropertyChanging has already
                // been raised.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }

        private global::System.Byte[] _Image;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Image
        {
            get
            {
                return StructuralObject.GetValidValue(_Image);
            }
            set
            {
                ReportPropertyChanging("Image");
                // The true argument allows null, so a publisher may have no image.
                _Image = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Image");
            }
        }

        private string _About;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string About
        {
            get
            {
                return _About;
            }
            set
            {
                ReportPropertyChanging("About");
                _About = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("About");
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookPublisher", "Book")]
        public EntityCollection<Book> Books
        {
            get
            {
                // The collection is read through the relationship manager for the BookPublisher
                // association rather than from a field. Books therefore reflects whatever the
                // context has related to this publisher.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Book>("BookLibraryModel.BookPublisher", "Book");
            }
            set
            {
                // A null assignment is ignored, so the related collection can never be set to
                // null.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Book>("BookLibraryModel.BookPublisher", "Book", value);
                }
            }
        }


        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;

        public Publisher()
            : base()
        {
            // The key is generated before the name is set. The error support is created last,
            // after both values are in place.
            this.PublisherId = System.Guid.NewGuid();
            this.Name = Strings.NewPublisher;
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

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The format argument is ignored. The Name goes into the Strings.NameToString resource
            // pattern as its first placeholder.
            return String.Format(formatProvider, Strings.NameToString, Name);
        }
    }
}
