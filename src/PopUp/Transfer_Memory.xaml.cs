/*
 * Code-behind for a popup user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

using Evvinor.UI.Dialogs;

namespace Evvinor.Plugin.PopUp
{
    public partial class Transfer_Memory : UserControl
    {
        public Transfer_Memory()
        {
            InitializeComponent();
        }
    }
}
