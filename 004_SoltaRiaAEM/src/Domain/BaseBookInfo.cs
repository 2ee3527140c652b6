/*
 * Holds the descriptive data for one book as a bindable model. Every property setter that writes a
 * backing field raises PropertyChanged through the Model base. The auto-properties (Exception, the
 * image and detail addresses, Identificator, Rating, IsValid, LCCN) raise nothing. Nearly every
 * value, including page count, dimensions and dates, is kept as a plain string with no parsing.
 * Two methods derive text from the stored data: AuthorsToString builds a display line of author
 * names, which AllAuthors exposes, and GetSavingName builds a file-name-safe name for a cover
 * image from the ISBNs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using SoltaRia.AEM.Resources;
using System.Waf.Foundation;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// Базовые данные о книге
    /// </summary>
    public class BaseBookInfo : Model, IBaseBookInfo
    {
        /// <summary>
        /// Backing lists for Genres and Tags. The constructor creates them, so a new instance
        /// returns empty lists rather than null. They become null only if a caller assigns null
        /// through the setters.
        /// </summary>
        List<String> genres;
        List<String> tags;

        /// <summary>
        /// Only the genre and tag lists are created here. Authors is created lazily by its getter,
        /// and every string property starts as null.
        /// </summary>
        public BaseBookInfo()
            : base()
        {
            genres = new List<string>();
            tags = new List<string>();
        }

        /// <summary>
        /// Все авторы
        /// </summary>
        public string AllAuthors
        {
            // Rebuilt from Authors on every read. Nothing raises a change notification for
            // AllAuthors, so a view bound to it refreshes only when it reads the property again.
            get
            {
                return AuthorsToString();
            }
        }

        /// <summary>
        /// Raw thumbnail image bytes. The setter stores the array reference it is given.
        /// </summary>
        private byte[] thumb;
        /// <summary>
        /// Миниатюра книги
        /// </summary>
        public byte[] Thumb
        {
            get
            {
                return thumb;
            }
            set
            {
                thumb = value;
                this.RaisePropertyChanged("Thumb");
            }
        }

        private string title;
        /// <summary>
        /// Название книги
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Backing list for Authors. It may be null until Authors is first read.
        /// </summary>
        private List<BaseAuthorInfo> authors;
        /// <summary>
        /// Авторы
        /// </summary>
        public List<BaseAuthorInfo> Authors
        {
            // Creates an empty list on first read. Callers can therefore add authors without
            // assigning a list first, and a null assigned through the setter is replaced on the
            // next read without any notification.
            get
            {
                if (authors == null)
                {
                    authors = new List<BaseAuthorInfo>();
                }
                return authors;
            }
            set
            {
                authors = value;
                this.RaisePropertyChanged("Authors");
            }
        }

        private string publisher;
        /// <summary>
        /// Издательство
        /// </summary>
        public string Publisher
        {
            get { return publisher; }
            set
            {
                publisher = value;
                this.RaisePropertyChanged("Publisher");
            }
        }

        /// <summary>
        /// Жанры
        /// </summary>
        public List<string> Genres
        {
            // Returns whatever was last assigned, so this can be null after a caller sets null.
            // Unlike Authors, nothing recreates it.
            get { return genres; }
            set
            {
                genres = value;
                this.RaisePropertyChanged("Genres");
            }
        }

        /// <summary>
        /// Тематики
        /// </summary>
        public List<string> Tags
        {
            get { return tags; }
            set
            {
                tags = value;
                this.RaisePropertyChanged("Tags");
            }
        }

        private string description;
        /// <summary>
        /// Описание книги
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                this.RaisePropertyChanged("Description");
            }
        }

        private string binding;
        /// <summary>
        /// Тип переплета
        /// </summary>
        public string Binding
        {
            get { return binding; }
            set
            {
                binding = value;
                this.RaisePropertyChanged("Binding");
            }
        }

        private string publicationDate;
        /// <summary>
        /// Дата публикации
        /// </summary>
        public string PublicationDate
        {
            get { return publicationDate; }
            set
            {
                publicationDate = value;
                this.RaisePropertyChanged("PublicationDate");
            }
        }

        private string toc;
        /// <summary>
        /// Оглавление
        /// </summary>
        public string TOC
        {
            get { return toc; }
            set
            {
                toc = value;
                this.RaisePropertyChanged("TOC");
            }
        }

        /// <summary>
        /// Stored as text exactly as supplied. Nothing checks that it is numeric.
        /// </summary>
        private string numberOfPages;
        /// <summary>
        /// Количество страниц
        /// </summary>
        public string NumberOfPages
        {
            get { return numberOfPages; }
            set
            {
                numberOfPages = value;
                this.RaisePropertyChanged("NumberOfPages");
            }
        }

        private string iSBN10;
        /// <summary>
        /// ISBN10
        /// </summary>
        public string ISBN10
        {
            get { return iSBN10; }
            set
            {
                iSBN10 = value;
                this.RaisePropertyChanged("ISBN10");
            }
        }

        private string iSBN13;
        /// <summary>
        /// ISBN13
        /// </summary>
        public string ISBN13
        {
            get { return iSBN13; }
            set
            {
                iSBN13 = value;
                this.RaisePropertyChanged("ISBN13");
            }
        }

        private string edition;
        /// <summary>
        /// Издание
        /// </summary>
        public string Edition
        {
            get { return edition; }
            set
            {
                edition = value;
                this.RaisePropertyChanged("Edition");
            }
        }

        private string length;
        /// <summary>
        /// Длина книги
        /// </summary>
        public string Length
        {
            get { return length; }
            set
            {
                length = value;
                this.RaisePropertyChanged("Length");
            }
        }

        private string weight;
        /// <summary>
        /// Вес книги
        /// </summary>
        public string Weight
        {
            get { return weight; }
            set
            {
                weight = value;
                this.RaisePropertyChanged("Weight");
            }
        }

        /// <summary>
        /// Ошибка
        /// </summary>
        public string Exception { get; set; }

        private string width;
        /// <summary>
        /// Ширина книги
        /// </summary>
        public string Width
        {
            get { return width; }
            set
            {
                width = value;
                this.RaisePropertyChanged("Width");
            }
        }

        private string height;
        /// <summary>
        /// Высота книга
        /// </summary>
        public string Height
        {
            get { return height; }
            set
            {
                height = value;
                this.RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// Адрес маленького изображения
        /// </summary>
        public string SmallImage { get; set; }
        /// <summary>
        /// Аддрес большого изображения.
        /// </summary>
        public string LargeImage { get; set; }
        /// <summary>
        /// Адрес изображения задней обложки
        /// </summary>
        public string BackImage { get; set; }
        /// <summary>
        /// Адрес детальной страницы
        /// </summary>
        public string DetailUrl { get; set; }

        private string formatedPrice;
        /// <summary>
        /// Отформатированная цена.
        /// </summary>
        public string FormatedPrice
        {
            get { return formatedPrice; }
            set
            {
                formatedPrice = value;
                this.RaisePropertyChanged("FormatedPrice");
            }
        }

        private string series;
        /// <summary>
        /// Серия
        /// </summary>
        public string Series
        {
            get { return series; }
            set
            {
                series = value;
                this.RaisePropertyChanged("Series");
            }
        }

        /// <summary>
        /// Идентификатор
        /// </summary>
        public string Identificator { get; set; }

        private string language;
        /// <summary>
        /// Язык
        /// </summary>
        public string Language
        {
            get { return language; }
            set
            {
                language = value;
                this.RaisePropertyChanged("Language");
            }
        }

        /// <summary>
        /// Рейтинг
        /// </summary>
        public string Rating { get; set; }

        /// <summary>
        /// Список авторов разделенных запятыми. Фамилия пишется первая.
        /// </summary>
        /// <returns></returns>
        public string AuthorsToString()
        {
            // Builds the list by walking Authors in order. A name in "Last, First" form is turned
            // around to "First Last", and entries are joined with ", ". For example, the names
            // "Tolstoy, Leo" and "Anna Smith" give "Leo Tolstoy, Anna Smith". An empty Authors
            // list gives an empty string.
            StringBuilder desc = new StringBuilder();
            for (int j = 0; j < this.Authors.Count; j++)
            {
                // Null entries are skipped entirely, so no extra separator appears for them.
                if (Authors.ToArray()[j] != null)
                {
                    var author = Authors.ToArray()[j];
                    // Splits on every comma. Only the first two parts are used below.
                    string[] splittedFullName = author.Name.Split(',');
                    if (splittedFullName != null)
                    {
                        // The separator goes in only before the second and later names, so the
                        // result never starts with ", ".
                        if (desc.Length > 0)
                        {
                            desc.Append(", ");
                        }

                        // With a comma present, the text after the first comma comes first. For
                        // example, "Tolstoy, Leo" becomes "Leo Tolstoy". In "A, B, C" everything
                        // after the second comma is dropped, giving "B A".
                        if (splittedFullName.Length > 1)
                        {
                            desc.Append(string.Format("{0} {1}", splittedFullName[1].Trim(), splittedFullName[0].Trim()));
                        }
                        else
                        {
                            // With no comma, the whole name is used, with surrounding spaces
                            // removed.
                            desc.Append(author.Name.Trim());
                        }
                    }
                }
            }
            return desc.ToString();
        }

        /// <summary>
        /// Возвращает имя для сохранения файла обложки.
        /// </summary>
        /// <returns></returns>
        public string GetSavingName()
        {
            // Falls back to "cover" when neither ISBN is set.
            string fileName = "cover";
            // ISBN13 takes priority over ISBN10 when both are present.
            if (!string.IsNullOrEmpty(this.ISBN13))
            {
                fileName = this.ISBN13;
            }
            else
                if (!string.IsNullOrEmpty(this.ISBN10))
                {
                    fileName = this.ISBN10;
                }
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = this.Title;
            }

            // Removes every character the platform forbids in file names. For example, a slash in
            // an ISBN value is dropped. Hyphens are allowed, so "978-0-306-40615-7" comes through
            // unchanged.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char ch in invalidChars)
            {
                fileName = fileName.Replace(ch.ToString(), string.Empty);
            }
            return fileName;
        }

        /// <summary>
        /// Книга успешно получена
        /// </summary>
        public Boolean IsValid { get; set; }

        /// <summary>
        /// Number of Libray of Congress Card Catalog (LCCN)
        /// </summary>
        public string LCCN { get; set; }
    }
}
