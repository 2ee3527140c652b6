/*
 * Entity Framework entity for a tag that can be attached to books. It holds a Guid key, a required
 * name, optional image and description, and the Book entities linked through the TagBook
 * association. Each setter wraps its write in ReportPropertyChanging and ReportPropertyChanged so
 * the change tracker sees it. IDataErrorInfo lookups go to a DataErrorInfoSupport created in the
 * constructor, with validation attributes taken from ITag through MetadataType.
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
    [MetadataType(typeof(ITag))]
    [EdmEntityTypeAttribute(NamespaceName = "BookLibraryModel", Name = "Tag")]
    public partial class Tag : EntityObject, ITag, IDataErrorInfo, IFormattable
    {
        /// <summary>
        /// Builds a tag through the constructor and then overrides the generated key with tagId.
        /// </summary>
        public static Tag CreateTag(System.Guid tagId)
        {
            Tag tag = new Tag();
            tag.TagId = tagId;
            return tag;
        }
        private System.Guid _TagId;
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        public System.Guid TagId
        {
            get
            {
                return _TagId;
            }
            set
            {
                // Equal keys produce no change notification.
                if (_TagId != value)
                {
                    ReportPropertyChanging("TagId");
                    _TagId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("TagId");
                }
            }
        }

        /// <summary>
        /// The constructor overwrites this with the Strings.NewTag resource.
        /// </summary>
        private string _Name = "New Tag";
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
                // False marks Name as required. A null value raises an exception from
                // SetValidValue rather than being stored.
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
                // True allows a tag to have no image.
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
                _About = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("About");
            }
        }

        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "TagBook", "Book")]
        public EntityCollection<Book> Books
        {
            get
            {
                // The TagBook association links the tag to its books through the relationship
                // manager, so the collection is whatever the context has related.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Book>("BookLibraryModel.TagBook", "Book");
            }
            set
            {
                // A null collection is ignored, and any existing relations stay.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Book>("BookLibraryModel.TagBook", "Book", value);
                }
            }
        }


        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;

        public Tag()
            : base()
        {
            // Order matters: the key and name are set before the error support is attached to the
            // entity.
            this.TagId = System.Guid.NewGuid();
            this.Name = Strings.NewTag;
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
            // Formats Name with the Strings.NameToString pattern and ignores the format argument.
            return String.Format(formatProvider, Strings.NameToString, Name);
        }
    }
}
