// Stand-in for the host's plug-in base (Evvinor.Interface.Framework.PluginBase) and playlist
// entry: holds what the host gives a plug-in and records the result of an automated test action.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Evvinor.Interface.Framework
{
	public class PluginBase : IPlugin, IDisposable
	{
		private ContextMenu contextMenu;

		public PluginBase(IPluginHost pluginHost)
		{
			this.PluginHost = pluginHost;
		}

		public IPluginHost PluginHost { get; set; }

		public string PluginName { get; set; }

		public FrameworkElement MainView { get; set; }

		public string PluginTreeIconPath { get; set; }

		public string PluginTreeSelectedIconPath { get; set; }

		public string BatActionID { get; set; }

		public BATTestAction BatAction { get; set; }

		/// <summary>
		/// The response that ended the last automated test action.
		/// </summary>
		public ActionResponse BatResponse { get; set; }

		public ContextMenu ContextMenu
		{
			get
			{
				if (this.contextMenu == null)
				{
					this.contextMenu = new ContextMenu();
				}

				return this.contextMenu;
			}
		}

		public Dispatcher Dispatcher
		{
			get { return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher; }
		}

		public virtual void LoadPlugin()
		{
		}

		public virtual void UnloadPlugin()
		{
		}

		public virtual void OnPluginTreeItemSelected(bool isSelected)
		{
		}

		public virtual void DragOver(object dropInfo)
		{
		}

		public virtual void Drop(object dropInfo)
		{
		}

		public virtual bool IsReadyToClose()
		{
			return true;
		}

		public virtual bool DoBasicTest(ActionRequest request)
		{
			return true;
		}

		public virtual void RefreshPlugin()
		{
		}

		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// A playlist entry of the host's list; it announces a new name.
	/// </summary>
	public class PluginPlaylist : IPluginPlaylist, INotifyPropertyChanged
	{
		private string name;

		public PluginPlaylist(string name, bool isSmartPlaylist)
		{
			this.Name = name;
			this.IsSmartPlaylist = isSmartPlaylist;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string Name
		{
			get { return this.name; }
			set
			{
				this.name = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public bool IsSmartPlaylist { get; private set; }

		public override string ToString()
		{
			return this.Name;
		}
	}
}
