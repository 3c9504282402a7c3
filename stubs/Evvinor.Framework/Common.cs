// Stand-in for the host's Evvinor.Common and Evvinor.MVVM assemblies: media information read
// from the file system and by TagLib#, the view model base and the relay command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Evvinor.Common.Metadata;

namespace Evvinor.Common.Metadata
{
	public class MediaInfoException : Exception
	{
		public enum ErrorCause
		{
			FileNotFound,
			UnsupportedCodecINFile
		}

		public MediaInfoException(ErrorCause cause, string message)
			: base(message)
		{
			this.Cause = cause;
		}

		public ErrorCause Cause { get; private set; }
	}
}

namespace Evvinor.Common.Multimedia
{
	/// <summary>
	/// A media file as the file system tells of it: a missing file cannot be read.
	/// </summary>
	public class EvvinorMediaInfo
	{
		public EvvinorMediaInfo(string filePath)
		{
			if (string.IsNullOrEmpty(filePath) || !new FileInfo(filePath).Exists)
			{
				throw new MediaInfoException(MediaInfoException.ErrorCause.FileNotFound, filePath);
			}
		}
	}

	public class VideoInfo
	{
		public VideoInfo(string filePath)
		{
			this.FilePath = filePath;
		}

		internal string FilePath { get; private set; }

		public string AudioCodec { get; set; }
	}

	public class MediaFileInfo
	{
		/// <summary>
		/// The audio codec TagLib# reads from the file; blank when it cannot read it.
		/// </summary>
		public void GetVideoInfo(ref VideoInfo videoInfo)
		{
			var media = MediaValues.Read(videoInfo.FilePath);
			videoInfo.AudioCodec = (media == null ? null : MediaValues.Codec<TagLib.IAudioCodec>(media)) ?? string.Empty;
		}
	}

	/// <summary>
	/// A file's media values as TagLib# reads them.
	/// </summary>
	internal static class MediaValues
	{
		/// <summary>
		/// The file's length, picture size and codecs; null when TagLib# cannot read the file.
		/// </summary>
		public static TagLib.Properties Read(string filePath)
		{
			try
			{
				using (var file = TagLib.File.Create(filePath))
				{
					return file.Properties;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The description of the file's first codec of the kind, or null.
		/// </summary>
		public static string Codec<T>(TagLib.Properties media) where T : TagLib.ICodec
		{
			return media.Codecs.OfType<T>().Select(c => c.Description).FirstOrDefault();
		}
	}
}

namespace Evvinor.MVVM
{
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	public class RelayCommand : ICommand
	{
		private readonly Action<object> execute;
		private readonly Predicate<object> canExecute;

		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
			this.execute = execute;
			this.canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return this.canExecute == null || this.canExecute(parameter);
		}

		public void Execute(object parameter)
		{
			this.execute(parameter);
		}
	}

	/// <summary>
	/// Keeps a view model's SelectedItems on the selection of the list it is attached to.
	/// </summary>
	public static class ListBoxAttatch
	{
		private static readonly Dictionary<object, ListBox> controllers = new Dictionary<object, ListBox>();

		public static readonly System.Windows.DependencyProperty IsSelectionSyncedProperty =
			System.Windows.DependencyProperty.RegisterAttached("IsSelectionSynced", typeof(bool), typeof(ListBoxAttatch),
				new System.Windows.PropertyMetadata(false, OnIsSelectionSyncedChanged));

		public static bool GetIsSelectionSynced(System.Windows.DependencyObject list)
		{
			return (bool)list.GetValue(IsSelectionSyncedProperty);
		}

		public static void SetIsSelectionSynced(System.Windows.DependencyObject list, bool value)
		{
			list.SetValue(IsSelectionSyncedProperty, value);
		}

		private static void OnIsSelectionSyncedChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var list = o as ListBox;
			if (list != null && (bool)e.NewValue)
			{
				list.DataContextChanged += (s, args) => Attach(list);
				Attach(list);
			}
		}

		private static void Attach(ListBox list)
		{
			var vm = list.DataContext as Evvinor.Plugin.ContentsManagerLib.ContentsManagerBaseVM;
			if (vm != null)
			{
				controllers[vm] = list;
				vm.SelectedItems = list.SelectedItems;
			}
		}

		public static void RemoveListBoxController(object viewModel)
		{
			ListBox list;
			if (viewModel != null && controllers.TryGetValue(viewModel, out list))
			{
				controllers.Remove(viewModel);
				var vm = viewModel as Evvinor.Plugin.ContentsManagerLib.ContentsManagerBaseVM;
				if (vm != null && vm.SelectedItems == list.SelectedItems)
				{
					vm.SelectedItems = new ArrayList();
				}
			}
		}
	}
}
