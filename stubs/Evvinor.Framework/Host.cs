// Stand-in for the host program's services: the player keeps its state and raises its events
// (no media is rendered), the menu and dialogs sit on plain WPF, the encoder and the device keep
// what they were handed (no transcoding, no device), and usage statistics are dropped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Evvinor.Common.Multimedia;
using Evvinor.Interface.AllShare;
using Evvinor.Interface.Database;
using Evvinor.Interface.Framework;
using Evvinor.Interface.MainUI;
using Evvinor.Interface.Multimedia;
using Evvinor.Interface.Multimedia.MediaPlay;
using Evvinor.Interface.Util;

namespace Evvinor.Host
{
	public class PluginHost : IPluginHost
	{
		public PluginHost()
		{
			this.FileFormatManager = new FileFormatManager();
			this.AllShareCenter = new AllShareCenter();
			this.CRMManager = new CRMManager();
			this.CommonDialog = new CommonDialog(this.FileFormatManager);
			this.CoreDBManager = new CoreDBManager();
			this.EnvironVar = new EnvironVar();
			this.MainMenu = new MainMenu();
			this.PluginTree = new PluginTree();
			this.Player = new PlayerControl(this.FileFormatManager, this.PluginTree);
			this.VideoDB = new VideoDB();
			this.PhotoDB = new VideoDB();
			this.DeviceTransfer = new DeviceTransfer();
			this.VideoEncoder = new VideoEncoder();
		}

		/// <summary>
		/// The host's tasks are the encoder's: its completion and abort are the host's.
		/// </summary>
		public event Action<ITaskProvider> TaskCompleted
		{
			add { this.VideoEncoder.Completed += value; }
			remove { this.VideoEncoder.Completed -= value; }
		}

		public event Action<ITaskProvider> TaskAborted
		{
			add { this.VideoEncoder.Aborted += value; }
			remove { this.VideoEncoder.Aborted -= value; }
		}

		public IPlayerControl Player { get; private set; }

		public bool IsEvvinorFullMode { get; set; }

		public IAllShareCenter AllShareCenter { get; private set; }

		public ICRMManager CRMManager { get; private set; }

		public ICommonDialog CommonDialog { get; private set; }

		public ICoreDBManager CoreDBManager { get; private set; }

		public IEnvironVar EnvironVar { get; private set; }

		public IMainMenu MainMenu { get; private set; }

		public IPluginTree PluginTree { get; private set; }

		public IMediaDB VideoDB { get; private set; }

		public IMediaDB PhotoDB { get; private set; }

		public IFileFormatManager FileFormatManager { get; private set; }

		public IDeviceTransfer DeviceTransfer { get; private set; }

		public VideoEncoder VideoEncoder { get; private set; }

		public object GetMediaEncodeManagerByEncodingParam(VideoRequestParameter encodingParam)
		{
			return this.VideoEncoder;
		}
	}

	/// <summary>
	/// Keeps the player's source, state, volume, mute and position; nothing is rendered. What it
	/// plays belongs to the plug-in shown in the host's tree.
	/// </summary>
	public class PlayerControl : IPlayerControl, IMediaPlayControl
	{
		private readonly IFileFormatManager fileFormatManager;
		private readonly IPluginTree pluginTree;
		private string source;

		public PlayerControl(IFileFormatManager fileFormatManager, IPluginTree pluginTree)
		{
			this.fileFormatManager = fileFormatManager;
			this.pluginTree = pluginTree;
			this.Volume = 1.0;
		}

		public event Action<IMediaPlayControl> Played;

		public event Action<IMediaPlayControl> Paused;

		public event Action<IMediaPlayControl> Stopped;

		public event Action<IMediaPlayControl> Ended;

		public event Action<IPlayListControl, string> NextItemPlayed;

		public event Action<IPlayListControl, string> PrevItemPlayed;

		public event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;

		/// <summary>
		/// The file played; Total is its length as TagLib# reads it.
		/// </summary>
		public string Source
		{
			get { return this.source; }
			set
			{
				this.source = value;
				var media = value == null ? null : MediaValues.Read(value);
				this.Total = media == null ? TimeSpan.Zero : media.Duration;
			}
		}

		public PlayStates CurrentPlayState { get; private set; }

		public bool IsPlaying
		{
			get { return this.CurrentPlayState == PlayStates.Play; }
		}

		public PlaylistProviderBase PlayListProvider { get; set; }

		public IPlugin OwnerPlugin { get; set; }

		public EMediaType MediaType
		{
			get { return this.Source == null ? EMediaType.None : this.fileFormatManager.RetrieveFileMediaType(this.Source); }
		}

		public IMediaPlayControl CurrentPlayControl
		{
			get { return this.Source == null ? null : this; }
		}

		public string DisplayMessageMain { get; set; }

		public string DisplayMessageSub { get; set; }

		public bool IsPrevPlayFlag { get; set; }

		public bool IsEnableNextButton { get; set; }

		public bool IsEnablePrevButton { get; set; }

		public double Volume { get; set; }

		public bool IsMute { get; set; }

		public TimeSpan Current { get; private set; }

		public TimeSpan Total { get; private set; }

		public void Play()
		{
			if (this.Source == null && this.PlayListProvider != null)
			{
				this.Source = this.PlayListProvider.Current;
			}

			if (this.Source == null)
			{
				return;
			}

			this.OwnerPlugin = this.pluginTree.CurrentPlugin;
			this.CurrentPlayState = PlayStates.Play;
			if (this.Played != null)
			{
				this.Played(this);
			}
		}

		public void Pause()
		{
			this.CurrentPlayState = PlayStates.Pause;
			if (this.Paused != null)
			{
				this.Paused(this);
			}
		}

		public void Stop()
		{
			this.CurrentPlayState = PlayStates.Stop;
			this.Current = TimeSpan.Zero;
			if (this.Stopped != null)
			{
				this.Stopped(this);
			}
		}

		public void Close()
		{
			this.CurrentPlayState = PlayStates.Stop;
			this.Current = TimeSpan.Zero;
		}

		public void PlayNext()
		{
			this.Move(1, this.NextItemPlayed);
		}

		public void PlayPrev()
		{
			this.Move(-1, this.PrevItemPlayed);
		}

		private void Move(int step, Action<IPlayListControl, string> played)
		{
			var provider = this.PlayListProvider;
			if (provider == null || provider.CurrentIndex + step < 0 || provider.CurrentIndex + step >= provider.Total)
			{
				return;
			}

			provider.CurrentIndex += step;
			this.Source = provider.Current;
			this.Current = TimeSpan.Zero;
			this.CurrentPlayState = PlayStates.Play;
			if (played != null)
			{
				played(provider, this.Source);
			}
		}

		public void Seek(TimeSpan position)
		{
			this.Current = position < TimeSpan.Zero ? TimeSpan.Zero : (position > this.Total ? this.Total : position);
		}

		public void ResetMediaPlayControl()
		{
			this.CurrentPlayState = PlayStates.Stop;
			this.Current = TimeSpan.Zero;
		}
	}

	/// <summary>
	/// The host's menu bar: plug-ins put commands under a top menu by name.
	/// </summary>
	public class MainMenu : IMainMenu
	{
		// Held as object, so the host can be made where WPF is missing (the tests under Mono).
		private object menu;

		public Menu Menu
		{
			get { return (Menu)(this.menu ?? (this.menu = new Menu())); }
		}

		private MenuItem GetTopMenu(string menuName, bool create)
		{
			var top = this.Menu.Items.OfType<MenuItem>().FirstOrDefault(m => Equals(m.Header, menuName));
			if (top == null && create)
			{
				top = new MenuItem { Header = menuName };
				this.Menu.Items.Add(top);
			}

			return top;
		}

		public void SetMenuCommand(string menuName, string itemName, ICommand command)
		{
			var top = this.GetTopMenu(menuName, true);
			var item = top.Items.OfType<MenuItem>().FirstOrDefault(m => Equals(m.Header, itemName));
			if (item == null)
			{
				item = new MenuItem { Header = itemName };
				top.Items.Add(item);
			}

			item.Command = command;
		}

		public void UnSetMenuCommand(string menuName, string itemName)
		{
			var top = this.GetTopMenu(menuName, false);
			var item = top == null ? null : top.Items.OfType<MenuItem>().FirstOrDefault(m => Equals(m.Header, itemName));
			if (item != null)
			{
				top.Items.Remove(item);
			}
		}
	}

	public class PluginTree : IPluginTree
	{
		public IPlugin CurrentPlugin { get; set; }

		public void GotoPlugin(IPlugin plugin)
		{
			this.CurrentPlugin = plugin;
			var pluginBase = plugin as PluginBase;
			if (pluginBase != null)
			{
				pluginBase.OnPluginTreeItemSelected(true);
			}
		}
	}

	/// <summary>
	/// The video file types the host knows, by extension.
	/// </summary>
	public class FileFormatManager : IFileFormatManager
	{
		private static readonly Dictionary<string, EMediaType> types = new Dictionary<string, EMediaType>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".asf", EMediaType.ASF }, { ".avi", EMediaType.AVI }, { ".m1v", EMediaType.MPEG1 }, { ".mpg", EMediaType.MPEG2 },
			{ ".mpeg", EMediaType.MPEG2 }, { ".mp4", EMediaType.MP4 }, { ".m4v", EMediaType.MP4 }, { ".mov", EMediaType.MOV },
			{ ".flv", EMediaType.FLV }, { ".wmv", EMediaType.WMV }, { ".vob", EMediaType.VOB }, { ".dvr-ms", EMediaType.DVR_MS },
			{ ".mkv", EMediaType.MKV }, { ".wtv", EMediaType.WTV }, { ".m2ts", EMediaType.M2TS }, { ".tp", EMediaType.TP },
			{ ".ts", EMediaType.TS }, { ".3gp", EMediaType.OtherVideoFiles }, { ".webm", EMediaType.OtherVideoFiles }
		};

		public EMediaType RetrieveFileMediaType(string filePath)
		{
			EMediaType type;
			return types.TryGetValue(Path.GetExtension(filePath) ?? string.Empty, out type) ? type : EMediaType.None;
		}

		public string GetMediaTypeString(EMediaType mediaType)
		{
			return mediaType == EMediaType.None ? string.Empty : mediaType.ToString().Replace('_', '-') + " video";
		}

		public IEnumerable<string> GetExtensions(EMediaType mediaType)
		{
			return types.Where(t => (t.Value & mediaType) != 0).Select(t => t.Key);
		}
	}

	public class OpenFileDialog : IOpenFileDialog
	{
		private readonly IFileFormatManager fileFormatManager;
		private string filter = string.Empty;

		public OpenFileDialog(IFileFormatManager fileFormatManager)
		{
			this.fileFormatManager = fileFormatManager;
		}

		public bool IsMultiSelect { get; set; }

		public string InitialDirectory { get; set; }

		public string FileName { get; private set; }

		public string[] FileNames { get; private set; }

		public void SetFilter(params EMediaType[] mediaTypes)
		{
			var mask = mediaTypes.Aggregate(EMediaType.None, (all, t) => all | t);
			this.filter = "Video files|" + string.Join(";", this.fileFormatManager.GetExtensions(mask).Select(e => "*" + e));
		}

		public bool ShowDialog()
		{
			var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = this.IsMultiSelect, Filter = this.filter, InitialDirectory = this.InitialDirectory };
			if (dialog.ShowDialog() != true)
			{
				return false;
			}

			this.FileName = dialog.FileName;
			this.FileNames = dialog.FileNames;
			return true;
		}
	}

	public class FolderDialog : IFolderDialog
	{
		public string SelectedPath { get; set; }

		public bool ShowDialog()
		{
			using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = this.SelectedPath ?? string.Empty })
			{
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return false;
				}

				this.SelectedPath = dialog.SelectedPath;
				return true;
			}
		}
	}

	public class CommonDialog : ICommonDialog
	{
		private readonly IFileFormatManager fileFormatManager;

		public CommonDialog(IFileFormatManager fileFormatManager)
		{
			this.fileFormatManager = fileFormatManager;
		}

		public IOpenFileDialog OpenFileDlg
		{
			get { return new OpenFileDialog(this.fileFormatManager); }
		}

		public IFolderDialog FolderDlg
		{
			get { return new FolderDialog(); }
		}
	}

	public class EnvironVar : IEnvironVar
	{
		public string DefaultFolder
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); }
		}

		public string DefaultVideoFolder
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos); }
		}
	}

	public class CoreDBManager : ICoreDBManager
	{
		public string MakeArgumentForEqualStatement(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}

	/// <summary>
	/// Usage statistics are not collected.
	/// </summary>
	public class CRMManager : ICRMManager
	{
		public void AddAction(CRM_Category category, PCVideoAction action)
		{
		}

		public void AddAction(CRM_Category category, PCVideoAction action, string value, bool isCount)
		{
		}
	}

	public class AllShareDevice : IAllShareDevice
	{
		public bool IsDummy { get; set; }

		public string ModelName { get; set; }
	}

	/// <summary>
	/// No device is selected until one is set.
	/// </summary>
	public class AllShareCenter : IAllShareCenter
	{
		private IAllShareDevice current;

		public event Action<IAllShareDevice, IAllShareDevice> CurrentSelectionChanged;

		public IAllShareDevice CurrentSelectedDevice
		{
			get { return this.current; }
			set
			{
				var old = this.current;
				this.current = value;
				if (this.CurrentSelectionChanged != null)
				{
					this.CurrentSelectionChanged(old, value);
				}
			}
		}
	}

	/// <summary>
	/// Keeps the paths handed to the device; no device is reached.
	/// </summary>
	public class DeviceTransfer : IDeviceTransfer
	{
		public DeviceTransfer()
		{
			this.TransferredFiles = new List<string>();
		}

		public List<string> TransferredFiles { get; private set; }

		public void Transfer(IEnumerable<string> filePaths)
		{
			this.TransferredFiles.AddRange(filePaths);
		}
	}

	/// <summary>
	/// Keeps the files it was given with their parameters; nothing is transcoded, so a started
	/// encoding completes at once, or aborts when the source of a job given since the last start
	/// is missing.
	/// </summary>
	public class VideoEncoder : IVideoEncoder, ITaskProvider
	{
		private int startedJobs;

		public event Action<ITaskProvider> Completed;

		public event Action<ITaskProvider> Aborted;

		public VideoEncoder()
		{
			this.Jobs = new List<KeyValuePair<string, VideoEncodingInfo>>();
		}

		public List<KeyValuePair<string, VideoEncodingInfo>> Jobs { get; private set; }

		public string OutputPath { get; set; }

		public bool IsStarted { get; private set; }

		public void Add(string filePath, VideoEncodingInfo encodingInfo)
		{
			this.Jobs.Add(new KeyValuePair<string, VideoEncodingInfo>(filePath, encodingInfo));
		}

		public void StartEncodingMedia()
		{
			this.IsStarted = true;
			var isSourceMissing = this.Jobs.Skip(this.startedJobs).Any(job => !File.Exists(job.Key));
			this.startedJobs = this.Jobs.Count;
			var ended = isSourceMissing ? this.Aborted : this.Completed;
			if (ended != null)
			{
				ended(this);
			}
		}
	}
}
