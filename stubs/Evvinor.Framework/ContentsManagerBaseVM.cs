// Stand-in for the host's Evvinor.Plugin.ContentsManagerLib.ContentsManagerBaseVM: the shared view
// model of the host's media sections. It works on the host's media DB stand-in: library rows,
// search and star filters, playlists, adding, deleting, renaming and the automated test actions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evvinor.Interface.AllShare;
using Evvinor.Interface.Database;
using Evvinor.Interface.Framework;
using Evvinor.Interface.Multimedia;
using Evvinor.MVVM;
using Evvinor.UI.Dialogs;
using GongSolutions.Wpf.DragDrop;

namespace Evvinor.Plugin.ContentsManagerLib
{
	public enum ManagerType
	{
		Music,
		Photo,
		Video
	}

	public class ContentsManagerBaseVM : ViewModelBase
	{
		private readonly Dictionary<string, RelayCommand> commands = new Dictionary<string, RelayCommand>();
		private bool isInitialized;
		private DataTable itemsTable;
		private object selectedItem;
		private int selectedIndex = -1;
		private IList selectedItems = new ArrayList();
		private string searchText;
		private bool isStarMarkedView;
		private ListSortDirection sortType;
		private bool isRefreshed;
		private bool isNeedListViewRefresh;
		private Visibility addFilesViewVisibility = Visibility.Collapsed;
		private ContextMenu userPlaylistContextMenu;
		private ContextMenu autoPlaylistContextMenu;

		public ContentsManagerBaseVM(IPlugin plugin, EContentsType contentsType)
		{
			this.Plugin = plugin;
			this.MyContentsType = contentsType;
			this.MyContentsDB = contentsType == EContentsType.Photo ? plugin.PluginHost.PhotoDB : plugin.PluginHost.VideoDB;
			this.itemsTable = this.MyContentsDB.ContentsDataTable;
			if (plugin.PluginHost.AllShareCenter != null)
			{
				plugin.PluginHost.AllShareCenter.CurrentSelectionChanged += this.AllShareCenter_CurrentSelectionChanged;
			}

			plugin.PluginHost.TaskCompleted += this.TaskProvider_Completed;
			plugin.PluginHost.TaskAborted += this.TaskProvider_Aborted;
		}

		#region Properties

		public IPlugin Plugin { get; private set; }

		public IMediaDB MyContentsDB { get; private set; }

		public EContentsType MyContentsType { get; private set; }

		public ManagerType Type { get; set; }

		public string NewPlaylistName { get; set; }

		public DataTable PlaylistTable
		{
			get { return this.MyContentsDB.PlaylistTable; }
		}

		public DataTable ItemsTable
		{
			get { return this.itemsTable; }
			set
			{
				this.itemsTable = value;
				this.OnPropertyChanged("ItemsTable");
			}
		}

		public virtual object SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				this.selectedItem = value;
				this.OnItemSelectionChanged();
			}
		}

		public IList SelectedItems
		{
			get { return this.selectedItems; }
			set
			{
				this.selectedItems = value ?? new ArrayList();
				this.OnPropertyChanged("SelectedItems");
			}
		}

		public int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
				this.selectedIndex = value;
				this.OnPropertyChanged("SelectedIndex");
			}
		}

		public IPluginPlaylist SelectedPlaylist { get; set; }

		public bool IsUserPlaylistSelected
		{
			get { return this.SelectedPlaylist != null; }
		}

		public string SearchText
		{
			get { return this.searchText; }
			set
			{
				this.searchText = value;
				this.OnPropertyChanged("SearchText");
				this.OnSearchTextChanged();
			}
		}

		public bool IsStarMarkedView
		{
			get { return this.isStarMarkedView; }
			set
			{
				this.isStarMarkedView = value;
				this.OnPropertyChanged("IsStarMarkedView");
				this.OnSearchTextChanged();
			}
		}

		public ListSortDirection SortType
		{
			get { return this.sortType; }
			set
			{
				this.sortType = value;
				this.OnPropertyChanged("SortType");
			}
		}

		public bool IsRefreshed
		{
			get { return this.isRefreshed; }
			set
			{
				this.isRefreshed = value;
				this.OnPropertyChanged("IsRefreshed");
			}
		}

		public virtual bool Sortupdate { get; set; }

		public bool IsNeedListViewRefresh
		{
			get { return this.isNeedListViewRefresh; }
			set
			{
				this.isNeedListViewRefresh = value;
				this.OnPropertyChanged("IsNeedListViewRefresh");
			}
		}

		public bool IsContentsViewMode { get; set; }

		public bool IsExistDeleteTargetItems { get; set; }

		public bool IsExistTransferDeviceTargetItems { get; set; }

		public virtual bool IsThumbnailViewSelected
		{
			get { return false; }
		}

		/// <summary>
		/// Visible while the library has no videos.
		/// </summary>
		public virtual Visibility AddFilesViewVisibility
		{
			get { return this.addFilesViewVisibility; }
			set
			{
				this.addFilesViewVisibility = value;
				this.OnPropertyChanged("AddFilesViewVisibility");
			}
		}

		public ContextMenu UserPlaylistContextMenu
		{
			get { return this.userPlaylistContextMenu ?? (this.userPlaylistContextMenu = new ContextMenu()); }
		}

		public ContextMenu AutoPlaylistContextMenu
		{
			get { return this.autoPlaylistContextMenu ?? (this.autoPlaylistContextMenu = new ContextMenu()); }
		}

		private IPlaylistFramework PlaylistFramework
		{
			get { return this.Plugin as IPlaylistFramework; }
		}

		#endregion

		#region Commands

		private ICommand Command(string name, Action<object> execute, Predicate<object> canExecute = null)
		{
			RelayCommand command;
			if (!this.commands.TryGetValue(name, out command))
			{
				command = new RelayCommand(execute, canExecute ?? (p => true));
				this.commands[name] = command;
			}

			return command;
		}

		public ICommand AddFilesCommand { get { return this.Command("AddFiles", p => this.AddFilesCommand_Executed()); } }

		public ICommand AddFolderCommand { get { return this.Command("AddFolder", p => this.AddFolderCommand_Executed()); } }

		public ICommand AddPlaylistCommand { get { return this.Command("AddPlaylist", p => this.AddPlaylist(this.NewPlaylistName)); } }

		public ICommand AddVideoPlaylistCommand { get { return this.AddPlaylistCommand; } }

		public ICommand DeletePlaylistCommand { get { return this.Command("DeletePlaylist", p => this.DeletePlaylist(this.SelectedPlaylist)); } }

		public ICommand RenamePlaylistCommand { get { return this.Command("RenamePlaylist", p => this.RenamePlaylistCommand_Execute(p)); } }

		public ICommand EditSmartPlayListCommand { get { return this.Command("EditSmartPlayList", p => { }); } }

		public ICommand TransferToDeviceMenuSelectByPlaylistCommand
		{
			get { return this.Command("TransferByPlaylist", p => this.TransferToDevice(this.GetPaths(this.ItemsTable.DefaultView.Cast<DataRowView>()))); }
		}

		public ICommand TransferToDeviceMenuMouseDownCommand
		{
			get
			{
				return this.Command("Transfer", p => this.TransferToDevice(this.GetPaths(this.SelectedItems.Cast<DataRowView>())),
					this.TransferToDeviceMenuMouseDownCommand_CanExecute);
			}
		}

		public ICommand ContextMenuOpeningCommand { get { return this.Command("ContextMenuOpening", this.ContextMenuOpeningCommand_Execute); } }

		public ICommand OpenCommand { get { return this.Command("Open", this.OpenCommand_Execute, this.OpenCommand_CanExecute); } }

		public ICommand ViewPropertiesCommand { get { return this.Command("ViewProperties", this.ViewPropertiesCommand_Execute); } }

		public ICommand DoubleClickCommand { get { return this.Command("DoubleClick", this.DoubleClickCommand_Executed); } }

		public ICommand ThumnailViewCheckedCommand { get { return this.Command("ThumnailViewChecked", this.ThumnailViewCheckedCommand_Execute); } }

		public ICommand ListViewCheckedCommand { get { return this.Command("ListViewChecked", this.ListViewCheckedCommand_Execute); } }

		public ICommand ShowThumbnailViewCommand { get { return this.Command("ShowThumbnailView", this.ShowThumbnailViewCommand_Execute); } }

		public ICommand ShowListViewCommand { get { return this.Command("ShowListView", this.ShowListViewCommand_Execute); } }

		public ICommand AddTagCommand { get { return this.Command("AddTag", this.AddTagCommand_Execute); } }

		public ICommand AddToPlaylistCommand { get { return this.Command("AddToPlaylist", this.AddToPlaylistCommand_Execute); } }

		public ICommand MarkStarCommand { get { return this.Command("MarkStar", this.MarkStarCommand_Execute); } }

		public ICommand MarkStarMouseLeftButtonDownCommand { get { return this.Command("MarkStarMouseDown", this.MarkStarMouseLeftButtonDownCommand_Execute); } }

		public ICommand ThumbnailIncreaseSortCommand { get { return this.Command("IncreaseSort", p => this.ThumbnailIncreaseSort_Executed()); } }

		public ICommand ThumbnailDecreaseSortCommand { get { return this.Command("DecreaseSort", p => this.ThumbnailDecreaseSort_Executed()); } }

		public ICommand DeleteCommand { get { return this.Command("Delete", this.DeleteCommand_Execute, this.DeleteCommand_CanExecute); } }

		#endregion

		#region Overridable members

		public virtual void Init()
		{
		}

		public virtual void InitMainMenuCommand()
		{
		}

		public virtual void SetMainMenuCommand()
		{
		}

		public virtual void UnSetMainMenuCommand()
		{
		}

		public virtual void InitPluginContextMenu()
		{
		}

		public virtual void SetDefaultPlayList()
		{
		}

		/// <summary>
		/// The first load runs Init, the playlist menus and the default playlists once, and lists
		/// the saved playlists in the host.
		/// </summary>
		public virtual void OnPluginLoaded()
		{
			if (!this.isInitialized)
			{
				this.isInitialized = true;
				this.Init();
				this.InitPluginContextMenu();
				this.SetDefaultPlayList();
				if (this.PlaylistFramework != null)
				{
					foreach (DataRow row in this.PlaylistTable.Rows)
					{
						if (Convert.ToInt32(row["ContentsType"]) == (int)this.MyContentsType
							&& !this.PlaylistFramework.PlaylistList.Any(p => p.Name == (string)row["Name"]))
						{
							this.PlaylistFramework.PlaylistList.Add(new PluginPlaylist((string)row["Name"], (bool)row["IsSmart"]));
						}
					}
				}
			}

			this.UpdateAddFilesViewVisibility();
		}

		public virtual void UnloadPlugin()
		{
		}

		public virtual void OnPluginTreeItemSelected(bool isSelected)
		{
			if (isSelected)
			{
				this.SelectedPlaylist = null;
				this.ItemsTable = this.MyContentsDB.ContentsDataTable;
				this.OnSearchTextChanged();
			}
		}

		public virtual void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
		{
			if (isSelected && playlist != null)
			{
				this.SelectedPlaylist = playlist;
				this.ItemsTable = this.MyContentsDB.GetPlaylistItemsTable(playlist.Name);
				this.OnSearchTextChanged();
			}
			else if (!isSelected && this.SelectedPlaylist == playlist)
			{
				this.SelectedPlaylist = null;
			}
		}

		public virtual void OnItemSelectionChanged()
		{
		}

		/// <summary>
		/// Filters the shown rows by the search text on the file name and by the star mark.
		/// </summary>
		public virtual void OnSearchTextChanged()
		{
			if (this.ItemsTable == null)
			{
				return;
			}

			var filters = new List<string>();
			if (!string.IsNullOrEmpty(this.SearchText))
			{
				filters.Add("FileName LIKE '*" + EscapeLikeValue(this.SearchText) + "*'");
			}

			if (this.IsStarMarkedView)
			{
				filters.Add("Rating > 0");
			}

			this.ItemsTable.DefaultView.RowFilter = string.Join(" AND ", filters);
		}

		/// <summary>
		/// Brackets the wildcard characters and doubles the quotes, so the text matches as typed.
		/// </summary>
		public static string EscapeLikeValue(string value)
		{
			var escaped = new System.Text.StringBuilder();
			foreach (var c in value)
			{
				if (c == '*' || c == '%' || c == '[' || c == ']')
				{
					escaped.Append('[').Append(c).Append(']');
				}
				else if (c == '\'')
				{
					escaped.Append("''");
				}
				else
				{
					escaped.Append(c);
				}
			}

			return escaped.ToString();
		}

		public void RefreshDefaultView()
		{
			this.OnSearchTextChanged();
			this.UpdateAddFilesViewVisibility();
		}

		/// <summary>
		/// Builds the one-row-per-tag table of the library or playlist shown again.
		/// </summary>
		public virtual void UpdateTagGroupingTable()
		{
			var paths = this.GetPaths(this.SelectedItems.Cast<DataRowView>()).ToList();
			var rowFilter = this.ItemsTable == null ? string.Empty : this.ItemsTable.DefaultView.RowFilter;
			this.ItemsTable = this.SelectedPlaylist != null
				? this.MyContentsDB.GetTagItemsTable(this.SelectedPlaylist.Name, this.SelectedPlaylist.IsSmartPlaylist)
				: this.MyContentsDB.GetTagItemsTable();
			this.ItemsTable.DefaultView.RowFilter = rowFilter;
			this.GroupingChange(paths);
		}

		/// <summary>
		/// Shows the table of the library or of the selected playlist.
		/// </summary>
		public virtual void SetProfitTable()
		{
			var rowFilter = this.ItemsTable == null ? string.Empty : this.ItemsTable.DefaultView.RowFilter;
			this.ItemsTable = this.SelectedPlaylist != null
				? this.MyContentsDB.GetPlaylistItemsTable(this.SelectedPlaylist.Name)
				: this.MyContentsDB.ContentsDataTable;
			this.ItemsTable.DefaultView.RowFilter = rowFilter;
		}

		/// <summary>
		/// Selects again, in the table now shown, the rows of the given paths.
		/// </summary>
		public void GroupingChange(List<string> filePaths)
		{
			this.OnPropertyChanged("ItemsTable");
			this.SelectedItems.Clear();
			foreach (DataRowView row in this.ItemsTable.DefaultView)
			{
				if (filePaths.Contains(this.GetFilePath(row)))
				{
					this.SelectedItems.Add(row);
				}
			}

			this.SelectedItem = this.SelectedItems.Count > 0 ? this.SelectedItems[0] : null;
		}

		public void GroupingChange(string filePath)
		{
			this.GroupingChange(new List<string> { filePath });
		}

		public virtual void ContextMenuOpeningCommand_Execute(object sender)
		{
		}

		public virtual bool OpenCommand_CanExecute(object sender)
		{
			return this.SelectedItem != null;
		}

		public virtual void OpenCommand_Execute(object sender)
		{
		}

		public virtual void ViewPropertiesCommand_Execute(object sender)
		{
		}

		public virtual void DoubleClickCommand_Executed(object sender)
		{
		}

		public virtual void ThumnailViewCheckedCommand_Execute(object sender)
		{
		}

		public virtual void ListViewCheckedCommand_Execute(object sender)
		{
		}

		public virtual void ShowThumbnailViewCommand_Execute(object sender)
		{
		}

		public virtual void ShowListViewCommand_Execute(object sender)
		{
		}

		public virtual void ThumbnailIncreaseSort_Executed()
		{
		}

		public virtual void ThumbnailDecreaseSort_Executed()
		{
		}

		public virtual void AddTagCommand_Execute(object sender)
		{
		}

		public virtual void UpdateCheckedContextMenu(IList items)
		{
		}

		public virtual void AllShareCenter_CurrentSelectionChanged(IAllShareDevice oldDevice, IAllShareDevice newDevice)
		{
		}

		/// <summary>
		/// A completed task ends a pending automated test action with success.
		/// </summary>
		public virtual void TaskProvider_Completed(ITaskProvider obj)
		{
			this.EndBatTest(new ActionResponse());
		}

		/// <summary>
		/// An aborted task, whose source file is missing, ends a pending automated test action.
		/// </summary>
		public virtual void TaskProvider_Aborted(ITaskProvider obj)
		{
			this.EndBatTest(new ActionResponse(), BATErrorCode.FILE_NOT_FOUND);
		}

		public virtual void DeleteVMInstance()
		{
			if (this.Plugin.PluginHost.AllShareCenter != null)
			{
				this.Plugin.PluginHost.AllShareCenter.CurrentSelectionChanged -= this.AllShareCenter_CurrentSelectionChanged;
			}

			this.Plugin.PluginHost.TaskCompleted -= this.TaskProvider_Completed;
			this.Plugin.PluginHost.TaskAborted -= this.TaskProvider_Aborted;

			this.SelectedItems = new ArrayList();
			this.selectedItem = null;
		}

		public void Dispose()
		{
			this.commands.Clear();
		}

		#endregion

		#region Rows

		public string GetFilePath(DataRowView item)
		{
			return item == null ? null : item["FilePath"] as string;
		}

		private IEnumerable<string> GetPaths(IEnumerable<DataRowView> rows)
		{
			return rows.Select(this.GetFilePath).Where(p => p != null).Distinct().ToList();
		}

		/// <summary>
		/// Whether the file exists; with showMessage, a missing file is told to the user.
		/// </summary>
		public bool CheckFileExist(string filePath, bool showMessage = false)
		{
			var exists = !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
			if (!exists && showMessage)
			{
				EvvinorMessageBox.Show(Application.Current.MainWindow, "The file cannot be found: " + filePath, Evvinor.Locale.Resources.Res.MNU_Notice);
			}

			return exists;
		}

		/// <summary>
		/// Sets the value in the library and in every shown row of the file.
		/// </summary>
		public virtual void SetDataRowValue(string filePath, string columnName, object newValue)
		{
			this.MyContentsDB.SetDataRowValue(filePath, columnName, newValue);
			if (this.ItemsTable != null && this.ItemsTable != this.MyContentsDB.ContentsDataTable && this.ItemsTable.Columns.Contains(columnName))
			{
				foreach (DataRow row in this.ItemsTable.Rows)
				{
					if (row.RowState != DataRowState.Deleted && Equals(row["FilePath"], filePath))
					{
						row[columnName] = newValue ?? DBNull.Value;
					}
				}
			}
		}

		public void SetDataRowValue(DataRowView item, string columnName, object newValue)
		{
			this.SetDataRowValue(this.GetFilePath(item), columnName, newValue);
		}

		/// <summary>
		/// Renames the file in its folder, keeping its extension, and moves its rows to the new
		/// path. A taken name or a failed move is told to the user and gives false.
		/// </summary>
		public bool ReplaceFileName(string filePath, string newName, ref string newPath)
		{
			var target = Path.Combine(Path.GetDirectoryName(filePath), newName + Path.GetExtension(filePath));
			if (File.Exists(target))
			{
				EvvinorMessageBox.Show(Application.Current.MainWindow, "A file of that name already exists.", Evvinor.Locale.Resources.Res.MNU_Notice);
				return false;
			}

			try
			{
				File.Move(filePath, target);
			}
			catch (Exception e)
			{
				EvvinorMessageBox.Show(Application.Current.MainWindow, e.Message, Evvinor.Locale.Resources.Res.MNU_Notice);
				return false;
			}

			this.SetDataRowValue(filePath, "FilePath", target);
			newPath = target;
			return true;
		}

		public virtual void MarkStarCommand_Execute(object sender)
		{
			this.ToggleStar(this.SelectedItems.Cast<DataRowView>().ToList());
		}

		public virtual void MarkStarMouseLeftButtonDownCommand_Execute(object sender)
		{
			var row = sender as DataRowView;
			if (row == null && sender is FrameworkElement)
			{
				row = ((FrameworkElement)sender).DataContext as DataRowView;
			}

			if (row != null)
			{
				this.ToggleStar(new List<DataRowView> { row });
			}
		}

		/// <summary>
		/// Stars the rows, or takes the star off when all of them have one.
		/// </summary>
		private void ToggleStar(List<DataRowView> rows)
		{
			var allStarred = rows.All(r => r["Rating"] != DBNull.Value && Convert.ToInt32(r["Rating"]) > 0);
			foreach (var path in this.GetPaths(rows))
			{
				this.SetDataRowValue(path, "Rating", allStarred ? 0 : 1);
			}
		}

		#endregion

		#region Add and delete

		public virtual void AddFilesCommand_Executed()
		{
		}

		public virtual void AddFolderCommand_Executed()
		{
			var dialog = this.Plugin.PluginHost.CommonDialog.FolderDlg;
			if (dialog.ShowDialog())
			{
				this.AddMediaItems(new[] { dialog.SelectedPath }, true, null);
			}
		}

		/// <summary>
		/// Adds a row for each video file not yet in the library, walking folders; with notify,
		/// AddMediaItemsWorkerThreadCompleted follows with the response.
		/// </summary>
		public void AddMediaItems(IEnumerable<string> paths, bool notify, string logFilePath = null, ActionResponse response = null)
		{
			if (!this.Plugin.Dispatcher.CheckAccess())
			{
				this.Plugin.Dispatcher.Invoke(new Action(() => this.AddMediaItems(paths, notify, logFilePath, response)));
				return;
			}

			response = response ?? new ActionResponse();
			var extensions = new HashSet<string>(this.Plugin.PluginHost.FileFormatManager.GetExtensions(EMediaType.Video | EMediaType.OtherVideoFiles), StringComparer.OrdinalIgnoreCase);
			var found = 0;
			foreach (var path in paths.Where(p => !string.IsNullOrEmpty(p)))
			{
				var files = Directory.Exists(path) ? Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories) : new[] { path };
				foreach (var file in files.Where(f => File.Exists(f) && extensions.Contains(Path.GetExtension(f))))
				{
					found++;
					if (this.MyContentsDB.AddItem(Path.GetFullPath(file)))
					{
						this.WriteBATLogMessage(this.Plugin.BatActionID, "Added " + file, logFilePath);
					}
				}
			}

			response.Parameter.ErrorCode = found > 0 ? BATErrorCode.SUCCESS : BATErrorCode.FILE_NOT_FOUND;
			if (notify)
			{
				this.AddMediaItemsWorkerThreadCompleted(response);
			}
			else
			{
				this.UpdateAddFilesViewVisibility();
			}
		}

		public virtual void AddMediaItemsWorkerThreadCompleted(ActionResponse response)
		{
			this.RefreshDefaultView();
		}

		public bool DeleteCommand_CanExecute(object sender)
		{
			return sender is IPluginPlaylist || (this.SelectedItems != null && this.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Deletes the playlist given, else the selected rows from the library or playlist shown.
		/// </summary>
		public void DeleteCommand_Execute(object sender)
		{
			var playlist = sender as IPluginPlaylist;
			if (playlist != null)
			{
				this.DeletePlaylist(playlist);
				return;
			}

			this.DeleteItems(this.GetPaths(this.SelectedItems.Cast<DataRowView>()).ToList(), new ActionResponse());
		}

		private void DeleteItems(List<string> filePaths, ActionResponse response)
		{
			if (!this.Plugin.Dispatcher.CheckAccess())
			{
				this.Plugin.Dispatcher.Invoke(new Action(() => this.DeleteItems(filePaths, response)));
				return;
			}

			response.Parameter.ErrorCode = filePaths.Count > 0 ? BATErrorCode.SUCCESS : BATErrorCode.FILE_NOT_FOUND;
			this.DeleteItemsWorker(filePaths);
			this.DeleteItemsWorkerThreadCompleted(response);
		}

		public virtual void DeleteItemsWorker(object deleteItemsParameter)
		{
			foreach (var filePath in (IEnumerable<string>)deleteItemsParameter)
			{
				this.DelMediaFile(filePath);
			}
		}

		/// <summary>
		/// Takes the file out of the playlist shown, else out of the library; the file stays on disk.
		/// </summary>
		public virtual bool DelMediaFile(string filePath)
		{
			if (this.IsUserPlaylistSelected)
			{
				this.MyContentsDB.DeletePlaylistItem(this.SelectedPlaylist.Name, filePath);
			}
			else
			{
				this.MyContentsDB.DeleteItem(filePath);
			}

			if (this.ItemsTable != this.MyContentsDB.ContentsDataTable)
			{
				foreach (var row in this.ItemsTable.Select().Where(r => Equals(r["FilePath"], filePath)))
				{
					row.Delete();
				}

				this.ItemsTable.AcceptChanges();
			}

			return true;
		}

		public virtual void DeleteItemsWorkerThreadCompleted(ActionResponse response)
		{
			this.SelectedItems.Clear();
			this.SelectedItem = null;
			this.RefreshDefaultView();
		}

		private void UpdateAddFilesViewVisibility()
		{
			var visibility = this.MyContentsDB.ContentsDataTable.Rows.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
			if (this.AddFilesViewVisibility != visibility)
			{
				this.AddFilesViewVisibility = visibility;
			}
		}

		public bool TransferToDeviceMenuMouseDownCommand_CanExecute(object sender)
		{
			return this.SelectedItems != null && this.SelectedItems.Count > 0;
		}

		private void TransferToDevice(IEnumerable<string> filePaths)
		{
			this.Plugin.PluginHost.DeviceTransfer.Transfer(filePaths);
		}

		#endregion

		#region Playlists

		private string GetUniquePlaylistName(string name)
		{
			var unique = name;
			for (var i = 2; this.PlaylistTable.Rows.Find(new object[] { unique, this.MyContentsType }) != null; i++)
			{
				unique = name + " " + i;
			}

			return unique;
		}

		/// <summary>
		/// Adds a playlist under the name, numbered when the name is taken, and lists it in the host.
		/// </summary>
		public IPluginPlaylist AddPlaylist(string name)
		{
			if (!this.Plugin.Dispatcher.CheckAccess())
			{
				return (IPluginPlaylist)this.Plugin.Dispatcher.Invoke(new Func<IPluginPlaylist>(() => this.AddPlaylist(name)));
			}

			name = this.GetUniquePlaylistName(string.IsNullOrEmpty(name) ? "Playlist" : name);
			this.MyContentsDB.AddPlaylist(name, this.MyContentsType, false, null);
			var playlist = new PluginPlaylist(name, false);
			if (this.PlaylistFramework != null)
			{
				this.PlaylistFramework.PlaylistList.Add(playlist);
			}

			return playlist;
		}

		public void AddDefaultPlayList(SmartPlaylistProperty playlist)
		{
			var conditions = string.Join(";", playlist.SmartPlaylistConditionList.Select(c => string.Join("|", c.Condition, c.Compare, c.IsNot, c.Value)));
			this.MyContentsDB.AddPlaylist(playlist.Name, playlist.ContentsType, playlist.IsSmart, conditions);
		}

		private IPluginPlaylist FindPlaylist(string name)
		{
			return this.PlaylistFramework == null ? null : this.PlaylistFramework.PlaylistList.FirstOrDefault(p => p.Name == name);
		}

		public void DeletePlaylist(IPluginPlaylist playlist)
		{
			if (playlist == null)
			{
				return;
			}

			var wasSelected = this.SelectedPlaylist == playlist;
			this.MyContentsDB.DeletePlaylist(playlist.Name, this.MyContentsType);
			if (this.PlaylistFramework != null)
			{
				this.PlaylistFramework.PlaylistList.Remove(playlist);
			}

			if (wasSelected)
			{
				this.OnPluginTreeItemSelected(true);
			}
		}

		/// <summary>
		/// Renames the selected playlist to the name given, or to one the user types.
		/// </summary>
		public void RenamePlaylistCommand_Execute(object sender)
		{
			var playlist = this.SelectedPlaylist;
			if (playlist == null)
			{
				return;
			}

			var newName = sender as string ?? Microsoft.VisualBasic.Interaction.InputBox(Evvinor.Locale.Resources.Res.MNU_EditName, Evvinor.Locale.Resources.Res.MNU_EditName, playlist.Name);
			if (string.IsNullOrWhiteSpace(newName) || newName == playlist.Name)
			{
				return;
			}

			newName = this.GetUniquePlaylistName(newName);
			this.MyContentsDB.RenamePlaylist(playlist.Name, this.MyContentsType, newName);
			playlist.Name = newName;
		}

		/// <summary>
		/// Adds the files to the library and to the playlist; a shown playlist is shown again.
		/// </summary>
		public void AddToPlaylist(IPluginPlaylist playlist, IEnumerable<string> files)
		{
			if (!this.Plugin.Dispatcher.CheckAccess())
			{
				this.Plugin.Dispatcher.Invoke(new Action(() => this.AddToPlaylist(playlist, files)));
				return;
			}

			if (playlist == null || playlist.IsSmartPlaylist)
			{
				return;
			}

			var paths = files.ToList();
			this.AddMediaItems(paths, false);
			foreach (var path in paths.Where(p => this.MyContentsDB.ContentsDataTable.Rows.Find(p) != null))
			{
				this.MyContentsDB.AddPlaylistItem(playlist.Name, path);
			}

			if (this.SelectedPlaylist == playlist)
			{
				this.SetProfitTable();
			}
		}

		/// <summary>
		/// Adds the selected rows to the playlist given, else to a new playlist.
		/// </summary>
		public virtual void AddToPlaylistCommand_Execute(object sender)
		{
			var playlist = sender as IPluginPlaylist ?? this.AddPlaylist(this.NewPlaylistName);
			this.AddToPlaylist(playlist, this.GetPaths(this.SelectedItems.Cast<DataRowView>()));
		}

		private static IEnumerable<string> GetDroppedPaths(object data)
		{
			var dataObject = data as IDataObject;
			if (dataObject != null && dataObject.GetDataPresent(DataFormats.FileDrop))
			{
				return (string[])dataObject.GetData(DataFormats.FileDrop);
			}

			var rows = data as IEnumerable;
			if (rows != null && !(data is string))
			{
				return rows.OfType<DataRowView>().Select(r => r["FilePath"] as string).Concat(rows.OfType<string>()).ToList();
			}

			var row = data as DataRowView;
			return row != null ? new[] { (string)row["FilePath"] } : new string[0];
		}

		public void DragOver(DropInfo dropInfo)
		{
			dropInfo.Effects = GetDroppedPaths(dropInfo.Data).Any() ? DragDropEffects.Copy : DragDropEffects.None;
		}

		public void Drop(DropInfo dropInfo)
		{
			this.AddMediaItems(GetDroppedPaths(dropInfo.Data), true, null);
		}

		public void DragOver(DropInfo dropInfo, IPluginPlaylist playlist)
		{
			dropInfo.Effects = (playlist != null && !playlist.IsSmartPlaylist && GetDroppedPaths(dropInfo.Data).Any()) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		public void Drop(DropInfo dropInfo, IPluginPlaylist playlist)
		{
			this.AddToPlaylist(playlist, GetDroppedPaths(dropInfo.Data));
		}

		/// <summary>
		/// A drag from a playlist carries the playlist's selected rows.
		/// </summary>
		public void StartDrag(DragInfo dragInfo, IPluginPlaylist playlist)
		{
			dragInfo.Data = this.SelectedItems.Cast<DataRowView>().ToList();
			dragInfo.Effects = DragDropEffects.Copy;
		}

		#endregion

		#region Automated test actions

		/// <summary>
		/// Ends the pending automated test action with the response; without one it does nothing.
		/// </summary>
		public virtual void EndBatTest(ActionResponse response)
		{
			var plugin = this.Plugin as PluginBase;
			if (plugin == null || string.IsNullOrEmpty(plugin.BatActionID))
			{
				return;
			}

			plugin.BatResponse = response;
			plugin.BatActionID = null;
		}

		public void WriteBATLogMessage(string actionID, string message, string logFilePath)
		{
			if (!string.IsNullOrEmpty(logFilePath))
			{
				File.AppendAllText(logFilePath, message + Environment.NewLine);
			}
		}

		private void EndBatTest(ActionResponse response, BATErrorCode errorCode)
		{
			response.Parameter.ErrorCode = errorCode;
			this.EndBatTest(response);
		}

		public void BAT_AddList(string playlistName, ActionResponse response)
		{
			if (string.IsNullOrEmpty(playlistName) || this.FindPlaylist(playlistName) != null)
			{
				this.EndBatTest(response, BATErrorCode.FAIL);
				return;
			}

			this.AddPlaylist(playlistName);
			this.EndBatTest(response, BATErrorCode.SUCCESS);
		}

		public void BAT_AddToList(string playlistName, string filePath, ActionResponse response)
		{
			var playlist = this.FindPlaylist(playlistName);
			if (playlist == null || playlist.IsSmartPlaylist || !File.Exists(filePath))
			{
				this.EndBatTest(response, playlist == null ? BATErrorCode.FAIL : BATErrorCode.FILE_NOT_FOUND);
				return;
			}

			this.AddToPlaylist(playlist, new[] { filePath });
			this.EndBatTest(response, BATErrorCode.SUCCESS);
		}

		public void BAT_AddAllToList(string playlistName, ActionResponse response)
		{
			var playlist = this.FindPlaylist(playlistName);
			if (playlist == null || playlist.IsSmartPlaylist)
			{
				this.EndBatTest(response, BATErrorCode.FAIL);
				return;
			}

			var paths = this.MyContentsDB.ContentsDataTable.Rows.Cast<DataRow>().Select(r => (string)r["FilePath"]).ToList();
			this.AddToPlaylist(playlist, paths);
			this.EndBatTest(response, paths.Count > 0 ? BATErrorCode.SUCCESS : BATErrorCode.MOVIE_PLAYLIST_IS_EMPTY);
		}

		public void BAT_DeleteList(string playlistName, ActionResponse response)
		{
			var playlist = this.FindPlaylist(playlistName);
			if (playlist == null)
			{
				this.EndBatTest(response, BATErrorCode.FAIL);
				return;
			}

			this.DeletePlaylist(playlist);
			this.EndBatTest(response, BATErrorCode.SUCCESS);
		}

		public void BAT_Delete(ActionRequest request, ActionResponse response)
		{
			var filePath = request.Parameter.File;
			var paths = new List<string>();
			if (!string.IsNullOrEmpty(filePath) && this.MyContentsDB.ContentsDataTable.Rows.Find(filePath) != null)
			{
				paths.Add(filePath);
			}

			this.DeleteItems(paths, response);
		}

		public void BAT_DeleteAll(ActionRequest request, ActionResponse response)
		{
			this.DeleteItems(this.MyContentsDB.ContentsDataTable.Rows.Cast<DataRow>().Select(r => (string)r["FilePath"]).ToList(), response);
		}

		#endregion
	}
}
