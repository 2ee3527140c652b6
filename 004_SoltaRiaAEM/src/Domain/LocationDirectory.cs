/*
 * Pairs a drive identifier string with a root path; the constructor sets both, and both stay
 * writable.
 */
namespace SoltaRia.AEM.Domain
{
    public class LocationDirectory
    {
        public LocationDirectory(string driveId, string rootpath)
        {
            Drive_Id = driveId;
            Rootpath = rootpath;
        }

        public string Drive_Id { get; set; }
        public string Rootpath { get; set; }

    }

}
