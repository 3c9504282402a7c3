using System;

using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Evvinor.Plugin.VideoManager.Converters
{
    /// <summary>
    /// VideoGroupingKind을 체크할 굿지 체크 표시 여부를 결정하는 List로 RadioButtonBoolean컨버터입니다.
    /// </summary>
    public class VideoGroupingTypeToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Marks a radio button as checked when the bound grouping equals the button's
        /// ConverterParameter; both must be VideoGroupingKind values.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool hr = false;
            VideoGroupingKind data = (VideoGroupingKind)value;
            VideoGroupingKind dataToCheck = (VideoGroupingKind)parameter;

            // Equals on the boxed parameter compares kind and value, so a parameter of another
            // type never matches.
            if (data.Equals(parameter))
            {
                hr = true;
            }

            return (hr);
        }

        /// <summary>
        /// A button being checked returns its own parameter as the new grouping; if the cast
        /// fails, None is sent back. A button being unchecked sends nothing back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool && !(bool)value)
                return Binding.DoNothing;
            VideoGroupingKind kind = VideoGroupingKind.None;
            try
            {
                kind = (VideoGroupingKind)parameter;
            }
            catch
            {
            }
            return kind;
        }

        #endregion
    }


}
