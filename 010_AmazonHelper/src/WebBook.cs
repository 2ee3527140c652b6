/*
 * A book record that extends BaseBookInfo with properties that raise change notifications. It
 * derives a DateTime from the PublicationDate string and maps the Rating string to a value for
 * display. Clone is shallow, so copies share reference-typed members such as Plugin.
 */
using System;
using System.Linq;
using SoltaRia.AEM;
using SoltaRia.AEM.Domain;

namespace AmazonHelper
{
	public class WebBook : BaseBookInfo, ICloneable
	{
		#region 属性
		/// <summary>
		/// MAIN分类中的产品ID
		/// </summary>
		public string CategoryId { get; set; }

		public string ProductId { get; set; }
		/// <summary>
		/// 书籍ISBN带格式的
		/// </summary>
		private string iSBN;
		public string ISBN
		{
			get { return iSBN; }
			set
			{
				iSBN = value;
				RaisePropertyChanged("ISBN");
			}
		}
		/// <summary>
		/// 是否已经转换过时间
		/// </summary>
		private bool IsDateChecked=false;
		private DateTime pubDate;
		/// <summary>
		/// //付印日期
		/// </summary>
		public DateTime PubDate
		{
			get
			{
				// IsDateChecked is set only by the setter, so until PubDate is assigned, every
				// read parses PublicationDate again.
				if (!IsDateChecked)
				{
					pubDate = DateTime.Now;
					// When TryParse fails it sets pubDate to DateTime.MinValue, overwriting the
					// DateTime.Now assignment above.
					if (DateTime.TryParse(this.PublicationDate, out pubDate))
					{
						return pubDate;
					}

					try
					{
						// A "2010-13-01" string fails both paths because month 13 throws in the
						// constructor, so the getter returns DateTime.MinValue.
						string[] p=this.PublicationDate.Split(new char[]{'-'});
						if (p.Length == 3)
						{
							pubDate=new DateTime(Convert.ToInt32(p[0]),Convert.ToInt32(p[1]),Convert.ToInt32(p[2]));
						}
					}
					catch (Exception ex)
					{
						
					}

				}
				
				return pubDate;
			}
			set
			{
				pubDate=value;
				IsDateChecked=true;
				RaisePropertyChanged("PubDate");
			}
		}

		private string selectedGenre;
		public string SelectedGenre
		{
			get
			{
				return this.selectedGenre;
			}
			set
			{
				this.selectedGenre=value;
				RaisePropertyChanged("SelectedGenre");
			}
		}
		#endregion

		#region ICloneable 成员

	    public object Clone()
	    {
	        return MemberwiseClone();
	    }

	    #endregion

		private bool isISBN13Exists;

		/// <summary>
		/// 在目标服务器上是否存在ISBN13值
		/// </summary>
		public bool IsISBN13Exists
		{
			get { return isISBN13Exists; }
			set
			{
				isISBN13Exists = value;
				RaisePropertyChanged("IsISBN13Exists");
			}
		}

		/// <summary>
		/// Authors are shown first only when there is at least one, as in "AllAuthors - Title".
		/// </summary>
		public override string ToString()
		{
			if (this.Authors.Any())
			{
				return string.Format("{0} - {1}", this.AllAuthors, this.Title);
			}
			else
			{
				return string.Format("{0}",this.Title);
			}
		}

		/// <summary>
		/// 给UI显示用的
		/// </summary>
		public double? RatingUI
		{
			get
			{
				double ratevalue = 0;
				if (double.TryParse(this.Rating, out ratevalue))
				{
					// Math.Round rounds to even, so a Rating of "45" gives 9.0, and "22.5" rounds
					// to 22 and gives 4.4.
					double rate = Math.Round(ratevalue) * 2 / 10;
					return rate;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				// This is the inverse of the getter: 9 is written back as "45", and a null value
				// produces an empty string.
				this.Rating = (((double?)(value / 2)) * 10).ToString();
			}
		}

		public string Site
		{
			get { return Plugin.Site; }
			// Assignments are ignored; the value always comes from Plugin.
			set
			{
				
			}
		}

		public IPluginBase Plugin { get; set; }
	}
}
