/*
 * Code-behind for the default video view, a WPF user control with no logic of its own. Its
 * constructor only calls InitializeComponent, which loads the compiled XAML and connects named
 * elements. Layout, bindings and behaviour therefore come from the markup or from whatever sets
 * its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Evvinor.MVVM;
using System.Windows.Threading;
using Evvinor.Interface.Multimedia.MediaPlay;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using Evvinor.UI;
using Evvinor.UI.Controls;
using Evvinor.Common.Multimedia;
using Evvinor.Interface.Multimedia;

namespace Evvinor.Plugin
{
    /// <summary>
    /// VideoDefaultView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VideoDefaultView : UserControl
    {
        public VideoDefaultView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }

}
