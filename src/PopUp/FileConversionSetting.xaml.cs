/*
 * Code-behind for a user control whose constructor only loads its markup through
 * InitializeComponent; no other behavior is defined here.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvinor.Plugin.PopUp
{
    /// <summary>
    /// Interaction logic for FileConversionSetting.xaml
    /// </summary>
    public partial class FileConversionSetting : UserControl
    {
        public FileConversionSetting()
        {
            InitializeComponent();
        }
    }
}
