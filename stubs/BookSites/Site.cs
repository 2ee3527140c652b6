// Part of the BookSites stand-in (stubs/BookSites): the base of every stand-in site, and the
// request and response that the server hands them.
using System;
using System.Collections.Specialized;
using System.Text;
using System.Web;

namespace BookSites
{
    public abstract class Site
    {
        /// <summary>The host names this site answers, in lower case.</summary>
        public abstract string[] Hosts { get; }

        /// <summary>The answer to a request; null gives 404.</summary>
        public abstract Response Answer(Request request);
    }

    public class Request
    {
        public Request(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        public string Path { get { return Uri.AbsolutePath; } }

        /// <summary>The query's values, percent-decoded in the given encoding.</summary>
        public NameValueCollection Query(Encoding encoding)
        {
            return HttpUtility.ParseQueryString(Uri.Query, encoding);
        }

        public string this[string name] { get { return Query(Encoding.UTF8)[name]; } }
    }

    public class Response
    {
        /// <summary>A 1x1 blank GIF: every image address answers it.</summary>
        private static readonly byte[] BlankGif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

        public Response(int status, string contentType, byte[] body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }

        public int Status { get; private set; }
        public string ContentType { get; private set; }
        public byte[] Body { get; private set; }

        public static Response Text(string text, string contentType, Encoding encoding)
        {
            return new Response(200, contentType + "; charset=" + encoding.WebName, encoding.GetBytes(text));
        }

        public static Response Html(string html, Encoding encoding) { return Text(html, "text/html", encoding); }

        public static Response Xml(string xml, Encoding encoding) { return Text(xml, "text/xml", encoding); }

        public static Response Image() { return new Response(200, "image/gif", BlankGif); }

        public static Response NotFound() { return new Response(404, "text/plain", Encoding.ASCII.GetBytes("Not found")); }

        /// <summary>Text with &amp;, &lt;, &gt; and quotes escaped for HTML and XML.</summary>
        public static string Escape(string text) { return HttpUtility.HtmlEncode(text ?? string.Empty); }
    }
}
