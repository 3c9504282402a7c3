/*
 * Acts as the view model of the video library plugin. It extends ContentsManagerBaseVM with movie
 * contents, switches between list and thumbnail views, groups thumbnails by day, month, year, tag
 * or folder, and can filter the list down to duplicated files. Menu, mouse and key commands end in
 * PopUpMoviePlayer, which opens the file through the shell. Handlers on the host's shared Player
 * keep the PlayState column, the display text and the VideoPlaylistProvider in step with playback.
 * View type, grouping, sort direction, thumbnail size and last folder persist in Settings, and
 * BAT* methods report automated actions through EndBatTest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Evvinor.Interface.AllShare;
using Evvinor.Interface.Database;
using Evvinor.Interface.Framework;
using Evvinor.Interface.MainUI;
using Evvinor.Interface.Multimedia;
using Evvinor.Interface.Multimedia.MediaPlay;
using Evvinor.Interface.Util;
using Evvinor.Locale.Resources;
using Evvinor.MVVM;
using Evvinor.Plugin.ContentsManagerLib;
using Evvinor.Plugin.VideoManager.Popup;
using Evvinor.Common.Multimedia;
using Evvinor.UI;
using Evvinor.UI.Controls;
using Evvinor.UI.Dialogs;
using Evvinor.UI.Util;
using Evvinor.Common.Metadata;

namespace Evvinor.Plugin.VideoManager
{
	public class VideoManagerVM : ContentsManagerBaseVM
	{
		private RelayCommand _PauseCommand = null;

		/// <summary>
		/// Static, so every instance shares it. It is set when turning on duplicates forces a jump
		/// to this plugin. UnloadPlugin consumes it so that this one unload keeps the duplicate
		/// view instead of resetting it.
		/// </summary>
		private static bool bGotoPluginAtDupllicate = false;

		/// <summary>
		/// Backing field of ShowDuplicated. UnloadPlugin reads it directly to decide whether
		/// duplicate mode has to be left.
		/// </summary>
		private bool bShowDuplicated;

		private RelayCommand _showDuplicatedItemsCommand;

		private RelayCommand _showAllItemsCommand;

		private VideoGroupingKind _GroupType;

		private bool _Sortupdate;

		private bool _IsShowPlaybackContextMenu;

		private VideoDefaultView _VideoDefaultView;

		/// <summary>
		/// Rebuilt on every read of VideoEncoderPopup, so it only holds the popup made by the
		/// latest read.
		/// </summary>
		private VideoConverterPopup _VideoEncoderPopup;

		private Visibility _VideoListViewVisibility;

		private RelayCommand _VideoManagerViewLoadedCommand;

		private RelayCommand _applyGroupingStyleCommand;

		private RelayCommand _ReMakeListView;

		private RelayCommand _ShowVideoPopupCommand;

		private RelayCommand _VideoEncodingCommand;

		private RelayCommand _DoubleClickPlayCommand;

		private RelayCommand _KeyReturnCommand;

		private RelayCommand _StarHeaderCommand;

		private RelayCommand _GroupingViewCheckedCommand;

		/// <summary>
		/// Log file for BAT failures. BATVideoConvert sets it, and EndBatTest passes it on when the
		/// action is VIDEO_CONVERT_WAIT.
		/// </summary>
		private string batLogFilePath = null;
		
		private RelayCommand _PreViewShortKeyCommand = null;

		private RelayCommand _AllShareVideoCloseCommand = null;

		/// <summary>
		/// Runs when a context menu opens over the list. If an item is selected and the player is
		/// stopped on some other file, the player's source is moved to the selected file; a player
		/// with no source is left alone. IsEmptyPlaceSelected ends up true exactly when an item is
		/// selected, and the checked states of the menu are then refreshed from the current
		/// selection.
		/// </summary>
		public override void ContextMenuOpeningCommand_Execute(object sender)
		{
			if (this.SelectedItem != null)
			{
				if (this.Player.Source != null && this.Player.CurrentPlayState == PlayStates.Stop && this.Player.Source != this.GetFilePath(this.SelectedItem as DataRowView))
				{
					this.Player.Source = this.GetFilePath(this.SelectedItem as DataRowView);
				}
				this.IsEmptyPlaceSelected = true;
			}
			else
			{
				this.IsEmptyPlaceSelected = false;
			}
			base.UpdateCheckedContextMenu(this.SelectedItems);
		}

		/// <summary>
		/// Works as a setter as well as a query. Besides answering whether Open may run, it stores
		/// the answer in IsShowPlaybackContextMenu, so bindings on that property follow every
		/// CanExecute query. The answer is false when SelectedItem is null or the selection list is
		/// empty.
		/// </summary>
		public override bool OpenCommand_CanExecute(object sender)
		{
			var flag = true;
			if ((this.SelectedItem == null) || (this.SelectedItems.Count == 0))
			{
				flag = false;
			}
			this.IsShowPlaybackContextMenu = flag;
			return flag;
		}

		/// <summary>
		/// Stops if CheckFileExist, called with true, reports the file as gone. If the player
		/// already plays this very file, it only calls Play on it. Otherwise the row goes to
		/// PopUpMoviePlayer, which opens the file through the shell.
		/// </summary>
		public override void OpenCommand_Execute(object sender)
		{
			if (this.SelectedItem != null)
			{
				var filePath = this.GetFilePath(this.SelectedItem as DataRowView);
				var flag = base.CheckFileExist(filePath, true);
				if (!flag)
				{
					return;
				}
				if ((this.Player.Source == filePath) && (this.Player.IsPlaying))
				{
					this.Player.Play();
					return;
				}
				this.PopUpMoviePlayer(this.SelectedItem as DataRowView);
			}
		}

		/// <summary>
		/// Created on first read and reused afterwards. It can always run and forwards to
		/// PauseCommand_Execute. The other command properties below follow the same lazy pattern.
		/// </summary>
		public ICommand PauseCommand
		{
			get
			{
				if (this._PauseCommand == null)
				{
					this._PauseCommand = new RelayCommand(
						(canexecute) => this.PauseCommand_Execute(canexecute), (canexecute) => true);
				}

				return this._PauseCommand;
			}
		}

		public void PauseCommand_Execute(object sender)
		{
        }

		/// <summary>
		/// Removes the Duplicate and All Display entries from the File main menu before the base
		/// removes its own. Does nothing at all when no plugin is attached.
		/// </summary>
		public override void UnSetMainMenuCommand()
		{
			if (base.Plugin == null)
			{
				return;
			}

			base.Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File,
				Res.MNU_Duplicate);
			base.Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_File,
				Res.MNU_AllDisplay);

			base.UnSetMainMenuCommand();
		}

		/// <summary>
		/// Counterpart of UnSetMainMenuCommand: binds the Duplicate and All Display File entries to
		/// the two duplicate commands, then lets the base bind its entries. Unlike the unset path,
		/// this one does not check Plugin for null.
		/// </summary>
		public override void SetMainMenuCommand()
		{
			base.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File,
				Res.MNU_Duplicate, ShowDuplicateItemsCommand);
			base.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File,
				Res.MNU_AllDisplay, ShowAllItemsCommand);

			base.SetMainMenuCommand();
		}

		/// <summary>
		/// Switches the list between all items and only duplicated files. While Plugin is null the
		/// setter is ignored entirely, including the change notification. Otherwise PropertyChanged
		/// is raised on every set, even when the value is unchanged.
		/// </summary>
		public bool ShowDuplicated
		{
			get
			{
				return this.bShowDuplicated;
			}
			set
			{
				if (base.Plugin == null)
				{
					return;
				}

				if (this.bShowDuplicated != value)
				{
					this.bShowDuplicated = value;
					if (this.bShowDuplicated)
					{
						// Duplicates are looked up across the whole library, so a selected
						// playlist is dropped here. The static flag tells UnloadPlugin that the
						// jump to this plugin came from this setter.
						if (base.SelectedPlaylist != null)
						{
							bGotoPluginAtDupllicate = true;
							base.Plugin.PluginHost.PluginTree.GotoPlugin(base.Plugin);
							base.SelectedPlaylist = null;
						}

						base.ItemsTable = base.MyContentsDB.GetDuplicateItemsTable();

						// With a BAT action pending, the result is reported at once. The empty
						// check looks at the full ContentsDataTable, not at the duplicate table
						// just loaded.
						if(!string.IsNullOrEmpty(base.Plugin.BatActionID))
						{
							ActionResponse duplicateResult = new ActionResponse();
							if(base.MyContentsDB.ContentsDataTable != null && base.MyContentsDB.ContentsDataTable.Rows.Count == 0)
							{
								duplicateResult.Parameter.ErrorCode = BATErrorCode.MOVIE_PLAYLIST_IS_EMPTY;
							}
							else
							{
								duplicateResult.Parameter.ErrorCode = BATErrorCode.SUCCESS;
							}
							EndBatTest(duplicateResult);
						}
					}
					else
					{
						// Leaving duplicate mode reloads the table only when this plugin is the
						// one shown. With no playlist selected, the full contents table comes back
						// with its row filter cleared, and the default view is then refreshed.
						if (base.Plugin.PluginHost.PluginTree.CurrentPlugin == base.Plugin)
						{
							if (base.SelectedPlaylist == null)
							{
								base.ItemsTable = base.MyContentsDB.ContentsDataTable;
								base.ItemsTable.DefaultView.RowFilter = "";
							}

							this.RefreshDefaultView();

							if(!string.IsNullOrEmpty(base.Plugin.BatActionID))
							{
								ActionResponse duplicateResult = new ActionResponse();
								duplicateResult.Parameter.ErrorCode = BATErrorCode.SUCCESS;
								EndBatTest(duplicateResult);
							}
						}
					}
				}
				else
				{
					// Setting the value it already has still answers a pending BAT action with
					// SUCCESS, so a repeated request is still reported.
					if(!string.IsNullOrEmpty(base.Plugin.BatActionID))
					{
						ActionResponse duplicateResult = new ActionResponse();
						duplicateResult.Parameter.ErrorCode = BATErrorCode.SUCCESS;
						EndBatTest(duplicateResult);
					}					
				}

				this.OnPropertyChanged("ShowDuplicated");
			}
		}

		public ICommand ShowDuplicateItemsCommand
		{
			get
			{
				if (this._showDuplicatedItemsCommand == null)
				{
					this._showDuplicatedItemsCommand = new RelayCommand(
						(canexecute) => this.ShowDuplicateItemsCommand_Execute(canexecute),
						(canexecute) => this.ShowDuplicateItemsCommand_CanExecute(canexecute));
				}
				return this._showDuplicatedItemsCommand;
			}
		}

		/// <summary>
		/// Disabled while a named playlist is selected, and disabled when the current table is
		/// empty outside duplicate mode. Otherwise it is enabled only while duplicates are not yet
		/// shown. Example: library view with 12 rows and duplicates off gives true; after the
		/// command runs, ShowDuplicated is true and the answer becomes false.
		/// </summary>
		public bool ShowDuplicateItemsCommand_CanExecute(object sender)
		{
			if ((base.SelectedPlaylist != null) && (!string.IsNullOrEmpty(base.SelectedPlaylist.Name)))
			{
				return false;
			}

			if ((!this.ShowDuplicated) && (base.ItemsTable != null) && (base.ItemsTable.Rows.Count <= 0))
			{
				return false;
			}

			return ((!this.ShowDuplicated));
		}

		/// <summary>
		/// The setter only acts on changed values, so setting false first makes the following true
		/// a real change and the duplicate table is always reloaded. The view is then switched to
		/// the list.
		/// </summary>
		public void ShowDuplicateItemsCommand_Execute(object sender)
		{
			this.ShowDuplicated = false;
			this.ShowDuplicated = true;
			this.VideoViewType = ViewType.ListView;
		}

		public ICommand ShowAllItemsCommand
		{
			get
			{
				if (this._showAllItemsCommand == null)
				{
					this._showAllItemsCommand = new RelayCommand(
						(canexecute) => this.ShowAllItemsCommand_Execute(canexecute),
						(canexecute) => this.ShowAllItemsCommand_CanExecute(canexecute));
				}
				return this._showAllItemsCommand;
			}
		}

		/// <summary>
		/// Available exactly while duplicates are shown. Running it returns to the full list
		/// through the ShowDuplicated setter.
		/// </summary>
		public bool ShowAllItemsCommand_CanExecute(object sender)
		{
			return (this.ShowDuplicated);
		}

		public void ShowAllItemsCommand_Execute(object sender)
		{
			this.ShowDuplicated = false;
		}

		/// <summary>
		/// Builds three menus. The plugin's own menu gets a New video playlist entry. User
		/// playlists get Delete, Edit Name, a separator and Transfer to Device, and automatic
		/// playlists get the same with Edit in front. Every entry except New passes itself as
		/// CommandParameter, so the shared base commands receive the menu item that invoked them.
		/// </summary>
		public override void InitPluginContextMenu()
		{
			base.Plugin.ContextMenu.Visibility = Visibility.Visible;

			var newPlaylistItem = new MenuItem();
			newPlaylistItem.Header = Res.MNU_NewVideoPlaylist;// "New video playlist";
			newPlaylistItem.Command = base.AddPlaylistCommand;
			base.Plugin.ContextMenu.Items.Add(newPlaylistItem);

			var deleteUserPlaylistItem = new MenuItem();
			deleteUserPlaylistItem.Header = Res.MNU_Delete;//"Delete";
			deleteUserPlaylistItem.Command = base.DeletePlaylistCommand;
			deleteUserPlaylistItem.CommandParameter = deleteUserPlaylistItem;
			var renameUserPlaylistItem = new MenuItem();
			renameUserPlaylistItem.Header = Res.MNU_EditName;//"Edit Name";
			renameUserPlaylistItem.Command = base.RenamePlaylistCommand;
			renameUserPlaylistItem.CommandParameter = renameUserPlaylistItem;
			var userPlaylistSeparator = new Separator();
			var transferUserPlaylistItem = new MenuItem();
			transferUserPlaylistItem.Header = Res.MNU_TransferDevice;// "Transfer to Device";
			transferUserPlaylistItem.Command = base.TransferToDeviceMenuSelectByPlaylistCommand;
			transferUserPlaylistItem.CommandParameter = transferUserPlaylistItem;

			base.UserPlaylistContextMenu.Items.Add(deleteUserPlaylistItem);
			base.UserPlaylistContextMenu.Items.Add(renameUserPlaylistItem);
			base.UserPlaylistContextMenu.Items.Add(userPlaylistSeparator);
			base.UserPlaylistContextMenu.Items.Add(transferUserPlaylistItem);

			var editAutoPlaylistItem = new MenuItem();
			editAutoPlaylistItem.Header = Res.MNU_Edit;//"Edit";
			editAutoPlaylistItem.Command = base.EditSmartPlayListCommand;
			editAutoPlaylistItem.CommandParameter = editAutoPlaylistItem;

			var deleteAutoPlaylistItem = new MenuItem();
			deleteAutoPlaylistItem.Header = Res.MNU_Delete;//"Delete";
			deleteAutoPlaylistItem.Command = base.DeletePlaylistCommand;
			deleteAutoPlaylistItem.CommandParameter = deleteAutoPlaylistItem;
			var renameAutoPlaylistItem = new MenuItem();
			renameAutoPlaylistItem.Header = Res.MNU_EditName;//"Edit Name";
			renameAutoPlaylistItem.Command = base.RenamePlaylistCommand;
			renameAutoPlaylistItem.CommandParameter = renameAutoPlaylistItem;
			var transferAutoPlaylistItem = new MenuItem();
			transferAutoPlaylistItem.Header = Res.MNU_TransferDevice;// "Transfer to Device";
			transferAutoPlaylistItem.Command = base.TransferToDeviceMenuSelectByPlaylistCommand;
			transferAutoPlaylistItem.CommandParameter = transferAutoPlaylistItem;

			var autoPlaylistSeparator = new Separator();

			base.AutoPlaylistContextMenu.Items.Add(editAutoPlaylistItem);
			base.AutoPlaylistContextMenu.Items.Add(deleteAutoPlaylistItem);
			base.AutoPlaylistContextMenu.Items.Add(renameAutoPlaylistItem);
			base.AutoPlaylistContextMenu.Items.Add(autoPlaylistSeparator);
			base.AutoPlaylistContextMenu.Items.Add(transferAutoPlaylistItem);
		}

		/// <summary>
		/// Runs the base selection logic first. In thumbnail view it then adopts a newly selected
		/// playlist if none is set, and regroups the new table. Selecting a playlist always leaves
		/// duplicate mode, and each call builds a fresh VideoPlaylistProvider over the current
		/// ItemsTable view.
		/// </summary>
		public override void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
		{
			base.OnPlaylistSelected(playlist, isSelected);
			if (this.VideoViewType == ViewType.ThumbnailView)
			{
				if (playlist != null)
				{
					if ((isSelected == true))
					{
						if (SelectedPlaylist == null)
							SelectedPlaylist = playlist;
					}
				}
				if (isSelected == true)
				{
					this.OnGroupingTypeChanged();
				}
			}
			// playlist Table's DefaultView's RowFilter exits about duplicated option.
            if (isSelected == true)
			{
				ShowDuplicated = false;
			}
			_playListProvider = new VideoPlaylistProvider(base.ItemsTable.DefaultView);
			//If Play Control is playing, Play control's Playlist provider should not be modified.
			if ((this.Player.IsPlaying == false) || Player.OwnerPlugin == this.Plugin)
			{
				this.Player.PlayListProvider = this.PlayListProvider;
			}
		}

		/// <summary>
		/// With several items selected, the check on the first item (called with true) decides
		/// whether the multi-item info box opens; the other items are still checked one by one. A
		/// single selection opens InfoBoxSingle with the host, the database, the row and this view
		/// model.
		/// </summary>
		public override void ViewPropertiesCommand_Execute(object sender)
		{
			if (this.SelectedItem != null && SelectedItems != null)
			{
				this.GetFilePath(this.SelectedItem as DataRowView);
				if (this.SelectedItems.Count > 1)
				{
					var propertymode = base.CheckFileExist(
						this.GetFilePath(this.SelectedItems[0] as DataRowView), true);
					foreach (DataRowView item in this.SelectedItems)
					{
						base.CheckFileExist(this.GetFilePath(item));
					}
					if (!propertymode)
					{
						return;
					}
					var infoBoxMulti = new InfoBoxMulti();
					infoBoxMulti.DataContext = new InfoBoxMultiVM(this.SelectedItems);
					EvvinorPopupFrame.Show(Application.Current.MainWindow, infoBoxMulti,
						Res.MNU_VideoInfo);
				}
				else
				{
					var propertymode = base.CheckFileExist(
						this.GetFilePath(this.SelectedItem as DataRowView), true);
					if (!propertymode)
					{
						return;
					}
					var popup = new InfoBoxSingle();
					popup.DataContext = new InfoBoxSingleVM(base.Plugin.PluginHost, base.MyContentsDB,
						this.SelectedItem, this);
					EvvinorPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_VideoInfo);
				}
			}
		}

		public bool ContextMenuCheckedFileName { get; set; }

		public bool ContextMenuCheckedStar { get; set; }

		public bool ContextMenuCheckedPlayLength { get; set; }

		public bool ContextMenuCheckedCreateDate { get; set; }

		public bool ContextMenuCheckedModifyDate { get; set; }

		public bool ContextMenuCheckedResolution { get; set; }

		public bool ContextMenuCheckedPlayCount { get; set; }

		public bool ContextMenuCheckedFormat { get; set; }

		public bool ContextMenuCheckedTag { get; set; }

		public bool ContextMenuCheckedLastPlayDate { get; set; }

		public IPlugin VideoManagerPlugin { get; set; }

		private bool bFullScreenMode { get; set; }

		/// <summary>
		/// Starts as None until VideoManagerViewLoadedCommand_Execute restores the saved type.
		/// </summary>
		private ViewType _videoViewType = ViewType.None;

		/// <summary>
		/// Every set saves the type to Settings, and a failed Save is only traced. It also toggles
		/// the thumbnail sort menu and reruns OnSearchTextChanged, which recomputes the search
		/// result banner. All of this happens even when the value is unchanged.
		/// </summary>
		public ViewType VideoViewType
		{
			get { return this._videoViewType; }
			set
			{
				this._videoViewType = value;
				if (this._videoViewType == ViewType.ThumbnailView)
					this.IsThumbnailSortMenu = Visibility.Visible;
				else
					this.IsThumbnailSortMenu = Visibility.Collapsed;
				Evvinor.Plugin.Properties.Settings.Default.VideoListViewType =
					(int)this._videoViewType;
				try
				{
					Evvinor.Plugin.Properties.Settings.Default.Save();
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message + e.StackTrace);
				}

				this.OnPropertyChanged("VideoViewType");
				this.OnSearchTextChanged();
			}
		}

		private Visibility _IsThumbnailSortMenu = Visibility.Collapsed;

		public Visibility IsThumbnailSortMenu
		{
			get
			{
				return _IsThumbnailSortMenu;
			}
			set
			{
				this._IsThumbnailSortMenu = value;
				this.OnPropertyChanged("IsThumbnailSortMenu");
			}
		}

		private bool _ListChecked = true;
		public bool ListChecked
		{
			get { return this._ListChecked; }
			set
			{
				this._ListChecked = value;
				this.OnPropertyChanged("ListChecked");
			}
		}

		private Visibility _SearchResultVisibilty = Visibility.Collapsed;

		public Visibility SearchResultVisibilty
		{
			get
			{
				return this._SearchResultVisibilty;
			}
			set
			{
				this._SearchResultVisibilty = value;
				this.OnPropertyChanged("SearchResultVisibilty");
			}
		}



		/// <summary>
		/// Only a real change does anything. First the table is rebuilt for the new grouping, then
		/// the setting is saved. ThumbnailSliderValue is then re-announced so bindings read the
		/// size stored for the new grouping, and the sort direction is reloaded. Last, a CRM action
		/// matching the grouping is logged; None logs nothing.
		/// </summary>
		public VideoGroupingKind GroupingType
		{
			get
			{
				return this._GroupType;
			}
			set
			{
				if (this._GroupType != value)
				{
					this._GroupType = value;
					this.OnPropertyChanged("GroupingType");

					OnGroupingTypeChanged();

					Evvinor.Plugin.Properties.Settings.Default.VideoThumbnailType = (int)this._GroupType;
					try
					{
						Evvinor.Plugin.Properties.Settings.Default.Save();
					}
					catch (Exception e)
					{
						Trace.WriteLine(e.Message + e.StackTrace);
					}

					this.OnPropertyChanged("ThumbnailSliderValue");
					GetSortType();

					switch (this._GroupType)
					{
						case VideoGroupingKind.Year:
							base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.JumpYear);
							break;
						case VideoGroupingKind.Month:
							base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.JumpMonth);
							break;
						case VideoGroupingKind.Day:
							base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.JumpDay);
							break;
						case VideoGroupingKind.Tag:
							base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.JumpTag);
							break;
						case VideoGroupingKind.Folder:
							base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.JumpFolder);
							break;
					}
				}
			}
		}

		public override bool Sortupdate
		{
			get
			{
				return this._Sortupdate;
			}
			set
			{
				this._Sortupdate = value;
				this.OnPropertyChanged("Sortupdate");
			}
		}

		/// <summary>
		/// Tag tables are only rebuilt while thumbnails are grouped by tag. In every other grouping
		/// the call is ignored.
		/// </summary>
		public override void UpdateTagGroupingTable()
		{
			if (this._GroupType != VideoGroupingKind.Tag)
				return;

			base.UpdateTagGroupingTable();
		}

		/// <summary>
		/// Rebuilds ItemsTable for the current grouping while keeping the user's view state. The
		/// row filter is saved and put back on the new table. The paths of selected items are
		/// gathered before the swap and passed to GroupingChange. Tag grouping loads a tag table;
		/// other groupings load the playlist or the full contents table. Nothing happens until the
		/// table, its view and the database exist.
		/// </summary>
		public void OnGroupingTypeChanged()
		{
			if ((base.ItemsTable == null) || (base.ItemsTable.DefaultView == null)
				|| (base.MyContentsDB == null))
			{
				return;
			}

			var rowFilter = base.ItemsTable.DefaultView.RowFilter;

			this.GetFilePath(this.SelectedItem as DataRowView);

			var items = new List<string>();

			foreach (DataRowView item in this.SelectedItems)
			{
				if (!string.IsNullOrEmpty(this.GetFilePath(item)))
					items.Add(this.GetFilePath(item));
			}

			if (this._GroupType == VideoGroupingKind.Tag)
			{
				if (base.IsUserPlaylistSelected == true)
					base.ItemsTable = base.MyContentsDB.GetTagItemsTable(base.SelectedPlaylist.Name, false);
				else
					base.ItemsTable = base.MyContentsDB.GetTagItemsTable();
			}
			else
			{
				if (base.IsUserPlaylistSelected == true)
					base.ItemsTable = base.MyContentsDB.GetPlaylistItemsTable(base.SelectedPlaylist.Name);
				else
					base.ItemsTable = base.MyContentsDB.ContentsDataTable;
			}

			base.ItemsTable.DefaultView.RowFilter = rowFilter;

			base.GroupingChange(items);
		}

		public bool IsShowPlaybackContextMenu
		{
			get
			{
				return this._IsShowPlaybackContextMenu;
			}
			set
			{
				this._IsShowPlaybackContextMenu = value;
				this.OnPropertyChanged("IsShowPlaybackContextMenu");
			}
		}

		public bool IsStarHeaderVisibility
		{
			get { return _IsStarHeaderVisibility; }
			set { _IsStarHeaderVisibility = value; OnPropertyChanged("IsStarHeaderVisibility"); }
		}

        /// <summary>
        /// After the base stores the selection, the delete and transfer availability flags are
        /// recomputed from their CanExecute checks. This way they are current before SelectedItem
        /// is announced.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;

                base.IsExistDeleteTargetItems = base.DeleteCommand_CanExecute(null);

                base.IsExistTransferDeviceTargetItems = base.TransferToDeviceMenuMouseDownCommand_CanExecute(null);

                this.OnPropertyChanged("SelectedItem");
            }
        }

		/// <summary>
		/// Created once on first read, with a view model holding the add-files and add-folder
		/// commands. DeleteVMInstance releases it.
		/// </summary>
		public VideoDefaultView VideoDefaultView
		{
			get
			{
				if (this._VideoDefaultView == null)
				{
					this._VideoDefaultView = new VideoDefaultView();
					this._VideoDefaultView.DataContext =
						new VideoDefaultViewVM(base.AddFilesCommand, base.AddFolderCommand);
				}
				return this._VideoDefaultView;
			}
		}

		/// <summary>
		/// Each read discards the previous popup, clearing its DataContext, and builds a new one
		/// for the current SelectedItems. With nothing selected the property returns null.
		/// </summary>
		public VideoConverterPopup VideoEncoderPopup
		{
			get
			{
				if (this._VideoEncoderPopup != null)
				{
					this._VideoEncoderPopup.DataContext = null;
					this._VideoEncoderPopup = null;
				}

				if (this.SelectedItems.Count > 0)
				{
					this._VideoEncoderPopup = new VideoConverterPopup();
					var vm = new VideoConverterVM(this.SelectedItems, this.Plugin.PluginHost);
					this._VideoEncoderPopup.DataContext = vm;
				}

				return this._VideoEncoderPopup;
			}
		}

		public Visibility VideoListViewVisibility
		{
			get
			{
				return this._VideoListViewVisibility;
			}
			set
			{
				if (this._VideoListViewVisibility != value)
				{
					this._VideoListViewVisibility = value;
					this.OnPropertyChanged("VideoListViewVisibility");
				}
			}
		}

		IPlayerControl _player;
		/// <summary>
		/// Fetched from the host on first read and cached. The host player is shared, which is why
		/// many handlers here compare OwnerPlugin with this plugin before acting.
		/// </summary>
		public IPlayerControl Player
		{
			get
			{
				if (this._player == null)
				{
					this._player = base.Plugin.PluginHost.Player;
				}

				return this._player;
			}
		}

		VideoPlaylistProvider _playListProvider;

		/// <summary>
		/// Rebuilt over ItemsTable.DefaultView by OnPlaylistSelected,
		/// AddMediaItemsWorkerThreadCompleted and BATVideoPlay. HideMoviePlayer and
		/// DeleteVMInstance set it to null.
		/// </summary>
		private VideoPlaylistProvider PlayListProvider
		{
			get
			{
				return this._playListProvider;
			}
		}

		/// <summary>
		/// Two resource strings joined by a single space.
		/// </summary>
		public string FileConverting
		{
			get
			{
				return Res.MNU_File + " " + Res.MNU_Convert;
			}
		}

		/// <summary>
		/// Initial value only; the getter overwrites it from Settings on every read.
		/// </summary>
		private double _ThumbnailSliderValue = 187.5;

		/// <summary>
		/// Reading uses one size setting per grouping: Month, Year, Tag and Folder have their own,
		/// and Day or None use the day size. Writing stores one value into all five settings and
		/// saves them. Example: in Month grouping the slider moves to 250, so all five settings
		/// become 250, and switching to Year also shows 250. Since the getter reloads the field,
		/// the stored field only matters for the setter's change check.
		/// </summary>
		public double ThumbnailSliderValue
		{
			get
			{
				if (GroupingType == VideoGroupingKind.Month)
				{
					this._ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoMonthThumbnailSize;
				}
				else if (GroupingType == VideoGroupingKind.Year)
				{
					this._ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoYearThumbnailSize;
				}
				else if (GroupingType == VideoGroupingKind.Tag)
				{
					this._ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoTagThumbnailSize;
				}
				else if (GroupingType == VideoGroupingKind.Folder)
				{
					this._ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoFolderThumbnailSize;
				}
				else
				{
					this._ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoDayThumbnailSize;
				}

				return this._ThumbnailSliderValue;
			}
			set
			{
				if (this._ThumbnailSliderValue != value)
				{
					this._ThumbnailSliderValue = value;
					this.OnPropertyChanged("ThumbnailSliderValue");
					Evvinor.Plugin.Properties.Settings.Default.VideoMonthThumbnailSize = this._ThumbnailSliderValue;
					Evvinor.Plugin.Properties.Settings.Default.VideoYearThumbnailSize = this._ThumbnailSliderValue;
					Evvinor.Plugin.Properties.Settings.Default.VideoTagThumbnailSize = this._ThumbnailSliderValue;
					Evvinor.Plugin.Properties.Settings.Default.VideoFolderThumbnailSize = this._ThumbnailSliderValue;
					Evvinor.Plugin.Properties.Settings.Default.VideoDayThumbnailSize = this._ThumbnailSliderValue;
					Evvinor.Plugin.Properties.Settings.Default.Save();
				}
			}
		}

		private bool _IsEmptyPlaceSelected = false;

		public bool IsEmptyPlaceSelected
		{
			get { return this._IsEmptyPlaceSelected; }
			set
			{
				if (this._IsEmptyPlaceSelected != value)
				{
					_IsEmptyPlaceSelected = value;
					this.OnPropertyChanged("IsEmptyPlaceSelected");
				}
			}
		}

		private bool _addFileFinished;

		public bool AddFileFinished
		{
			get
			{
				return this._addFileFinished;
			}
			set
			{
				this._addFileFinished = value;
				this.OnPropertyChanged("AddFileFinished");
			}
		}

		private bool _IsStarHeaderVisibility = true;

		private Visibility _AllShareDevicePlayScreenVisbility = Visibility.Collapsed;

		/// <summary>
		/// On the first run after an upgrade, UpgradeRequired is true: the previous Settings are
		/// migrated, and the flag is cleared and saved so this happens once. The base is created
		/// for movie contents, and the manager type is set to Video.
		/// </summary>
		public VideoManagerVM(IPlugin videoManagerPlugin)
			: base(videoManagerPlugin, EContentsType.Movie)
		{
			if (Evvinor.Plugin.Properties.Settings.Default.UpgradeRequired)
			{
				EvvinorLogger.Log("VideoManager Update User information");

				Evvinor.Plugin.Properties.Settings.Default.Upgrade();
				Evvinor.Plugin.Properties.Settings.Default.UpgradeRequired = false;
				Evvinor.Plugin.Properties.Settings.Default.Save();
			}

			this.VideoManagerPlugin = videoManagerPlugin;
			base.Type = ManagerType.Video;
		}

		/// <summary>
		/// Runs in this order: base init, the resource name for new playlists, the sidebar icons,
		/// the main menu commands, then the play state reset and the player hookup. The last two go
		/// through Player, which is read from Plugin.PluginHost.
		/// </summary>
		public override void Init()
		{
			base.Init();

			this.NewPlaylistName = Res.MNU_NewVideoPlaylist;// "New Video Playlist";

			base.Plugin.PluginTreeIconPath =
				"pack://application:,,,/Evvinor.Theme;Component/Images/Main/iconSideBarVideo.png";
			base.Plugin.PluginTreeSelectedIconPath =
				"pack://application:,,,/Evvinor.Theme;Component/Images/Main/iconSideBarVideo_p.png";

			this.InitMainMenuCommand();

			this.ResetPlayState();

			this.InitializePlayList();
		}

		/// <summary>
		/// Binds New video playlist in the File menu before the base binds its entries.
		/// </summary>
		public override void InitMainMenuCommand()
		{
			base.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_File, Res.MNU_NewVideoPlaylist, AddVideoPlaylistCommand);
			base.InitMainMenuCommand();
		}

		private bool IsLoaded { get; set; }

		public ICommand VideoManagerViewLoadedCommand
		{
			get
			{
				if (this._VideoManagerViewLoadedCommand == null)
				{
					this._VideoManagerViewLoadedCommand = new RelayCommand(
						(execute) => { VideoManagerViewLoadedCommand_Execute(); },
						(canexecute) => true);
				}

				return this._VideoManagerViewLoadedCommand;
			}
		}

		/// <summary>
		/// The first call restores view type, grouping and thumbnail size from Settings; list view
		/// also rebuilds the table through SetProfitTable. Setting ThumbnailSliderValue here writes
		/// the stored VideoThumbnailSize into all five per-grouping sizes. Later calls only reopen
		/// the device play screen when this plugin's video plays on a real, non-dummy device. The
		/// main menu entries are rebound either way.
		/// </summary>
		public void VideoManagerViewLoadedCommand_Execute()
		{
			if (!IsLoaded)
			{
				IsLoaded = true;
				this.VideoViewType = (ViewType)Evvinor.Plugin.Properties.Settings.Default.VideoListViewType;
				this.GroupingType = (VideoGroupingKind)Evvinor.Plugin.Properties.Settings.Default.VideoThumbnailType;

				if (VideoViewType == ViewType.ListView)
				{
					SetProfitTable();
				}
				this.ThumbnailSliderValue = Evvinor.Plugin.Properties.Settings.Default.VideoThumbnailSize;
			}
			else // reloading view for change from AllDevicePlayScreen
			{
				if (base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice != null
					&& (!base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
					&& (this.Player.OwnerPlugin == base.Plugin) && (this.Player.IsPlaying))
				{
					this.AllShareDevicePlayScreenVisbility = Visibility.Visible;
				}
			}

			this.SetMainMenuCommand();
		}

		public override void DoubleClickCommand_Executed(object sender)
		{
		}

		public override void ThumnailViewCheckedCommand_Execute(object sender)
		{
			this.VideoViewType = ViewType.ThumbnailView;
		}

		/// <summary>
		/// Leaves star-marked view and duplicate mode before switching, so the list shows the
		/// ordinary table.
		/// </summary>
		public override void ListViewCheckedCommand_Execute(object sender)
		{
			if (this.IsStarMarkedView)
				this.IsStarMarkedView = false;

			this.ShowDuplicated = false;
			this.VideoViewType = ViewType.ListView;
		}

		public ICommand ApplyGroupingStyleCommand
		{
			get
			{
				if (this._applyGroupingStyleCommand == null)
				{
					this._applyGroupingStyleCommand = new RelayCommand(
						(execute) => { this.ApplyGroupingStyleCommandExecute(); },
						(canexecute) => true);
				}

				return this._applyGroupingStyleCommand;
			}
		}

		/// <summary>
		/// Reads the selected path before base.SetProfitTable runs, and hands it to GroupingChange
		/// afterwards.
		/// </summary>
		public override void SetProfitTable()
		{
			string filePath = GetFilePath(this.SelectedItem as DataRowView);
			base.SetProfitTable();
			base.GroupingChange(filePath);
		}

		public void ApplyGroupingStyleCommandExecute()
		{

			// When GroupingType is Tag, Need to reset base.ItemsTable by calling SetProfitTable.
			if (this.VideoViewType == ViewType.ThumbnailView && GroupingType == VideoGroupingKind.Tag)
			{
				SetProfitTable();
			}

			// In thumbnail view the table is regrouped; in list view only a CRM action is logged.
			if (this.VideoViewType == ViewType.ThumbnailView)
			{
				this.OnGroupingTypeChanged();
			}
			else
			{
				base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.ListView);
			}
		}

		public ICommand ReMakeListView
		{
			get
			{
				if (this._ReMakeListView == null)
				{
					this._ReMakeListView = new RelayCommand(
						(execute) => { this.ReMakeListView_Execute(); },
						(canexecute) => true);
				}

				return this._ReMakeListView;
			}
		}

		public void ReMakeListView_Execute()
		{
		}

		public ICommand ShowVideoPopupCommand
		{
			get
			{
				if (this._ShowVideoPopupCommand == null)
				{
					this._ShowVideoPopupCommand = new RelayCommand(
						(execute) => { this.ShowVideoPopupCommand_Execute(execute); },
						(canexecute) => true);
				}

				return this._ShowVideoPopupCommand;
			}
		}

		/// <summary>
		/// Reacts only to a mouse event coming from an ImageToggleButton that is bound to a row.
		/// That row becomes the selection and is opened at once.
		/// </summary>
		public void ShowVideoPopupCommand_Execute(object sender)
		{
			var mbEventArgs = sender as MouseButtonEventArgs;
			if (mbEventArgs != null)
			{
				var tog = mbEventArgs.Source as ImageToggleButton;
				if (tog != null)
				{
					var toggleButtonDataContext = tog.DataContext as DataRowView;
					if (toggleButtonDataContext != null)
					{
						this.SelectedItem = toggleButtonDataContext;
						this.PopUpMoviePlayer(toggleButtonDataContext);
					}
				}
			}
		}

		public ICommand VideoEncodingCommand
		{
			get
			{
				if (this._VideoEncodingCommand == null)
				{
					this._VideoEncodingCommand = new RelayCommand(
						(execute) => { this.ShowVideoConverterPopupCommand_Execute(); },
						(canexecute) => this.VideoEncodingCommand_CanExecute(canexecute));
				}

				return this._VideoEncodingCommand;
			}
		}

		/// <summary>
		/// Enabled with at least one selected item; a null selection list counts as none.
		/// </summary>
		private bool VideoEncodingCommand_CanExecute(object sender)
		{
			if (this.SelectedItems != null && this.SelectedItems.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The check on the first selected file (called with true) gates the popup; the rest are
		/// checked too. The popup comes from VideoEncoderPopup, so each call builds a fresh
		/// converter for the current selection. A CRM action then records that the convert view
		/// opened.
		/// </summary>
		public void ShowVideoConverterPopupCommand_Execute()
		{
			if (this.SelectedItems.Count > 0)
			{
				var checkresult = base.CheckFileExist(
					this.GetFilePath(this.SelectedItems[0] as DataRowView), true);
				foreach (DataRowView item in this.SelectedItems)
				{
					base.CheckFileExist(this.GetFilePath(item));
				}
				if (!checkresult)
				{
					return;
				}
			}
			EvvinorPopupFrame.Show(Application.Current.MainWindow, VideoEncoderPopup, Res.MNU_MovieConverting);
			base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.OpenConvertView);
		}

		public ICommand DoubleClickPlayCommand
		{
			get
			{
				if (this._DoubleClickPlayCommand == null)
				{
					this._DoubleClickPlayCommand = new RelayCommand(
						(execute) => { this.DoubleClickPlayCommand_Execute(execute); },
						(canexecute) => true);
				}

				return this._DoubleClickPlayCommand;
			}
		}

		/// <summary>
		/// Filters out double-clicks that should not play: a button other than left, a click on the
		/// star image inside a CheckBox or button template, a click outside any
		/// MultiDragListViewItem, or a click on a column header or scroll bar. When sender is not a
		/// MouseButtonEventArgs, no filtering happens. Playback then follows the same path as
		/// OpenCommand_Execute.
		/// </summary>
		public void DoubleClickPlayCommand_Execute(object sender)
		{
			if (this.SelectedItem != null)
			{
				var mbEventArgs = sender as MouseButtonEventArgs;
				if (mbEventArgs != null)
				{
					if (mbEventArgs.LeftButton == MouseButtonState.Pressed)
					{
						// Image by starmark
						var imageButton = mbEventArgs.OriginalSource as Image;
						if (imageButton != null)
						{
							if ((imageButton.TemplatedParent is CheckBox) || (imageButton.TemplatedParent is ButtonBase))
							{
								return;
							}
						}

						var tempObject = mbEventArgs.OriginalSource as UIElement;
						if (tempObject != null)
						{
							var mdlvItem = VisualTreeSearch.FindByParentType(tempObject, typeof(MultiDragListViewItem)) as MultiDragListViewItem;
							if (mdlvItem == null)
							{
								return;
							}
							var objHeader = VisualTreeSearch.FindByParentType(tempObject, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
							if (objHeader != null)
							{
								return;
							}
							var objScrollBar = VisualTreeSearch.FindByParentType(tempObject, typeof(ScrollBar)) as ScrollBar;
							if (objScrollBar != null)
							{
								return;
							}
						}
					}
					else
					{
						return;
					}
				}

				if (this.SelectedItem != null)
				{
					var filePath = this.GetFilePath(this.SelectedItem as DataRowView);
					var flag = base.CheckFileExist(filePath, true);
					if (!flag)
					{
						return;
					}
					if ((this.Player.Source == filePath) && (this.Player.IsPlaying))
					{
						this.Player.Play();
						return;
					}
					this.PopUpMoviePlayer(this.SelectedItem as DataRowView);
				}
			}
		}

		public ICommand KeyReturnCommand
		{
			get
			{
				if (this._KeyReturnCommand == null)
				{
					this._KeyReturnCommand = new RelayCommand(
						(execute) => { this.KeyReturnCommand_Execute(execute); },
						(canexecute) => true);
				}

				return this._KeyReturnCommand;
			}
		}

		/// <summary>
		/// Opens the selected item when Return arrives as a KeyEventArgs; any other key or sender
		/// is ignored.
		/// </summary>
		public void KeyReturnCommand_Execute(object sender)
		{
			var keyEventArgs = sender as KeyEventArgs;
			if ((keyEventArgs != null) && ((keyEventArgs.Key == Key.Return)) && (this.SelectedItem != null))
			{
				PopUpMoviePlayer(this.SelectedItem as DataRowView);
			}
		}

		public override bool IsThumbnailViewSelected
		{
			get
			{
				return this.VideoViewType == ViewType.ThumbnailView;
			}
		}

		public override void ShowThumbnailViewCommand_Execute(object sender)
		{
			this.VideoViewType = ViewType.ThumbnailView;
		}

		/// <summary>
		/// Leaves duplicate mode before showing the list.
		/// </summary>
		public override void ShowListViewCommand_Execute(object sender)
		{
			this.ShowDuplicated = false;
			this.VideoViewType = ViewType.ListView;
		}

		/// <summary>
		/// Shows a multi-select dialog filtered to video types. It starts in the last used folder;
		/// otherwise in the default video folder, which is created if needed, falling back to
		/// DefaultFolder when creation throws. Cancelling still sets AddFileFinished. The folder of
		/// the first chosen file is remembered, and a failed Save is only traced. The files are
		/// added only after AddFileFinished is set.
		/// </summary>
		public override void AddFilesCommand_Executed()
		{
			var openFile = this.Plugin.PluginHost.CommonDialog.OpenFileDlg;
			openFile.IsMultiSelect = true;
			openFile.SetFilter(EMediaType.Video, EMediaType.OtherVideoFiles);
			if (!string.IsNullOrEmpty(Evvinor.Plugin.Properties.Settings.Default.VideoLastFileOpenDirectory))
			{
				openFile.InitialDirectory = Evvinor.Plugin.Properties.Settings.Default.VideoLastFileOpenDirectory;
			}
			else
			{
				var defaultPath = this.Plugin.PluginHost.EnvironVar.DefaultVideoFolder;
				try
				{
					if (!Directory.Exists(defaultPath))
						Directory.CreateDirectory(defaultPath);
				}
				catch
				{
					defaultPath = this.Plugin.PluginHost.EnvironVar.DefaultFolder;
				}
				openFile.InitialDirectory = defaultPath;
			}
			if (!openFile.ShowDialog())
			{
				this.AddFileFinished = true;
				return;
			}
			var fileInfo = new FileInfo(openFile.FileName);
			Evvinor.Plugin.Properties.Settings.Default.VideoLastFileOpenDirectory = fileInfo.DirectoryName;
			try
			{
				Evvinor.Plugin.Properties.Settings.Default.Save();
			}
			catch (Exception exc)
			{
				Trace.WriteLine(exc.Message + exc.StackTrace);
			}
			this.AddFileFinished = true;

			base.AddMediaItems(openFile.FileNames, true, null);
		}

		/// <summary>
		/// After the base finishes adding, tag grouping is refreshed. The player gets a new
		/// provider over the current view when its provider has no current file or it has no play
		/// control. A player with a current file keeps its list. The view is then marked refreshed,
		/// sorting is re-announced and the BAT result is reported.
		/// </summary>
		public override void AddMediaItemsWorkerThreadCompleted(ActionResponse response)
		{
			base.AddMediaItemsWorkerThreadCompleted(response);
			this.UpdateTagGroupingTable();

			if (Player != null)
			{
				if ((Player.PlayListProvider != null && string.IsNullOrEmpty(Player.PlayListProvider.Current))
					|| (Player.CurrentPlayControl == null))
				{
					_playListProvider = new VideoPlaylistProvider(this.ItemsTable.DefaultView);
					this.Player.PlayListProvider = this.PlayListProvider;
				}
			}

			base.IsRefreshed = true;
			this.Sortupdate = true;
			base.EndBatTest(response);
		}

		/// <summary>
		/// When this plugin owns the player, the player is given this plugin's provider before the
		/// base deletion runs. Afterwards thumbnail view is marked refreshed; list view is not. The
		/// BAT result is reported last.
		/// </summary>
		public override void DeleteItemsWorkerThreadCompleted(ActionResponse response)
		{
			if (Player.OwnerPlugin == this.Plugin)
				this.Player.PlayListProvider = this.PlayListProvider;

			base.DeleteItemsWorkerThreadCompleted(response);
			if (VideoViewType != ViewType.ListView)
			{
				base.IsRefreshed = true;
			}

			base.EndBatTest(response);
		}

		/// <summary>
		/// True for the 15 container types listed; any other media type value gives false.
		/// </summary>
		private bool IsVideoMediaType(EMediaType mediaType)
		{
			switch (mediaType)
			{
				case EMediaType.ASF:
				case EMediaType.AVI:
				case EMediaType.MPEG1:
				case EMediaType.MPEG2:
				case EMediaType.MP4:
				case EMediaType.MOV:
				case EMediaType.FLV:
				case EMediaType.WMV:
				case EMediaType.VOB:
				case EMediaType.DVR_MS:
				case EMediaType.MKV:
				case EMediaType.WTV:
				case EMediaType.M2TS:
				case EMediaType.TP:
				case EMediaType.TS:
					return true;

			}
			return false;
		}

		/// <summary>
		/// Ignored while a video plays, and only a MultiDragListView sender opens the tag dialog.
		/// The popup is anchored at the selected item. In list view it goes right of the first two
		/// columns plus half the third, at half row height, and only when the grid has more than
		/// three columns. In thumbnail view it goes below the item, centred with an 86-pixel
		/// offset. Example: column widths 30, 40 and 200 add 170 to X.
		/// </summary>
		public override void AddTagCommand_Execute(object sender)
		{
			if (this.Player.CurrentPlayState == PlayStates.Play && IsVideoMediaType(this.Player.MediaType))
				return;
			var ue = sender as MultiDragListView;
			if (ue != null)
			{
				// TagManagerPopupFrame, when list view
				var isItemMode = false;
				var listViewItem =
					ue.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as
						MultiDragListViewItem;

				var relativeLocation = new Point();
				var itemRelativeLocation = new Point();
				if (listViewItem != null)
				{
					relativeLocation = ue.AbsolutePosition(Application.Current.MainWindow, listViewItem);
					var titleWidth = 0.0;

					if (this.VideoViewType == Evvinor.UI.Util.ViewType.ListView)
					{
						var cViewTemp = ue.View as GridView;
						if (cViewTemp != null)
						{
							if (cViewTemp.Columns != null && cViewTemp.Columns.Count > 3)
							{
								for (var i = 0; i < 2; i++)
								{
									var col = cViewTemp.Columns[i];
									if (col != null)
										titleWidth += col.ActualWidth;
								}
								var titleColumn = cViewTemp.Columns[2];
								if (titleColumn != null)
									titleWidth += titleColumn.ActualWidth / 2;
								relativeLocation.Y += listViewItem.ActualHeight / 2;
								relativeLocation.X += titleWidth;
							}
						}
					}
					else if (this.VideoViewType == Evvinor.UI.Util.ViewType.ThumbnailView)
					{
						isItemMode = true;
						relativeLocation.Y += listViewItem.ActualHeight;
						relativeLocation.X += listViewItem.ActualWidth / 2 - 86;
						itemRelativeLocation = ue.AbsolutePosition(
							Application.Current.MainWindow, listViewItem);
					}
				}

				base.AddTagCommand_Execute(null);

				// The second database is the other content type's. As this manager holds movies,
				// PhotoDB is passed and the label is the video resource.
				TagManagerView tagmanager = new TagManagerView();
				string contents = ((base.MyContentsType == EContentsType.Photo) ?
									Res.MNU_Photo : Res.MNU_Video);
				tagmanager.DataContext = new TagManagerVM(base.MyContentsDB,
					base.MyContentsType == EContentsType.Photo ? base.Plugin.PluginHost.VideoDB : base.Plugin.PluginHost.PhotoDB,
					this.SelectedItems, base.Plugin.PluginHost.CRMManager, base.MyContentsType, contents);

				if (isItemMode)
				{
					TagManagerPopupFrame.Show(Application.Current.MainWindow,
					tagmanager, Res.MNU_TagAdministrator, true, relativeLocation, isItemMode, itemRelativeLocation);
				}
				else
				{
					TagManagerPopupFrame.Show(Application.Current.MainWindow,
					tagmanager, Res.MNU_TagAdministrator, true, relativeLocation);
				}

				// The dialog can change tags, so tag grouping is rebuilt once it returns.
				this.UpdateTagGroupingTable();
			}
		}

		public override void AddToPlaylistCommand_Execute(object sender)
		{
			base.AddToPlaylistCommand_Execute(sender);
			this.UpdateTagGroupingTable();
		}

		public ICommand StarHeaderCommand
		{
			get
			{
				if (this._StarHeaderCommand == null)
				{
					this._StarHeaderCommand = new RelayCommand(
						(execute) => { this.StarHeaderCommand_Execute(); },
						(canexecute) => true);
				}

				return this._StarHeaderCommand;
			}
		}

		/// <summary>
		/// Flips the star column's visibility flag.
		/// </summary>
		public void StarHeaderCommand_Execute()
		{
			if (IsStarHeaderVisibility)
				IsStarHeaderVisibility = false;
			else
				IsStarHeaderVisibility = true;
		}

		public ICommand GroupingViewCheckedCommand
		{
			get
			{
				if (this._GroupingViewCheckedCommand == null)
				{
					this._GroupingViewCheckedCommand = new RelayCommand(
						(execute) => { this.GroupingViewCheckedCommand_Execute(execute); },
						(canexecute) => true);
				}

				return this._GroupingViewCheckedCommand;
			}
		}

		/// <summary>
		/// Maps the string parameter to a grouping, comparing case-sensitively. Any other string
		/// gives None, and a non-string sender changes nothing.
		/// </summary>
		public void GroupingViewCheckedCommand_Execute(object sender)
		{
			var sortingString = sender as string;
			if (sortingString != null)
			{
				if (sortingString.Equals("Day"))
				{
					this.GroupingType = VideoGroupingKind.Day;
				}
				else if (sortingString.Equals("Month"))
				{
					this.GroupingType = VideoGroupingKind.Month;
				}
				else if (sortingString.Equals("Year"))
				{
					this.GroupingType = VideoGroupingKind.Year;
				}
				else if (sortingString.Equals("Tag"))
				{
					this.GroupingType = VideoGroupingKind.Tag;
				}
				else if (sortingString.Equals("Folder"))
				{
					this.GroupingType = VideoGroupingKind.Folder;
				}
				else
				{
					this.GroupingType = VideoGroupingKind.None;
				}
			}
		}

		/// <summary>
		/// Rows in the Deleted or Detached state are skipped. Process.Start with a file path lets
		/// the shell open the file in its associated application, so playback happens outside the
		/// host player. Any exception is only logged.
		/// </summary>
		private void PopUpMoviePlayer(DataRowView selectedItem)
		{
			if (selectedItem != null)
			{
				try
				{
					if (selectedItem.Row.RowState == System.Data.DataRowState.Deleted
						|| selectedItem.Row.RowState == System.Data.DataRowState.Detached)
					{
						return;
					}

					var fullPath = GetFilePath(selectedItem);

					Process.Start(fullPath);
					base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.OneClickVideoFile, Path.GetExtension(fullPath), true);
				}
				catch (Exception exc)
				{
					EvvinorLogger.Log(exc.ToString());

				}
			}
		}

		/// <summary>
		/// Writes a thumbnail for a row that has neither a ThumbnailPath nor an Image yet. The JPEG
		/// goes into a fixed thumbnail folder under the user's Personal folder and is named after
		/// the video. A taken name gets an underscore before the extension until it is free:
		/// clip.jpg, then clip_.jpg, then clip__.jpg. On success ThumbnailPath holds the file; if
		/// anything fails, the raw bytes go into Image instead.
		/// </summary>
		private void SaveThumbImage(DataRowView item, string filepath, byte[] image)
		{
			if (image == null || image.Length == 0)
				return;

			if (!string.IsNullOrEmpty(item["ThumbnailPath"] as string) ||
				item["Image"] is byte[])
				return;

			string thumbPath = string.Format("{0}\\Quavilor\\Evvinor\\thumbnail\\video",
						Environment.GetFolderPath(Environment.SpecialFolder.Personal));

			try
			{
				if (!Directory.Exists(thumbPath))
					Directory.CreateDirectory(thumbPath);

				string thumbnailPath = thumbPath + "\\" + Path.GetFileNameWithoutExtension(filepath) + ".jpg";

				while (File.Exists(thumbnailPath))
				{
					string extension = Path.GetExtension(thumbnailPath);
					thumbnailPath = thumbnailPath.Substring(0, thumbnailPath.Length - extension.Length) + "_" + extension;
				}

				BitmapImage thumbnailImage = null;

				MemoryStream ms = new MemoryStream(image);
				thumbnailImage = new BitmapImage();
				thumbnailImage.BeginInit();
				thumbnailImage.CacheOption = BitmapCacheOption.Default;
				thumbnailImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
				thumbnailImage.StreamSource = ms;
				thumbnailImage.EndInit();

				using (FileStream thumbnailStream = new FileStream(thumbnailPath, FileMode.Create))
				{
					JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder()
					{
						QualityLevel = 100,
						Frames = { BitmapFrame.Create(thumbnailImage) }
					};

					jpegEncoder.Save(thumbnailStream);
				}

				ms.Close();
				ms = null;

				this.SetDataRowValue(item, "ThumbnailPath", thumbnailPath);
			}
			catch
			{
				this.SetDataRowValue(item, "Image", image);
			}
		}

		/// <summary>
		/// Runs when the next or previous item plays. It skips rows that are gone, reads the file's
		/// video info, and rejects files with the QCELP audio codec with a message. Otherwise it
		/// shows title and creator, re-attaches this provider when the player's differs by
		/// ToString, and moves the current index to the row.
		/// </summary>
		private void RefreshPlayInfo(DataRowView selectedItem)
		{
			if (selectedItem != null)
			{
				try
				{
					if (selectedItem.Row.RowState == System.Data.DataRowState.Deleted
						|| selectedItem.Row.RowState == System.Data.DataRowState.Detached)
					{
						return;
					}

					var fullPath = GetFilePath(selectedItem);

					MediaFileInfo mif = new MediaFileInfo();
					VideoInfo vi = new VideoInfo(fullPath);
					mif.GetVideoInfo(ref vi);

					// "*.qcp" file doesn't have video track. So mediaplayer can not get infomation except duration from the file.
					if(vi.AudioCodec == "QCELP Audio")
					{
						// file format is invalid
						EvvinorMessageBox.Show(Application.Current.MainWindow, Res.MSG_ImageFileCorrupted, Res.MNU_Notice);
						return;
					}
					
					var title = selectedItem["Title"] as string;
					var creator = selectedItem["Creator"] as string;

					base.Plugin.PluginHost.Player.DisplayMessageMain = title;
					base.Plugin.PluginHost.Player.DisplayMessageSub = creator;

					if (this.Player.PlayListProvider == null || this.Player.PlayListProvider.ToString() != this.PlayListProvider.ToString())
						this.Player.PlayListProvider = this.PlayListProvider;

					if (this.PlayListProvider != null && this.PlayListProvider.Total > 0)
					{
						this.Player.PlayListProvider.CurrentIndex = this.PlayListProvider.GetIndexOf(selectedItem);
					}

					base.Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Video, PCVideoAction.OneClickVideoFile, Path.GetExtension(fullPath), true);
				}
				catch (Exception exc)
				{
					EvvinorLogger.Log(exc.ToString());

				}
			}
		}

        /// <summary>
        /// Showing the add-files view hides the list and clears the selection; hiding it shows the
        /// list again.
        /// </summary>
        public override Visibility AddFilesViewVisibility
        {
            get
            {
                return base.AddFilesViewVisibility;
            }
            set
            {
                base.AddFilesViewVisibility = value;

                if(base.AddFilesViewVisibility == System.Windows.Visibility.Visible)
                {
                    this.VideoListViewVisibility = System.Windows.Visibility.Collapsed;
                    this.SelectedItems.Clear();
                }
                else
                {
                    this.VideoListViewVisibility = System.Windows.Visibility.Visible;
                }

            }

        }

		/// <summary>
		/// Runs once per user: VideoCreateAutoPlaylist is set to true after the default smart
		/// playlists exist. The recently imported playlist, found by name and content type, is
		/// added only when missing, with a single import-date condition. The star-marked playlist
		/// follows in SetDefaultCheckedList either way.
		/// </summary>
		public override void SetDefaultPlayList()
		{
			if (Evvinor.Plugin.Properties.Settings.Default.VideoCreateAutoPlaylist)
				return;

			string playListName = Res.MNU_RecentlyImportedVideo; // "Recently Imported";
			DataRow row = PlaylistTable.Rows.Find(new object[] { playListName, MyContentsType });
			if (row == null)
			{
				SmartPlaylistProperty playlist = new SmartPlaylistProperty(playListName, MyContentsType, true);
				SmartPlaylistInfo info = new SmartPlaylistInfo(Evvinor.Interface.Multimedia.SmartPlayCondition._ImportDate, Evvinor.Interface.Multimedia.ConditionCompare._LastWeeks, false, "21", "");
				playlist.SmartPlaylistConditionList.Add(info);
				playlist.IsCheckAndOrCondition = true;

				AddDefaultPlayList(playlist);
			}

			SetDefaultCheckedList();

			Evvinor.Plugin.Properties.Settings.Default.VideoCreateAutoPlaylist = true;
			Evvinor.Plugin.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Adds the star-marked smart playlist with a single favorite condition, but only when no
		/// playlist of that name and type exists.
		/// </summary>
		private void SetDefaultCheckedList()
		{
			string playListName = Res.MNU_StarMarkedVideo; //"Star Marked";
			DataRow row = PlaylistTable.Rows.Find(new object[] { playListName, MyContentsType });
			if (row == null)
			{
				SmartPlaylistProperty playlist = new SmartPlaylistProperty(playListName, MyContentsType, true);
				SmartPlaylistInfo info = new SmartPlaylistInfo(Evvinor.Interface.Multimedia.SmartPlayCondition._Favorite, Evvinor.Interface.Multimedia.ConditionCompare.Equal, false, "0", "");
				playlist.SmartPlaylistConditionList.Add(info);
				playlist.IsCheckAndOrCondition = true;

				AddDefaultPlayList(playlist);
			}
		}

		/// <summary>
		/// Acts only while this plugin owns the player: a real device shows the device play screen,
		/// and no device or a dummy hides it.
		/// </summary>
		public override void AllShareCenter_CurrentSelectionChanged(IAllShareDevice oldDevice,
			IAllShareDevice newDevice)
		{
			base.AllShareCenter_CurrentSelectionChanged(oldDevice, newDevice);

			if (this.Player.OwnerPlugin == this.Plugin)
			{
				if (newDevice != null && (!newDevice.IsDummy))
				{
					if (AllShareDevicePlayScreenVisbility != Visibility.Visible)
						AllShareDevicePlayScreenVisbility = Visibility.Visible;
				}
				else
					AllShareDevicePlayScreenVisbility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Applies the same source preload as the context menu handler on every selection change,
		/// before the base handling.
		/// </summary>
		public override void OnItemSelectionChanged()
		{
			if (this.SelectedItem != null)
			{
				if (this.Player.Source != null && this.Player.CurrentPlayState == PlayStates.Stop && this.Player.Source != this.GetFilePath(this.SelectedItem as DataRowView))
				{
					this.Player.Source = this.GetFilePath(this.SelectedItem as DataRowView);
				}
				this.IsEmptyPlaceSelected = true;
			}
			else
			{
				this.IsEmptyPlaceSelected = false;
			}
			 
			base.OnItemSelectionChanged();
		}

		/// <summary>
		/// Rebinds the main menu entries and reloads the stored sort direction after the base load.
		/// </summary>
		public override void OnPluginLoaded()
		{
			base.OnPluginLoaded();

			this.SetMainMenuCommand();

			this.GetSortType();
		}

		/// <summary>
		/// If the player is idle and still uses this plugin's provider, it is emptied and detached;
		/// otherwise a visible device screen is hidden. After the base unload, duplicate mode
		/// survives only the unload caused by its own GotoPlugin call, which clears the static
		/// flag. Any other unload drops duplicates and restores the full table.
		/// </summary>
		public override void UnloadPlugin()
		{
			if (Player != null)
			{
				if ((!Player.IsPlaying) && (PlayListProvider != null)
					&& (this.Player.PlayListProvider == PlayListProvider))
				{
					this.Player.Source = null;
					this.Player.ResetMediaPlayControl();
					this.Player.PlayListProvider = null;
				}
				else if (AllShareDevicePlayScreenVisbility == Visibility.Visible)
				{
					AllShareDevicePlayScreenVisbility = Visibility.Collapsed;
				}
			}

			base.UnloadPlugin(); // Set Related Plugin Global Menu.

			if (bGotoPluginAtDupllicate == true)
			{
				bGotoPluginAtDupllicate = false;
			}
			else
			{
				if (this.bShowDuplicated == true)
				{
					this.ShowDuplicated = false;
					base.ItemsTable = base.MyContentsDB.ContentsDataTable;
				}
			}
		}

		/// <summary>
		/// After the base marks the star, IsNeedListViewRefresh is set whenever a row filter is
		/// active in thumbnail view. The mouse-down variant below follows the same rule.
		/// </summary>
		public override void MarkStarCommand_Execute(object sender)
		{
			base.MarkStarCommand_Execute(sender);

			if (base.ItemsTable.DefaultView.RowFilter != "" && VideoViewType == ViewType.ThumbnailView)
				IsNeedListViewRefresh = true;
		}

		public override void MarkStarMouseLeftButtonDownCommand_Execute(object sender)
		{
			base.MarkStarMouseLeftButtonDownCommand_Execute(sender);

			if (base.ItemsTable.DefaultView.RowFilter != "" && VideoViewType == ViewType.ThumbnailView)
				IsNeedListViewRefresh = true;
		}

		/// <summary>
		/// In tag grouping ItemsTable is a separate tag table, so the value is written to the
		/// database and then to every ItemsTable row whose FilePath matches. Other groupings use
		/// the base. The path goes through MakeArgumentForEqualStatement before it is placed inside
		/// the quoted filter.
		/// </summary>
		public override void SetDataRowValue(string filePath, string columnName, object newValue)
		{
			if (_GroupType == VideoGroupingKind.Tag)
			{
				MyContentsDB.SetDataRowValue(filePath, columnName, newValue);

				string filtering = "FilePath='" + Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(filePath) + "'";

				DataRow[] foundRows = ItemsTable.Select(filtering);

				if (foundRows != null)
				{
					foreach (DataRow row in foundRows)
					{
						if (row != null)
						{
							row.BeginEdit();
							row[columnName] = newValue;
							row.EndEdit();
						}
					}
				}
			}
			else
			{
				base.SetDataRowValue(filePath, columnName, newValue);
			}
		}
		
		/// <summary>
		/// After the base deletion, duplicate mode reloads the duplicate table on the UI thread at
		/// ContextIdle priority. Assigning ContentsDataTable first makes the second assignment a
		/// change from a different table.
		/// </summary>
		public override void DeleteItemsWorker(object deleteItemsParameter)
		{
			base.DeleteItemsWorker(deleteItemsParameter);

			Plugin.Dispatcher.Invoke(
				System.Windows.Threading.DispatcherPriority.ContextIdle,
				(Action)(() =>
				{
					// When there is no duplicated one for deleted file,
					// duplicated mode must be changed to normal mode.
					// after the case, showDuplicated is set false,
					// and ItemsTable must be reset.
					if (ShowDuplicated == true)
					{
						this.ItemsTable = base.MyContentsDB.ContentsDataTable;
						this.ItemsTable = base.MyContentsDB.GetDuplicateItemsTable();
					}
				}));
		}

		/// <summary>
		/// If this plugin is shown and the player holds the file, the player is closed on the UI
		/// thread and moved to the provider's current entry. In tag grouping the item is removed
		/// from the database (the library, or the selected user playlist), every matching
		/// ItemsTable row is deleted, and true is returned. In other groupings the base decides the
		/// result.
		/// </summary>
		public override bool DelMediaFile(string filePath)
		{
			if (base.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin
								&& this.Player.Source == filePath)
			{
				base.Plugin.Dispatcher.Invoke(
						System.Windows.Threading.DispatcherPriority.Normal,
						(Action)(() =>
						{
							this.Player.Close();
							this.Player.Source = null;
							if (this.Player.PlayListProvider != null)
								this.Player.Source = this.Player.PlayListProvider.Current;
						}));
			}

			if (_GroupType == VideoGroupingKind.Tag)
			{
				base.Plugin.Dispatcher.Invoke(
					System.Windows.Threading.DispatcherPriority.Normal,
						(Action)(() =>
						{
							if (!IsUserPlaylistSelected)
							{
								MyContentsDB.DeleteItem(filePath);
							}
							else
							{
								MyContentsDB.DeletePlaylistItem(SelectedPlaylist.Name, filePath);
							}

							string filtering = "FilePath='" + Plugin.PluginHost.CoreDBManager.MakeArgumentForEqualStatement(filePath) + "'";

							DataRow[] foundRows = ItemsTable.Select(filtering);

							if (foundRows != null)
							{
								foreach (DataRow row in foundRows)
								{
									if (row != null)
									{
										row.Delete();
									}
								}
							}
						}));
			}
			else
			{
				return base.DelMediaFile(filePath);
			}

			return true;
		}

		/// <summary>
		/// The search result banner shows only when search text exists and the view has no rows.
		/// </summary>
		public override void OnSearchTextChanged()
		{
			base.OnSearchTextChanged();

			if (!string.IsNullOrEmpty(SearchText) && base.ItemsTable.DefaultView.Count == 0)
			{
				SearchResultVisibilty = Visibility.Visible;
			}
			else
			{
				SearchResultVisibilty = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Sets the player source to the selected file when the player has none, or when it is
		/// idle, owned by this plugin and on another file. With nothing selected the source is left
		/// alone. All seven player events are then subscribed.
		/// </summary>
		private void InitializePlayList()
		{
			if ((this.Player.Source == null) || ((!this.Player.IsPlaying) && (this.Player.OwnerPlugin == this.Plugin)
				&& this.Player.Source != this.GetFilePath(this.SelectedItem as DataRowView)))
			{
				if (this.SelectedItem != null)
				{
					this.Player.Source = this.GetFilePath(this.SelectedItem as DataRowView);
				}
			}

			this.Player.Played += Player_Played;
			this.Player.Paused += Player_Paused;
			this.Player.Stopped += Player_Stopped;

			this.Player.NextItemPlayed += PlayList_NextItemPlayed;
			this.Player.PrevItemPlayed += PlayList_PrevItemPlayed;
			this.Player.RepeatTypeChanged += Player_RepeatTypeChanged;

			this.Player.Ended += Player_Ended;
		}

		/// <summary>
		/// Acts only when the player uses a provider that matches this one by ToString. It marks
		/// the paused file as Pause, selects its row, and leaves contents view mode if this plugin
		/// owns the player.
		/// </summary>
		private void Player_Paused(IMediaPlayControl obj)
		{
			if (this.Player.PlayListProvider != null && this.PlayListProvider != null
				&& this.Player.PlayListProvider.ToString() == this.PlayListProvider.ToString())
			{
				var nowPlaying = obj.Source;
				this.SetDataRowValue(nowPlaying,
						"PlayState", (int)PlayStates.Pause);

				SelectedItem = PlayListProvider.GetDataView(nowPlaying);

				if (this.Player.OwnerPlugin == this.Plugin)
				{
					this.IsContentsViewMode = false;
				}
			}
		}

		/// <summary>
		/// Leaves contents view mode when this plugin owns the player, hides the device screen, and
		/// resets every PlayState.
		/// </summary>
		private void Player_Stopped(IMediaPlayControl obj)
		{
			if (Player == null)
				return;

			if (this.Player.OwnerPlugin == this.Plugin)
			{
				this.IsContentsViewMode = false;
			}
			AllShareDevicePlayScreenVisbility = Visibility.Collapsed;

			this.ResetPlayState();
		}

		/// <summary>
		/// Counts a finished play. The file is looked up by key in the full contents table, and its
		/// play count and last played time are updated through IVideoDB. Files not in the library
		/// are ignored.
		/// </summary>
		private void Player_Ended(IMediaPlayControl obj)
		{
			var playingSource = obj.Source;
			var row = this.MyContentsDB.ContentsDataTable.Rows.Find(playingSource);
			if (row != null)
			{
				((IVideoDB)this.MyContentsDB).IncreasePlayCount(row[
						"FilePath"].ToString());

				((IVideoDB)this.MyContentsDB).SetLastPlayedDateTime(row[
						"FilePath"].ToString());
			}
		}

		/// <summary>
		/// Skips playback started by a previous-item jump. If the player plays audio while this
		/// plugin is shown, this plugin takes it over: its provider is attached, the player closed
		/// and cleared, the selection falls back to the first row, and the selected file becomes
		/// the target. A source matching neither the selection nor the target is likewise closed in
		/// favour of the selection. An idle player then opens the target, while a playing one with
		/// a matching provider gets title, creator and index.
		/// </summary>
		private void Player_Played(IMediaPlayControl obj)
		{
			var playingSource = obj.Source;

			if (this.Player.IsPrevPlayFlag)
				return;

			// only for playlist
			if (((this.Player.MediaType
				& EMediaType.Audio) == EMediaType.Audio)
				&& base.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
			{
				this.Player.PlayListProvider = this.PlayListProvider;
				this.Player.Close();
				this.Player.Source = null;

				if (this.SelectedItem == null)
					this.SelectedItem = PlayListProvider.GetDataView(0);

				playingSource = this.GetFilePath(this.SelectedItem as DataRowView);

				this.Player.PlayListProvider.CurrentIndex = this.PlayListProvider.GetIndexOf(this.SelectedItem as DataRowView);
			}

			if (base.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
			{
				if ((obj.Source != this.GetFilePath(this.SelectedItem as DataRowView))
					&& (obj.Source != playingSource))
				{
					this.Player.Close();
					this.Player.Source = null;

					playingSource = this.GetFilePath(this.SelectedItem as DataRowView);
				}

				if (this.PlayListProvider != null)
				{
					if (!this.Player.IsPlaying)
					{
						PopUpMoviePlayer(this.PlayListProvider.GetDataView(playingSource));
					}
					else
					{
						if (this.Player.PlayListProvider == null
							|| this.PlayListProvider.ToString() == this.Player.PlayListProvider.ToString())
						{
							if (this.PlayListProvider.GetDataView(playingSource) != null)
							{
								if (this.Player.PlayListProvider == null)
								{
									this.Player.PlayListProvider = this.PlayListProvider;
								}
								var dataRowView =
									this.PlayListProvider.GetDataView(playingSource);

								var title =
									dataRowView[
										"Title"] as
										string;
								var creator =
									dataRowView[
										"Creator"] as
										string;


								this.IsContentsViewMode = true;

								base.Plugin.PluginHost.Player.DisplayMessageMain = title;
								base.Plugin.PluginHost.Player.DisplayMessageSub = creator;


								if (this.Player.PlayListProvider.CurrentIndex
									!= this.PlayListProvider.GetIndexOf(dataRowView))
									this.Player.PlayListProvider.CurrentIndex
											= this.PlayListProvider.GetIndexOf(dataRowView);
							}
						}
					}
				}

				// With a real device selected, a player provider that differs by ToString is
				// replaced with this plugin's, the display text and index are updated, and the
				// device screen is shown.
				if (base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice != null
					&& !base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
				{
					if (PlayListProvider.ToString() != this.Player.PlayListProvider.ToString())
					{
						this.Player.PlayListProvider = this.PlayListProvider;

						var dataRowView =
							this.PlayListProvider.GetDataView(playingSource);

						var title =
							dataRowView[
								"Title"] as
								string;
						var creator =
							dataRowView[
								"Creator"] as
								string;

						this.IsContentsViewMode = true;
						base.Plugin.PluginHost.Player.DisplayMessageMain = title;
						base.Plugin.PluginHost.Player.DisplayMessageSub = creator;

						if (this.Player.PlayListProvider.CurrentIndex
							!= this.PlayListProvider.GetIndexOf(dataRowView))
							this.Player.PlayListProvider.CurrentIndex
									= this.PlayListProvider.GetIndexOf(dataRowView);
					}

					AllShareDevicePlayScreenVisbility = Visibility.Visible;
				}

				// Finally the file's row is looked up, and when its PlayState is nonzero, all
				// states are reset and this file is set to Play.
				var row =
					this.MyContentsDB.ContentsDataTable.Rows.Find(playingSource);

				if (row != null
					&& row.Field<long>("PlayState") != 0)
				{
					this.ResetPlayState();
					this.SetDataRowValue(playingSource,
						"PlayState",

						(int)PlayStates.Play);
				}
			}
		}

		/// <summary>
		/// Refreshes the display and index for the new item only when this plugin is shown and the
		/// player uses a provider matching this one; a real device also reopens the device screen.
		/// PlayList_NextItemPlayed does the same for the next item.
		/// </summary>
		private void PlayList_PrevItemPlayed(IPlayListControl playList, string filePath)
		{
			if (base.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin
				&& this.Player.PlayListProvider.ToString() == this.PlayListProvider.ToString())
			{
				if (this.PlayListProvider != null)
				{
					RefreshPlayInfo(this.PlayListProvider.GetDataView(filePath));

					if (base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice != null
						&& !base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
					{
						AllShareDevicePlayScreenVisbility = Visibility.Visible;
					}

				}
			}
		}

		private void PlayList_NextItemPlayed(IPlayListControl playList, string filePath)
		{
			if (base.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin
				&& this.Player.PlayListProvider.ToString() == this.PlayListProvider.ToString())
			{
				if (this.PlayListProvider != null)
				{
					RefreshPlayInfo(this.PlayListProvider.GetDataView(filePath));

					if (base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice != null
						&& !base.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy)
					{
						AllShareDevicePlayScreenVisbility = Visibility.Visible;
					}
				}
			}
		}

		/// <summary>
		/// Acts only when this plugin owns the player. Off and Loop enable the next and previous
		/// buttons and reattach this plugin's provider; Carousel disables both buttons. Other
		/// repeat types change nothing.
		/// </summary>
		private void Player_RepeatTypeChanged(IPlayerControl obj, RepeatTypeEnum repeatType)
		{
			if (this.Player.OwnerPlugin == this.Plugin)
			{
				switch (repeatType)
				{
					case RepeatTypeEnum.Off:
					case RepeatTypeEnum.Loop:
						this.Player.IsEnableNextButton = true;
						this.Player.IsEnablePrevButton = true;
						this.Player.PlayListProvider = this.PlayListProvider;
						break;
					case RepeatTypeEnum.Carousel:
						this.Player.IsEnableNextButton = false;
						this.Player.IsEnablePrevButton = false;
						break;
				}
			}
		}

		/// <summary>
		/// Follows the same rule as after adding items: the provider is reattached when the
		/// player's provider has no current file or there is no play control. TaskProvider_Aborted
		/// does the same, but without the null check on Player.
		/// </summary>
		public override void TaskProvider_Completed(ITaskProvider obj)
		{
			if (Player != null)
			{
				if ((Player.PlayListProvider != null && string.IsNullOrEmpty(Player.PlayListProvider.Current))
					|| (Player.CurrentPlayControl == null))
				{
					this.Player.PlayListProvider = this.PlayListProvider;
				}
			}

			base.TaskProvider_Completed(obj);
		}

		public override void TaskProvider_Aborted(ITaskProvider obj)
		{
			if ((Player.PlayListProvider != null && string.IsNullOrEmpty(Player.PlayListProvider.Current))
				|| (Player.CurrentPlayControl == null))
			{
				this.Player.PlayListProvider = this.PlayListProvider;
			}
			base.TaskProvider_Aborted(obj);
		}

		/// <summary>
		/// In thumbnail view the direction is stored per grouping family: Day, Month and Year share
		/// VideoDayThumbnailSortKind, and the others use VideoOtherThumbnailSortKind, with false
		/// meaning ascending. In list view only SortType changes and nothing is saved.
		/// ThumbnailDecreaseSort_Executed mirrors this with true.
		/// </summary>
		public override void ThumbnailIncreaseSort_Executed()
		{
			if (VideoViewType == ViewType.ThumbnailView)
			{
				// date (year,month,day)
				if (GroupingType == VideoGroupingKind.Day ||
					GroupingType == VideoGroupingKind.Month ||
					GroupingType == VideoGroupingKind.Year)
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoDayThumbnailSortKind = false;
				}
				// others
				else
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoOtherThumbnailSortKind = false;
				}

				Evvinor.Plugin.Properties.Settings.Default.Save();
			}

			this.SortType = ListSortDirection.Ascending;
		}

		public override void ThumbnailDecreaseSort_Executed()
		{
			if (VideoViewType == ViewType.ThumbnailView)
			{
				// date (year,month,day)
				if (GroupingType == VideoGroupingKind.Day ||
					GroupingType == VideoGroupingKind.Month ||
					GroupingType == VideoGroupingKind.Year)
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoDayThumbnailSortKind = true;
				}
				// others
				else
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoOtherThumbnailSortKind = true;
				}

				Evvinor.Plugin.Properties.Settings.Default.Save();
			}

			this.SortType = ListSortDirection.Descending;
		}

		/// <summary>
		/// Reads the stored direction for the current grouping family; in list view SortType is
		/// left as it is. Example: Month grouping with VideoDayThumbnailSortKind true gives
		/// Descending.
		/// </summary>
		private void GetSortType()
		{
			if (VideoViewType == ViewType.ThumbnailView)
			{
				// date (year,month,day)
				if (GroupingType == VideoGroupingKind.Day ||
					GroupingType == VideoGroupingKind.Month ||
					GroupingType == VideoGroupingKind.Year)
				{
					if (Evvinor.Plugin.Properties.Settings.Default.VideoDayThumbnailSortKind == false)
					{
						this.SortType = ListSortDirection.Ascending;
					}
					else
					{
						this.SortType = ListSortDirection.Descending;
					}
				}
				// others
				else
				{
					if (Evvinor.Plugin.Properties.Settings.Default.VideoOtherThumbnailSortKind == false)
					{
						this.SortType = ListSortDirection.Ascending;
					}
					else
					{
						this.SortType = ListSortDirection.Descending;
					}
				}
			}
		}

		/// <summary>
		/// Leaves contents view mode and drops the provider. Returns early when the plugin, the
		/// host or the player is missing.
		/// </summary>
		public void HideMoviePlayer()
		{
			if (base.Plugin == null || base.Plugin.PluginHost == null || base.Plugin.PluginHost.Player == null)
				return;
			this.IsContentsViewMode = false;

			if (this._playListProvider != null)
				this._playListProvider = null;
		}

		/// <summary>
		/// With a user playlist selected, rows of ItemsTable that are not at Stop are set to Stop
		/// first. The braced block that follows is unconditional, so the database reset runs in
		/// every case when the database is an IVideoDB.
		/// </summary>
		public void ResetPlayState()
		{
			if (IsUserPlaylistSelected)
			{
				if (base.ItemsTable.Columns.Contains(
						"PlayState"))
				{
					var rows = base.ItemsTable.Select(
						"PlayState" + "<>"
						+ (int)PlayStates.Stop);
					foreach (var row in rows)
					{
						row["PlayState"]
								= (int)PlayStates.Stop;
					}
				}
			}
			{
				var videoDB = this.MyContentsDB as Evvinor.Interface.Database.IVideoDB;
				if (videoDB != null)
					videoDB.ResetPlayState();
			}
		}

		/// <summary>
		/// Stores the log path, queues the work on the UI thread and returns at once. The encoder
		/// comes from the host for these parameters, and the media info may still be null after the
		/// retries. The file is added to the library and queued, and encoding starts into the
		/// requested output folder. For VIDEO_CONVERT_WAIT the log path is cleared once encoding
		/// has started.
		/// </summary>
		public void BATVideoConvert(string filePath, VideoRequestParameter encodingParam, string logFilePath)
		{
			batLogFilePath = logFilePath;
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				IVideoEncoder veManager = this.Plugin.PluginHost.GetMediaEncodeManagerByEncodingParam(encodingParam) as IVideoEncoder;

				// When Source file's codec is unknown one, wait to find codec info.
				EvvinorMediaInfo evvinorMediaInfo = null;
				// Tries up to five times, 2 seconds apart, while the codec is reported unsupported,
				// blocking the UI thread meanwhile. After that, or on any other MediaInfoException,
				// evvinorMediaInfo stays null.
				for (int tries = 0; tries < 5; tries++)
				{
					try
					{
						evvinorMediaInfo = new EvvinorMediaInfo(filePath);
						break;
					}
					catch (MediaInfoException exp)
					{
						if (exp.Cause == MediaInfoException.ErrorCause.UnsupportedCodecINFile)
							System.Threading.Thread.Sleep(2000);
						else
							break;
					}
				}

				VideoEncodingInfo encodingInfo = null;

				List<string> videoPaths = new List<string>();

				encodingInfo = new VideoEncodingInfo(evvinorMediaInfo, encodingParam);
				encodingInfo.VideoRequestParameter.UsingProfile = true;
								
				videoPaths.Add(filePath);
				this.AddMediaItems(videoPaths, false);
				veManager.Add(filePath, encodingInfo);
				veManager.OutputPath = encodingParam.outputPath;
				veManager.StartEncodingMedia();
				if (this.Plugin.BatAction == BatActionID.VIDEO_CONVERT_WAIT)
					batLogFilePath = null;
			}));
		}

		/// <summary>
		/// Failures of VIDEO_CONVERT_WAIT are written to the log with a millisecond timestamp, the
		/// action id and the error code. Every response then goes to the base.
		/// </summary>
		public override void EndBatTest(ActionResponse response)
		{
			if(this.Plugin.BatAction == BatActionID.VIDEO_CONVERT_WAIT
				&& response.Parameter.ErrorCode != BATErrorCode.SUCCESS)
			{
				
					string logString = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} - BatActionID({1}) - Log({2})", 
					DateTime.Now, this.Plugin.BatActionID, response.Parameter.ErrorCode.ToString());
					
				WriteBATLogMessage(this.Plugin.BatActionID, logString, this.batLogFilePath);
				
			}
			base.EndBatTest(response);
		}

		/// <summary>
		/// An empty table returns without any report. A file not found in the current view gives
		/// MOVIE_PLAYLIST_IS_EMPTY, and a playing player gives MOVIE_MEDIA_IS_PLAYING. Otherwise a
		/// new provider over the view is attached, the file is opened synchronously on the UI
		/// thread, and SUCCESS is reported.
		/// </summary>
		public void BATVideoPlay(string filePath)
		{
			if (this.ItemsTable == null || this.ItemsTable.Rows.Count < 1)
				return;

			DataRowView playItem = null;
			// With duplicate paths the last match wins. The row is looked up in the DefaultView,
			// so the list's sort and filter are taken as they are.
			foreach (DataRowView dr in this.ItemsTable.DefaultView)
			{
				if (dr["FilePath"].ToString() == filePath)
					playItem = dr;
			}
			ActionResponse result = new ActionResponse();
			if (playItem == null)
			{
				result.Parameter.ErrorCode = BATErrorCode.MOVIE_PLAYLIST_IS_EMPTY;
				base.EndBatTest(result);
			}
			else
			{
				if (this.Player.IsPlaying)
				{
					result.Parameter.ErrorCode = BATErrorCode.MOVIE_MEDIA_IS_PLAYING;
					base.EndBatTest(result);
				}
				else
				{
					this._playListProvider = new VideoPlaylistProvider(this.ItemsTable.DefaultView);
					this.Player.PlayListProvider = this.PlayListProvider;
					Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						this.PopUpMoviePlayer(playItem);
					}));

					result.Parameter.ErrorCode = BATErrorCode.SUCCESS;
					base.EndBatTest(result);
				}
			}
		}

		/// <summary>
		/// Reports MOVIE_MEDIA_IS_NOT_PLAY when the player is idle. Otherwise it stops and closes
		/// the player on the UI thread and waits for that, clears the display text, and reports
		/// SUCCESS.
		/// </summary>
		public void BATVideoStop()
		{
			ActionResponse result = new ActionResponse();
			if (!this.Player.IsPlaying)
			{
				result.Parameter.ErrorCode = BATErrorCode.MOVIE_MEDIA_IS_NOT_PLAY;
				base.EndBatTest(result);
			}
			else
			{
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					this.Player.Stop();
					this.Player.Close();
				}));
				this.Player.DisplayMessageMain = string.Empty;
				this.Player.DisplayMessageSub = string.Empty;
				result.Parameter.ErrorCode = BATErrorCode.SUCCESS;
				base.EndBatTest(result);
			}
		}

		public ICommand PreViewShortKeyCommand
		{
			get
			{
				if (_PreViewShortKeyCommand == null)
				{
					_PreViewShortKeyCommand = new RelayCommand(
						(execute) => { this.PreViewShortKeyCommand_Execute(execute); },
						(canexecute) => true);
				}

				return _PreViewShortKeyCommand;
			}
		}

		/// <summary>
		/// Keys typed into a LenTextBox or SearchTextBox are left to the text box. Without
		/// modifiers, Return opens the selection, Left and Right play the previous or next item in
		/// list view while playing, M mutes, and Space toggles play and pause and starts a stopped
		/// player.
		/// </summary>
		public void PreViewShortKeyCommand_Execute(object sender)
		{
			KeyEventArgs e = null;
			if (sender != null)
				e = sender as KeyEventArgs;
			LenTextBox textBox = null;
			if (e != null)
				textBox = e.OriginalSource as LenTextBox;

			if (textBox != null)
				return;

			SearchTextBox searchTextBox = e != null ? e.OriginalSource as SearchTextBox : null;
			if (searchTextBox != null)
				return;

			if (e != null)
			{
				// The Return branch has no else, so after opening the player the same key still
				// runs through the chain below, where no other branch matches it.
				if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
				{
					// open MoviePlayer
					PopUpMoviePlayer(SelectedItem as DataRowView);
				}
				if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
				{
					// ESC close handler.
				}
				else if (e.Key == Key.Left && Keyboard.Modifiers == ModifierKeys.None)
				{
					// In thumbnail view the arrow keys are left to the view and do not change
					// tracks.
					if (VideoViewType == ViewType.ThumbnailView)
						return;

					if (base.Plugin.PluginHost.Player.IsPlaying)
					{
						base.Plugin.PluginHost.Player.PlayPrev();
						return;
					}
				}
				else if (e.Key == Key.Right && Keyboard.Modifiers == ModifierKeys.None)
				{
					if (VideoViewType == ViewType.ThumbnailView)
						return;

					if (base.Plugin.PluginHost.Player.IsPlaying)
					{
						base.Plugin.PluginHost.Player.PlayNext();
						return;
					}
				}
				else if (e.Key == Key.M && Keyboard.Modifiers == ModifierKeys.None)
				{
					// Muting sets the volume to zero as well as the mute flag.
					base.Plugin.PluginHost.Player.Volume = 0.0;
					base.Plugin.PluginHost.Player.IsMute = true;
					return;
				}
				else if (e.Key == Key.Right && Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control))
				{
					// Ctrl+Alt+Right seeks five seconds ahead, or plays the next item when that
					// would pass the end. Example: at 1:58 of 2:00, 2:03 is past 2:00, so PlayNext
					// runs.
					if (base.Plugin.PluginHost.Player.Current + new TimeSpan(0, 0, 5) > base.Plugin.PluginHost.Player.Total)
					{
						base.Plugin.PluginHost.Player.PlayNext();
					}
					else
					{
						base.Plugin.PluginHost.Player.Seek(base.Plugin.PluginHost.Player.Current + new TimeSpan(0, 0, 5));
					}
					return;
				}
				else if (e.Key == Key.Left && Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control))
				{
					// Ctrl+Alt+Left seeks five seconds back, clamped at zero: at 0:03 it seeks to
					// 0:00, and at 0:40 to 0:35.
					if (base.Plugin.PluginHost.Player.Current < new TimeSpan(0, 0, 5))
					{
						base.Plugin.PluginHost.Player.Seek(new TimeSpan(0));
					}
					else
					{
						base.Plugin.PluginHost.Player.Seek(base.Plugin.PluginHost.Player.Current - new TimeSpan(0, 0, 5));
					}
					return;
				}
				else if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.None)
				{
					// Pause and Stop both lead to Play, and Play leads to Pause; any other state
					// is ignored.
					if (base.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Pause)
					{
						base.Plugin.PluginHost.Player.Play();
					}
					else if (base.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Play)
					{
						base.Plugin.PluginHost.Player.Pause();
					}
					else if (base.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Stop)
					{
						base.Plugin.PluginHost.Player.Play();
					}
					return;
				}
			}
		}

		/// <summary>
		/// AllShare 정보 문구 text 갱신
		/// </summary>
		public string AllSharePlayDeviceInfo
		{
			// Empty without a real device. Otherwise the device's model name, with trailing NUL
			// characters removed and wrapped in single quotes, is formatted into the playing
			// message. Example: a model name of TV followed by two NULs becomes 'TV'.
			get
			{
				if ((this.Plugin.PluginHost.AllShareCenter == null)
					|| (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice == null)
					|| (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy))
				{
					return string.Empty;
				}
				else
				{
					return string.Format(Res.MSG_CurrentMoviePlaying, "'" + this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.ModelName.TrimEnd(new char[] { '\0' }) + "'");
				}
			}
		}

		/// <summary>
		/// AllSharePlayScreen visibility 변경
		/// </summary>
		public Visibility AllShareDevicePlayScreenVisbility
		{
			// Reports Collapsed whenever there is no real device, whatever value was stored.
			get
			{
				if ((this.Plugin == null) || (this.Plugin.PluginHost == null) || (this.Plugin.PluginHost.AllShareCenter == null) || (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice == null) || (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy))
				{
					return Visibility.Collapsed;
				}

				return this._AllShareDevicePlayScreenVisbility;
			}
			// Without a real device, Collapsed is stored regardless of the value. Both the device
			// info text and this property are announced on every set.
			set
			{
				if ((this.Plugin == null) || (this.Plugin.PluginHost.AllShareCenter == null)
					|| (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice == null) || (this.Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.IsDummy))
				{
					this._AllShareDevicePlayScreenVisbility = System.Windows.Visibility.Collapsed;
				}
				else
				{
					this._AllShareDevicePlayScreenVisbility = value;
				}

				this.OnPropertyChanged("AllSharePlayDeviceInfo");
				this.OnPropertyChanged("AllShareDevicePlayScreenVisbility");
			}
		}      

		public ICommand AllShareVideoCloseCommand
		{
			get
			{
				if (this._AllShareVideoCloseCommand == null)
				{
					this._AllShareVideoCloseCommand = new RelayCommand(
						(execute) =>
						{
							this.AllShareVideoCloseCommand_Execute(execute);
						},
						(canexecute) =>
						{
							return this.AllShareVideoCloseCommand_CanExecute(canexecute);
						});
				}

				return this._AllShareVideoCloseCommand;
			}
		}

		public bool AllShareVideoCloseCommand_CanExecute(object sender)
		{
			return true;
		}

		/// <summary>
		/// Stops the player and hides the device screen; the CanExecute handler always allows it.
		/// </summary>
		public void AllShareVideoCloseCommand_Execute(object sender)
		{
			Player.Stop();
			AllShareDevicePlayScreenVisbility = Visibility.Collapsed;
		}

		public void Dispose()
		{
			base.Dispose();
		}

		internal void RemoveView()
		{
		}

		/// <summary>
		/// The default view is released only when its DataContext is a VideoDefaultViewVM; the
		/// context is detached before DeInit runs. The provider is dropped after the base cleanup.
		/// </summary>
		public override void DeleteVMInstance()
		{
			if (_VideoDefaultView != null)
			{
				VideoDefaultViewVM vm = _VideoDefaultView.DataContext as VideoDefaultViewVM;
				if (vm != null)
				{
					_VideoDefaultView.DataContext = null;
					vm.DeInit();
					vm = null;
					this._VideoDefaultView = null;
				}
			}
			base.DeleteVMInstance();
			_playListProvider = null;
		}
	}
}
