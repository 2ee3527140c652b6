/*
 * A hand-built typed DataSet with one table, SearchItems, which has ten fixed columns. Its rows
 * come out as SearchItemsRow objects with typed getters and null tests. The table's GetRowType and
 * NewRowFromBuilder overrides make every row the table builds a SearchItemsRow, which is what lets
 * its enumerator cast each row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ozon
{
    /// <summary>
    /// The typed DataSet that the search service's answer is read into: its SearchItems table, with
    /// the columns and row members that Ozon.cs reads.
    /// </summary>
    public class OzonDataSet : DataSet
    {
        public OzonDataSet()
        {
            // The table joins Tables under the name SearchItems, so data read into the set by
            // table name lands in it.
            SearchItems = new SearchItemsDataTable();
            Tables.Add(SearchItems);
        }

        public SearchItemsDataTable SearchItems { get; private set; }

        public class SearchItemsDataTable : DataTable
        {
            public SearchItemsDataTable() : base("SearchItems")
            {
                // The column types fix what the row getters cast to: ID is long, Year and
                // WeightAdded are int, Price and ClientRatingValue are decimal, and the rest are
                // string.
                Columns.Add("ID", typeof(long));
                Columns.Add("Name", typeof(string));
                Columns.Add("OtherName", typeof(string));
                Columns.Add("Author", typeof(string));
                Columns.Add("Year", typeof(int));
                Columns.Add("Price", typeof(decimal));
                Columns.Add("Annotation", typeof(string));
                Columns.Add("Picture", typeof(string));
                Columns.Add("ClientRatingValue", typeof(decimal));
                Columns.Add("WeightAdded", typeof(int));
            }

            /// <summary>
            /// A new public method, not an override. foreach over the table binds to it by pattern
            /// and yields typed rows.
            /// </summary>
            public IEnumerator<SearchItemsRow> GetEnumerator() { return Rows.Cast<SearchItemsRow>().GetEnumerator(); }

            protected override System.Type GetRowType() { return typeof(SearchItemsRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SearchItemsRow(builder); }
        }

        public class SearchItemsRow : DataRow
        {
            /// <summary>
            /// Internal, so rows are made through the table's NewRowFromBuilder, not by callers.
            /// </summary>
            internal SearchItemsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter unboxes the cell, so a DBNull cell throws InvalidCastException; test the
            /// matching IsXNull first. ID and Author have no such test method.
            /// </summary>
            public long ID { get { return (long)this["ID"]; } }
            public string Name { get { return (string)this["Name"]; } }
            public string OtherName { get { return (string)this["OtherName"]; } }
            public string Author { get { return (string)this["Author"]; } }
            public int Year { get { return (int)this["Year"]; } }
            public decimal Price { get { return (decimal)this["Price"]; } }
            public string Annotation { get { return (string)this["Annotation"]; } }
            public string Picture { get { return (string)this["Picture"]; } }
            public decimal ClientRatingValue { get { return (decimal)this["ClientRatingValue"]; } }
            public int WeightAdded { get { return (int)this["WeightAdded"]; } }

            /// <summary>
            /// True when the named column's cell holds DBNull.
            /// </summary>
            public bool IsNameNull() { return IsNull("Name"); }
            public bool IsOtherNameNull() { return IsNull("OtherName"); }
            public bool IsYearNull() { return IsNull("Year"); }
            public bool IsPriceNull() { return IsNull("Price"); }
            public bool IsAnnotationNull() { return IsNull("Annotation"); }
            public bool IsPictureNull() { return IsNull("Picture"); }
            public bool IsClientRatingValueNull() { return IsNull("ClientRatingValue"); }
            public bool IsWeightAddedNull() { return IsNull("WeightAdded"); }
        }
    }
}
