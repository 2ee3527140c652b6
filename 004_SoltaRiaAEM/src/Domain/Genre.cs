/*
 * Behaviour for Genre entities that form a tree. The constructor sets a fresh key and a default
 * name and creates the validation helper. It also listens for parent-link changes so that
 * ParentGenre raises change notification. GetChildGenres walks the SubGenre links to flatten a
 * subtree into a list.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Waf.Foundation;
using System.ComponentModel;
using SoltaRia.AEM.Resources;
using System.ComponentModel.DataAnnotations;


namespace SoltaRia.AEM.Domain
{
    [MetadataType(typeof(IGenre))]
    public partial class Genre : EntityObject,IGenre, IDataErrorInfo, IFormattable
    {
        [NonSerialized]
        private DataErrorInfoSupport dataErrorInfoSupport;
        public Genre()
        {
            GenreId = Guid.NewGuid();
            Name = Strings.NewGenre;
            dataErrorInfoSupport = new DataErrorInfoSupport(this);
            // The parent link is a relationship, not a scalar property, and its ParentGenre setter
            // reports no change itself. Its changes are therefore relayed here as a ParentGenre
            // property change.
            ParentGenreReference.AssociationChanged += new CollectionChangeEventHandler(ParentGenreReference_AssociationChanged);
        }

        private void ParentGenreReference_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            OnPropertyChanged("ParentGenre");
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
        /// Returns this genre followed by all its descendants in depth-first pre-order. A genre A
        /// with children B (which has child C) and D gives [A, B, C, D].
        /// </summary>
        public List<Genre> GetChildGenres()
        {
            List<Genre> tmp = new List<Genre>();
            GetSubNodes(this, tmp);
            return tmp;
        }

        private void GetSubNodes(Genre genre, List<Genre> listSubGenres)
        {
            listSubGenres.Add(genre);
            foreach (Genre subGenre in genre.SubGenre)
            {
                GetSubNodes(subGenre, listSubGenres);
            }
        }
    }
}
