/*
 * Runs a WPF window around the video plug-in: it builds the host, loads the saved video database
 * and loads the plug-in. It then lays out a device menu, a side bar with the library button and
 * the plug-in's playlists, and the plug-in's main view. The event handlers pass selection, drag
 * and drop on to the plug-in, and the dragged and pressedAt locals they share tell rows dragged
 * out of the view apart from files dropped in from outside. Closing asks the plug-in first, then
 * disposes it and saves the database.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Evvinor.Host;
using Evvinor.Interface.Framework;
using Evvinor.UI.Controls;
using GongSolutions.Wpf.DragDrop;

namespace VideoManagerHost
{
	/// <summary>
	/// Does the host's part: makes the host's services, loads the video plug-in and shows its view
	/// under the host's menu, beside the library entry and the plug-in's playlists.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			var app = new Application();
			var window = new Window { Title = "Video", Width = 1100, Height = 700 };
			app.MainWindow = window;

			// The host's DB keeps its data between starts: the stand-in reads and writes this file.
			var host = new PluginHost();
			// Cast to VideoDB to reach Load and Save; any other type behind host.VideoDB throws
			// InvalidCastException here.
			var database = (VideoDB)host.VideoDB;
			var databaseFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VideoManagerHost", "VideoDB.xml");
			database.Load(databaseFile);
			var plugin = new Evvinor.Plugin.VideoManager.VideoManager(host);
			((PluginTree)host.PluginTree).CurrentPlugin = plugin;
			plugin.LoadPlugin();

			var library = new Button { Content = plugin.PluginName, ContextMenu = plugin.ContextMenu };
			var playlists = new ListBox { ItemsSource = plugin.PlaylistList, DisplayMemberPath = "Name" };
			library.Click += (s, e) =>
			{
				// If a playlist was selected, clearing it raises SelectionChanged, which reports
				// it as unselected and drops the playlist menu before the library is selected.
				playlists.SelectedItem = null;
				plugin.OnPluginTreeItemSelected(true);
			};
			playlists.SelectionChanged += (s, e) =>
			{
				// Removals are reported before additions, so switching from playlist A to B always
				// ends on B's select, not on A's deselect.
				foreach (IPluginPlaylist removed in e.RemovedItems)
				{
					plugin.OnPlaylistSelected(removed, false);
				}

				foreach (IPluginPlaylist added in e.AddedItems)
				{
					plugin.OnPlaylistSelected(added, true);
				}

				var selected = playlists.SelectedItem as IPluginPlaylist;
				playlists.ContextMenu = selected == null ? null
					: (selected.IsSmartPlaylist ? plugin.PluginMainVM.AutoPlaylistContextMenu : plugin.PluginMainVM.UserPlaylistContextMenu);
			};

			// Rows dragged out of the list carry the data the plug-in gives; over a playlist the
			// plug-in tells the effect, and a drop hands it those rows or the file manager's files.
			// Files dropped on the view are added; the host's frame gives the view its background.
			object dragged = null;
			((Control)plugin.MainView).Background = SystemColors.WindowBrush;
			plugin.MainView.AllowDrop = true;
			plugin.MainView.Drop += (s, e) =>
			{
				// Null means the drag came from outside, so rows dragged out of the view and
				// dropped back on it are not added again.
				if (dragged == null)
				{
					plugin.Drop(new DropInfo(e.Data));
				}
			};
			Point? pressedAt = null;
			plugin.MainView.PreviewMouseLeftButtonDown += (s, e) =>
			{
				var row = e.OriginalSource as DependencyObject;
				while (row != null && !(row is MultiDragListViewItem))
				{
					row = VisualTreeHelper.GetParent(row);
				}

				// Kept only when the press landed on a row, found by walking up the visual tree,
				// so drags start only from rows.
				pressedAt = row == null ? (Point?)null : e.GetPosition(plugin.MainView);
			};
			plugin.MainView.PreviewMouseMove += (s, e) =>
			{
				if (pressedAt == null || e.LeftButton != MouseButtonState.Pressed)
				{
					return;
				}

				var moved = e.GetPosition(plugin.MainView) - pressedAt.Value;
				// A move under the system drag distance on both axes is not a drag yet: with
				// thresholds of 4, a move of (3, 2) waits and (5, 0) starts one.
				if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
				{
					return;
				}

				pressedAt = null;
				var drag = new DragInfo(null);
				plugin.OnStartDrag(drag, playlists.SelectedItem as IPluginPlaylist);
				if (drag.Data != null)
				{
					dragged = drag.Data;
					// DoDragDrop blocks until the drop ends, so dragged holds the plug-in's data
					// for the DragOver and Drop handlers only while this drag runs.
					System.Windows.DragDrop.DoDragDrop(plugin.MainView, drag.Data, drag.Effects);
					dragged = null;
				}
			};
			playlists.AllowDrop = true;
			playlists.DragOver += (s, e) =>
			{
				var item = ItemsControl.ContainerFromElement(playlists, (DependencyObject)e.OriginalSource) as ListBoxItem;
				// Rows from this view travel as the plug-in's own object; anything else, such as
				// files from the file manager, arrives as the drag's data object.
				var drop = new DropInfo(dragged ?? e.Data);
				if (item != null)
				{
					plugin.OnDragOver(drop, (IPluginPlaylist)item.Content);
				}

				e.Effects = drop.Effects;
				e.Handled = true;
			};
			playlists.Drop += (s, e) =>
			{
				var item = ItemsControl.ContainerFromElement(playlists, (DependencyObject)e.OriginalSource) as ListBoxItem;
				if (item != null)
				{
					plugin.OnDrop(new DropInfo(dragged ?? e.Data), (IPluginPlaylist)item.Content);
				}
			};

			var side = new DockPanel { Width = 180 };
			DockPanel.SetDock(library, Dock.Top);
			side.Children.Add(library);
			side.Children.Add(playlists);

			var menu = ((MainMenu)host.MainMenu).Menu;
			var devices = new MenuItem { Header = "Device" };
			var television = new MenuItem { Header = "TV" };
			var none = new MenuItem { Header = "None" };
			television.Click += (s, e) => ((AllShareCenter)host.AllShareCenter).CurrentSelectedDevice = new AllShareDevice { ModelName = "TV" };
			none.Click += (s, e) => ((AllShareCenter)host.AllShareCenter).CurrentSelectedDevice = null;
			devices.Items.Add(television);
			devices.Items.Add(none);
			menu.Items.Add(devices);
			var root = new DockPanel();
			DockPanel.SetDock(menu, Dock.Top);
			DockPanel.SetDock(side, Dock.Left);
			root.Children.Add(menu);
			root.Children.Add(side);
			root.Children.Add(plugin.MainView);
			window.Content = root;

			// Closing is cancelled while the plug-in reports it is not ready.
			window.Closing += (s, e) => e.Cancel = !plugin.IsReadyToClose();
			window.Closed += (s, e) =>
			{
				plugin.Dispose();
				// Saved after Dispose, so changes made while the plug-in shuts down are written
				// too.
				database.Save(databaseFile);
			};
			app.Run(window);
		}
	}
}
