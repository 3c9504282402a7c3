using System;
using System.Windows;
using System.Windows.Controls;
using Evvinor.Host;
using Evvinor.Interface.Framework;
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

			var host = new PluginHost();
			var plugin = new Evvinor.Plugin.VideoManager.VideoManager(host);
			((PluginTree)host.PluginTree).CurrentPlugin = plugin;
			plugin.LoadPlugin();

			var library = new Button { Content = plugin.PluginName, ContextMenu = plugin.ContextMenu };
			var playlists = new ListBox { ItemsSource = plugin.PlaylistList };
			library.Click += (s, e) =>
			{
				playlists.SelectedItem = null;
				plugin.OnPluginTreeItemSelected(true);
			};
			playlists.SelectionChanged += (s, e) =>
			{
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

			// Files dropped on the view are added; files dropped on a playlist go into it.
			plugin.MainView.AllowDrop = true;
			plugin.MainView.Drop += (s, e) => plugin.Drop(new DropInfo(e.Data));
			playlists.AllowDrop = true;
			playlists.Drop += (s, e) =>
			{
				var item = ItemsControl.ContainerFromElement(playlists, (DependencyObject)e.OriginalSource) as ListBoxItem;
				if (item != null)
				{
					plugin.OnDrop(new DropInfo(e.Data), (IPluginPlaylist)item.Content);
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

			window.Closing += (s, e) => e.Cancel = !plugin.IsReadyToClose();
			window.Closed += (s, e) => plugin.Dispose();
			app.Run(window);
		}
	}
}
