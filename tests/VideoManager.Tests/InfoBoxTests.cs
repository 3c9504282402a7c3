/*
 * Checks the information-box view models on rows built by Rows. The several-video model sums sizes
 * and lengths and lists each extension once. The one-video model formats the values of a single
 * row.
 */
using Evvinor.Host;
using Evvinor.Plugin.VideoManager;
using Evvinor.Plugin.VideoManager.Popup;
using Xunit;

namespace VideoManager.Tests
{
	public class InfoBoxTests
	{
		[Fact]
		public void PropertiesOfSeveralVideosSumTheirRows()
		{
			using (var rows = new Rows())
			{
				// Lengths add to 3600 + 125 = 3725 seconds, which is 1 h 2 min 5 s, shown as
				// 01:02:05. The row with no length adds nothing. Three files of 1024 × 1024 bytes
				// make 3 MB.
				rows.Add(@"C:\v\a.mp4", 1024 * 1024, 3600L);
				rows.Add(@"C:\v\b.avi", 1024 * 1024, null);
				rows.Add(@"C:\v\c.mp4", 1024 * 1024, 125L);

				var vm = new InfoBoxMultiVM(rows.All);

				Assert.Equal("3 files", vm.FileCount);
				// Both .mp4 rows give one entry, in the order the extensions first appear.
				Assert.Equal(".mp4, .avi", vm.FileType);
				Assert.Equal("3 MB", vm.FileSize);
				Assert.Equal("01:02:05", vm.PlayTime);
			}

			using (var rows = new Rows())
			{
				rows.Add(@"C:\v\README", 10, null);
				// A name with no extension gives an empty type list.
				Assert.Equal("", new InfoBoxMultiVM(rows.All).FileType);
			}
		}
	
		[Fact]
		public void PropertiesOfOneVideoShowItsValues()
		{
			using (var rows = new Rows())
			{
				// 1536 bytes show as 1.5 KB. 3725 seconds show as 01:02:05. Only rows are added
				// here; no file is written.
				var row = rows.Add(System.IO.Path.Combine(rows.Folder, "beach.mp4"), 1536, 3725L);
				row["Width"] = 1280;
				row["Height"] = 720;
				var blank = rows.Add(System.IO.Path.Combine(rows.Folder, "clip.avi"), 100, null);
				var host = new PluginHost();

				var vm = new InfoBoxSingleVM(host, host.VideoDB, row, null);

				Assert.Equal("beach", vm.FileName);
				Assert.Equal(rows.Folder, vm.FilePath);
				Assert.Equal(".mp4", vm.FileExtention);
				Assert.Equal("MP4 video", vm.MediaType);
				Assert.Equal("1.5 KB", vm.FileSize);
				Assert.Equal("1280 X 720", vm.VideoSize);
				Assert.Equal("01:02:05", vm.PlayLength);
				// A row whose PlayLength is DBNull shows "0" instead of a time.
				Assert.Equal("0", new InfoBoxSingleVM(host, host.VideoDB, blank, null).PlayLength);
			}
		}
	}
}
