// Stand-in for the host's Evvinor.UI controls: plain WPF controls with the members the plug-in
// uses. The sortable list sorts on a column-header click, the multi-drag list raises
// ApplyGroupingStyle when its view type changes; drag adorners and overlay virtualization are
// not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Evvinor.UI.Dialogs;
using Evvinor.UI.Util;

namespace Evvinor.UI.Controls
{
	public enum SortKind
	{
		First
	}

	public class SortableGridViewColumn : GridViewColumn
	{
		public string HeaderInfo
		{
			get { return this.Header == null ? null : this.Header.ToString(); }
		}

		/// <summary>
		/// The path of the column's display binding, the member a header click sorts on.
		/// </summary>
		public string SortMemberPath
		{
			get
			{
				var binding = this.DisplayMemberBinding as Binding;
				return (binding != null && binding.Path != null) ? binding.Path.Path : null;
			}
		}
	}

	public class SortableListView : ListView
	{
		public struct SortMember
		{
			public string SortName { get; set; }

			public ListSortDirection SortDirection { get; set; }

			public SortKind SortLevel { get; set; }

			public List<string> BaseSortList { get; set; }
		}

		public delegate void SortChanged(object sender, SortMember e);

		public event SortChanged SortChangedEvent;

		private SortMember lastSort;

		public SortableListView()
		{
			this.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(this.OnHeaderClick));
		}

		private void OnHeaderClick(object sender, RoutedEventArgs e)
		{
			var header = e.OriginalSource as GridViewColumnHeader;
			var column = header == null ? null : header.Column as SortableGridViewColumn;
			if (column == null || string.IsNullOrEmpty(column.SortMemberPath))
			{
				return;
			}

			var member = this.lastSort;
			member.SortDirection = (member.SortName == column.SortMemberPath && member.SortDirection == ListSortDirection.Ascending)
				? ListSortDirection.Descending : ListSortDirection.Ascending;
			member.SortName = column.SortMemberPath;
			this.Sort(member, this);

			if (this.SortChangedEvent != null)
			{
				this.SortChangedEvent(this, member);
			}
		}

		/// <summary>
		/// Sorts the list by the member, then by each base member in ascending order.
		/// </summary>
		public void Sort(SortMember member, ListView list)
		{
			if (list == null || string.IsNullOrEmpty(member.SortName))
			{
				return;
			}

			this.lastSort = member;
			list.Items.SortDescriptions.Clear();
			list.Items.SortDescriptions.Add(new SortDescription(member.SortName, member.SortDirection));
			if (member.BaseSortList != null)
			{
				foreach (var name in member.BaseSortList)
				{
					if (name != member.SortName)
					{
						list.Items.SortDescriptions.Add(new SortDescription(name, ListSortDirection.Ascending));
					}
				}
			}
		}
	}

	public class MultiDragListView : SortableListView
	{
		public static readonly DependencyProperty CurrentViewTypeProperty = DependencyProperty.Register(
			"CurrentViewType", typeof(ViewType), typeof(MultiDragListView),
			new FrameworkPropertyMetadata(ViewType.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentViewTypeChanged));

		public static readonly RoutedEvent ApplyGroupingStyleEvent = EventManager.RegisterRoutedEvent(
			"ApplyGroupingStyle", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiDragListView));

		public ViewType CurrentViewType
		{
			get { return (ViewType)this.GetValue(CurrentViewTypeProperty); }
			set { this.SetValue(CurrentViewTypeProperty, value); }
		}

		public event RoutedEventHandler ApplyGroupingStyle
		{
			add { this.AddHandler(ApplyGroupingStyleEvent, value); }
			remove { this.RemoveHandler(ApplyGroupingStyleEvent, value); }
		}

		private static void OnCurrentViewTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var list = (MultiDragListView)o;
			list.RaiseEvent(new RoutedEventArgs(ApplyGroupingStyleEvent, list));
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new MultiDragListViewItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is MultiDragListViewItem;
		}

		public void CreateGroupTilePanelDragAdorner()
		{
		}

		public void SetSelectedItemsByForce(IEnumerable items)
		{
			foreach (var item in items)
			{
				if (!this.SelectedItems.Contains(item))
				{
					this.SelectedItems.Add(item);
				}
			}
		}

		public Point AbsolutePosition(Visual relativeTo, FrameworkElement element)
		{
			return element.TranslatePoint(new Point(), (UIElement)relativeTo);
		}
	}

	public class MultiDragListViewItem : ListViewItem
	{
		public static MultiDragListViewItem CurrentItem { get; set; }

		public bool IsItemChecked { get; set; }
	}

	public class SearchTextBox : TextBox
	{
	}

	public class LenTextBox : TextBox
	{
		public bool ShowBalloon { get; set; }
	}

	public class ImageButton : Button
	{
	}

	public class ImageToggleButton : ToggleButton
	{
	}

	public class Loading : Control
	{
	}

	public interface ISupportListViewOverlayVirtualizer
	{
		void Update(object target, object source);

		object Create();
	}

	public class ListViewOverlayVirtualizer : Control
	{
		public void UpdatePartView()
		{
		}
	}

	public static class ListViewOverlayVirtualizerHelper
	{
		public static readonly DependencyProperty UpdaterProperty = DependencyProperty.RegisterAttached(
			"Updater", typeof(ISupportListViewOverlayVirtualizer), typeof(ListViewOverlayVirtualizerHelper));

		public static readonly DependencyProperty IsOverlayVirtualizationProperty = DependencyProperty.RegisterAttached(
			"IsOverlayVirtualization", typeof(bool), typeof(ListViewOverlayVirtualizerHelper));

		public static void SetUpdater(DependencyObject element, ISupportListViewOverlayVirtualizer updater)
		{
			element.SetValue(UpdaterProperty, updater);
		}

		public static void SetIsOverlayVirtualization(DependencyObject element, bool value)
		{
			element.SetValue(IsOverlayVirtualizationProperty, value);
		}
	}
}
