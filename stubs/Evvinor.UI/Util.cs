// Stand-in for the host's Evvinor.UI helpers: the list's view type, the thumbnail grouping
// converters, the visual tree search and the animated list panel.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Evvinor.UI.Util
{
	/// <summary>
	/// Thumbnail and ThumbnailView name the same mode.
	/// </summary>
	public enum ViewType : byte
	{
		None = 0,
		Thumbnail = 1,
		ThumbnailView = 1,
		ListView = 2,
		Unknown = 3
	}

	/// <summary>
	/// Gives the group name of a DateCreated value in the format the subclass names.
	/// </summary>
	public abstract class GroupingTypeToDateConverter : IValueConverter
	{
		protected abstract string Format { get; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime date;
			if (value is DateTime)
			{
				return ((DateTime)value).ToString(this.Format, culture);
			}

			if (value != null && DateTime.TryParse(value.ToString(), culture, DateTimeStyles.None, out date))
			{
				return date.ToString(this.Format, culture);
			}

			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public class GroupingTypeToDayConverter : GroupingTypeToDateConverter
	{
		protected override string Format { get { return "yyyy-MM-dd"; } }
	}

	public class GroupingTypeToMonthConverter : GroupingTypeToDateConverter
	{
		protected override string Format { get { return "yyyy-MM"; } }
	}

	public class GroupingTypeToYearConverter : GroupingTypeToDateConverter
	{
		protected override string Format { get { return "yyyy"; } }
	}

	/// <summary>
	/// Gives the folder of a FilePath value.
	/// </summary>
	public class GroupingTypeToFolderConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var path = value as string;
			if (string.IsNullOrEmpty(path))
			{
				return string.Empty;
			}

			try
			{
				return Path.GetDirectoryName(path) ?? path;
			}
			catch (ArgumentException)
			{
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	public static class VisualTreeSearch
	{
		/// <summary>
		/// The element itself or its nearest visual ancestor of the given type, else null.
		/// </summary>
		public static DependencyObject FindByParentType(DependencyObject element, Type type)
		{
			while (element != null)
			{
				if (type.IsInstanceOfType(element))
				{
					return element;
				}

				element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
			}

			return null;
		}
	}
}

namespace Evvinor.UI.Util.Behaviors
{
	/// <summary>
	/// A virtualizing stack panel; children are not animated, so the animation events never fire.
	/// </summary>
	public class AnimatedVirtualizingStackPanel : VirtualizingStackPanel
	{
		public event EventHandler ChildMoveAnimationStarted;

		public event EventHandler ChildMoveAnimationCompleted;
	}
}
