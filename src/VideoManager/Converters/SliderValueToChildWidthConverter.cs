/*
 * Multi-value converter that works out a child item width from a per-item size (first value) and
 * an available width (second value), so that the whole items that fit share the space evenly. A
 * null input, a count other than two, or values that are not doubles all give 100.
 */
using System;
using System.Windows.Data;

namespace Evvinor.Plugin.VideoManager.Converters
{
    public class SliderValueToChildWidthConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                return 100.0;
            }

            if (values[0] is double && values[1] is double)
            {
                try
                {
                    double OneVideoMaxSize = (double)values[0];



                    // 15 is taken off the available width before dividing; if nothing is left, the
                    // item size is returned unchanged.
                    double ImageWithoutGridSplitter = (double)values[1] - 15;
                    if (ImageWithoutGridSplitter <= 0)
                    {
                        return OneVideoMaxSize;
                    }

                    double NumberOfChild = ImageWithoutGridSplitter / OneVideoMaxSize;
                    if (NumberOfChild < 1)
                    {
                        NumberOfChild = 1;
                    }


                    // Whole items that fit are counted by truncation, then the space is split
                    // among them. Example: item 100 and available 400 leave 385 after the 15,
                    // which fits 3 items, and 385/3 truncates to 128.
                    double Unitwidth = (int)(ImageWithoutGridSplitter / (int)NumberOfChild);
                    Unitwidth = Math.Round(Unitwidth);

                    // Truncation can leave the share just below a fractional item size; in that
                    // case the rounded item size is returned instead.
                    if (Math.Round(OneVideoMaxSize) > Unitwidth)
                    {
                        return Math.Round(OneVideoMaxSize);
                    }

                    // Reached only when the share is at least the rounded item size; any share
                    // above 256 is clamped to 256.
                    if (Unitwidth > 256)
                    {
                        return 256.0;
                    }

                    return Unitwidth;
                }
                catch
                {
                    return 100.0;
                }

            }

            return 100.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
