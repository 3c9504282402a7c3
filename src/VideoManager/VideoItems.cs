/*
 * Holds one video's details: public fields store the values and read-only properties return them,
 * so callers assign the fields directly.
 */
namespace Evvinor.Plugin.VideoManager
{
	public class VideoItems
	{
		public string _Title;

		public string _StarRating;

		/// <summary>
		/// Time is the only numeric field; all others are strings, unparsed and unchecked.
		/// </summary>
		public long _Time;

		public string _CreationDate;

		public string _RevisionDate;

		public string _FileSize;

		public string _Resolution;

		public string Title
		{
			get
			{
				return this._Title;
			}
		}

		public string StarRating
		{
			get
			{
				return this._StarRating;
			}
		}

		public long Time
		{
			get
			{
				return this._Time;
			}
		}

		public string CreationDate
		{
			get
			{
				return this._CreationDate;
			}
		}

		public string RevisionDate
		{
			get
			{
				return this._RevisionDate;
			}
		}

		public string FileSize
		{
			get
			{
				return this._FileSize;
			}
		}

		public string Resolution
		{
			get
			{
				return this._Resolution;
			}
		}

		/// <summary>
		/// Sets nothing, so strings stay null and Time zero until assigned.
		/// </summary>
		public VideoItems()
		{
		}
	}
}
