/*
 * Code-behind for the single-file info popup. It works with the host's popup frame by raising
 * Closed and TitleChange instead of closing or retitling itself. Once loaded, it focuses the
 * confirm button. When the frame is deactivated or moved, it hides any balloon shown by the file
 * name box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Evvinor.Plugin.VideoManager.Popup
{
    public partial class InfoBoxSingle : UserControl, UI.Dialogs.IPopupFrame, UI.Dialogs.IPopupFrameLocationChange, UI.Dialogs.IPopupFrameDeactivated
    {
        public InfoBoxSingle()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(InfoBoxSingle_Loaded);
        }

        void InfoBoxSingle_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }


        #region IPopupFrame members

        public event UI.Dialogs.Close Closed;

        /// <summary>
        /// With no subscriber to Closed, the call does nothing.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        /// <summary>
        /// 현재 창 이 false를 리턴하면 창이 닫히지 않음.
        /// </summary>
        public bool DialogResult { get; set; }

        public event UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
        #endregion

        #region IPopupFrameDeactivated members
        private void CloseBalloon()
        {
            // The flag is cleared only when it is set, so repeated deactivation or moves change
            // nothing further.
            if (ui_ltb_FileName != null && ui_ltb_FileName.ShowBalloon)
            {
                ui_ltb_FileName.ShowBalloon = false;
            }
        }
        public void Deactivated()
        {
            CloseBalloon();
        }

        public void LocationChange()
        {
            CloseBalloon();
        }
        #endregion
    }


}
