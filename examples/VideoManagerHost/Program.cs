using System;
using System.Windows;
using System.Windows.Controls;
using Evvinor.Host;
using Evvinor.Interface.Framework;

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

			var side = new DockPanel { Width = 180 };
			DockPanel.SetDock(library, Dock.Top);
			side.Children.Add(library);
			side.Children.Add(playlists);

			var menu = ((MainMenu)host.MainMenu).Menu;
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
