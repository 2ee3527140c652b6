/*
 * Behaviour for the Drive entity. Each new instance gets a fresh key and a validation helper, and
 * its display text comes from Name. DriveLetter is a read-only view of Letter, kept current by
 * relaying change notifications.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Objects.DataClasses;
using System.IO;
using System.Waf.Foundation;
using SoltaRia.AEM.Resources;

namespace SoltaRia.AEM.Domain
{
    [MetadataType(typeof(IDrive))]
    public partial class Drive : EntityObject, IDrive, IDataErrorInfo, IFormattable
    {
        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;
        public Drive()
        {
            DriveId = Guid.NewGuid();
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
        /// Entity setters report their changes here. A change to Letter also announces DriveLetter
        /// so that bound views read it again. The nested call passes "DriveLetter", so it does not
        /// recurse any further.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            base.OnPropertyChanged(property);
            if (property == "Letter")
            {
                OnPropertyChanged("DriveLetter");
            }
        }

        /// <summary>
        /// Returns Letter with every directory separator removed, so "C:\" on Windows becomes "C:".
        /// Null or empty is returned as it is.
        /// </summary>
        public string DriveLetter
        {
            get
            {
                if (!string.IsNullOrEmpty(Letter))
                {
                    return Letter.Replace(Path.DirectorySeparatorChar.ToString(), string.Empty);
                }
                return Letter;
            }
        }
    }
}
