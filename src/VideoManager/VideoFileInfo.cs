/*
 * Holds one video's display data for binding. Title and play time raise change notices, while size
 * and subtitle flag are stored raw and turned into text on read.
 */
using Evvinor.MVVM;
using System;

namespace Evvinor.Plugin.VideoManager
{
	public class VideoFileInfo : ViewModelBase
	{
		private string _title;
		private TimeSpan _time;
		private long _fileSize;
		private bool _isSubTitle;
		private string _filePath;

		public VideoFileInfo(string title, string filePath, int playlength, long filesize, bool isSubtitle)
		{
			Title = title;
			// Play length is in seconds, so 90 becomes 00:01:30.
			Time = TimeSpan.FromSeconds(playlength);
			_fileSize = filesize;
			_isSubTitle = isSubtitle;
			FilePath = filePath;
		}

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				OnPropertyChanged("Title");
			}
		}

		public TimeSpan Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
				OnPropertyChanged("Time");
			}
		}

		public string FileSize
		{
			get
			{
				// Under 1,048,576 bytes shows KB, else MB, rounded to whole numbers: 1,572,864
				// bytes gives 1.5, shown as "02MB".
				return (_fileSize < (1024 * 1024)) ?
					string.Format("{0:00}KB", _fileSize / 1024.0) //1024kb미만
					: string.Format("{0:00}MB", _fileSize / (1024.0 * 1024.0)); // 1024kb이상
			}

			set
			{
				long fileSize;
				// Text that is not a whole number is ignored and the old size kept.
				if (long.TryParse(value, out fileSize))
					_fileSize = fileSize;
			}
		}

		public string IsSubTitle
		{
			get
			{
				return _isSubTitle ? "O" : "X";
			}
		}

		public string FilePath
		{
			get
			{
				return _filePath;
			}
			set
			{
				_filePath = value;
			}
		}
	}
}
