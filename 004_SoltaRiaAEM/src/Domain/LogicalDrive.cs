using System;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// Drives sort by letter; comparing with anything that is not a LogicalDrive gives -1.
    /// </summary>
    public class LogicalDrive : IComparable
    {
        /// <summary>
        /// Drive Letter
        /// </summary>
        public String Letter { get; set; }

        public String Label { get; set; }

        public String Serial { get; set; }

        /// <summary>
        /// Total bytes of space on the drive
        /// </summary>
        public long Capasity { get; set; }

        public String DriveType { get; set; }

        /// <summary>
        /// Number of free bytes on a drive
        /// </summary>
        public long FreeSpace { get; set; }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            LogicalDrive drive = obj as LogicalDrive;
            if (drive != null)
            {
                // Throws if this drive's Letter is null.
                return this.Letter.CompareTo(drive.Letter);
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Displays the letter, followed by the label in brackets when one is set.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.Label))
            {
                return string.Format("{0} [{1}]", Letter, Label);
            }
            return Letter;
        }
    }
}
