/*
 * Downloads a URL over HTTP and returns the body either as text or as raw bytes. The three static
 * methods build the request identically: browser-like headers, the current culture as the
 * language, no caching, redirects followed and a 20-second timeout. The cookie overload passes its
 * container by reference so that one container can carry server cookies from call to call. Every
 * exception is swallowed. The text methods return null for an empty URL and an empty string for
 * any failure or non-200 status, while the byte method returns null in both cases.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Threading;

namespace AmazonHelper
{
	public class Downloader
	{

		/// <summary>
		/// 从指定URL下载页面内容
		/// </summary>
		/// <param name="url">页面URL</param>
		/// <returns>页面内容</returns>
		public static string Download(string url,Encoding encoding)
		{
			// Declared outside the try so the finally block can close the response even when
			// reading the body throws.
			HttpWebResponse res = null;
			try
			{
				// An empty URL returns null rather than string.Empty, so callers can tell a
				// missing URL apart from a failed download.
				if (string.IsNullOrEmpty(url))
				{
					return null;
				}

				HttpWebRequest req = HttpWebRequest.Create(url) as HttpWebRequest;
				// NoCacheNoStore makes every call fetch from the server and keeps the response out
				// of the local cache.
				req.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
				req.Accept = "*/*";
				req.UserAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; WOW64; SLCC1; .NET CLR 2.0.50727; Media Center PC 5.1; Media Center PC 5.0; .NET CLR 3.5.21022; .NET CLR 3.5.30729; .NET CLR 3.0.30618)";
				req.Headers.Add("UA-CPU", "x86");
				// Only the two-letter code is sent, so a zh-CN culture yields "zh".
				req.Headers.Add(HttpRequestHeader.AcceptLanguage, System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
				req.Headers.Add(HttpRequestHeader.Pragma, "no-cache");
				req.KeepAlive = true;
				req.AllowAutoRedirect = true;
				// The timeout is in milliseconds, so 20000 is 20 seconds.
				req.Timeout = 20000;

				// HttpWebRequest throws a WebException for error statuses such as 404, so those
				// end in the catch blocks and return string.Empty.
				res = req.GetResponse() as HttpWebResponse;
				if (res.StatusCode == HttpStatusCode.OK)
				{
					// Passing true lets a byte order mark in the body override the encoding
					// argument.
					using (StreamReader sr = new StreamReader(res.GetResponseStream(), encoding, true))
					{
						return sr.ReadToEnd();
					}
				}
			}
			catch (ThreadAbortException) { }
			catch (WebException ex) { }
			catch (Exception ex) { }
			finally
			{
				if (res != null)
				{
					res.Close();
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// A null cookie argument is replaced with a new container, and the caller's variable
		/// receives it. Cookies the server sets are stored in that container for later calls.
		/// </summary>
		public static string Download(string url, ref CookieContainer cookie)
		{
			HttpWebResponse res = null;
			try
			{
				if (string.IsNullOrEmpty(url))
				{
					return null;
				}

				HttpWebRequest req = HttpWebRequest.Create(url) as HttpWebRequest;
				// The container is created before the request is sent, so the caller gets it back
				// even if the request fails.
				if (cookie == null)
				{
					cookie = new CookieContainer();
				}

				req.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
				req.Accept = "*/*";
				req.UserAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; WOW64; SLCC1; .NET CLR 2.0.50727; Media Center PC 5.1; Media Center PC 5.0; .NET CLR 3.5.21022; .NET CLR 3.5.30729; .NET CLR 3.0.30618)";
				req.Headers.Add("UA-CPU", "x86");
				req.Headers.Add(HttpRequestHeader.AcceptLanguage, System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
				req.Headers.Add(HttpRequestHeader.Pragma, "no-cache");
				req.KeepAlive = true;
				req.CookieContainer = cookie;
				req.AllowAutoRedirect = true;
				req.Timeout = 20000;

				res = req.GetResponse() as HttpWebResponse;
				if (res.StatusCode == HttpStatusCode.OK)
				{
					// With no encoding given, the reader uses UTF-8 unless the body starts with a
					// byte order mark.
					using (StreamReader sr = new StreamReader(res.GetResponseStream(), true))
					{
						return sr.ReadToEnd();
					}
				}
				else
				{
					HttpStatusCode status = res.StatusCode;
				}
			}
			catch (ThreadAbortException) { }
			catch (WebException ex) { }
			catch (Exception ex) { }
			finally
			{
				if (res != null)
				{
					res.Close();
				}
			}

			return string.Empty;
		}

		public static byte[] DownloadBytes(string url)
		{
			HttpWebResponse res = null;
			try
			{
				if (string.IsNullOrEmpty(url))
				{
					return null;
				}

				HttpWebRequest req = HttpWebRequest.Create(url) as HttpWebRequest;
				req.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
				req.Accept = "*/*";
				req.UserAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; WOW64; SLCC1; .NET CLR 2.0.50727; Media Center PC 5.1; Media Center PC 5.0; .NET CLR 3.5.21022; .NET CLR 3.5.30729; .NET CLR 3.0.30618)";
				req.Headers.Add("UA-CPU", "x86");
				req.Headers.Add(HttpRequestHeader.AcceptLanguage, System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
				req.Headers.Add(HttpRequestHeader.Pragma, "no-cache");
				req.KeepAlive = true;
				req.AllowAutoRedirect = true;
				req.Timeout = 20000;

				res = req.GetResponse() as HttpWebResponse;
				var rs = res.GetResponseStream();
				if (res.StatusCode == HttpStatusCode.OK)
				{
					// A null or unreadable stream skips the copy and falls through to return null.
					if (rs != null && rs.CanRead)
					{
						// The body is copied in chunks of up to 32 KB until Read returns 0, so a
						// 70 KB body takes at least three reads.
						var buffer = new byte[32 * 1024];
						var ms = new MemoryStream();
						while (true)
						{
							int s = rs.Read(buffer, 0, buffer.Length);
							if (s <= 0)
								return ms.ToArray();

							ms.Write(buffer, 0, s);
						}

					}
				}
				else
				{
					HttpStatusCode status = res.StatusCode;
				}
			}
			catch (ThreadAbortException) { }
			catch (WebException wex)
			{
				string message = wex.Message;
			}
			catch (Exception ex)
			{
				string message = ex.Message;
			}
			finally
			{
				if (res != null)
				{
					res.Close();
				}
			}

			// Reached on any caught exception, a non-200 status or an unreadable stream.
			return null;
		}
	}
}
