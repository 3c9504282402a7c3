/*
 * Checks that VideoConverterVM, built from fixture rows, lists each video's title, duration, size
 * and subtitle mark, and hands existing files to the host's encoder with either custom or
 * device-profile settings.
 */
using System.IO;
using System.Linq;
using Evvinor.Host;
using Evvinor.Plugin.VideoManager.Popup;
using Xunit;

namespace VideoManager.Tests
{
	public class VideoConverterTests
	{
		[Fact]
		public void ConverterListsSelectedVideosWithTimeSizeAndSubtitle()
		{
			using (var rows = new Rows())
			{
				var plain = rows.File("plain.mp4");
				var subtitled = rows.File("subtitled.avi");
				// A sibling .srt file with the same base name is what makes the second video's
				// subtitle mark "O".
				rows.File("subtitled.srt");
				rows.Add(plain, 512 * 1024, null);
				// A null duration is listed as 00:00:00, and 90 seconds as 00:01:30.
				rows.Add(subtitled, 3 * 1024 * 1024, 90L);

				var files = new VideoConverterVM(rows.All, new PluginHost()).FileList.ToList();

				Assert.Equal(new[] { "plain", "subtitled" }, files.Select(f => f.Title));
				Assert.Equal(new[] { "00:00:00", "00:01:30" }, files.Select(f => f.Time.ToString()));
				Assert.Equal(new[] { "512KB", "03MB" }, files.Select(f => f.FileSize));
				Assert.Equal(new[] { "X", "O" }, files.Select(f => f.IsSubTitle));
			}
		}

		[Fact]
		public void ConvertHandsEachVideoToTheEncoderWithTheChosenValues()
		{
			using (var rows = new Rows())
			{
				rows.Add(rows.File("a.mp4"), 10, 5L);
				// This file is never created, so the single-job assertion shows that missing files
				// are skipped.
				rows.Add(Path.Combine(rows.Folder, "gone.mp4"), 10, 5L);
				var host = new PluginHost();
				var vm = new VideoConverterVM(rows.All, host);
				vm.CustomSetup.IsChecked = true;
				vm.DeviceSetup.IsChecked = false;
				vm.SelectedResolution = "640x480";
				vm.OutputPath = rows.Folder;

				vm.ConvertCommand_Execute(null);

				var job = Assert.Single(host.VideoEncoder.Jobs);
				Assert.Equal(Path.Combine(rows.Folder, "a.mp4"), job.Key);
				Assert.False(job.Value.VideoRequestParameter.UsingProfile);
				Assert.Equal("640x480", job.Value.VideoRequestParameter.Resolution);
				Assert.Equal(rows.Folder, host.VideoEncoder.OutputPath);
				Assert.True(host.VideoEncoder.IsStarted);

				// Reusing the host lets the job list grow to two; the fresh model keeps device
				// mode, so a profile is used without a resolution.
				var device = new VideoConverterVM(rows.All, host);
				device.SelectedModel = "TV";
				device.ConvertCommand_Execute(null);

				var profile = host.VideoEncoder.Jobs.Last().Value.VideoRequestParameter;
				Assert.Equal(2, host.VideoEncoder.Jobs.Count);
				Assert.True(profile.UsingProfile);
				Assert.Equal("TV", profile.ModelName);
				Assert.Null(profile.Resolution);
			}
		}
	}
}
