/*
 * Code-behind for a notification user control; the constructor only loads the markup through
 * InitializeComponent, and the class defines nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Evvinor.Plugin.VideoManager;

namespace Evvinor.Plugin.PopUp
{
    /// <summary>
    /// Interaction logic for Notification.xaml
    /// </summary>
    public partial class Notification : UserControl
    {
        public Notification()
        {
            InitializeComponent();
        }
    }
}
