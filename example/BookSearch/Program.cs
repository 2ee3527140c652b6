// The start: it does the part of the catalogue program that loads the plug-ins (MEF, from its own
// folder) and prints what they return. Commands: sites | search SITE QUERY [KEY [SECRET]] |
// check ISBN | isbn TEXT | book TITLE ISBN [AUTHOR...]
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Text;
using AmazonHelper;
using SoltaRia.AEM;
using SoltaRia.AEM.Domain;

namespace BookSearch
{
    public class Program
    {
        /// <summary>
        /// ComposeParts fills Plugins and Checkers with every IPluginBase and ICheckISBNPlugin
        /// export found in the catalogue's assemblies.
        /// </summary>
        [ImportMany(typeof(IPluginBase))]
        public List<IPluginBase> Plugins { get; set; }

        [ImportMany(typeof(ICheckISBNPlugin))]
        public List<ICheckISBNPlugin> Checkers { get; set; }

        public static int Main(string[] args)
        {
            // UTF-8 without a byte order mark, so redirected output starts with no BOM bytes and
            // non-ASCII titles still print.
            Console.OutputEncoding = new UTF8Encoding(false);
            var program = new Program();
            // Scans the program's own folder for assemblies and satisfies both imports before any
            // command runs.
            new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory)).ComposeParts(program);
            // With no arguments the command is empty, which matches no branch and reaches the
            // usage text.
            string command = args.Length > 0 ? args[0] : string.Empty;
            // Each command checks its argument count. search takes two to four arguments after the
            // command: "search amazon.com tolkien K S" has length 5 and fills key and secret,
            // while length 3 leaves both null.
            if (command == "sites" && args.Length == 1) { program.Sites(); }
            else if (command == "search" && args.Length >= 3 && args.Length <= 5) { return program.Search(args[1], args[2], args.Length > 3 ? args[3] : null, args.Length > 4 ? args[4] : null); }
            else if (command == "check" && args.Length == 2) { program.Check(args[1]); }
            else if (command == "isbn" && args.Length == 2) { Isbn(args[1]); }
            else if (command == "book" && args.Length >= 3) { MakeBook(args[1], args[2], args.Skip(3)); }
            else
            {
                // Exit codes are 2 for bad usage, 1 for an unknown site and 0 otherwise.
                Console.Error.WriteLine("usage: BookSearch sites | search SITE QUERY [KEY [SECRET]] | check ISBN | isbn TEXT | book TITLE ISBN [AUTHOR...]");
                return 2;
            }
            return 0;
        }

        private void Sites()
        {
            // Listed in Site order; a plug-in with no icon shows 0 bytes.
            foreach (IPluginBase plugin in Plugins.OrderBy(p => p.Site))
            {
                Console.WriteLine("{0,-18} {1,-18} icon {2} bytes", plugin.Site, plugin.Name, plugin.Icon == null ? 0 : plugin.Icon.Length);
            }
            foreach (ICheckISBNPlugin checker in Checkers)
            {
                Console.WriteLine("ISBN checker: {0}", checker.Name);
            }
        }

        private int Search(string site, string query, string key, string secret)
        {
            // Site names match regardless of case, and if two plug-ins share a site the first
            // found wins.
            IPluginBase plugin = Plugins.FirstOrDefault(p => string.Equals(p.Site, site, StringComparison.OrdinalIgnoreCase));
            if (plugin == null)
            {
                Console.Error.WriteLine("No plug-in for the site {0}; see: sites", site);
                return 1;
            }
            // Key is assigned even when null, replacing any key the plug-in held. Only AmazonBase
            // stores take the secret; other plug-ins never see it.
            plugin.Key = key;
            var amazon = plugin as AmazonBase;
            if (amazon != null) { amazon.SecureCode = secret; }
            // Searching fills Results and XmlBaseBookInfos, so both are read only after it
            // returns.
            plugin.Searching(query);
            Console.WriteLine("{0}: {1} result(s)", plugin.Site, plugin.Results.Count);
            foreach (WebBook book in plugin.Results) { Print(book); }
            // The XML prints only when its root exists and has children, so an empty search prints
            // just the count line.
            if (plugin.XmlBaseBookInfos != null && plugin.XmlBaseBookInfos.DocumentElement != null && plugin.XmlBaseBookInfos.DocumentElement.HasChildNodes)
            {
                Console.WriteLine(plugin.XmlBaseBookInfos.OuterXml);
            }
            return 0;
        }

        private void Check(string isbn)
        {
            // Every checker is asked in turn. Its result is used without a null test, so a checker
            // must return a book object and report a miss through IsValid.
            foreach (ICheckISBNPlugin checker in Checkers)
            {
                BaseBookInfo book = checker.Search(isbn);
                Console.WriteLine("{0}: {1}", checker.Name, book.IsValid ? "found" : "not found");
                Print(book);
            }
            // Hyphenation runs once, after the checkers, and does not depend on their answers.
            Console.WriteLine("Hyphenated: {0}", xISBN.HypHen(isbn));
        }

        private static void Isbn(string text)
        {
            // The text is reduced to an ISBN first; each conversion prints only when its source
            // form passes its check.
            string isbn = ISBN.GetISBNfromFileName(text);
            bool isbn10 = ISBN.CheckISBN10(isbn), isbn13 = ISBN.CheckISBN13(isbn);
            Console.WriteLine("ISBN: {0}", isbn);
            Console.WriteLine("Valid: {0}", isbn10 || isbn13);
            if (isbn10) { Console.WriteLine("ISBN-13: {0}", ISBN.ConvertISBN10toISBN13(isbn)); }
            if (isbn13) { Console.WriteLine("ISBN-10: {0}", ISBN.ConvertISBN13toISBN10(isbn)); }
        }

        private static void MakeBook(string title, string isbn, IEnumerable<string> authors)
        {
            var book = new Book { Title = title };
            // The length without hyphens picks the field. 978-0-13-110362-7 leaves 13 characters
            // and goes to ISBN13; any other length goes to ISBN10. The value is stored as given,
            // hyphens included.
            if (isbn.Replace("-", string.Empty).Length == 13) { book.ISBN13 = isbn; } else { book.ISBN10 = isbn; }
            foreach (string name in authors) { book.Authors.Add(new Author { Name = name }); }
            Console.WriteLine("ISBN-10: {0}", book.ISBN10);
            Console.WriteLine("ISBN-13: {0}", book.ISBN13);
            Console.WriteLine("Authors: {0}", book.AuthorsToString(book.Authors.Count));
            Console.WriteLine("Save name: {0}", book.SaveFileName);
            // The cast reaches the explicitly implemented IDataErrorInfo.Error; null or empty
            // counts as valid.
            string errors = ((IDataErrorInfo)book).Error;
            Console.WriteLine("Validation: {0}", string.IsNullOrEmpty(errors) ? "valid" : errors);
        }

        private static void Print(BaseBookInfo book)
        {
            // Each pair is a label and its text. Only the sizes present are joined, so a missing
            // width gives "L x H". ISBN is read only from a WebBook, and null Genres or Tags join
            // as empty.
            var fields = new[]
            {
                Tuple.Create("Title", book.Title), Tuple.Create("Authors", book.AllAuthors), Tuple.Create("Publisher", book.Publisher),
                Tuple.Create("ISBN", book is WebBook ? ((WebBook)book).ISBN : null), Tuple.Create("ISBN-10", book.ISBN10), Tuple.Create("ISBN-13", book.ISBN13), Tuple.Create("Published", book.PublicationDate),
                Tuple.Create("Edition", book.Edition), Tuple.Create("Pages", book.NumberOfPages), Tuple.Create("Binding", book.Binding),
                Tuple.Create("Size L/W/H", string.Join(" x ", new[] { book.Length, book.Width, book.Height }.Where(size => !string.IsNullOrEmpty(size)))),
                Tuple.Create("Weight", book.Weight), Tuple.Create("Rating", book.Rating),
                Tuple.Create("Language", book.Language), Tuple.Create("Series", book.Series), Tuple.Create("Price", book.FormatedPrice),
                Tuple.Create("Genres", string.Join("; ", book.Genres ?? new List<string>())), Tuple.Create("Tags", string.Join("; ", book.Tags ?? new List<string>())),
                Tuple.Create("Small image", book.SmallImage), Tuple.Create("Large image", book.LargeImage), Tuple.Create("Back image", book.BackImage),
                Tuple.Create("Detail page", book.DetailUrl), Tuple.Create("Description", book.Description), Tuple.Create("Contents", book.TOC),
            };
            Console.WriteLine("--");
            // Fields with empty text are skipped, so each book prints only what it has.
            foreach (var field in fields.Where(f => !string.IsNullOrEmpty(f.Item2)))
            {
                Console.WriteLine("{0,-12} {1}", field.Item1 + ":", field.Item2);
            }
            // Thumb holds image bytes, so only their count is printed.
            if (book.Thumb != null) { Console.WriteLine("{0,-12} {1} bytes", "Thumb:", book.Thumb.Length); }
        }
    }
}
