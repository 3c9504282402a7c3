// Stand-in for the host's interface assemblies (Evvinor.Interface.*): the services the host hands
// to the plug-in, written from the plug-in's calls. Implementations are in Host.cs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Evvinor.Interface.AllShare;
using Evvinor.Interface.Database;
using Evvinor.Interface.MainUI;
using Evvinor.Interface.Multimedia;
using Evvinor.Interface.Multimedia.MediaPlay;
using Evvinor.Interface.Util;

namespace Evvinor.Interface.Framework
{
	public interface IPlugin
	{
		IPluginHost PluginHost { get; set; }

		string BatActionID { get; set; }

		BATTestAction BatAction { get; set; }

		System.Windows.Controls.ContextMenu ContextMenu { get; }

		System.Windows.Threading.Dispatcher Dispatcher { get; }

		string PluginTreeIconPath { get; set; }

		string PluginTreeSelectedIconPath { get; set; }
	}

	public interface IPluginHost
	{
		IPlayerControl Player { get; }

		bool IsEvvinorFullMode { get; }

		IAllShareCenter AllShareCenter { get; }

		ICRMManager CRMManager { get; }

		ICommonDialog CommonDialog { get; }

		ICoreDBManager CoreDBManager { get; }

		IEnvironVar EnvironVar { get; }

		IMainMenu MainMenu { get; }

		IPluginTree PluginTree { get; }

		IMediaDB VideoDB { get; }

		IMediaDB PhotoDB { get; }

		IFileFormatManager FileFormatManager { get; }

		IDeviceTransfer DeviceTransfer { get; }

		/// <summary>
		/// Raised when a task of the host, such as an encoding, has completed.
		/// </summary>
		event Action<ITaskProvider> TaskCompleted;

		/// <summary>
		/// Raised when a task of the host, such as an encoding, was aborted.
		/// </summary>
		event Action<ITaskProvider> TaskAborted;

		object GetMediaEncodeManagerByEncodingParam(VideoRequestParameter encodingParam);
	}

	public interface IPluginPlaylist
	{
		string Name { get; set; }

		bool IsSmartPlaylist { get; }
	}

	/// <summary>
	/// What the host's playlist list calls on a plug-in that has playlists.
	/// </summary>
	public interface IPlaylistFramework
	{
		System.Collections.ObjectModel.ObservableCollection<IPluginPlaylist> PlaylistList { get; }

		IPluginPlaylist SelectedPlaylist { get; set; }

		void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected);

		void OnDeletePlaylist(IPluginPlaylist playlist);

		void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName);

		void AddPlaylistItems(IPluginPlaylist playlist, string[] files);

		void OnDragOver(object dropInfo, IPluginPlaylist playlist);

		void OnDrop(object dropInfo, IPluginPlaylist playlist);

		void OnStartDrag(object dragInfo, IPluginPlaylist playlist);
	}

	public enum BATTestAction
	{
		None,
		AddFolderOrFile,
		ContainsManage,
		NewList,
		AddToList,
		AddFolderOrFiletoList,
		DeleteList,
		Play,
		Stop,
		Delete,
		DeleteAll,
		ShowDuplicatedItems,
		ShowAll
	}

	/// <summary>
	/// Test actions that other code singles out; a video conversion test waits for its result.
	/// </summary>
	public static class BatActionID
	{
		public const BATTestAction VIDEO_CONVERT_WAIT = BATTestAction.ContainsManage;
	}

	public enum BATErrorCode
	{
		SUCCESS,
		FAIL,
		FILE_NOT_FOUND,
		MOVIE_PLAYLIST_IS_EMPTY,
		MOVIE_MEDIA_IS_PLAYING,
		MOVIE_MEDIA_IS_NOT_PLAY
	}

	public class RequestParameter
	{
		public string Folder { get; set; }

		public List<string> FileList { get; set; }

		public string File { get; set; }

		public string LogFilePath { get; set; }

		public VideoRequestParameter Video { get; set; }

		public string Playlist { get; set; }
	}

	public class ActionRequest
	{
		public ActionRequest()
		{
			this.Parameter = new RequestParameter();
		}

		public string ActionID { get; set; }

		public BATTestAction Action { get; set; }

		public RequestParameter Parameter { get; private set; }
	}

	public class ResponseParameter
	{
		public BATErrorCode ErrorCode { get; set; }
	}

	public class ActionResponse
	{
		public ActionResponse()
		{
			this.Parameter = new ResponseParameter();
		}

		public ResponseParameter Parameter { get; private set; }
	}

	public interface ITaskProvider
	{
	}
}

namespace Evvinor.Interface.MainUI
{
	public interface IPlayerControl
	{
		string Source { get; set; }

		PlayStates CurrentPlayState { get; }

		bool IsPlaying { get; }

		PlaylistProviderBase PlayListProvider { get; set; }

		Evvinor.Interface.Framework.IPlugin OwnerPlugin { get; set; }

		EMediaType MediaType { get; }

		IMediaPlayControl CurrentPlayControl { get; }

		string DisplayMessageMain { get; set; }

		string DisplayMessageSub { get; set; }

		bool IsPrevPlayFlag { get; }

		bool IsEnableNextButton { get; set; }

		bool IsEnablePrevButton { get; set; }

		double Volume { get; set; }

		bool IsMute { get; set; }

		TimeSpan Current { get; }

		TimeSpan Total { get; }

		event Action<IMediaPlayControl> Played;

		event Action<IMediaPlayControl> Paused;

		event Action<IMediaPlayControl> Stopped;

		event Action<IMediaPlayControl> Ended;

		event Action<IPlayListControl, string> NextItemPlayed;

		event Action<IPlayListControl, string> PrevItemPlayed;

		event Action<IPlayerControl, RepeatTypeEnum> RepeatTypeChanged;

		void Play();

		void Pause();

		void Stop();

		void Close();

		void PlayNext();

		void PlayPrev();

		void Seek(TimeSpan position);

		void ResetMediaPlayControl();
	}

	public interface IMainMenu
	{
		void SetMenuCommand(string menuName, string itemName, ICommand command);

		void UnSetMenuCommand(string menuName, string itemName);
	}

	public interface IPluginTree
	{
		Evvinor.Interface.Framework.IPlugin CurrentPlugin { get; }

		void GotoPlugin(Evvinor.Interface.Framework.IPlugin plugin);
	}

	public interface IOpenFileDialog
	{
		bool IsMultiSelect { get; set; }

		string InitialDirectory { get; set; }

		string FileName { get; }

		string[] FileNames { get; }

		void SetFilter(params EMediaType[] mediaTypes);

		bool ShowDialog();
	}

	public interface IFolderDialog
	{
		string SelectedPath { get; set; }

		bool ShowDialog();
	}

	public interface ICommonDialog
	{
		IOpenFileDialog OpenFileDlg { get; }

		IFolderDialog FolderDlg { get; }
	}

	public interface IEnvironVar
	{
		string DefaultFolder { get; }

		string DefaultVideoFolder { get; }
	}

	/// <summary>
	/// The host's transfer of files to a connected device.
	/// </summary>
	public interface IDeviceTransfer
	{
		void Transfer(IEnumerable<string> filePaths);
	}
}

namespace Evvinor.Interface.AllShare
{
	public interface IAllShareDevice
	{
		bool IsDummy { get; }

		string ModelName { get; }
	}

	public interface IAllShareCenter
	{
		IAllShareDevice CurrentSelectedDevice { get; }

		event Action<IAllShareDevice, IAllShareDevice> CurrentSelectionChanged;
	}
}

namespace Evvinor.Interface.Database
{
	public enum EContentsType
	{
		Music,
		Photo,
		Movie
	}

	public interface ICoreDBManager
	{
		string MakeArgumentForEqualStatement(string value);
	}

	public interface IMediaDB
	{
		DataTable ContentsDataTable { get; }

		DataTable PlaylistTable { get; }

		DataTable GetDuplicateItemsTable();

		DataTable GetTagItemsTable();

		DataTable GetTagItemsTable(string playlistName, bool isSmartPlaylist);

		DataTable GetPlaylistItemsTable(string playlistName);

		bool AddItem(string filePath);

		void SetDataRowValue(string filePath, string columnName, object newValue);

		void DeleteItem(string filePath);

		void AddPlaylist(string playlistName, EContentsType contentsType, bool isSmart, string conditions);

		void DeletePlaylist(string playlistName, EContentsType contentsType);

		void RenamePlaylist(string playlistName, EContentsType contentsType, string newName);

		void AddPlaylistItem(string playlistName, string filePath);

		void DeletePlaylistItem(string playlistName, string filePath);
	}

	public interface IVideoDB : IMediaDB
	{
		void IncreasePlayCount(string filePath);

		void SetLastPlayedDateTime(string filePath);

		void ResetPlayState();
	}
}

namespace Evvinor.Interface.Multimedia
{
	[Flags]
	public enum EMediaType
	{
		None = 0,
		ASF = 1 << 0,
		AVI = 1 << 1,
		MPEG1 = 1 << 2,
		MPEG2 = 1 << 3,
		MP4 = 1 << 4,
		MOV = 1 << 5,
		FLV = 1 << 6,
		WMV = 1 << 7,
		VOB = 1 << 8,
		DVR_MS = 1 << 9,
		MKV = 1 << 10,
		WTV = 1 << 11,
		M2TS = 1 << 12,
		TP = 1 << 13,
		TS = 1 << 14,
		OtherVideoFiles = 1 << 15,
		Video = ASF | AVI | MPEG1 | MPEG2 | MP4 | MOV | FLV | WMV | VOB | DVR_MS | MKV | WTV | M2TS | TP | TS,
		Audio = 1 << 16
	}

	public interface IFileFormatManager
	{
		EMediaType RetrieveFileMediaType(string filePath);

		string GetMediaTypeString(EMediaType mediaType);

		IEnumerable<string> GetExtensions(EMediaType mediaType);
	}

	public enum SmartPlayCondition
	{
		_ImportDate,
		_Favorite
	}

	public enum ConditionCompare
	{
		Equal,
		_LastWeeks
	}

	public class SmartPlaylistInfo
	{
		public SmartPlaylistInfo(SmartPlayCondition condition, ConditionCompare compare, bool isNot, string value, string value2)
		{
			this.Condition = condition;
			this.Compare = compare;
			this.IsNot = isNot;
			this.Value = value;
		}

		public SmartPlayCondition Condition { get; private set; }

		public ConditionCompare Compare { get; private set; }

		public bool IsNot { get; private set; }

		public string Value { get; private set; }
	}

	public class SmartPlaylistProperty
	{
		public SmartPlaylistProperty(string name, Evvinor.Interface.Database.EContentsType contentsType, bool isSmart)
		{
			this.Name = name;
			this.ContentsType = contentsType;
			this.IsSmart = isSmart;
			this.SmartPlaylistConditionList = new List<SmartPlaylistInfo>();
		}

		public string Name { get; private set; }

		public Evvinor.Interface.Database.EContentsType ContentsType { get; private set; }

		public bool IsSmart { get; private set; }

		public List<SmartPlaylistInfo> SmartPlaylistConditionList { get; private set; }

		public bool IsCheckAndOrCondition { get; set; }
	}

	/// <summary>
	/// What a conversion is asked for: the choices of the converter and the output folder.
	/// </summary>
	public class VideoRequestParameter
	{
		public string outputPath;

		public bool UsingProfile { get; set; }

		public string ModelName { get; set; }

		public string FileType { get; set; }

		public string Resolution { get; set; }

		public string FrameRate { get; set; }

		public string Bitrate { get; set; }
	}

	public class VideoEncodingInfo
	{
		public VideoEncodingInfo(Evvinor.Common.Multimedia.EvvinorMediaInfo mediaInfo, VideoRequestParameter videoRequestParameter)
		{
			this.VideoRequestParameter = videoRequestParameter;
		}

		public VideoRequestParameter VideoRequestParameter { get; private set; }
	}

	public interface IVideoEncoder
	{
		string OutputPath { get; set; }

		void Add(string filePath, VideoEncodingInfo encodingInfo);

		void StartEncodingMedia();
	}
}

namespace Evvinor.Interface.Multimedia.MediaPlay
{
	public enum PlayStates
	{
		Stop = 0,
		Play = 1,
		Pause = 2
	}

	public enum RepeatTypeEnum
	{
		Off,
		Loop,
		Carousel
	}

	public interface IMediaPlayControl
	{
		string Source { get; }
	}

	public interface IPlayListControl
	{
	}

	/// <summary>
	/// A list the player plays through: rows of a view, with the current position.
	/// </summary>
	public abstract class PlaylistProviderBase : IPlayListControl
	{
		public DataView Source { get; set; }

		public int CurrentIndex { get; set; }

		public int Total
		{
			get { return this.Source == null ? 0 : this.Source.Count; }
		}

		public abstract string Current { get; }

		public abstract BitmapImage Image { get; }
	}
}

namespace Evvinor.Interface.Util
{
	public enum CRM_Category
	{
		PC_Video
	}

	public enum PCVideoAction
	{
		JumpYear,
		JumpMonth,
		JumpDay,
		JumpTag,
		JumpFolder,
		ListView,
		OpenConvertView,
		OneClickVideoFile
	}

	public interface ICRMManager
	{
		void AddAction(CRM_Category category, PCVideoAction action);

		void AddAction(CRM_Category category, PCVideoAction action, string value, bool isCount);
	}

	public static class EvvinorLogger
	{
		public static void Log(string message)
		{
			System.Diagnostics.Trace.WriteLine(message);
		}
	}
}
