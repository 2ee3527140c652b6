/*
 * Models a library book as an Entity Framework EntityObject: scalar properties map to the
 * BookLibraryModel entity, and navigation properties reach drives, genres, authors, tags,
 * publisher, series and a BookFull record through the RelationshipManager. The constructor sets
 * defaults and subscribes to the AssociationChanged event of most related ends, so a change to one
 * of those relations raises PropertyChanged for it and for values computed from it. File paths are
 * stored as a Drive plus a drive-relative string: the Set...Location methods split a full path,
 * and the ...Location getters join it back. The OnPropertyChanged override keeps ISBN10 and ISBN13
 * in step. Thumb, TOC and Description live on BookFull, which is created on first write.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Waf.Foundation;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// Book entity class.
    /// </summary>
    /// 
    [Serializable]
    [EdmEntityTypeAttribute(NamespaceName = "BookLibraryModel", Name = "Book")]
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [MetadataType(typeof(IBook))]
    public partial class Book : EntityObject, IBook, IDataErrorInfo, IFormattable
    {

        /// <summary>
        /// Excluded from binary serialization. It is created in the constructor and answers the
        /// IDataErrorInfo queries further down.
        /// </summary>
        [NonSerialized]
        private readonly DataErrorInfoSupport dataErrorInfoSupport;
        /// <summary>
        /// Backs AuthorsLine. It is held only in memory with no EDM attribute, and nothing in this
        /// class derives it from Authors, so whatever shows it must set it.
        /// </summary>
        private string authorsLine;
        /// <summary>
        /// Backs Image. Like authorsLine it has no EDM mapping, so the object context does not
        /// track it.
        /// </summary>
        private byte[] image;
        /// <summary>
        /// Fills the values a new book starts with: a fresh key, the current local time for the
        /// three dates, and a localized title. It then hooks the AssociationChanged events so that
        /// adding or removing a related entity is reported through PropertyChanged on the book
        /// itself.
        /// </summary>
        public Book()
        {
			// CreateBook replaces this key right after construction. The BookId setter reports a
			// change only when the value differs.
			BookId = Guid.NewGuid();
			DateAdd = DateTime.Now;
			DateLastAccess = DateTime.Now;
			PublishDate = DateTime.Now;
            // Replaces the "New Book" initializer of _Title with the resource string. The Title
            // setter rejects null, so the resource must supply a value.
            Title = Strings.NewBook;

            // Wraps this instance. Its Error text and per-member messages are returned by the
            // IDataErrorInfo members further down.
            dataErrorInfoSupport = new DataErrorInfoSupport(this);

            // Each handler forwards a relation change to OnPropertyChanged. Some handlers also
            // name the derived properties that depend on the relation, such as GenreLine for
            // Genres.
            this.Genres.AssociationChanged += new CollectionChangeEventHandler(Genre_AssociationChanged);
            this.Authors.AssociationChanged += new CollectionChangeEventHandler(Authors_AssociationChanged);
            this.Tags.AssociationChanged += new CollectionChangeEventHandler(Tags_AssociationChanged);
            // Single-valued relations raise AssociationChanged on their EntityReference, so the
            // Reference properties are subscribed here rather than the navigation properties.
            this.SeriesReference.AssociationChanged += new CollectionChangeEventHandler(SeriesReference_AssociationChanged);
            this.PublisherReference.AssociationChanged += new CollectionChangeEventHandler(PublisherReference_AssociationChanged);
            this.DriveLocationReference.AssociationChanged += new CollectionChangeEventHandler(DriveLocationReference_AssociationChanged);
            this.DriveFrontCoverReference.AssociationChanged += new CollectionChangeEventHandler(DriveFrontCoverReference_AssociationChanged);
            this.DriveBackCoverReference.AssociationChanged += new CollectionChangeEventHandler(DriveBackCoverReference_AssociationChanged);
        }

        /// <summary>
        /// A plain auto-property with no EDM attribute, so it is not part of the mapped entity.
        /// Nothing in this class reads or writes it.
        /// </summary>
        public Guid OldBookId { get; set; }

        /// <summary>
        /// BackCoverLocation joins DriveBackCover.Letter with BackCover, so a new drive changes it
        /// too, and both names are raised.
        /// </summary>
        void DriveBackCoverReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("DriveBackCover");
            OnPropertyChanged("BackCoverLocation");
        }

        /// <summary>
        /// Same pairing as the back cover: FrontCoverLocation depends on DriveFrontCover, so both
        /// are raised.
        /// </summary>
        void DriveFrontCoverReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("DriveFrontCover");
            OnPropertyChanged("FrontCoverLocation");
        }

        void DriveLocationReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("DriveLocation");
        }

        void PublisherReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("Publisher");
        }

        void SeriesReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("Series");
        }

        void Tags_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("Tags");
        }

        void Authors_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("Authors");
        }

        /// <summary>
        /// GenreLine is rebuilt from Genres on every read, so it is raised alongside Genres to
        /// refresh anything bound to it.
        /// </summary>
        void Genre_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("Genres");
            OnPropertyChanged("GenreLine");
        }

        /// <summary>
        /// Получить путь к итоговому файлу
        /// </summary>
        public string BookLocation
        {
            get
            {
                // The result is an empty string, not null, whenever a part is missing, so callers
                // test it with string.IsNullOrEmpty.
                var location = string.Empty;
                // All three parts are required: a drive, a relative Location and a non-empty drive
                // Letter. Example: Letter "D:\" with Location "Books\a.pdf" gives
                // "D:\Books\a.pdf". With an empty Location the result stays empty.
                if (this.DriveLocation != null && !string.IsNullOrEmpty(this.Location) && !string.IsNullOrEmpty(DriveLocation.Letter))
                {
                    location = Path.Combine(this.DriveLocation.Letter, this.Location);
                }

                return location;
            }
        }

        public string Extension
        {
            get
            {
                // Returns Path.GetExtension lower-cased with the current culture, dot included, so
                // "D:\Books\a.PDF" gives ".pdf". A file with no extension, or no BookLocation at
                // all, gives an empty string.
                if(!string.IsNullOrEmpty(this.BookLocation))
                    return Path.GetExtension(this.BookLocation).ToLower();
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits a full path into a Drive and a path without the drive's Letter, the inverse of
        /// BookLocation. Replace removes every occurrence of Letter, not only a leading one.
        /// Example: Letter "D:\" and path "D:\Books\a.pdf" store Location "Books\a.pdf".
        /// DriveLocation is assigned first, so its handler raises DriveLocation before Location
        /// changes.
        /// </summary>
        public void SetBookLocation(Drive drive, string path)
        {
            this.DriveLocation = drive;
            this.Location = path.Replace(drive.Letter, string.Empty);
        }

        /// <summary>
        /// Получить путь к файлу обложки
        /// </summary>
        public string FrontCoverLocation
        {
            get
            {
                var location = string.Empty;
                // Needs both a DriveFrontCover and a non-empty FrontCover. Otherwise the result is
                // an empty string.
                if (this.DriveFrontCover != null && !string.IsNullOrEmpty(this.FrontCover))
                {
                    location = Path.Combine(this.DriveFrontCover.Letter, this.FrontCover);
                }

                return location;
            }
        }

        /// <summary>
        /// Same split as SetBookLocation. DriveFrontCover receives the drive, and FrontCover keeps
        /// the path with every occurrence of drive.Letter removed, which FrontCoverLocation later
        /// joins back.
        /// </summary>
        public void SetFrontCoverLocation(Drive drive, string path)
        {
            this.DriveFrontCover = drive; this.FrontCover = path.Replace(drive.Letter, string.Empty);
        }

        /// <summary>
        /// Получить путь к файлу обложки
        /// </summary>
        public string BackCoverLocation
        {
            get
            {
                var location = string.Empty;
                // Same rule as FrontCoverLocation, applied to DriveBackCover and BackCover.
                if (this.DriveBackCover != null && !string.IsNullOrEmpty(this.BackCover))
                {
                    location = Path.Combine(this.DriveBackCover.Letter, this.BackCover);
                }

                return location;
            }
        }

        public void SetBackCoverLocation(Drive drive, string path)
        {
            // Inverse of BackCoverLocation. It stores the drive and the path with each occurrence
            // of drive.Letter removed.
            this.DriveBackCover = drive; this.BackCover = path.Replace(drive.Letter, string.Empty);
        }

        public string FrontCoverHtml
        {
            get
            {
                if (!string.IsNullOrEmpty(this.FrontCoverLocation))
                {
                    var coverLocation = FrontCoverLocation.Replace(":", "|");
                    return string.Format(@"file:///{0}", coverLocation);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same transformation as FrontCoverHtml, applied to BackCoverLocation.
        /// </summary>
        public string BackCoverHtml
        {
            get
            {
                if (!string.IsNullOrEmpty(this.BackCoverLocation))
                {
                    var coverLocation = BackCoverLocation.Replace(":", "|");
                    return string.Format(@"file:///{0}", coverLocation);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of at most count authors, in the collection's enumeration
        /// order. Names stored as "Last, First" are flipped to "First Last" and trimmed. With count
        /// 2 and authors "Tolkien, John" and "Lewis", the result is "John Tolkien, Lewis". Null
        /// entries are skipped but still use up one of the count slots. A count of zero or less
        /// gives an empty string.
        /// </summary>
        public string AuthorsToString(int count)
        {
            var sb = new StringBuilder();
            var l = count;

            // Clamps the limit so the loop never indexes past the collection. Example: count 5
            // with 2 authors runs two iterations.
            if (Authors.Count < l) l = Authors.Count;

            for (int i = 0; i < l; i++)
            {
                if (Authors.ToArray()[i] != null)
                {
                    var name = Authors.ToArray()[i].Name;
                    // Only the first two comma parts are used. "A, B, C" gives "B A", and the
                    // remaining parts are dropped.
                    var nameWords = name.Split(new[] { ',' });

                    if (nameWords != null)
                    {
                        // The separator goes before every name except the first, so the result
                        // never starts or ends with ", ".
                        if (sb.Length != 0)
                        {
                            sb.Append(", ");
                        }
                        if (nameWords.Length > 1)
                        {
                            sb.Append(String.Format(@"{0} {1}", nameWords[1].Trim(), nameWords[0].Trim()));
                        }
                        else
                        {
                            sb.Append(name.Trim());
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the Name of every genre with ", " in the collection's enumeration order, for
        /// example "Fiction, History". A book with no genres gives an empty string.
        /// </summary>
        public string GenresToString()
        {
            var sb = new StringBuilder();
            foreach (var genre in Genres)
            {
                // The builder's length is used to detect the first item. If the first genre's Name
                // is empty, the length stays 0, so the next name is appended without a separator.
                if (sb.Length == 0)
                {
                    sb.Append(genre.Name);
                }
                else
                {
                    sb.Append(string.Format(", {0}", genre.Name));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks up through ParentGenre and puts each ancestor name in front. For example, leaf
        /// "Prog" under "IT" gives "IT\Prog". Characters not allowed in a file name are removed from
        /// each name first. A null genre ends the recursion.
        /// </summary>
        private void GetFullGenre(Genre genre, ref string genrestring)
        {
            if (genre != null)
            {
                var clearname = genre.Name;
                foreach (var c in Path.GetInvalidFileNameChars())
                {
                    clearname = clearname.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty);
                }

               

                // On the first call genrestring is empty, so Path.Combine returns just the cleaned
                // leaf name, and each parent is then put in front with a separator. A name that
                // cleans to empty adds no level, because Path.Combine with an empty first part
                // returns the second.
                genrestring = Path.Combine(clearname, genrestring);
                // Recursion ends only when ParentGenre is null, so the parent chain must not loop
                // back on itself.
                GetFullGenre(genre.ParentGenre, ref genrestring);
            }
        }

        /// <summary>
        /// Only the first genre in enumeration order is used. A book with several genres gets the
        /// path of that one alone, and a book with none gets an empty string.
        /// </summary>
        public string GetFullGenrePath()
        {
            string fullpath = string.Empty;
            if (Genres.Any())
            {
                var mainGenre = Genres.FirstOrDefault();
                GetFullGenre(mainGenre, ref fullpath);
               
            }
            return fullpath;
        }

        /// <summary>
        /// Same joining as GenresToString, applied to Tags, for example "classic, favourite". A
        /// book with no tags gives an empty string.
        /// </summary>
        public string TagsToString()
        {
            var sb = new StringBuilder();
            foreach (var tag in Tags)
            {
                if (sb.Length == 0)
                {
                    sb.Append(tag.Name);
                }
                else
                {
                    sb.Append(string.Format(", {0}", tag.Name));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the string representation of the tags.
        /// </summary>

        public string TagsLine { get { return TagsToString(); } }

        /// <summary>
        /// Gets the string representation of the genres.
        /// </summary>
        public string GenreLine { get { return GenresToString(); } }

        /// <summary>
        /// Первый автор из коллекции или пусто
        /// </summary>
        public string AllAuthors
        {
            get
            {
                // Copying to a list lets Any and FirstOrDefault read one snapshot of the relation
                // instead of enumerating it twice.
                var es = Authors.ToList();
                return es.Any() ? es.FirstOrDefault().Name : string.Empty;
               
            }
        }

        /// <summary>
        /// Gets the string representation of the authors.
        /// </summary>
        public string AuthorsLine
        {
            get { return authorsLine; }
            // Every assignment raises PropertyChanged, even an unchanged value, and the
            // notification passes through the OnPropertyChanged override below.
            set
            {
                authorsLine = value;
                OnPropertyChanged("AuthorsLine");
            }
        }

        public byte[] Image
        {
            get { return image; }

            // Like AuthorsLine, every assignment raises PropertyChanged, including reassigning the
            // same array.
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }

        /// <summary>
        /// Calls "PropertyChanged" event handlers.
        /// </summary>
        /// <param name="property">Property name. Null or Empty if multiple properties are changed.</param>
        protected override void OnPropertyChanged(string property)
        {

            // The base call comes first, so listeners see the ISBN that was entered before its
            // partner number is rewritten.
            base.OnPropertyChanged(property);

            // A valid ISBN10 drives ISBN13. The ISBN13 assignment reports through this same
            // override, whose second branch converts back and compares with ISBN10. When the two
            // already agree, the != guards stop the exchange after one pass instead of setting
            // each other forever.
            if (property == "ISBN10")
            {
                // An invalid or partial ISBN10 leaves ISBN13 untouched, so a number entered digit
                // by digit changes nothing until it passes the check.
                if (ISBN.CheckISBN10(this.ISBN10))
                {

                    if (string.IsNullOrEmpty(this.ISBN13) ||
                        this.ISBN13 != ISBN.ConvertISBN10toISBN13(this.ISBN10))
                    {
                        ISBN13 = ISBN.ConvertISBN10toISBN13(this.ISBN10);
                    }
                }
            }

            // Mirrors the branch above: a valid ISBN13 rewrites ISBN10 when ISBN10 is empty or
            // differs from the converted value.
            if (property == "ISBN13")
            {
                if (ISBN.CheckISBN13(this.ISBN13))
                {
                    if (string.IsNullOrEmpty(this.ISBN10) ||
                        this.ISBN10 != ISBN.ConvertISBN13toISBN10(this.ISBN13))
                    {
                        ISBN10 = ISBN.ConvertISBN13toISBN10(this.ISBN13);
                    }
                }
            }
        }

        /// <summary>
        /// A plain integer with no EDM attribute, so the context neither loads nor saves it.
        /// </summary>
        public int AEMBookId { get; set; }

        #region IFormattable Members

        /// <summary>
        /// Both arguments are ignored. Title "Dune" gives "Book: 'Dune'" for any format or culture.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return string.Format("Book: '{0}'", Title);
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// The interface's summary error text comes straight from the support object.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return this.dataErrorInfoSupport.Error; }
        }

        /// <summary>
        /// The public Error returns the DataErrorInfoSupport object itself, not a string. The
        /// string form is reachable only through the IDataErrorInfo cast.
        /// </summary>
        public DataErrorInfoSupport Error
        {
            get { return this.dataErrorInfoSupport; }
        }

        /// <summary>
        /// Returns the validation message for one member by its property name, delegated to the
        /// support object.
        /// </summary>
        string IDataErrorInfo.this[string memberName]
        {
            get
            {
                return this.dataErrorInfoSupport[memberName];
            }
        }
       
        #endregion

       

        /// <summary>
        /// Thumb lives on the BookFull entity. Reading it when there is no BookFull returns null
        /// and creates nothing.
        /// </summary>
        public byte[] Thumb
        {
            get
            {
                if (this.BookFull != null)
                {
                    return this.BookFull.Thumb;
                }

                return null;
            }
            set
            {
                // Writing creates a BookFull on demand, even when the value is null, so assigning
                // null to a book without one still gives it a new BookFull. The != test compares
                // array references, so a new array with equal bytes counts as a change and raises
                // Thumb.
                if (this.BookFull == null)
                    this.BookFull = new BookFull();

                if (this.BookFull.Thumb != value)
                {
                    this.BookFull.Thumb = value; OnPropertyChanged("Thumb");
                }
            }
        }

        /// <summary>
        /// The getter returns BookId. The setter ignores its value and only raises PropertyChanged,
        /// so any assignment makes bindings read DummyThumb again.
        /// </summary>
        public Guid DummyThumb
        {
            get
            {
                return BookId;
            }
            set
            {
                 OnPropertyChanged("DummyThumb");
            }
        }
        /// <summary>
        /// Same scheme as DummyThumb, raising DummyAuthors while the getter returns BookId.
        /// </summary>
        public Guid DummyAuthors
        {
            get
            {
                return BookId;
            }
            set
            {
                OnPropertyChanged("DummyAuthors");
            }
        }

        /// <summary>
        /// An in-memory flag with no EDM mapping. This class sets it only through its own setter.
        /// </summary>
        private bool isISBN13Exists;

        public bool IsISBN13Exists
        {
            get { return this.isISBN13Exists; }
            set
            {
                this.isISBN13Exists = value; OnPropertyChanged("IsISBN13Exists");
            }
        }


        /// <summary>
        /// Stored on BookFull like Thumb, but a missing BookFull reads as an empty string rather
        /// than null.
        /// </summary>
        public string TOC
        {
            get
            {
                if (this.BookFull != null)
                {
                    return this.BookFull.TOC;
                }
                return string.Empty;
            }
            // Creates BookFull on demand the same way Thumb does. Strings compare by value, so
            // assigning equal text raises nothing.
            set
            {
                if (this.BookFull == null)
                    this.BookFull = new BookFull();

                if (this.BookFull.TOC != value)
                {
                    this.BookFull.TOC = value; OnPropertyChanged("TOC");
                }
            }

        }

        /// <summary>
        /// Same storage rule as TOC: an empty string when no BookFull exists, and writing creates
        /// one.
        /// </summary>
        public string Description
        {
            get
            {

                if (this.BookFull != null)
                {
                    return this.BookFull.Description;
                }

                return string.Empty;

            }
            set
            {
                if (this.BookFull == null)
                    this.BookFull = new BookFull();

                if (this.BookFull.Description != value)
                {
                    this.BookFull.Description = value; OnPropertyChanged("Description");
                }
            }


        }

        /// <summary>
        /// название для сохранения файла при первом сохранении на диск -
        /// ISBN10 либо ISBN13 либо  Title
        /// </summary>
        public string SaveFileName
        {
            get
            {
                string name = string.Empty;

                if (!string.IsNullOrEmpty(this.ISBN10))
                {
                    name = ISBN10;
                }

                // ISBN13 is used only when ISBN10 is null or empty, and Title only when both are.
                if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(this.ISBN13))
                {
                    name = ISBN13;
                }

                if (string.IsNullOrEmpty(name))
                {
                    name = this.Title;
                }

                // Characters that are invalid in a file name are removed from whichever value was
                // chosen. Example: no ISBNs and Title "C#: Basics?" give "C# Basics". Title's
                // setter rejects null, so the result is never null but can be empty if every
                // character was removed.
                var chars = Path.GetInvalidFileNameChars();
                foreach (var c in chars)
                {
                    name = name.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty);
                }


                return name;
            }
        }

        /// <summary>
        /// A plain flag with no EDM mapping. Nothing in this class sets it.
        /// </summary>
        public bool IsValid { get; set; }

        #region Методы
        /// <summary>
        /// Создание объекта Book, с присвоением уникального идентификатора
        /// </summary>
        public static Book CreateBook(Guid bookId)
        {
            // The constructor already assigned a random key, the dates and the title. Only the key
            // is replaced here with the one given.
            Book book = new Book();
            book.BookId = bookId;

            return book;
        }

        #endregion //Методы
        #region Свойства
    
        /// <summary>
        /// Every scalar setter below follows the same order: ReportPropertyChanging before the
        /// field changes, so the context can record the old value, then ReportPropertyChanged,
        /// which also reaches the OnPropertyChanged override above.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                this.ReportPropertyChanging("Title");
                // SetValidValue with false rejects null, so Title always holds a string, though an
                // empty string is still accepted.
                _Title = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Title");
            }
        }
        /// <summary>
        /// The constructor overwrites this with Strings.NewBook.
        /// </summary>
        private global::System.String _Title = "New Book";
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> PublishDate
        {
            get
            {
                return _PublishDate;
            }
            set
            {
                this.ReportPropertyChanging("PublishDate");
                // Nullable values pass through SetValidValue, so null is a valid PublishDate even
                // though the constructor sets the current time.
                _PublishDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PublishDate");
            }
        }
        private Nullable<global::System.DateTime> _PublishDate;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Language
        {
            get
            {
                return _Language;
            }
            set
            {
                this.ReportPropertyChanging("Language");
                // The true argument lets Language be null, unlike Title.
                _Language = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Language");
            }
        }
        private global::System.String _Language;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 Pages
        {
            get
            {
                return _Pages;
            }
            set
            {
                this.ReportPropertyChanging("Pages");
                // Pages is a non-nullable int, so a new book holds 0 until it is set.
                _Pages = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Pages");
            }
        }
        private global::System.Int32 _Pages;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> PublisherId
        {
            get
            {
                return _PublisherId;
            }
            set
            {
                this.ReportPropertyChanging("PublisherId");
                _PublisherId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PublisherId");
            }
        }
        private Nullable<global::System.Guid> _PublisherId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> SeriesId
        {
            get
            {
                return _SeriesId;
            }
            set
            {
                this.ReportPropertyChanging("SeriesId");
                _SeriesId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SeriesId");
            }
        }
        private Nullable<global::System.Guid> _SeriesId;
    
        /// <summary>
        /// Entity key. The constructor gives every new book a random Guid.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Guid BookId
        {
            get
            {
                return _BookId;
            }
            set
            {
                // Reassigning the current key reports nothing to the context.
                if (_BookId != value)
                {
                    this.ReportPropertyChanging("BookId");
                    _BookId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("BookId");
                }
            }
        }
        private global::System.Guid _BookId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String SubTitle
        {
            get
            {
                return _SubTitle;
            }
            set
            {
                this.ReportPropertyChanging("SubTitle");
                _SubTitle = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SubTitle");
            }
        }
        private global::System.String _SubTitle;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String ISBN10
        {
            get
            {
                return _ISBN10;
            }
            set
            {
                this.ReportPropertyChanging("ISBN10");
                // This report reaches the OnPropertyChanged override, which may rewrite ISBN13 in
                // turn.
                _ISBN10 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ISBN10");
            }
        }
        private global::System.String _ISBN10;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String ISBN13
        {
            get
            {
                return _ISBN13;
            }
            set
            {
                this.ReportPropertyChanging("ISBN13");
                // Likewise, this report may make the override rewrite ISBN10.
                _ISBN13 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ISBN13");
            }
        }
        private global::System.String _ISBN13;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Format
        {
            get
            {
                return _Format;
            }
            set
            {
                this.ReportPropertyChanging("Format");
                _Format = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Format");
            }
        }
        private global::System.String _Format;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int16> Edition
        {
            get
            {
                return _Edition;
            }
            set
            {
                this.ReportPropertyChanging("Edition");
                _Edition = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Edition");
            }
        }
        /// <summary>
        /// Nullable but starts at 0, not null. _Size and _Version below start the same way.
        /// </summary>
        private Nullable<global::System.Int16> _Edition = 0;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Double> Height
        {
            get
            {
                return _Height;
            }
            set
            {
                this.ReportPropertyChanging("Height");
                _Height = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Height");
            }
        }
        private Nullable<global::System.Double> _Height;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Double> Width
        {
            get
            {
                return _Width;
            }
            set
            {
                this.ReportPropertyChanging("Width");
                _Width = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Width");
            }
        }
        private Nullable<global::System.Double> _Width;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Double> Lenght
        {
            get
            {
                return _Lenght;
            }
            set
            {
                this.ReportPropertyChanging("Lenght");
                _Lenght = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Lenght");
            }
        }
        private Nullable<global::System.Double> _Lenght;
    
        /// <summary>
        /// Weight and Price below are free-text strings, not numbers, so no unit or numeric format
        /// is enforced here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                this.ReportPropertyChanging("Weight");
                _Weight = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Weight");
            }
        }
        private global::System.String _Weight;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Price
        {
            get
            {
                return _Price;
            }
            set
            {
                this.ReportPropertyChanging("Price");
                _Price = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Price");
            }
        }
        private global::System.String _Price;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Link
        {
            get
            {
                return _Link;
            }
            set
            {
                this.ReportPropertyChanging("Link");
                _Link = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Link");
            }
        }
        private global::System.String _Link;
    
        /// <summary>
        /// Holds the front cover path relative to DriveFrontCover. SetFrontCoverLocation writes it
        /// and FrontCoverLocation joins it back. Assigning it directly reports only FrontCover.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String FrontCover
        {
            get
            {
                return _FrontCover;
            }
            set
            {
                this.ReportPropertyChanging("FrontCover");
                _FrontCover = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("FrontCover");
            }
        }
        private global::System.String _FrontCover;
    
        /// <summary>
        /// Holds the back cover path relative to DriveBackCover, written by SetBackCoverLocation
        /// and read by BackCoverLocation.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String BackCover
        {
            get
            {
                return _BackCover;
            }
            set
            {
                this.ReportPropertyChanging("BackCover");
                _BackCover = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("BackCover");
            }
        }
        private global::System.String _BackCover;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> DriveIdFrontCover
        {
            get
            {
                return _DriveIdFrontCover;
            }
            set
            {
                this.ReportPropertyChanging("DriveIdFrontCover");
                _DriveIdFrontCover = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DriveIdFrontCover");
            }
        }
        private Nullable<global::System.Guid> _DriveIdFrontCover;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> DriveIdBackCover
        {
            get
            {
                return _DriveIdBackCover;
            }
            set
            {
                this.ReportPropertyChanging("DriveIdBackCover");
                _DriveIdBackCover = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DriveIdBackCover");
            }
        }
        private Nullable<global::System.Guid> _DriveIdBackCover;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> DriveIdLocation
        {
            get
            {
                return _DriveIdLocation;
            }
            set
            {
                this.ReportPropertyChanging("DriveIdLocation");
                _DriveIdLocation = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DriveIdLocation");
            }
        }
        private Nullable<global::System.Guid> _DriveIdLocation;
    
        /// <summary>
        /// Holds the book file path relative to DriveLocation. SetBookLocation writes it, and
        /// BookLocation and Extension build on it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Location
        {
            get
            {
                return _Location;
            }
            set
            {
                this.ReportPropertyChanging("Location");
                _Location = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Location");
            }
        }
        private global::System.String _Location;
    
        /// <summary>
        /// The constructor sets this to the local DateTime.Now.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> DateAdd
        {
            get
            {
                return _DateAdd;
            }
            set
            {
                this.ReportPropertyChanging("DateAdd");
                _DateAdd = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateAdd");
            }
        }
        private Nullable<global::System.DateTime> _DateAdd;
    
        /// <summary>
        /// Also set to the local current time by the constructor. Nothing in this class updates it
        /// afterwards.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> DateLastAccess
        {
            get
            {
                return _DateLastAccess;
            }
            set
            {
                this.ReportPropertyChanging("DateLastAccess");
                _DateLastAccess = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateLastAccess");
            }
        }
        private Nullable<global::System.DateTime> _DateLastAccess;
    
        /// <summary>
        /// A nullable short. No range is checked here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int16> Rating
        {
            get
            {
                return _Rating;
            }
            set
            {
                this.ReportPropertyChanging("Rating");
                _Rating = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Rating");
            }
        }
        private Nullable<global::System.Int16> _Rating;
    
        /// <summary>
        /// Starts at 0 like Edition, not null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> Size
        {
            get
            {
                return _Size;
            }
            set
            {
                this.ReportPropertyChanging("Size");
                _Size = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Size");
            }
        }
        private Nullable<global::System.Int64> _Size = 0;
    
        /// <summary>
        /// Stored as a string. Nothing in this class computes or checks it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String MD5
        {
            get
            {
                return _MD5;
            }
            set
            {
                this.ReportPropertyChanging("MD5");
                _MD5 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("MD5");
            }
        }
        private global::System.String _MD5;
    
        /// <summary>
        /// Starts at 0 rather than null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Version
        {
            get
            {
                return _Version;
            }
            set
            {
                this.ReportPropertyChanging("Version");
                _Version = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Version");
            }
        }
        private Nullable<global::System.Int32> _Version = 0;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Foreground
        {
            get
            {
                return _Foreground;
            }
            set
            {
                this.ReportPropertyChanging("Foreground");
                _Foreground = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Foreground");
            }
        }
        /// <summary>
        /// Starts with a fixed string value, so a new book never has a null Foreground.
        /// </summary>
        private global::System.String _Foreground = "#FF000000";
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Background
        {
            get
            {
                return _Background;
            }
            set
            {
                this.ReportPropertyChanging("Background");
                _Background = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Background");
            }
        }
        /// <summary>
        /// Starts with a fixed string value, like Foreground.
        /// </summary>
        private global::System.String _Background = "#FFFFFFFF";
    
        /// <summary>
        /// Custom1 to Custom5 are nullable free-text fields, and this class gives none of them a
        /// fixed meaning.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Custom1
        {
            get
            {
                return _Custom1;
            }
            set
            {
                this.ReportPropertyChanging("Custom1");
                _Custom1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Custom1");
            }
        }
        private global::System.String _Custom1;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Custom2
        {
            get
            {
                return _Custom2;
            }
            set
            {
                this.ReportPropertyChanging("Custom2");
                _Custom2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Custom2");
            }
        }
        private global::System.String _Custom2;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Custom3
        {
            get
            {
                return _Custom3;
            }
            set
            {
                this.ReportPropertyChanging("Custom3");
                _Custom3 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Custom3");
            }
        }
        private global::System.String _Custom3;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Custom4
        {
            get
            {
                return _Custom4;
            }
            set
            {
                this.ReportPropertyChanging("Custom4");
                _Custom4 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Custom4");
            }
        }
        private global::System.String _Custom4;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String Custom5
        {
            get
            {
                return _Custom5;
            }
            set
            {
                this.ReportPropertyChanging("Custom5");
                _Custom5 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Custom5");
            }
        }
        private global::System.String _Custom5;

        #endregion	//Свойства

        #region Навигация

        /// <summary>
        /// The navigation properties look up their related end through the RelationshipManager by
        /// relationship name and role on every access. Value is null when no drive is related or
        /// loaded. Setting it changes the reference the constructor subscribed to, so
        /// DriveBackCover and BackCoverLocation are raised.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookBackCoverDrive", "Drive")]
        public Drive DriveBackCover
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookBackCoverDrive", "Drive").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookBackCoverDrive", "Drive").Value = value;
            }
        }
        /// <summary>
        /// A null assignment is ignored. A non-null reference is installed with
        /// InitializeRelatedReference.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Drive> DriveBackCoverReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookBackCoverDrive", "Drive");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Drive>("BookLibraryModel.BookBackCoverDrive", "Drive", value);
                }
            }
        }

        /// <summary>
        /// Same pattern as DriveBackCover. A change raises DriveFrontCover and FrontCoverLocation
        /// through the constructor's handler.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookFrontCoverDrive", "Drive")]
        public Drive DriveFrontCover
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookFrontCoverDrive", "Drive").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookFrontCoverDrive", "Drive").Value = value;
            }
        }
        [DataMemberAttribute()]
        [BrowsableAttribute(false)]
        public EntityReference<Drive> DriveFrontCoverReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookFrontCoverDrive", "Drive");
            }
            set
            {
                if ((value != null))
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Drive>("BookLibraryModel.BookFrontCoverDrive", "Drive", value);
                    }
            }
        }
    /// <summary>
    /// BookLocation and SetBookLocation read and write this drive. A change raises DriveLocation
    /// through the constructor's handler.
    /// </summary>
    [XmlIgnoreAttribute()]
    [SoapIgnoreAttribute()]
    [DataMemberAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookLocationDrive", "Drive")]
    public Drive DriveLocation
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookLocationDrive", "Drive").Value;
        }
        set
        {
            ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookLocationDrive", "Drive").Value = value;
        }
    }
    /// <summary>
    /// The constructor subscribes to this reference's AssociationChanged. A null assignment is
    /// ignored.
    /// </summary>
    [DataMemberAttribute()]
    [BrowsableAttribute(false)]
    public EntityReference<Drive> DriveLocationReference
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Drive>("BookLibraryModel.BookLocationDrive", "Drive");
        }
        set
        {
            if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Drive>("BookLibraryModel.BookLocationDrive", "Drive", value);
                }
        }
    }

    /// <summary>
    /// Holds Thumb, TOC and Description. The wrapper properties above create it on first write, so
    /// code that reads it must handle null.
    /// </summary>
    [DataMemberAttribute()]
    [XmlIgnoreAttribute()]
    [SoapIgnoreAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookBookFull", "BookFull")]
    public BookFull BookFull
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<BookFull>("BookLibraryModel.BookBookFull", "BookFull").Value;
        }
        set
        {
            ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<BookFull>("BookLibraryModel.BookBookFull", "BookFull").Value = value;
        }
    }
    /// <summary>
    /// The constructor does not subscribe to this reference, so replacing BookFull raises no
    /// PropertyChanged for Thumb, TOC or Description.
    /// </summary>
    [DataMemberAttribute()]
    [BrowsableAttribute(false)]
    public EntityReference<BookFull> BookFullReference
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<BookFull>("BookLibraryModel.BookBookFull", "BookFull");
        }
        set
        {
            if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<BookFull>("BookLibraryModel.BookBookFull", "BookFull", value);
                }
        }
    }

    /// <summary>
    /// Enumeration order decides the GenreLine text and which genre GetFullGenrePath uses.
    /// </summary>
    [XmlIgnoreAttribute()]
    [SoapIgnoreAttribute()]
    [DataMemberAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "GenreBook", "Genre")]
    public EntityCollection<Genre> Genres
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Genre>("BookLibraryModel.GenreBook", "Genre");
        }
        // Null is ignored. A non-null collection is installed with InitializeRelatedCollection.
        set
        {
            if ((value != null))
            {
                ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Genre>("BookLibraryModel.GenreBook", "Genre", value);
            }
        }
    }

    /// <summary>
    /// A change raises Publisher through the handler attached to PublisherReference.
    /// </summary>
    [SoapIgnoreAttribute()]
    [XmlIgnoreAttribute()]
    [DataMemberAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookPublisher", "Publisher")]
    public Publisher Publisher
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Publisher>("BookLibraryModel.BookPublisher", "Publisher").Value;
        }
        set
        {
            ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Publisher>("BookLibraryModel.BookPublisher", "Publisher").Value = value;
        }
    }
    [DataMemberAttribute()]
    [BrowsableAttribute(false)]
    public EntityReference<Publisher> PublisherReference
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Publisher>("BookLibraryModel.BookPublisher", "Publisher");
        }
        set
        {
            if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Publisher>("BookLibraryModel.BookPublisher", "Publisher", value);
                }
        }
    }

    /// <summary>
    /// Enumeration order decides which authors AuthorsToString includes and which name AllAuthors
    /// returns.
    /// </summary>
    [SoapIgnoreAttribute()]
    [XmlIgnoreAttribute()]
    [DataMemberAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "AuthorBook", "Author")]
    public EntityCollection<Author> Authors
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Author>("BookLibraryModel.AuthorBook", "Author");
        }
        set
        {
            if ((value != null))
            {
                ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Author>("BookLibraryModel.AuthorBook", "Author", value);
            }
        }
    }

    /// <summary>
    /// Source of TagsToString and TagsLine. Its handler raises Tags only.
    /// </summary>
    [XmlIgnoreAttribute()]
    [SoapIgnoreAttribute()]
    [DataMemberAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "TagBook", "Tag")]
    public EntityCollection<Tag> Tags
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Tag>("BookLibraryModel.TagBook", "Tag");
        }
        set
        {
            if ((value != null))
            {
                ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Tag>("BookLibraryModel.TagBook", "Tag", value);
            }
        }
    }

    /// <summary>
    /// A change raises Series through the handler attached to SeriesReference.
    /// </summary>
    [DataMemberAttribute()]
    [XmlIgnoreAttribute()]
    [SoapIgnoreAttribute()]
    [EdmRelationshipNavigationPropertyAttribute("BookLibraryModel", "BookSeries", "Series")]
    public Series Series
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Series>("BookLibraryModel.BookSeries", "Series").Value;
        }
        set
        {
            ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Series>("BookLibraryModel.BookSeries", "Series").Value = value;
        }
    }
    /// <summary>
    /// The constructor subscribes to this reference. A null assignment is ignored.
    /// </summary>
    [DataMemberAttribute()]
    [BrowsableAttribute(false)]
    public EntityReference<Series> SeriesReference
    {
        get
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Series>("BookLibraryModel.BookSeries", "Series");
        }
        set
        {
            if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Series>("BookLibraryModel.BookSeries", "Series", value);
                }
        }
    }

    #endregion //Навигация
    }
}
