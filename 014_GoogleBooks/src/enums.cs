/*
 * Feed format kinds and minimum viewability levels for feed queries.
 */
namespace GoogleBooks
{
    public enum Format
    {
        book,
        magazine
    }

    public enum Viewability
    {
        full,
        partial,
        none
    }
}
