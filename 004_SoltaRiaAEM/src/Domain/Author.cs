/*
 * Behaviour for the Author entity, kept apart from its mapped properties. The constructor gives
 * each new instance a fresh key, a default name and a validation helper. IDataErrorInfo queries
 * are handed to that helper. ViseVersa turns a stored "Last, First" name into "First Last".
 */
using System.Waf.Foundation;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Objects.DataClasses;
using System;
using SoltaRia.AEM.Resources;
using System.Xml.Serialization;

namespace SoltaRia.AEM.Domain
{
    [MetadataType(typeof(IAuthor))]
    public partial class Author : EntityObject, IAuthor, IDataErrorInfo, IFormattable
    {
        /// <summary>
        /// Kept out of serialization; it is built in the constructor and answers both
        /// IDataErrorInfo members.
        /// </summary>
        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;
        public Author()
        {
            AuthorId = Guid.NewGuid();
            Name = Strings.NewAuthor;
            dataErrorInfoSupport = new DataErrorInfoSupport(this);
        }

        string IDataErrorInfo.Error
        {
            get { return dataErrorInfoSupport.Error; }
        }
        string IDataErrorInfo.this[string memberName]
        {
            get { return dataErrorInfoSupport[memberName]; }
        }
        #region IFormattable Members

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return string.Format(formatProvider, Strings.NameToString, Name);
        }

        #endregion
        /// <summary>
        /// Splits Name on commas and returns the second part, then the first, both trimmed.
        /// "Tolkien, John" gives "John Tolkien", and "A, B, C" gives "B A", dropping the rest. A
        /// name without a comma comes back unchanged; null or empty gives string.Empty.
        /// </summary>
        public static string ViseVersa(Author _author)
        {
            string st = _author.Name;
            if (!string.IsNullOrEmpty(st))
            {
                string[] s = st.Split(',');
                if (s.Length > 1) return string.Format("{0} {1}", s[1].Trim(), s[0].Trim());
                else return st;
            }
            else return string.Empty;
            
        }

        /// <summary>
        /// Does the same swap as the Author overload, on a bare string.
        /// </summary>
        public static string ViseVersa(string name)
        {
            string st = name;
            if (!string.IsNullOrEmpty(st))
            {
                string[] s = st.Split(',');
                if (s.Length > 1) return string.Format("{0} {1}", s[1].Trim(), s[0].Trim());
                else return st;
            }
            else return string.Empty;
        }
    }
}
