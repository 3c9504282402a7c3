using Evvinor.Plugin.VideoManager;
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
				rows.Add(@"C:\v\a.mp4", 1024 * 1024, 3600L);
				rows.Add(@"C:\v\b.avi", 1024 * 1024, null);
				rows.Add(@"C:\v\c.mp4", 1024 * 1024, 125L);

				var vm = new InfoBoxMultiVM(rows.All);

				Assert.Equal("3 files", vm.FileCount);
				Assert.Equal(".mp4, .avi", vm.FileType);
				Assert.Equal("3 MB", vm.FileSize);
				Assert.Equal("01:02:05", vm.PlayTime);
			}
		}
	}
}
