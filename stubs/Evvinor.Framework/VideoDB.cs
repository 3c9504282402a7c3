// Stand-in for the host's media database: in-memory tables of the library's videos, its playlists
// and their items, which the example keeps in a file between starts. Values are read from the
// file system, media values by TagLib#; media values it cannot read stay blank.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Evvinor.Common.Multimedia;
using Evvinor.Interface.Database;
using Evvinor.Interface.Multimedia;

namespace Evvinor.Host
{
	public class VideoDB : IVideoDB
	{
		private readonly DataTable contents = new DataTable("Contents");
		private readonly DataTable playlists = new DataTable("Playlist");
		private readonly DataTable playlistItems = new DataTable("PlaylistItems");
		private readonly DataSet tables = new DataSet("VideoDB");

		public VideoDB()
		{
			foreach (var name in new[] { "FilePath", "FileName", "Title", "Creator", "VCodec", "ACodec", "Tag", "Keyword", "ThumbnailPath", "PlayingTime", "Resolution", "FileFormat" })
			{
				this.contents.Columns.Add(name, typeof(string));
			}

			foreach (var name in new[] { "FileSize", "PlayLength", "PlayCount", "PlayState" })
			{
				this.contents.Columns.Add(name, typeof(long));
			}

			foreach (var name in new[] { "Width", "Height", "Rating" })
			{
				this.contents.Columns.Add(name, typeof(int));
			}

			foreach (var name in new[] { "DateCreated", "DateModified", "DateTaken", "ShootingDate", "LastPlayDate", "ImportDate" })
			{
				this.contents.Columns.Add(name, typeof(DateTime));
			}

			this.contents.Columns.Add("Image", typeof(byte[]));
			this.contents.PrimaryKey = new[] { this.contents.Columns["FilePath"] };

			this.playlists.Columns.Add("Name", typeof(string));
			this.playlists.Columns.Add("ContentsType", typeof(EContentsType));
			this.playlists.Columns.Add("IsSmart", typeof(bool));
			this.playlists.Columns.Add("Conditions", typeof(string));
			this.playlists.PrimaryKey = new[] { this.playlists.Columns["Name"], this.playlists.Columns["ContentsType"] };

			this.playlistItems.Columns.Add("Name", typeof(string));
			this.playlistItems.Columns.Add("FilePath", typeof(string));
			this.playlistItems.PrimaryKey = new[] { this.playlistItems.Columns["Name"], this.playlistItems.Columns["FilePath"] };
			this.tables.Tables.AddRange(new[] { this.contents, this.playlists, this.playlistItems });
		}

		/// <summary>
		/// Reads the tables that Save wrote; without the file they stay empty.
		/// </summary>
		public void Load(string filePath)
		{
			if (File.Exists(filePath))
			{
				this.tables.ReadXml(filePath, XmlReadMode.IgnoreSchema);
			}
		}

		public void Save(string filePath)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			this.tables.WriteXml(filePath);
		}

		public DataTable ContentsDataTable
		{
			get { return this.contents; }
		}

		public DataTable PlaylistTable
		{
			get { return this.playlists; }
		}

		/// <summary>
		/// Adds a row for a file not yet in the library.
		/// </summary>
		public bool AddItem(string filePath)
		{
			if (this.contents.Rows.Find(filePath) != null)
			{
				return false;
			}

			var info = new FileInfo(filePath);
			var row = this.contents.NewRow();
			row["FilePath"] = info.FullName;
			row["FileName"] = info.Name;
			row["Title"] = Path.GetFileNameWithoutExtension(info.Name);
			row["FileSize"] = info.Length;
			row["DateCreated"] = info.CreationTime;
			row["DateModified"] = info.LastWriteTime;
			row["FileFormat"] = info.Extension.TrimStart('.').ToUpperInvariant();
			row["Rating"] = 0;
			row["PlayState"] = 0L;
			row["PlayCount"] = 0L;
			row["ImportDate"] = DateTime.Now;
			var media = MediaValues.Read(info.FullName);
			if (media != null)
			{
				var length = media.Duration;
				row["PlayLength"] = (long)length.TotalSeconds;
				row["PlayingTime"] = string.Format("{0:00}:{1:00}:{2:00}", (int)length.TotalHours, length.Minutes, length.Seconds);
				row["Width"] = media.VideoWidth;
				row["Height"] = media.VideoHeight;
				row["Resolution"] = media.VideoWidth + "x" + media.VideoHeight;
				row["VCodec"] = (object)MediaValues.Codec<TagLib.IVideoCodec>(media) ?? DBNull.Value;
				row["ACodec"] = (object)MediaValues.Codec<TagLib.IAudioCodec>(media) ?? DBNull.Value;
			}

			this.contents.Rows.Add(row);
			return true;
		}

		public void SetDataRowValue(string filePath, string columnName, object newValue)
		{
			var row = this.contents.Rows.Find(filePath);
			if (row != null)
			{
				row[columnName] = newValue ?? DBNull.Value;
				if (columnName == "Tag")
				{
					row["Keyword"] = newValue ?? DBNull.Value;
				}
			}

			if (columnName == "FilePath")
			{
				foreach (var item in this.playlistItems.Select().Where(r => Equals(r["FilePath"], filePath)))
				{
					item["FilePath"] = newValue;
				}
			}
		}

		public void DeleteItem(string filePath)
		{
			var row = this.contents.Rows.Find(filePath);
			if (row != null)
			{
				this.contents.Rows.Remove(row);
			}

			foreach (var item in this.playlistItems.Select().Where(r => Equals(r["FilePath"], filePath)))
			{
				this.playlistItems.Rows.Remove(item);
			}
		}

		/// <summary>
		/// The rows whose file name and size match another row's.
		/// </summary>
		public DataTable GetDuplicateItemsTable()
		{
			var table = this.contents.Clone();
			var rows = this.contents.Rows.Cast<DataRow>().ToList();
			foreach (var group in rows.GroupBy(r => Tuple.Create(((string)r["FileName"]).ToLowerInvariant(), r["FileSize"])).Where(g => g.Count() > 1))
			{
				foreach (var row in group)
				{
					table.ImportRow(row);
				}
			}

			return table;
		}

		public DataTable GetTagItemsTable()
		{
			return ToTagTable(this.contents);
		}

		public DataTable GetTagItemsTable(string playlistName, bool isSmartPlaylist)
		{
			return ToTagTable(this.GetPlaylistItemsTable(playlistName));
		}

		/// <summary>
		/// One row per tag of each video, the tag in Keyword; a video without tags keeps one row.
		/// </summary>
		private static DataTable ToTagTable(DataTable source)
		{
			var table = source.Clone();
			table.PrimaryKey = null;
			foreach (DataRow row in source.Rows)
			{
				var tags = (row["Tag"] as string ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(t => t.Trim()).Where(t => t.Length > 0).Distinct().ToList();
				foreach (var tag in tags.DefaultIfEmpty(string.Empty))
				{
					var copy = table.Rows.Add(row.ItemArray);
					copy["Keyword"] = tag;
				}
			}

			return table;
		}

		/// <summary>
		/// The videos of a playlist; a smart playlist's are the videos its conditions match.
		/// </summary>
		public DataTable GetPlaylistItemsTable(string playlistName)
		{
			var table = this.contents.Clone();
			var playlist = this.playlists.Select().FirstOrDefault(r => Equals(r["Name"], playlistName));
			if (playlist == null)
			{
				return table;
			}

			IEnumerable<DataRow> rows;
			if ((bool)playlist["IsSmart"])
			{
				var conditions = (playlist["Conditions"] as string ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				rows = this.contents.Rows.Cast<DataRow>().Where(r => conditions.All(c => Matches(r, c.Split('|'))));
			}
			else
			{
				rows = this.playlistItems.Select().Where(i => Equals(i["Name"], playlistName))
					.Select(i => this.contents.Rows.Find(i["FilePath"])).Where(r => r != null);
			}

			foreach (var row in rows)
			{
				table.ImportRow(row);
			}

			return table;
		}

		/// <summary>
		/// A condition is "condition|compare|isNot|value": imported within the last days given,
		/// or star marked.
		/// </summary>
		private static bool Matches(DataRow row, string[] condition)
		{
			bool result;
			if (condition[0] == SmartPlayCondition._ImportDate.ToString())
			{
				int days;
				int.TryParse(condition[3], out days);
				result = row["ImportDate"] is DateTime && (DateTime)row["ImportDate"] >= DateTime.Now.AddDays(-days);
			}
			else
			{
				result = row["Rating"] is int && (int)row["Rating"] > 0;
			}

			return condition[2] == bool.TrueString ? !result : result;
		}

		public void AddPlaylist(string playlistName, EContentsType contentsType, bool isSmart, string conditions)
		{
			this.playlists.Rows.Add(playlistName, contentsType, isSmart, conditions);
		}

		public void DeletePlaylist(string playlistName, EContentsType contentsType)
		{
			var row = this.playlists.Rows.Find(new object[] { playlistName, contentsType });
			if (row != null)
			{
				this.playlists.Rows.Remove(row);
			}

			foreach (var item in this.playlistItems.Select().Where(r => Equals(r["Name"], playlistName)))
			{
				this.playlistItems.Rows.Remove(item);
			}
		}

		public void RenamePlaylist(string playlistName, EContentsType contentsType, string newName)
		{
			var row = this.playlists.Rows.Find(new object[] { playlistName, contentsType });
			if (row != null)
			{
				row["Name"] = newName;
			}

			foreach (var item in this.playlistItems.Select().Where(r => Equals(r["Name"], playlistName)))
			{
				item["Name"] = newName;
			}
		}

		public void AddPlaylistItem(string playlistName, string filePath)
		{
			if (this.playlistItems.Rows.Find(new object[] { playlistName, filePath }) == null)
			{
				this.playlistItems.Rows.Add(playlistName, filePath);
			}
		}

		public void DeletePlaylistItem(string playlistName, string filePath)
		{
			var row = this.playlistItems.Rows.Find(new object[] { playlistName, filePath });
			if (row != null)
			{
				this.playlistItems.Rows.Remove(row);
			}
		}

		public void IncreasePlayCount(string filePath)
		{
			var row = this.contents.Rows.Find(filePath);
			if (row != null)
			{
				row["PlayCount"] = (row["PlayCount"] is long ? (long)row["PlayCount"] : 0L) + 1;
			}
		}

		public void SetLastPlayedDateTime(string filePath)
		{
			this.SetDataRowValue(filePath, "LastPlayDate", DateTime.Now);
		}

		public void ResetPlayState()
		{
			foreach (DataRow row in this.contents.Rows)
			{
				row["PlayState"] = 0L;
			}
		}
	}
}
