/*
 * Builds test video rows in a clone of the library's contents table, so the rows have the same
 * columns and FilePath key. It also owns a unique temporary folder, which Dispose deletes with
 * everything in it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace VideoManager.Tests
{
	/// <summary>
	/// Video rows as the library shows them, and a folder of files that is removed after the test.
	/// </summary>
	internal sealed class Rows : IDisposable
	{
		public Rows()
		{
			// The GUID without dashes gives each instance its own folder, so tests that run
			// together don't share files.
			this.Folder = Path.Combine(Path.GetTempPath(), "vmtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.Folder);
			this.Table = new Evvinor.Host.VideoDB().ContentsDataTable.Clone();
		}

		public string Folder { get; private set; }

		public DataTable Table { get; private set; }

		public string File(string name, int bytes = 10)
		{
			var path = Path.Combine(this.Folder, name);
			// Writes zero bytes of the given count and overwrites a file of the same name.
			System.IO.File.WriteAllBytes(path, new byte[bytes]);
			return path;
		}

		/// <summary>
		/// Fills only the path, names, size and length; other columns stay DBNull. Adding a
		/// FilePath a second time throws, because the clone keeps the primary key.
		/// </summary>
		public DataRowView Add(string filePath, long fileSize, object playLength)
		{
			var row = this.Table.NewRow();
			row["FilePath"] = filePath;
			row["FileName"] = Path.GetFileName(filePath);
			row["Title"] = Path.GetFileNameWithoutExtension(filePath);
			row["FileSize"] = fileSize;
			row["PlayLength"] = playLength ?? DBNull.Value;
			this.Table.Rows.Add(row);
			// The default view is never sorted or filtered here, so its last entry is the row just
			// added.
			return this.Table.DefaultView.Cast<DataRowView>().Last();
		}

		public List<DataRowView> All
		{
			get { return this.Table.DefaultView.Cast<DataRowView>().ToList(); }
		}

		public void Dispose()
		{
			Directory.Delete(this.Folder, true);
		}
	}
}
