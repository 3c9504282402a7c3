/*
 * Popup content that implements the popup-frame contract: a host subscribes to Closed and
 * TitleChange, and the control raises them through Close and SetTitle. Once loaded, keyboard focus
 * moves to the confirm button so Enter or Space acts on it.
 */
using System.Windows;
using System.Windows.Controls;
using Evvinor.UI.Dialogs;

namespace Evvinor.Plugin.VideoManager.Popup
{
    /// <summary>
    /// InfoBoxMulti.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InfoBoxMulti : UserControl, IPopupFrame
    {
        public InfoBoxMulti()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(InfoBoxMulti_Loaded);
        }

        void InfoBoxMulti_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }

        #region IPopupFrame Member

        public event UI.Dialogs.Close Closed;
        public void Close()
        {
            // The null check makes Close do nothing when no host has subscribed, instead of
            // throwing.
            if (Closed != null)
                Closed();
        }
        public bool DialogResult { get; set; }

        public event UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion
    }
}
