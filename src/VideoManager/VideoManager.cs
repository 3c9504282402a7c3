/*
 * Connects the host application to the video library: it creates the view model and the view,
 * forwards host, playlist, drag-and-drop and scripted test calls to the view model, and tears both
 * down when the plugin is unloaded or disposed. Most entry points check PluginMainVM for null and
 * do nothing when it is missing. Unloading splits its work: the main-menu command is removed at
 * once, and the view and view model are released later on the dispatcher. Column headers, widths
 * and the sort member are written to application settings whenever the view is removed or the host
 * asks whether the plugin can close.
 */
using GongSolutions.Wpf.DragDrop;
using Evvinor.Interface.Framework;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace Evvinor.Plugin.VideoManager
{
    /// <summary>
    /// Used by the host both as a plugin and as the source of playlists, so it handles lifecycle
    /// calls and playlist callbacks.
    /// </summary>
    public class VideoManager : PluginBase, IPlaylistFramework
    {        
        public VideoManagerVM PluginMainVM { get; set; }
        /// <summary>
        /// The backing list is created on first read of PlaylistList, so that property never
        /// returns null.
        /// </summary>
        public ObservableCollection<IPluginPlaylist> _playlistList;
        public ObservableCollection<IPluginPlaylist> PlaylistList
        {
            get
            {
                if (this._playlistList == null)
                {
                    this._playlistList = new ObservableCollection<IPluginPlaylist>();
                }

                return this._playlistList;
            }
        }
        public IPluginPlaylist SelectedPlaylist { get; set; }
       
        /// <summary>
        /// Only the view model is built here, with this instance passed in; the view is not created
        /// until LoadPlugin calls SetView.
        /// </summary>
        public VideoManager(IPluginHost pluginHost):base(pluginHost)
        {
            PluginHost = pluginHost;
            PluginName = Evvinor.Locale.Resources.Res.MNU_Video;            
            PluginMainVM = new VideoManagerVM(this);                        
        }

        /// <summary>
        /// The view is created and bound before the view model's load hook runs, and the base load
        /// runs last.
        /// </summary>
        public override void LoadPlugin()
        {
            SetView();
            if (PluginMainVM != null)
            {
                PluginMainVM.OnPluginLoaded();
            }
            base.LoadPlugin();
        }

        /// <summary>
        /// The base unload and the removal of the main-menu command run at once; everything after
        /// that is queued and runs later.
        /// </summary>
        public override void UnloadPlugin()
        {
            base.UnloadPlugin();

            PluginMainVM.UnSetMainMenuCommand();

            // ContextIdle work runs only after the dispatcher has finished higher-priority work
            // such as input and rendering, so the teardown below runs after the current UI
            // activity.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // In full mode the view is kept and the list-box controller stays registered; the
                // view model is still hidden and unloaded in both modes.
                if (PluginHost != null && !PluginHost.IsEvvinorFullMode)
                {
                    RemoveView();
                }

                if (PluginMainVM != null)
                {
                    PluginMainVM.HideMoviePlayer();

                    PluginMainVM.UnloadPlugin();


                    if (PluginHost != null && !PluginHost.IsEvvinorFullMode)
                    {
                        Evvinor.MVVM.ListBoxAttatch.RemoveListBoxController(PluginMainVM);
                    }
                }
            }));            
        }

        /// <summary>
        /// The view is created only once; later loads reuse the existing view and its DataContext.
        /// </summary>
        private void SetView()
        {
            if (MainView == null)
            {
                MainView = new VideoManagerView();                
                MainView.DataContext = PluginMainVM;
            }
        }

        /// <summary>
        /// Columns are saved first, because SaveColumn reads the view and its columns before they
        /// are released below.
        /// </summary>
        private void RemoveView()
        {

            SaveColumn();

            if (PluginMainVM != null)
            {
                PluginMainVM.DeleteVMInstance();
            }

            if (MainView != null)
            {
                (MainView as VideoManagerView).DeleteView();

                // Bindings and the DataContext are cleared so the released view no longer refers
                // to the view model.
                BindingOperations.ClearAllBindings(MainView);

                MainView.DataContext = null;                                
                MainView = null;

                // This forces a collection, waits for pending finalizers, and then collects again,
                // so objects freed by those finalizers are reclaimed in the second pass.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.WaitForFullGCComplete();
                GC.Collect();
            }
        }

        public override void OnPluginTreeItemSelected(bool isSelected)
        {
            base.OnPluginTreeItemSelected(isSelected);

            if (PluginMainVM != null)
            {
                PluginMainVM.OnPluginTreeItemSelected(isSelected);
            }
        }

        /// <summary>
        /// After the view model handles the selection, the drag adorner of the video list is
        /// rebuilt, but only when the view exists.
        /// </summary>
        public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            if (PluginMainVM == null)
            {
                return;
            }

            PluginMainVM.OnPlaylistSelected(playlist, isSelected);

            VideoManagerView view = this.MainView as VideoManagerView;
            if (view != null)
            {
                view.ui_lsvVideoList.CreateGroupTilePanelDragAdorner();
            }       
        }
        
        public void OnDeletePlaylist(IPluginPlaylist playlist)
        {
            if (PluginMainVM != null)
            {
                PluginMainVM.DeleteCommand_Execute(playlist);
            }
        }

        /// <summary>
        /// This callback takes no action for either argument.
        /// </summary>
        public void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName)
        {

        }

        /// <summary>
        /// Returns null when there is no host, so callers must check the player before using it.
        /// </summary>
        public Evvinor.Interface.MainUI.IPlayerControl Player
        {
            get
            {
                if (PluginHost != null)
                {
                    return PluginHost.Player;
                }

                return null;
            }
        }

        public void AddPlaylistItems(IPluginPlaylist playlist, string[] files)
        {
            if (PluginMainVM != null)
            {
                PluginMainVM.AddToPlaylist(playlist, files);
            }
        }

        /// <summary>
        /// Arguments that are not a DropInfo are ignored without any error; Drop below follows the
        /// same rule.
        /// </summary>
        public override void DragOver(object dropInfo)
        {      
            if(dropInfo is DropInfo)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.DragOver(dropInfo as DropInfo);
                }
            }           
        }

        public override void Drop(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                if (PluginMainVM != null)
                {
                    PluginMainVM.Drop(dropInfo as DropInfo);
                }
            }           
        }

        /// <summary>
        /// These playlist overloads accept an untyped argument and pass it on only if it casts to
        /// DropInfo or DragInfo; otherwise nothing happens.
        /// </summary>
        public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
        {
            DropInfo drop = dropInfo as DropInfo;

            if (drop != null && PluginMainVM != null)
            {
                PluginMainVM.DragOver(drop, playlist);
            }
        }

        public void OnDrop(object dropInfo, IPluginPlaylist playlist)
        {
            DropInfo drop = dropInfo as DropInfo;
            if (drop != null && PluginMainVM != null)
            {
                PluginMainVM.Drop(drop, playlist);
            }
        }

        public void OnStartDrag(object dragInfo, IPluginPlaylist playlist)
        {
            DragInfo drag = dragInfo as DragInfo;
            if (drag != null && PluginMainVM != null)
            {
                PluginMainVM.StartDrag(drag, playlist);
            }        
        }

        /// <summary>
        /// Nothing is saved, including the sort member, unless the header setting list already
        /// exists.
        /// </summary>
        private void SaveColumn()
        {
            if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader != null)
            {
                // Both lists are cleared and refilled together from the live columns, so index i
                // in the header list always matches index i in the width list; with no view the
                // stored lists are kept.
                if (VideoManagerView.view != null)
                {                                       
                    Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Clear();
                    Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Clear();
                    foreach (var item in VideoManagerView.view.Columns)
                    {                                                
                        // Columns with no header are skipped and do not add an entry to either
                        // list.
                        if ((item as GridViewColumn).Header != null)
                        {
                            // The stored value is the result of GetResourceName for the displayed
                            // header text, not the text itself.
                            Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add((this.MainView as VideoManagerView).GetResourceName((item as GridViewColumn).Header.ToString()));
                            Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Add((item as GridViewColumn).Width);
                        }                       
                    }
                }
                {
                    // This block runs even when no live column view exists, so the sort member is
                    // still saved in that case.
                    VideoManagerView view = (this.MainView as VideoManagerView);
                    if (view != null)
                    {
                        view.SaveVideoSortMember();
                    }
                    // A failed save is written to the trace output and is not thrown, so unloading
                    // and closing go on.
                    try
                    {
                        Evvinor.Plugin.Properties.Settings.Default.Save();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message + e.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Settings are saved before the base decides whether the plugin may close.
        /// </summary>
        public override bool IsReadyToClose()
        {
            SaveColumn();
            return base.IsReadyToClose();
        }

        /// <summary>
        /// Records the request's action id and action, dispatches the request to the matching
        /// view-model method, and always returns the base result; a missing view model or an
        /// unknown action only skips the dispatch.
        /// </summary>
        public override bool DoBasicTest(ActionRequest request)
        {    
            BatActionID = request.ActionID;
            BatAction = request.Action;

            ActionResponse response = new ActionResponse();
            if (PluginMainVM != null)
            {
                if (request.Action == BATTestAction.AddFolderOrFile)
                {
                    string[] files = null;
                    // Sources are checked in a fixed order: Folder, then FileList, then File. For
                    // example, a request with Folder set and a one-item FileList sends only the
                    // folder, and a request with an empty FileList and a File sends that one file.
                    if (!String.IsNullOrEmpty(request.Parameter.Folder))
                    {
                        files = new string[1];
                        files[0] = request.Parameter.Folder;
                    }
                    else if (request.Parameter.FileList != null && request.Parameter.FileList.Count > 0)
                    {
                        files = new string[request.Parameter.FileList.Count];
                        int i = 0;
                        foreach (string item in request.Parameter.FileList)
                        {
                            files[i] = item;
                            i++;
                        }
                    }
                    else if (!string.IsNullOrEmpty(request.Parameter.File))
                    {
                        files = new string[1];
                        files[0] = request.Parameter.File;
                    }

                    // When no source is given, files stays null and no media is added.
                    if (files != null && files.Length > 0)
                    {
                       PluginMainVM.AddMediaItems(files, true, request.Parameter.LogFilePath, response);
                    }

                }
                else if (request.Action == BATTestAction.ContainsManage)
                {
                    PluginMainVM.BATVideoConvert(request.Parameter.File, request.Parameter.Video, request.Parameter.LogFilePath);
                }
                // New list
                else if (request.Action == BATTestAction.NewList)
                {
                    PluginMainVM.BAT_AddList(request.Parameter.Playlist, response);
                }
                else if (request.Action == BATTestAction.AddToList)
                {
                    PluginMainVM.BAT_AddToList(request.Parameter.Playlist, request.Parameter.File, response);
                }
                else if (request.Action == BATTestAction.AddFolderOrFiletoList)
                {
                    PluginMainVM.BAT_AddAllToList(request.Parameter.Playlist, response);
                }
                else if (request.Action == BATTestAction.DeleteList)
                {
                    // Invoke blocks until the deletion has finished on the UI thread, so the
                    // response is filled in before the base result is returned.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PluginMainVM.BAT_DeleteList(request.Parameter.Playlist, response);
                    }));
                }
                else if (request.Action == BATTestAction.Play)
                {
                    // A Play request with an empty file name is ignored.
                    if (!String.IsNullOrEmpty(request.Parameter.File))
                    {
                        PluginMainVM.BATVideoPlay(request.Parameter.File);
                    }
                }
                else if (request.Action == BATTestAction.Stop)
                {
                    PluginMainVM.BATVideoStop();
                }
                else if (request.Action == BATTestAction.Delete)
                {
                    PluginMainVM.BAT_Delete(request, response);
                }
                else if (request.Action == BATTestAction.DeleteAll)
                {
                    PluginMainVM.BAT_DeleteAll(request, response);
                }
                else if (request.Action == BATTestAction.ShowDuplicatedItems)
                {
                    PluginMainVM.ShowDuplicateItemsCommand_Execute(null);
                }
                else if (request.Action == BATTestAction.ShowAll)
                {
                    PluginMainVM.ShowAllItemsCommand_Execute(null);
                }
            }

            return base.DoBasicTest(request);
        }


        /// <summary>
        /// The base is disposed first; then the view model's instance is deleted before it is
        /// disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (PluginMainVM != null)
            {
                PluginMainVM.DeleteVMInstance();
                PluginMainVM.Dispose();

                Evvinor.MVVM.ListBoxAttatch.RemoveListBoxController(PluginMainVM);


                // Once the reference is cleared, the null checks in every later call skip the view
                // model.
                PluginMainVM = null;               
            }
            // The shared updater instance is disposed even when no view model was present.
            ItemsSourceUpdater.Instance.Dispose();
        }
      
        /// <summary>
        /// Refreshing rebuilds the tag grouping table and sets both flags before the base refresh
        /// runs.
        /// </summary>
        public override void RefreshPlugin()
        {
            if (PluginMainVM != null)
            {
                PluginMainVM.UpdateTagGroupingTable();
                PluginMainVM.IsRefreshed = true;
                PluginMainVM.Sortupdate = true;
            }

            base.RefreshPlugin();            
        }
    }
}
