/*
 * Code-behind for a WPF user control that shows a video list either as a column-based list view or
 * as a grouped thumbnail view. Flag dependency properties are bound two-way to the view model in
 * OnInitialized and act as one-shot signals: when the view model sets one to true, its change
 * callback does the work and sets it back to false. Grouping and sort changes rebuild the group
 * and sort descriptions of the list's items, and ChangeListType swaps styles and overlay
 * virtualization when the view type changes. The column order and widths are stored in application
 * settings as resource-key strings and doubles, rebuilt at start-up and edited from a header
 * context menu. Group header checkboxes are tracked in a list so they stay in step with the list
 * selection, and the static grid view is shared by every instance between load and unload.
 */
namespace Evvinor.Plugin.VideoManager
{
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;
	using System;
	using Evvinor.Common.Multimedia;
	using Evvinor.Interface.Util;
	using Evvinor.Locale.Resources;
	using Evvinor.Plugin.Properties;
	using Evvinor.UI;
	using Evvinor.UI.Controls;
	using Evvinor.UI.Util;

	/// <summary>
	/// VideoManagerView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class VideoManagerView : UserControl
	{
		#region Properties & Fields

		/// <summary>
		/// Sort used in list view. OnInitialized restores it from settings,
		/// ui_lsvVideoList_SortChangedEvent replaces it while the list view is shown, and
		/// SaveVideoSortMember writes it back.
		/// </summary>
		private SortableListView.SortMember ListSortType;
		/// <summary>
		/// Width left in the function bar after the toolbar, search box and view-mode widths and a
		/// further 10 units. It is recomputed in ui_FunctionArea_SizeChanged and decides whether
		/// the scale slider fits.
		/// </summary>
		private double EmptyArea;
		/// <summary>
		/// Number of named columns before the header whose context menu was opened.
		/// ListViewHeader_ContextMenu_Opened sets it, and AddListViewColumn uses it to pick where a
		/// re-shown column goes.
		/// </summary>
		private int currentHederindex;

		/// <summary>
		/// Defaults to false, and its change callback does nothing. The value is only read in
		/// ChangeListType, where a true value leaves the list radio button unchecked after
		/// switching to list view.
		/// </summary>
		public static readonly DependencyProperty ShowDuplicatedProperty = DependencyProperty.Register(
			"ShowDuplicated", typeof(bool), typeof(VideoManagerView), new PropertyMetadata(false, ShowDuplicatedChanged));
		private static void ShowDuplicatedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
		}
		public bool ShowDuplicated
		{
			get { return (bool)GetValue(ShowDuplicatedProperty); }
			set { SetValue(ShowDuplicatedProperty, value); }
		}

		/// <summary>
		/// Each change rebuilds the grouping through ChangeGroupDescription, which returns at once
		/// while the saved view type is list view.
		/// </summary>
		public static readonly DependencyProperty GroupingTypeProperty =
		DependencyProperty.Register("GroupingType", typeof(VideoGroupingKind), typeof(VideoManagerView), new PropertyMetadata(VideoGroupingKind.None, OnGroupingTypeChanged));
		private static void OnGroupingTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null)
				view.ChangeGroupDescription();
		}
		public VideoGroupingKind GroupingType
		{
			get { return (VideoGroupingKind)GetValue(GroupingTypeProperty); }
			set { SetValue(GroupingTypeProperty, value); }
		}

		/// <summary>
		/// Shares the regrouping path with GroupingType. The direction is applied to every sort
		/// description that ChangeGroupDescription adds.
		/// </summary>
		public static readonly DependencyProperty SortTypeProperty =
		DependencyProperty.Register("SortType", typeof(ListSortDirection), typeof(VideoManagerView), new PropertyMetadata(ListSortDirection.Ascending, OnSortTypeChanged));
		private static void OnSortTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null)
				view.ChangeGroupDescription();
		}
		public ListSortDirection SortType
		{
			get { return (ListSortDirection)GetValue(SortTypeProperty); }
			set { SetValue(SortTypeProperty, value); }
		}

		/// <summary>
		/// One-shot refresh signal. Setting it back to false inside the callback raises the
		/// callback again, but the NewValue check stops that second pass, and the two-way binding
		/// pushes the false back to the view model.
		/// </summary>
		public static readonly DependencyProperty IsRefreshedProperty =
			DependencyProperty.Register("IsRefreshed", typeof(bool), typeof(VideoManagerView), new PropertyMetadata(false, OnRefreshed));
		private static void OnRefreshed(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null && (bool)e.NewValue)
			{
				// Re-reads every item, then rebuilds the drag adorner of the group tile panel so
				// it matches the refreshed items.
				view.ui_lsvVideoList.Items.Refresh();
				view.ui_lsvVideoList.CreateGroupTilePanelDragAdorner();
				view.IsRefreshed = false;
			}
		}
		public bool IsRefreshed
		{
			get { return (bool)GetValue(IsRefreshedProperty); }
			set { SetValue(IsRefreshedProperty, value); }
		}

		/// <summary>
		/// Defaults to Collapsed. While it is Visible, ChangeListType returns at once, so the view
		/// type cannot change behind the add-files view.
		/// </summary>
		public static readonly DependencyProperty AddFilesViewVisibilityProperty =
			DependencyProperty.Register("AddFilesViewVisibility", typeof(Visibility), typeof(VideoManagerView), new PropertyMetadata(Visibility.Collapsed, AddFilesViewVisibilityChanged));
		public Visibility AddFilesViewVisibility
		{
			get { return (Visibility)GetValue(AddFilesViewVisibilityProperty); }
			set { SetValue(AddFilesViewVisibilityProperty, value); }
		}

		/// <summary>
		/// Runs when the add-files view stops being visible and always ends in thumbnail view. If
		/// the saved type is list view, the control is switched directly without ChangeListType, so
		/// prevListViewKind and the list style are left as they were. Otherwise the switch goes
		/// through ChangeListType.
		/// </summary>
		private static void AddFilesViewVisibilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if ((view != null) && (e.NewValue != e.OldValue) && (((Visibility)e.NewValue) != Visibility.Visible))
			{
				// The saved setting holds the view type as a byte, so it is cast through byte into
				// the enum.
				ViewType currentViewType = (ViewType)(byte)Evvinor.Plugin.Properties.Settings.Default.VideoListViewType;

				if (currentViewType == ViewType.ListView)
				{
					view.ui_rdbThumbnail.IsChecked = true;
					view.ui_lsvVideoList.CurrentViewType = ViewType.Thumbnail;
					view.ui_scale_slider.Visibility = Visibility.Visible;
				}
				else
				{
					view.ui_rdbThumbnail.IsChecked = true;
					view.ChangeListType(ViewType.Thumbnail);
				}
			}
		}

		/// <summary>
		/// Group Checkbox와 List View가 동기화 되도록 Group Checkbox 리스트를 유지한다.
		/// </summary>
		private List<CheckBox> groupCheckBoxList { get; set; }

        /// <summary>
        /// Static, so every instance shares one grid view. OnInitialized and Loaded take it from
        /// resources when it is null, Unloaded and DeleteView set it to null, and the add and
        /// remove handler methods hook its Columns collection.
        /// </summary>
        public static GridView view { get; set; }


		/// <summary>
		/// The callback runs on every change, but IsNeedListViewRefreshBack only acts when the new
		/// value is true.
		/// </summary>
		public static readonly DependencyProperty IsNeedListViewRefreshProperty =
			DependencyProperty.Register("IsNeedListViewRefresh", typeof(bool), typeof(VideoManagerView), new PropertyMetadata(false, IsNeedListViewRefreshCall));
		private static void IsNeedListViewRefreshCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null)
				view.IsNeedListViewRefreshBack();
		}
		public bool IsNeedListViewRefresh
		{
			get { return (bool)GetValue(IsNeedListViewRefreshProperty); }
			set { SetValue(IsNeedListViewRefreshProperty, value); }
		}
		/// <summary>
		/// Refreshes the items and then resets the flag. The reset raises the callback once more,
		/// and this method then does nothing because the flag is false.
		/// </summary>
		public void IsNeedListViewRefreshBack()
		{
			if (IsNeedListViewRefresh)
			{
				ui_lsvVideoList.Items.Refresh();
				IsNeedListViewRefresh = false;
			}
		}


		/// <summary>
		/// Bound to the view model's AddFileFinished path rather than a property of the same name.
		/// A true value is reset to false and keyboard focus moves to the list, for example after a
		/// batch of files has been added.
		/// </summary>
		public static readonly DependencyProperty VideoAddFinishProperty =
		DependencyProperty.Register("VideoAddFinish", typeof(bool), typeof(VideoManagerView), new PropertyMetadata(false, VideoAddFinishPropertyChanged));
		private static void VideoAddFinishPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null && view.VideoAddFinish == true)
			{
				view.VideoAddFinish = false;
				view.ui_lsvVideoList.Focus();
			}
		}
		public bool VideoAddFinish
		{
			get { return (bool)GetValue(VideoAddFinishProperty); }
			set { SetValue(VideoAddFinishProperty, value); }
		}

		/// <summary>
		/// One-shot request to reapply sorting. The real work is in SortupdateBack.
		/// </summary>
		public static readonly DependencyProperty SortupdateProperty =
			DependencyProperty.Register("Sortupdate", typeof(bool), typeof(VideoManagerView), new PropertyMetadata(false, SortupdateCall));
		private static void SortupdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as VideoManagerView;
			if (view != null)
				view.SortupdateBack();
		}
		public bool Sortupdate
		{
			get { return (bool)GetValue(SortupdateProperty); }
			set { SetValue(SortupdateProperty, value); }
		}
		/// <summary>
		/// When the no-video panel is shown, the flag is cleared and nothing is sorted. In list
		/// view the saved ListSortType is applied through a dispatcher call at Render priority, so
		/// it runs after this callback returns. In thumbnail view the grouping is rebuilt at once.
		/// In every case that gets past the first checks, the flag is reset at the end.
		/// </summary>
		public void SortupdateBack()
		{
			if (pnl_NoVideoContent.Visibility == Visibility.Visible)
			{
				Sortupdate = false;
				return;
			}
			if (Sortupdate == false)
				return;


			if (ui_lsvVideoList.CurrentViewType == ViewType.ListView)
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate
				{
					this.ui_lsvVideoList.Sort(this.ListSortType, this.ui_lsvVideoList);
				}));
			}
			else if (ui_lsvVideoList.CurrentViewType == ViewType.Thumbnail)
			{
				ChangeGroupDescription();
			}

			Sortupdate = false;
		}

		/// <summary>
		/// The four converter properties return the same instances each time.
		/// ChangeGroupDescription passes them to PropertyGroupDescription to turn DateCreated or
		/// FilePath into group keys.
		/// </summary>
		public Evvinor.UI.Util.GroupingTypeToDayConverter DayConverter { get { return _DayConverter; } }

		public Evvinor.UI.Util.GroupingTypeToMonthConverter MonthConverter { get { return  _MonthConverter; } }

		public Evvinor.UI.Util.GroupingTypeToYearConverter YearConverter { get { return _YearConverter; } }

		public Evvinor.UI.Util.GroupingTypeToFolderConverter FolderConverter { get { return _FolderConverter; } }

		/// <summary>
		/// Last view type that ChangeListType applied. It starts as Unknown, so the first call with
		/// any real type goes through, and later calls with the same type return early.
		/// </summary>
		private ViewType prevListViewKind = ViewType.Unknown;
		public Evvinor.UI.Util.GroupingTypeToDayConverter _DayConverter = new GroupingTypeToDayConverter();
		public Evvinor.UI.Util.GroupingTypeToMonthConverter _MonthConverter = new GroupingTypeToMonthConverter();
		public Evvinor.UI.Util.GroupingTypeToYearConverter _YearConverter = new GroupingTypeToYearConverter();
		public Evvinor.UI.Util.GroupingTypeToFolderConverter _FolderConverter = new GroupingTypeToFolderConverter();

		/// <summary>
		/// Columns currently hidden from the grid view. They are kept here so AddListViewColumn can
		/// show them again with their templates intact.
		/// </summary>
		private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();

		#endregion Properties & Fields

		#region Constructors

		/// <summary>
		/// The Loaded and Unloaded handlers attach and detach the list's event handlers, so those
		/// handlers are only wired while the control is in the visual tree.
		/// </summary>
		public VideoManagerView()
		{
			this.InitializeComponent();

			this.Loaded += VideoManagerView_Loaded;
			this.Unloaded += VideoManagerView_UnLoaded;
		}

		/// <summary>
		/// Order matters: the column layout is built first, then the sort is restored from
		/// settings, then the flag properties are bound to the DataContext, and only then is the
		/// view model's table checked.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			InitVideoListView();

			// Base sort keys handed to the sortable list together with the primary sort.
			System.Collections.Generic.List<string> BaseSortList = new List<string>();
			BaseSortList.Add("FileName");
			BaseSortList.Add("DateCreated");
			BaseSortList.Add("FileSize");

			// Saved sort layout: index 0 is the direction text, where "Ascending" means ascending
			// and any other text means descending, and index 1 is the sort name. Null entries fall
			// back to ascending and "FileName". SaveVideoSortMember writes the same layout.
			if (Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp != null)
			{
				if (Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp[0] != null)
				{
					if (Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp[0].ToString() == "Ascending")
					{
						this.ListSortType.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						this.ListSortType.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					this.ListSortType.SortDirection = ListSortDirection.Ascending;
				}

				if (Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp[1] != null)
				{
					this.ListSortType.SortName = Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp[1].ToString();
				}
				else
				{
					this.ListSortType.SortName = "FileName";
				}
			}
			else
			{
				this.ListSortType.SortDirection = ListSortDirection.Ascending;
				this.ListSortType.SortName = "FileName";
			}

			this.ListSortType.SortLevel = SortKind.First;
			this.ListSortType.BaseSortList = BaseSortList;

			// These bindings have a path but no source, so they resolve against the DataContext.
			// They are TwoWay so that the callbacks' resets to false reach the view model.
			var groupingTypeBinding = new Binding("GroupingType");
			groupingTypeBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(GroupingTypeProperty, groupingTypeBinding);

			var sortTypeBinding = new Binding("SortType");
			sortTypeBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(SortTypeProperty, sortTypeBinding);

			var refreshedBinding = new Binding("IsRefreshed");
			refreshedBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(IsRefreshedProperty, refreshedBinding);

			var listViewRefreshBinding = new Binding("IsNeedListViewRefresh");
			listViewRefreshBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(IsNeedListViewRefreshProperty, listViewRefreshBinding);

			var sortupdateBinding = new Binding("Sortupdate");
			sortupdateBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(SortupdateProperty, sortupdateBinding);

			var addFilesViewBinding = new Binding("AddFilesViewVisibility");
			addFilesViewBinding.Mode = BindingMode.Default;
			this.SetBinding(AddFilesViewVisibilityProperty, addFilesViewBinding);

			// The path differs from the property name: the view model's AddFileFinished drives
			// VideoAddFinish.
			var addFileFinishedBinding = new Binding("AddFileFinished");
			addFileFinishedBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(VideoAddFinishProperty, addFileFinishedBinding);

			var showDuplicatedBinding = new Binding("ShowDuplicated");
			showDuplicatedBinding.Mode = BindingMode.TwoWay;
			this.SetBinding(ShowDuplicatedProperty, showDuplicatedBinding);

			// Registers the shared ItemsSourceUpdater instance with the overlay virtualization
			// helper for this list. DeleteView disposes the same instance.
			ListViewOverlayVirtualizerHelper.SetUpdater(ui_lsvVideoList, ItemsSourceUpdater.Instance);

			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null && vmvm.ItemsTable != null && vmvm.ItemsTable.DefaultView != null)
			{
				// With an empty table at start-up, the view type cannot be applied yet.
				// DefaultView_ListChanged waits for the first change, applies it and then detaches
				// itself.
				if (vmvm.ItemsTable.DefaultView.Count == 0)
					vmvm.ItemsTable.DefaultView.ListChanged += new System.ComponentModel.ListChangedEventHandler(DefaultView_ListChanged);

				// The two radio buttons mirror the view model's favourites-only state, and exactly
				// one of them is checked.
				if (vmvm.IsStarMarkedView == true)
				{
					ui_rdbViewAll.IsChecked = false;
					ui_rdbViewFavorite.IsChecked = true;
				}
				else
				{
					ui_rdbViewAll.IsChecked = true;
					ui_rdbViewFavorite.IsChecked = false;
				}
			}

            view = FindResource("ui_lsvGridView") as GridView;
		}


		/// <summary>
		/// Attaches the list handlers and the column-change hook. Each call must be matched by
		/// RemoveEventHandler, otherwise handlers would be added twice on the next load.
		/// </summary>
		private void AddEventHandler()
		{
			ui_lsvVideoList.PreviewMouseDown += new MouseButtonEventHandler(ui_lsvVideoList_PreviewMouseDown);
			ui_lsvVideoList.PreviewMouseUp += new MouseButtonEventHandler(ui_lsvVideoList_PreviewMouseUp);
			ui_lsvVideoList.PreviewKeyDown += new KeyEventHandler(ui_lsvVideoList_PreviewKeyDown);
			ui_lsvVideoList.SelectionChanged += new SelectionChangedEventHandler(ui_lsvVideoList_SelectionChanged);
			ui_lsvVideoList.SortChangedEvent += new SortableListView.SortChanged(ui_lsvVideoList_SortChangedEvent);
			ui_lsvVideoList.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ui_lsvVideoList_IsEnabledChanged);
			ui_lsvVideoList.MouseDoubleClick += new MouseButtonEventHandler(ui_lsvVideoList_MouseDoubleClick);

			if (view != null)
			{
				view.Columns.CollectionChanged += Columns_CollectionChanged;
			}
		}

		private void RemoveEventHandler()
		{
			// Each removal builds a new delegate for the same method on the same instance.
			// Delegates compare by target and method, so this removes the handler that
			// AddEventHandler added.
			ui_lsvVideoList.PreviewMouseDown -= new MouseButtonEventHandler(ui_lsvVideoList_PreviewMouseDown);
			ui_lsvVideoList.PreviewMouseUp -= new MouseButtonEventHandler(ui_lsvVideoList_PreviewMouseUp);
			ui_lsvVideoList.PreviewKeyDown -= new KeyEventHandler(ui_lsvVideoList_PreviewKeyDown);
			ui_lsvVideoList.SelectionChanged -= new SelectionChangedEventHandler(ui_lsvVideoList_SelectionChanged);
			ui_lsvVideoList.SortChangedEvent -= new SortableListView.SortChanged(ui_lsvVideoList_SortChangedEvent);
			ui_lsvVideoList.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(ui_lsvVideoList_IsEnabledChanged);
			ui_lsvVideoList.MouseDoubleClick -= new MouseButtonEventHandler(ui_lsvVideoList_MouseDoubleClick);

			if (view != null)
			{
				view.Columns.CollectionChanged -= Columns_CollectionChanged;
			}
		}

		private void VideoManagerView_Loaded(object sender, RoutedEventArgs e)
		{
			// Unload clears the shared grid view, so a view loaded again takes it back here.
			if (view == null)
				view = FindResource("ui_lsvGridView") as GridView;
			// Handlers are attached after the grid view is fetched again, so the Columns hook is
			// attached to the live grid view.
			AddEventHandler();

			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
				vmvm.VideoManagerViewLoadedCommand.Execute(null);

			// Lets the overlay list view refresh its parts against the columns as they are now.
			ui_OverLayListView.UpdatePartView();
		}

		private void VideoManagerView_UnLoaded(object sender, RoutedEventArgs e)
		{
			// Detaches handlers before the shared grid view is set to null, because
			// RemoveEventHandler needs the grid view to unhook Columns.
			RemoveEventHandler();
			view = null;
			MultiDragListViewItem.CurrentItem = null;
			// The group checkbox list is dropped here. GroupCheckBox_Loaded creates it again when
			// grouped headers are realised.
			if (groupCheckBoxList != null)
				groupCheckBoxList.Clear();
			groupCheckBoxList = null;
		}

		/// <summary>
		/// Group 정보 변경에 의한 Group Description 수정
		/// </summary>
		private void ChangeGroupDescription()
		{
			// Grouping only applies to the thumbnail layout, so nothing changes while the saved
			// type is list view.
			if (Evvinor.Plugin.Properties.Settings.Default.VideoListViewType == (byte)ViewType.ListView)
				return;

			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			// The current selection is kept so its new position can be given back to the view
			// model after regrouping.
			var selectedItem = vmvm.SelectedItem;
			if (ui_lsvVideoList.Items != null)
			{
				// Both collections are cleared and every grouping radio button is unchecked, then
				// at most one pair and one button are set for the chosen kind. With
				// VideoGroupingKind.None the items end up ungrouped and unsorted.
				ui_lsvVideoList.Items.GroupDescriptions.Clear();
				ui_lsvVideoList.Items.SortDescriptions.Clear();
				ui_rdbDate.IsChecked = false;
				ui_rdbMonth.IsChecked = false;
				ui_rdbYear.IsChecked = false;
				ui_rdbTag.IsChecked = false;
				ui_rdbFolder.IsChecked = false;

				if (GroupingType == VideoGroupingKind.Day)
				{
					// Items are sorted by the same property they are grouped by, so the groups
					// appear in SortType order.
					ui_lsvVideoList.Items.GroupDescriptions.Add(new PropertyGroupDescription("DateCreated", DayConverter));
					ui_lsvVideoList.Items.SortDescriptions.Add(new SortDescription("DateCreated", SortType));
					ui_rdbDate.IsChecked = true;
				}
				else if (GroupingType == VideoGroupingKind.Month)
				{
					ui_lsvVideoList.Items.GroupDescriptions.Add(new PropertyGroupDescription("DateCreated", MonthConverter));
					ui_lsvVideoList.Items.SortDescriptions.Add(new SortDescription("DateCreated", SortType));
					ui_rdbMonth.IsChecked = true;
				}
				else if (GroupingType == VideoGroupingKind.Year)
				{
					ui_lsvVideoList.Items.GroupDescriptions.Add(new PropertyGroupDescription("DateCreated", YearConverter));
					ui_lsvVideoList.Items.SortDescriptions.Add(new SortDescription("DateCreated", SortType));
					ui_rdbYear.IsChecked = true;
				}
				else if (GroupingType == VideoGroupingKind.Tag)
				{
					// Tags are grouped by the raw Keyword value with no converter.
					ui_lsvVideoList.Items.GroupDescriptions.Add(new PropertyGroupDescription("Keyword"));
					ui_lsvVideoList.Items.SortDescriptions.Add(new SortDescription("Keyword", SortType));
					ui_rdbTag.IsChecked = true;
				}
				else if (GroupingType == VideoGroupingKind.Folder)
				{
					ui_lsvVideoList.Items.GroupDescriptions.Add(new PropertyGroupDescription("FilePath", FolderConverter));
					ui_lsvVideoList.Items.SortDescriptions.Add(new SortDescription("FilePath", SortType));
					ui_rdbFolder.IsChecked = true;
				}

				// Regrouping rebuilds the group panels, so the drag adorner is created again for
				// them.
				ui_lsvVideoList.CreateGroupTilePanelDragAdorner();
			}

			// ItemCollection.IndexOf returns -1 when the item is not in the list, for example when
			// nothing was selected.
			int selectedIndex = ui_lsvVideoList.Items.IndexOf(selectedItem);

			vmvm.SelectedIndex = selectedIndex;
		}


		/// <summary>
		/// Any change to the column set, such as an add, remove or move, refreshes the overlay
		/// parts so they follow the grid.
		/// </summary>
		void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			ui_OverLayListView.UpdatePartView();
		}

		private void OnApplyGroupingStyle(object sender, RoutedEventArgs e)
		{
			// ChangeListType returns at once when the type equals the last one applied, so this
			// only changes the layout when CurrentViewType differs from prevListViewKind.
			ChangeListType(ui_lsvVideoList.CurrentViewType);

			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
				vmvm.ApplyGroupingStyleCommand.Execute(null);
		}

		/// <summary>
		/// One-shot handler: it unhooks itself on the first list change and then applies the
		/// current view type now that rows exist.
		/// </summary>
		void DefaultView_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;

			if (vmvm != null && vmvm.ItemsTable != null && vmvm.ItemsTable.DefaultView != null)
			{
				vmvm.ItemsTable.DefaultView.ListChanged -= new System.ComponentModel.ListChangedEventHandler(DefaultView_ListChanged);

				ChangeListType(ui_lsvVideoList.CurrentViewType);
			}
		}

		/// <summary>
		/// Turns the saved resource keys into localized header texts in saved order. Unknown keys
		/// are skipped, so the result can be shorter than the saved list. For example, the keys for
		/// file name and rating give the file-name text followed by the rating text.
		/// </summary>
		private ArrayList GetHeaders()
		{
			ArrayList headerList = new ArrayList();
			foreach (object headerInfo in Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader)
			{
				if (headerInfo.ToString() == "Res.MNU_FileName")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_FileName);
				}
				else if (headerInfo.ToString() == "Res.MNU_Rating")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_Rating);
				}
				else if (headerInfo.ToString() == "Res.MNU_PlayingTime")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_PlayingTime);
				}
				else if (headerInfo.ToString() == "Res.MNU_CreateDate")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_CreateDate);
				}
				else if (headerInfo.ToString() == "Res.MNU_EditDate")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_EditDate);
				}
				else if (headerInfo.ToString() == "Res.MNU_PodcastFileSize")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_PodcastFileSize);
				}
				else if (headerInfo.ToString() == "Res.MNU_Resolution")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_Resolution);
				}
				else if (headerInfo.ToString() == "Res.MSG_Tag")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MSG_Tag);
				}
				else if (headerInfo.ToString() == "Res.MNU_FileFormat")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_FileFormat);
				}
				else if (headerInfo.ToString() == "Res.MNU_LastPlayDate")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_LastPlayDate);
				}
				else if (headerInfo.ToString() == "Res.MNU_ShootingDate")
				{
					headerList.Add(Evvinor.Locale.Resources.Res.MNU_ShootingDate);
				}
			}

			return headerList;
		}

		/// <summary>
		/// Inverse of GetHeaders: it finds the resource key for a localized header text. Texts that
		/// match no key give an empty string, and if two resources share one text, the first key in
		/// the chain wins.
		/// </summary>
		public string GetResourceName(string strHeaderInfo)
		{
			if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_FileName)
			{
				return "Res.MNU_FileName";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_Rating)
			{
				return "Res.MNU_Rating";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_PlayingTime)
			{
				return "Res.MNU_PlayingTime";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_CreateDate)
			{
				return "Res.MNU_CreateDate";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_EditDate)
			{
				return "Res.MNU_EditDate";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_PodcastFileSize)
			{
				return "Res.MNU_PodcastFileSize";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_Resolution)
			{
				return "Res.MNU_Resolution";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MSG_Tag)
			{
				return "Res.MSG_Tag";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_FileFormat)
			{
				return "Res.MNU_FileFormat";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_LastPlayDate)
			{
				return "Res.MNU_LastPlayDate";
			}
			else if (strHeaderInfo == Evvinor.Locale.Resources.Res.MNU_ShootingDate)
			{
				return "Res.MNU_ShootingDate";
			}

			return "";
		}

		private void InitVideoListView()
		{
			// When the list already has a View, the saved column keys are replaced with the
			// default seven-column order, so any saved order is not used on this path.
			if (ui_lsvVideoList.View != null)
			{
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader = new ArrayList();

				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_FileName");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PlayingTime");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Resolution");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_ShootingDate");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_EditDate");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PodcastFileSize");
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Rating");
			}

			// Falls back to the resource here because this can run before Loaded has taken the
			// shared grid view.
			if (view == null)
				view = this.FindResource("ui_lsvGridView") as GridView;

			if (view != null)
			{
				// An empty or missing key list falls back to the same default seven columns.
				if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader == null || Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Count <= 0)
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader = new ArrayList();

					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_FileName");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PlayingTime");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Resolution");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_ShootingDate");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_EditDate");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PodcastFileSize");
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Rating");
				}

				if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize == null)
				{
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize = new ArrayList();
				}

				// Each column gets a target position. Null-header columns keep their current
				// index, and a named column goes to its position in headerList plus the number of
				// null-header columns seen so far. Named columns not in headerList are moved to
				// columnList. For example, columns [null, FileName, Rating, Tag] with headers
				// [FileName, Rating] map to 0, 1 and 2, and Tag is hidden.
				ArrayList headerList = GetHeaders();
				Dictionary<int, object> dic = new Dictionary<int, object>();
				int emptyHeaderCount = 0;

				bool isAddOrUpdated;
				int headerListIndex;
				string headerInfo;
				int idx;
				foreach (SortableGridViewColumn column in view.Columns)
				{
					isAddOrUpdated = false;
					if (column.Header == null)
					{
						idx = view.Columns.IndexOf(column);
						dic.Add(idx, column);
						emptyHeaderCount++;
					}
					else
					{
						headerInfo = column.Header.ToString();
						foreach (object hinfo in headerList)
						{
							if (headerInfo.Equals(hinfo.ToString()))
							{
								headerListIndex = headerList.IndexOf(headerInfo);
								dic.Add(headerListIndex + emptyHeaderCount, column);
								isAddOrUpdated = true;
								break;
							}
						}

						if (!isAddOrUpdated)
						{
							columnList.Add(column);
						}
					}
				}

				foreach (SortableGridViewColumn column in columnList)
				{
					view.Columns.Remove(column);
				}

				// The grid is cleared and refilled in key order from 0 up to the number of mapped
				// columns minus one. Missing keys are skipped.
				int columnCount = dic.Count;
				view.Columns.Clear();

				for (idx = 0; idx < columnCount; idx++)
				{
					if (dic.ContainsKey(idx))
					{
						view.Columns.Add(dic[idx] as SortableGridViewColumn);
					}
				}

				// With no saved widths, the current widths of the named columns are recorded in
				// grid order. Otherwise each named column takes the saved width at its grid index
				// minus the null-header columns before it.
				if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Count == 0)
				{
					foreach (var column in view.Columns)
					{
						if ((column as SortableGridViewColumn).Header != null)
						{
							Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Add((column as SortableGridViewColumn).Width);
						}
					}
				}
				else
				{
					emptyHeaderCount = 0;
					foreach (var column in view.Columns)
					{
						if ((column as SortableGridViewColumn).Header == null)
						{
							emptyHeaderCount++;
							continue;
						}

						idx = view.Columns.IndexOf(column);

						// A column whose offset index is past the saved widths, or below zero,
						// keeps its width. It also raises the offset, which shifts the lookup for
						// the columns after it. For example, [null, FileName, Rating] with saved
						// widths [250, 40] gives FileName 250 and Rating 40.
						if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Count <= idx - emptyHeaderCount)
						{
							emptyHeaderCount++;
							continue;
						}
						else if (idx - emptyHeaderCount < 0)
						{
							emptyHeaderCount++;
							continue;
						}
						else
						{
							(column as SortableGridViewColumn).Width = (double)Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize[idx - emptyHeaderCount];
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows a hidden column again by its header text. Nothing happens when the list's View is
		/// not a GridView, when the column is already shown, or when no hidden column matches.
		/// </summary>
		private void AddListViewColumn(string headerName)
		{
			GridView currentView = null;

			if (ui_lsvVideoList != null && (ui_lsvVideoList.View != null))
			{
				currentView = ui_lsvVideoList.View as GridView;
			}

			if (currentView == null)
			{
				return;
			}

			bool isExist = false;
			foreach (SortableGridViewColumn column in currentView.Columns)
			{
				if (column.Header != null && headerName.Equals(column.Header.ToString()))
				{
					isExist = true;
					break;
				}
			}

			if (isExist)
			{
				return;
			}

			SortableGridViewColumn targetColumn = null;
			foreach (SortableGridViewColumn column in columnList)
			{
				if (headerName.Equals(column.Header.ToString()))
				{
					targetColumn = column;
					break;
				}
			}
			if (targetColumn != null)
			{
				// The column keeps its last laid-out width when that is a real positive number,
				// and gets 100 otherwise.
				if (double.IsNaN(targetColumn.ActualWidth) == false && targetColumn.ActualWidth > 0)
					targetColumn.Width = targetColumn.ActualWidth;
				else
					targetColumn.Width = 100;

				// The position comes from the header that was right-clicked. Positions below 3
				// insert at grid index 3 and settings index 1. Higher positions insert at that
				// grid index and one less in settings, so 5 gives grid 5 and settings 4.
				if (currentHederindex < 0)
				{
					currentView.Columns.Add(targetColumn);
					Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add(GetResourceName(targetColumn.HeaderInfo));
				}
				else
				{
					try
					{
						if (currentHederindex < 3)
						{
							currentView.Columns.Insert(3, targetColumn);
							Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Insert(1, GetResourceName(targetColumn.HeaderInfo));
						}
						else
						{
							currentView.Columns.Insert(currentHederindex, targetColumn);
							Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Insert(currentHederindex - 1, GetResourceName(targetColumn.HeaderInfo));
						}
					}
					catch
					{

					}
				}

				// The column is no longer counted as hidden once it has been handled.
				columnList.Remove(targetColumn);
			}
		}

		/// <summary>
		/// Hides the first shown column whose header text matches. Its resource key leaves the
		/// saved order, and the column is kept in columnList once, ready for AddListViewColumn.
		/// </summary>
		private void RemoveListViewColumn(string headerName)
		{
			GridView currentView = (ui_lsvVideoList.View as GridView);
			SortableGridViewColumn targetColumn = null;
			foreach (SortableGridViewColumn column in currentView.Columns)
			{
				if (column.Header != null && headerName.Equals(column.Header.ToString()))
				{
					targetColumn = column;
					break;
				}
			}

			if (targetColumn != null)
			{
				currentView.Columns.Remove(targetColumn);
				// ArrayList.Remove removes the first equal entry and does nothing when the key is
				// absent.
				Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Remove(GetResourceName(targetColumn.HeaderInfo));

				if (columnList.Contains(targetColumn) == false)
				{
					columnList.Add(targetColumn);
				}
			}
		}

		#endregion Constructors

		#region EventHandlers & Controllers

		private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			//  contextmenu가 user control 보다 datacontext가 늦게 셋팅되어서 아래의 binding을 해주지 않으면 bind 안됨
			ContextMenu contenxtMenu = this.FindResource("VideoManagerContextMenu") as ContextMenu;
			// The menu is a resource, not part of the control's tree, so it gets the new
			// DataContext copied here by hand.
			if (contenxtMenu != null)
				contenxtMenu.DataContext = e.NewValue;
		}

		/// <summary>
		/// 리스트 헤더 체크박스 체크,언체크
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ListViewHeader_Click(object sender, RoutedEventArgs e)
		{
			// Header checkbox that selects or clears the whole list. An indeterminate state counts
			// as unchecked.
			CheckBox cb = sender as CheckBox;
			if (cb != null)
			{
				if (cb.IsChecked == true)
				{
					ui_lsvVideoList.SelectAll();
				}
				else
				{
					ui_lsvVideoList.UnselectAll();
				}
			}
		}



		/// <summary>
		/// The menu item's header text must equal a column header text for AddListViewColumn to
		/// find the column.
		/// </summary>
		private void ListViewHeader_ContextMenu_Checked(object sender, RoutedEventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi == null) { return; }

			string headerString = mi.Header.ToString();

			if (String.IsNullOrEmpty(headerString)) { return; }

			AddListViewColumn(headerString);
		}

		private void ListViewHeader_ContextMenu_Unchecked(object sender, RoutedEventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi == null) { return; }

			GridView currentView = (ui_lsvVideoList.View as GridView);
			if (currentView == null) { return; }

			// Unhiding is refused while the grid has two or fewer columns, null-header columns
			// included. The item is checked again and nothing is removed.
			if (currentView.Columns.Count <= 2) { mi.IsChecked = true; return; }

			string headerString = mi.Header.ToString();

			if (string.IsNullOrEmpty(headerString)) { return; }

			RemoveListViewColumn(headerString);
		}

		/// <summary>
		/// Counts the named columns before the clicked header by comparing header texts. For
		/// example, with [null, FileName, Time, Resolution] and Resolution clicked, the count is 2.
		/// A header with no column gives 0.
		/// </summary>
		private void ListViewHeader_ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			GridView currentView = (ui_lsvVideoList.View as GridView);
			ContextMenu currentContextMenu = (sender as ContextMenu);
			GridViewColumnHeader currentHeader = (currentContextMenu.PlacementTarget as GridViewColumnHeader);
			currentHederindex = 0;

			foreach (SortableGridViewColumn column in currentView.Columns)
			{
				if (currentHeader.Column == null)
				{
					currentHederindex = 0; break;
				}

				if (column.Header != null && currentHeader.Column.Header != null)
				{
					if (currentHeader.Column.Header.ToString() != column.Header.ToString())
					{
						currentHederindex++;
					}
					else
					{
						break;
					}
				}
			}

			if (currentView == null || currentContextMenu == null) { return; }

			bool haveColumn = false;
			// Each menu item is checked exactly when a shown column has the same non-empty header
			// text.
			for (int index = 0; index < currentContextMenu.Items.Count; index++)
			{
				MenuItem managredItem = currentContextMenu.Items[index] as MenuItem;

				if (managredItem == null) { continue; }

				haveColumn = false;
				foreach (SortableGridViewColumn column in currentView.Columns)
				{
					if (column.Header != null && !String.IsNullOrEmpty(column.Header.ToString()) && managredItem.Header.ToString().Equals(column.Header.ToString()))
					{
						haveColumn = true;
						break;
					}
				}

				managredItem.IsChecked = haveColumn;
			}
		}

		/// <summary>
		/// Resets columns to the defaults. Widths are auto-fitted, the saved widths are cleared,
		/// the saved keys are reset to the seven defaults, and the grid is then reordered to match.
		/// </summary>
		private void ui_InitializeColumn(object sender, RoutedEventArgs e)
		{
			//컬럼 기본값
			ui_AutoFitColumns(new object(), new RoutedEventArgs());

			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Clear();
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Clear();
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_FileName");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PlayingTime");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Resolution");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_ShootingDate");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_EditDate");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_PodcastFileSize");
			Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeader.Add("Res.MNU_Rating");

			ArrayList headerList = GetHeaders();
			Dictionary<int, object> dic = new Dictionary<int, object>();
			int emptyHeaderCount = 0;
			bool isExist;
			string headerInfo;
			// Named columns whose headers are not among the defaults are added to columnList.
			foreach (SortableGridViewColumn column in view.Columns)
			{
				isExist = false;
				if (column.Header != null)
				{
					headerInfo = column.Header.ToString();
					foreach (object hinfo in headerList)
					{
						if (headerInfo.Equals(hinfo.ToString()))
						{
							isExist = true;
							break;
						}
					}

					if (isExist == false)
					{
						columnList.Add(column);
					}
				}
			}
			string displayColumn;
			// Each column in columnList is taken out of the grid and put back at the end if its
			// header is one of the defaults. That way, default columns that were hidden earlier
			// return before the reorder below.
			foreach (SortableGridViewColumn column in columnList)
			{
				view.Columns.Remove(column);
				displayColumn = column.Header.ToString();
				foreach (string headerName in headerList)
				{
					if (displayColumn.Equals(headerName))
					{
						view.Columns.Add(column);
					}
				}
			}

			// Same position rule as InitVideoListView, except that the key lookup here uses the
			// column's HeaderInfo.
			int idx;
			foreach (SortableGridViewColumn column in view.Columns)
			{
				if (column.Header == null)
				{
					idx = view.Columns.IndexOf(column);
					dic.Add(idx, column);
					emptyHeaderCount++;
				}
				else
				{
					var headerIdx = headerList.IndexOf(column.HeaderInfo);
					dic.Add(headerIdx + emptyHeaderCount, column);
				}
			}

			int columnCount = view.Columns.Count;
			view.Columns.Clear();
			for (idx = 0; idx < columnCount; idx++)
			{
				if (dic.ContainsKey(idx))
				{
					view.Columns.Add(dic[idx] as SortableGridViewColumn);
				}
			}

			// The saved widths were cleared above, so this always records the widths just set by
			// ui_AutoFitColumns for every named column.
			if (Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Count == 0)
			{
				foreach (var column in view.Columns)
				{
					if ((column as SortableGridViewColumn).Header != null)
					{
						Evvinor.Plugin.Properties.Settings.Default.VideoColumnHeaderSize.Add((column as SortableGridViewColumn).Width);
					}
				}
			}
		}

		/// <summary>
		/// Applies a fixed width for each known header text, in device-independent units: 256 for
		/// the file name, 165 for the dates, 40 for the rating, and so on. Columns with unknown
		/// headers keep their width.
		/// </summary>
		private void ui_AutoFitColumns(object sender, RoutedEventArgs e)
		{
			GridView currentView = (ui_lsvVideoList.View as GridView);

			try
			{
				foreach (GridViewColumn column in currentView.Columns)
				{
					if (column.Header == null)
					{
						// A null-header column is identified by the second child of its header
						// template. Only the column showing the file-name text is resized.
						DataTemplate dt = column.HeaderTemplate;
						if (dt != null)
						{
							DockPanel dp = dt.LoadContent() as DockPanel;
							if (dp != null && dp.Children.Count > 1)
							{
								TextBlock tb = dp.Children[1] as TextBlock;
								if (tb != null)
								{
									if (tb.Text.Equals(Evvinor.Locale.Resources.Res.MNU_FileName))
									{
										column.Width = column.ActualWidth; // Allows control to be laid out again and new width to be calculated.
									}
								}
							}
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(column.Header.ToString()))
						{
							if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_FileName)
							{
								column.Width = 256;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_Rating)
							{
								column.Width = 40;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_PlayingTime)
							{
								column.Width = 76;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_CreateDate)
							{
								column.Width = 165;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_EditDate)
							{
								column.Width = 165;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_Resolution)
							{
								column.Width = 82;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_PlayCount)
							{
								column.Width = 85;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_PodcastFileSize)
							{
								column.Width = 85;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_FileFormat)
							{
								column.Width = 85;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MSG_Tag)
							{
								column.Width = 80;
							}
							else if (column.Header.ToString() == Evvinor.Locale.Resources.Res.MNU_LastPlayDate)
							{
								column.Width = 165;
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		private void ui_scale_slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			double centerValue = 0.0;
			double pointGuideValue = 0.0;
			Slider slider = e.Source as Slider;
			if (slider != null)
			{
				// The slider snaps to its centre when released within 8% of it. Example: Minimum
				// 120 and Maximum 255 give a centre of 187.5 and a margin of 15, so values strictly
				// between 172.5 and 202.5 become 187.5.
				centerValue = (slider.Minimum + slider.Maximum) / 2;
				pointGuideValue = centerValue * 0.08;

				if (e.NewValue < (centerValue + pointGuideValue) && e.NewValue >(centerValue - pointGuideValue))
				{
					// Setting Value raises ValueChanged again, now exactly at the centre. That
					// value is inside the band and sets the same value, so no further event
					// follows.
					slider.Value = centerValue;
				}
			}
		}

		#endregion EventHandlers & Controllers

		/// <summary>
		/// Returns the largest list index among the selected items, or 0 when nothing is selected.
		/// Items not found give -1 and never beat the starting value of 0, and an enumeration error
		/// is logged with the maximum found so far returned.
		/// </summary>
		private int GetHighestIndexFromSelectedItems()
		{
			if (ui_lsvVideoList.SelectedItems != null && ui_lsvVideoList.SelectedItems.Count > 0)
			{
				int maxIndex = 0;
				System.Collections.IEnumerator ie = ui_lsvVideoList.SelectedItems.GetEnumerator();
				try
				{
					while (ie.MoveNext())
					{
						int index = ui_lsvVideoList.Items.IndexOf(ie.Current);
						if (maxIndex < index)
							maxIndex = index;
					}
				}
				catch (Exception exe)
				{
					EvvinorLogger.Log(exe.Message);
				}
				return maxIndex;
			}
			else
			{
				return 0;
			}
		}

		#region CheckBox Listener Codes for Group Header

		/// <summary>
		/// Each realised group header checkbox is registered here. It starts checked when every
		/// item is selected, and otherwise is checked only if its whole group is selected.
		/// </summary>
		private void GroupCheckBox_Loaded(object sender, RoutedEventArgs e)
		{
			var cb = sender as CheckBox;

			if (groupCheckBoxList == null)
			{
				groupCheckBoxList = new List<CheckBox>();
			}

			groupCheckBoxList.Add(cb);

			if (ui_lsvVideoList.Items.Count == ui_lsvVideoList.SelectedItems.Count)
			{
				cb.IsChecked = true;
			}
			else
				CheckSelectionOfGroupBox(cb);
		}


		/// <summary>
		/// Virtualized group headers are unloaded when scrolled away, so they leave the list and
		/// are no longer updated.
		/// </summary>
		private void GroupCheckBox_Unloaded(object sender, RoutedEventArgs e)
		{
			var cb = sender as CheckBox;

			if (groupCheckBoxList != null && groupCheckBoxList.Contains(cb))
			{
				groupCheckBoxList.Remove(cb);
			}
		}

		private void GroupCheckBox_Click(object sender, RoutedEventArgs e)
		{
			var cb = e.Source as CheckBox;
			if (cb == null)
				return;

			if (cb.IsChecked == true)
				CheckedGroupCheckBox(cb);
			else
				UncheckedGroupCheckBox(cb);
		}
		/// <summary>
		/// Without exactly Control or exactly Shift, the selection is cleared and the other group
		/// boxes are unchecked, so a plain click selects only this group. With a modifier the group
		/// is added to the current selection.
		/// </summary>
		private void CheckedGroupCheckBox(CheckBox cb)
		{

			if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
			{
				ui_lsvVideoList.UnselectAll();
				if (groupCheckBoxList != null)
				{
					foreach (CheckBox anotherCheckBox in groupCheckBoxList)
					{
						if (anotherCheckBox != cb)
							anotherCheckBox.IsChecked = false;
					}
				}
			}

			var cg = cb.DataContext as CollectionViewGroup;
			if (cg != null && cg.Items != null)
			{
				ui_lsvVideoList.SetSelectedItemsByForce(cg.Items);

				// Clearing the selection runs ui_lsvVideoList_SelectionChanged, which unchecks
				// every group box including this one, so the box is checked again here.
				if (cb.IsChecked == false)
					cb.IsChecked = true;
			}

		}

		/// <summary>
		/// A plain click while more items are selected than the group holds narrows the selection
		/// to this group and keeps the box checked. Otherwise every item of the group is deselected
		/// and its container's item check is cleared.
		/// </summary>
		private void UncheckedGroupCheckBox(CheckBox cb)
		{
			var cg = cb.DataContext as CollectionViewGroup;
			if (cg != null)
			{
				if (Keyboard.Modifiers == ModifierKeys.None && ui_lsvVideoList.SelectedItems.Count > cg.ItemCount)
				{
					ui_lsvVideoList.SelectedItems.Clear();

					foreach (DataRowView item in cg.Items)
					{
						ui_lsvVideoList.SelectedItems.Add(item);
						cb.IsChecked = true;
						var lvitem = ui_lsvVideoList.ItemContainerGenerator.ContainerFromItem(item) as MultiDragListViewItem;
						if (lvitem != null)
							lvitem.IsItemChecked = true;
					}

				}
				else
				{
					foreach (DataRowView item in cg.Items)
					{
						ui_lsvVideoList.SelectedItems.Remove(item);
						var lvitem = ui_lsvVideoList.ItemContainerGenerator.ContainerFromItem(item) as MultiDragListViewItem;
						if (lvitem != null)
							lvitem.IsItemChecked = false;
					}
				}
			}
		}
		#endregion

		#region  ui_lsvVideoList Listener

		/// <summary>
		/// Sort events with an empty sort name are ignored. Only list view sorts are stored,
		/// because thumbnail view sorts through group descriptions.
		/// </summary>
		void ui_lsvVideoList_SortChangedEvent(object sender, SortableListView.SortMember e)
		{
			if (e.SortName.Length <= 0) return;

			if (ui_lsvVideoList.CurrentViewType == ViewType.ListView)
			{
				this.ListSortType = e;
			}
		}


		private void ui_lsvVideoList_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Refocuses the list when it becomes enabled again and is visible, so keyboard input
			// keeps going to it.
			if (e.NewValue is bool && (bool)e.NewValue)
			{
				var lv = sender as ListView;
				if (lv != null && lv.IsVisible && lv.IsEnabled)
				{
					lv.Focus();
				}
			}
		}

		private void ui_lsvVideoList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
			{
				// The view model receives the list's own SelectedItems collection, not a snapshot.
				vmvm.SelectedItems = ui_lsvVideoList.SelectedItems;
			}
			// The group checkboxes below exist only once a grouped view has realised them.
			if (groupCheckBoxList == null)
				return;

			if (ui_lsvVideoList.SelectedItems != null)
			{
				// No selection unchecks every group box, and a full selection checks every one. A
				// partial selection only re-checks boxes after a removal, and a checked box stays
				// checked only if all of its group's items are still selected. Additions are
				// handled by ui_lsvVideoList_PreviewMouseUp.
				if (ui_lsvVideoList.SelectedItems.Count == 0)
				{
					foreach (var box in groupCheckBoxList)
					{

						box.IsChecked = false;

					}
				}
				else if (ui_lsvVideoList.SelectedItems.Count == ui_lsvVideoList.Items.Count)
				{
					foreach (var box in groupCheckBoxList)
					{
						box.IsChecked = true;
					}
				}
				else
				{
					if (e.RemovedItems != null && e.RemovedItems.Count > 0)
					{
						foreach (var box in groupCheckBoxList)
						{
							if (box.IsChecked == true)
							{
								var cg = box.DataContext as CollectionViewGroup;
								if (cg != null)
								{
									var outbool = true;
									foreach (var item in cg.Items)
									{
										outbool = ui_lsvVideoList.SelectedItems.Contains(item);
										if (outbool == false)
											break;
									}

									if (box.IsChecked != outbool)
									{
										box.IsChecked = outbool;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mouse-ups on a group header checkbox are left to GroupCheckBox_Click. Other clicks
		/// re-sync every group box with the selection, or clear each group's items when nothing is
		/// selected.
		/// </summary>
		private void ui_lsvVideoList_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is CheckBox)
			{
				CheckBox box = e.OriginalSource as CheckBox;
				if (box != null && box.DataContext is CollectionViewGroup)
					return;
			}

			if (ui_lsvVideoList.SelectedItems.Count > 0 && groupCheckBoxList != null)
			{
				foreach (var box in groupCheckBoxList)
				{
					CheckSelectionOfGroupBox(box);
				}
			}
			else if (groupCheckBoxList != null)
			{
				foreach (var box in groupCheckBoxList)
				{
					UncheckedGroupCheckBox(box);
				}
			}
		}
		private void ui_lsvVideoList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (ui_lsvVideoList != null)
			{
				// In thumbnail view a mouse press moves keyboard focus to the list before the
				// click is handled.
				if (ui_lsvVideoList.CurrentViewType == ViewType.Thumbnail)
				{
					ui_lsvVideoList.Focus();
				}
			}
		}

		/// <summary>
		/// Double-click, window-level key presses and context-menu opening are forwarded to the
		/// matching view-model commands, with the event args or the menu as parameter.
		/// </summary>
		private void ui_lsvVideoList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
				vmvm.DoubleClickPlayCommand.Execute(e);
		}

		private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
				vmvm.PreViewShortKeyCommand.Execute(e);
		}

		private void VideoManagerContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null)
				vmvm.ContextMenuOpeningCommand.Execute(sender);
		}

		private void ui_lsvVideoList_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Thumbnail view skips this handler. In list view, Return, Space and Right return
			// without setting e.Handled, so the list still receives them.
			if (ui_lsvVideoList.CurrentViewType == ViewType.Thumbnail)
			{
				return;
			}

			if (e != null)
			{
				switch (e.Key)
				{
					case Key.Return:  //Enter Key
						return;
					case Key.Space:  //Space Key
						return;
					case Key.Right:  //Right Key

						return;

				}
			}
		}
		#endregion

		#region General Functions

		private void ui_FunctionArea_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Example: a function area 800 wide with a toolbar of 300, a search box of 200 and a
			// view mode of 100 leaves 800 - 600 - 10 = 190. A slider 150 wide then fits and is
			// shown in thumbnail view. The arguments are never read, so ChangeListType calls this
			// with nulls.
			EmptyArea = ui_FunctionArea.ActualWidth - (ui_panToolbarButton.ActualWidth + ui_tbSearch.ActualWidth + ui_bdViewMode.ActualWidth) - 10;

			ui_scale_slider.Visibility = Visibility.Collapsed;
			if (ui_lsvVideoList.CurrentViewType == ViewType.Thumbnail)
			{
				if (EmptyArea > ui_scale_slider.Width)
					ui_scale_slider.Visibility = Visibility.Visible;

			}
		}


		/// <summary>
		/// Holds the list background while a child-move animation runs. The background is cleared
		/// when the animation starts and restored when it completes.
		/// </summary>
		Brush lastListViewBackgournd = null;
		private void AnimatedVirtualizingStackPanel_ChildMoveAnimationStarted(object sender, EventArgs e)
		{
			lastListViewBackgournd = this.ui_lsvVideoList.Background;
			this.ui_lsvVideoList.Background = null;
		}

		private void AnimatedVirtualizingStackPanel_ChildMoveAnimationCompleted(object sender, EventArgs e)
		{
			this.ui_lsvVideoList.Background = lastListViewBackgournd;
			lastListViewBackgournd = null;
		}

		/// <summary>
		/// Both view-filter radio buttons rebuild the drag adorner and then set the favourites-only
		/// flag on the view model, but only when the clicked button is checked.
		/// </summary>
		private void part_tgb_Star_Click(object sender, RoutedEventArgs e)
		{
			this.ui_lsvVideoList.CreateGroupTilePanelDragAdorner();

			RadioButton tgb = sender as RadioButton;
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (tgb != null)
			{
				if (tgb.IsChecked.Value == true && vmvm != null)
				{
					vmvm.IsStarMarkedView = true;
				}
			}
		}

		private void part_tgb_All_Click(object sender, RoutedEventArgs e)
		{
			this.ui_lsvVideoList.CreateGroupTilePanelDragAdorner();

			RadioButton tgb = sender as RadioButton;
			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (tgb != null)
			{
				if (tgb.IsChecked.Value == true && vmvm != null)
				{
					vmvm.IsStarMarkedView = false;
				}
			}
		}
		/// <summary>
		/// GroupBox의 체크박스를 리스트뷰의 선택으로 변경
		/// </summary>
		private void CheckSelectionOfGroupBox(CheckBox checkbox)
		{
			CollectionViewGroup cg = checkbox.DataContext as CollectionViewGroup;
			if (cg != null)
			{
				// A group with more items than are selected cannot be fully selected, so it is
				// unchecked without scanning. For example, a group of 5 items with 3 selected is
				// unchecked at once.
				if (cg.ItemCount <= ui_lsvVideoList.SelectedItems.Count)
				{
					bool isTotalSelected = true;
					foreach (var item in cg.Items)
					{
						if (!ui_lsvVideoList.SelectedItems.Contains(item))
						{
							isTotalSelected = false;
							break;
						}
					}

					if (checkbox.IsChecked != isTotalSelected)
					{
						checkbox.IsChecked = isTotalSelected;
					}
				}
				else
				{
					checkbox.IsChecked = false;
				}
			}
		}
		#endregion


		/// <summary>
		/// Switches between list and thumbnail layout. The call is ignored while the add-files view
		/// is visible or when the type matches the last one applied. prevListViewKind is updated
		/// before any work is done.
		/// </summary>
		public void ChangeListType(ViewType listViewKind)
		{
			if (AddFilesViewVisibility == Visibility.Visible)
				return;

			if (prevListViewKind != listViewKind)
			{
				prevListViewKind = listViewKind;
			}
			else
			{
				return;
			}


			ui_rdbList.IsChecked = false;
			ui_rdbThumbnail.IsChecked = false;

			if (listViewKind == ViewType.ListView)
			{
				// List view drops the grouping of the groupingSource resource and turns overlay
				// virtualization on.
				Style style = this.FindResource("stl_VideoListStyle") as Style;
				if (style != null)
				{
					ui_lsvVideoList.Style = style;

					CollectionViewSource grouping = this.FindResource("groupingSource") as CollectionViewSource;
					if (grouping != null)
					{
						grouping.GroupDescriptions.Clear();
						grouping.SortDescriptions.Clear();
					}
				}

				if (ShowDuplicated == false)
				{
					ui_rdbList.IsChecked = true;
				}

				ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(this.ui_lsvVideoList, true);
				ui_OverLayListView.UpdatePartView();
				// The saved sort runs at ContextIdle priority, after the dispatcher has handled
				// layout and rendering for the new style.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
				{
					this.ui_lsvVideoList.Sort(this.ListSortType, this.ui_lsvVideoList);
				}));
				ui_FunctionArea_SizeChanged(null, null);
			}
			else if (listViewKind == ViewType.Thumbnail)
			{

				// Thumbnail view adds the thumbnail group style, shows the slider if it fits,
				// rebuilds the grouping, and turns overlay virtualization off.
				Style style = this.FindResource("stl_VideoThumbnail") as Style;
				if (style != null)
				{
					ui_lsvVideoList.Style = style;
				}

				ui_rdbThumbnail.IsChecked = true;

				GroupStyle grouping = this.FindResource("groupStyle_Thumbnail") as GroupStyle;
				if (grouping != null)
				{
					ui_lsvVideoList.GroupStyle.Add(grouping);
				}



				ui_FunctionArea_SizeChanged(null, null);

				ChangeGroupDescription();

				ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(this.ui_lsvVideoList, false);
			}
		}


		/// <summary>
		/// Final teardown. It detaches the load handlers and the view model's list hook, disposes
		/// the shared updater, empties the shared grid view's columns and detaches the list
		/// handlers before setting the grid view to null.
		/// </summary>
		public void DeleteView()
		{
			this.Loaded -= new RoutedEventHandler(VideoManagerView_Loaded);
			this.Unloaded -= new RoutedEventHandler(VideoManagerView_UnLoaded);

			VideoManagerVM vmvm = this.DataContext as VideoManagerVM;
			if (vmvm != null && vmvm.ItemsTable != null && vmvm.ItemsTable.DefaultView != null)
			{
				vmvm.ItemsTable.DefaultView.ListChanged -= new System.ComponentModel.ListChangedEventHandler(DefaultView_ListChanged);
			}
			MultiDragListViewItem.CurrentItem = null;
			ItemsSourceUpdater.Instance.Dispose();
			if (view != null && view.Columns != null)
			{
				view.Columns.Clear();
			}

			RemoveEventHandler();

			view = null;
		}

		/// <summary>
		/// Saves the sort in the two-entry layout that OnInitialized reads, with the direction text
		/// first and the sort name second, then saves all plugin settings.
		/// </summary>
		public void SaveVideoSortMember()
		{
			if (Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp == null)
			{
				Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp = new ArrayList();
			}
			else
			{
				Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp.Clear();
			}

			Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp.Add(ListSortType.SortDirection.ToString());
			Evvinor.Plugin.Properties.Settings.Default.VideoSortedItemListTemp.Add(ListSortType.SortName);

			Evvinor.Plugin.Properties.Settings.Default.Save();
		}
	}
}
