// Stand-in for the host's popup frame and message box: a popup is shown in a plain window owned
// by the main window, which closes when the popup raises Closed.
using System.Windows;
using System.Windows.Controls;

namespace Evvinor.UI.Dialogs
{
	public delegate void Close();

	public delegate void SetTitle(string title);

	public interface IPopupFrame
	{
		event Close Closed;

		void Close();

		bool DialogResult { get; set; }

		event SetTitle TitleChange;

		void SetTitle(string title);
	}

	public interface IPopupFrameLocationChange
	{
		void LocationChange();
	}

	public interface IPopupFrameDeactivated
	{
		void Deactivated();
	}

	public static class EvvinorPopupFrame
	{
		public static bool? Show(Window owner, UserControl popup, string title)
		{
			if (popup == null)
			{
				return false;
			}

			var window = new Window();
			window.Title = title;
			window.Content = popup;
			window.SizeToContent = SizeToContent.WidthAndHeight;
			if (owner != null && owner.IsVisible)
			{
				window.Owner = owner;
				window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}

			var frame = popup as IPopupFrame;
			if (frame != null)
			{
				frame.Closed += () => window.Close();
				frame.TitleChange += (text) => window.Title = text;
			}

			var moved = popup as IPopupFrameLocationChange;
			if (moved != null)
			{
				window.LocationChanged += (s, e) => moved.LocationChange();
			}

			var deactivated = popup as IPopupFrameDeactivated;
			if (deactivated != null)
			{
				window.Deactivated += (s, e) => deactivated.Deactivated();
			}

			var result = window.ShowDialog();
			window.Content = null;
			return result;
		}
	}

	public static class EvvinorMessageBox
	{
		public static MessageBoxResult Show(Window owner, string message, string caption)
		{
			if (owner != null && owner.IsVisible)
			{
				return MessageBox.Show(owner, message, caption);
			}

			return MessageBox.Show(message, caption);
		}
	}
}
