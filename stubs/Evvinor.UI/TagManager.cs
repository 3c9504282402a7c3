// Stand-in for the host's tag manager view and its popup frame: a text box for the tag and an
// apply button, bound to the tag manager's view model, shown like the other popups.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Evvinor.UI.Dialogs;

namespace Evvinor.UI.Controls
{
	public class TagManagerView : UserControl, IPopupFrame
	{
		public TagManagerView()
		{
			var text = new TextBox { MinWidth = 200, Margin = new Thickness(8) };
			text.SetBinding(TextBox.TextProperty, new Binding("TagText") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
			var apply = new Button { Content = "OK", Margin = new Thickness(8), CommandParameter = this };
			apply.SetBinding(Button.CommandProperty, new Binding("ApplyCommand"));
			var panel = new StackPanel();
			panel.Children.Add(text);
			panel.Children.Add(apply);
			this.Content = panel;
		}

		public event Close Closed;

		public event SetTitle TitleChange;

		public bool DialogResult { get; set; }

		public void Close()
		{
			if (this.Closed != null)
			{
				this.Closed();
			}
		}

		public void SetTitle(string title)
		{
			if (this.TitleChange != null)
			{
				this.TitleChange(title);
			}
		}
	}

	/// <summary>
	/// Shows the tag manager over the main window; the positions are not used.
	/// </summary>
	public static class TagManagerPopupFrame
	{
		public static void Show(Window owner, UserControl view, string title, bool isModal, Point location)
		{
			EvvinorPopupFrame.Show(owner, view, title);
		}

		public static void Show(Window owner, UserControl view, string title, bool isModal, Point location, bool isItemMode, Point itemLocation)
		{
			EvvinorPopupFrame.Show(owner, view, title);
		}
	}
}
