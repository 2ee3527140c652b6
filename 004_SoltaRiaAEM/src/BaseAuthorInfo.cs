using System;

namespace SoltaRia.AEM
{
    /// <summary>
    /// An author as a book-information plug-in reads it: the name, and the portrait when the site
    /// shows one.
    /// </summary>
    public class BaseAuthorInfo
    {
        public BaseAuthorInfo(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string ImageURL { get; set; }

        public byte[] Image { get; set; }
    }
}
