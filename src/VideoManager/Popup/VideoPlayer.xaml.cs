/*
 * Popup control for playing one video, built from a file path supplied by the caller. The
 * constructor loads the XAML, keeps the path and hooks the Loaded event. Media opened, ended,
 * failed and license-failed events each have a handler method in this class. Like the other popups
 * it implements the popup-frame contract: the host reads DialogResult and listens for Closed and
 * TitleChange, which are raised only when someone has subscribed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Evvinor.UI.Dialogs;
using Evvinor.Plugin.VideoManager.Popup;
using Evvinor.MVVM;

namespace Evvinor.Plugin.VideoManager.Popup
{
    /// <summary>
    /// VideoPlayer.xaml에 대한 상호 작용 논리
    /// </summary>
    /// <summary>
    /// 비디오 플레이어 팝업
    /// </summary>
    public partial class VideoPlayer : UserControl, IPopupFrame
    {
        #region 멤버변수

        /// <summary>
        /// Set once from the constructor argument and not reassigned anywhere in this class.
        /// </summary>
        string _videoFilePath;

        #endregion

        #region VideoPlayerUI Loaded & 기본 View Event

        /// <summary>
        /// 비디오 플레이어 팝업의 생성자.
        /// </summary>
        public VideoPlayer(string filePath)
        {
            InitializeComponent();

            // Assigned before Loaded can fire, because Loaded runs only after the control joins a
            // visual tree.
            _videoFilePath = filePath;
            this.Loaded += new RoutedEventHandler(VideoPlayer_Loaded);
        }

        void VideoPlayer_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void MetMediaOpened_Event(object sender, EventArgs e)
        {
           
        }

        private void MetMediaEnded_Event(object sender, EventArgs e)
        {
            
        }

        private void MetMediaFailed_Event(object sender, EventArgs e)
        {
          
        }

        private void MetMediaLicenseFailed_Event(object sender, EventArgs e)
        {

        }

        

        #endregion

        #region IPopupFrame Member

        public event Close Closed;
        public void Close()
        {
            if (Closed != null)
                Closed();
        }
        /// <summary>
        /// Plain auto-property that nothing in this class sets, so its value comes from whoever
        /// drives the popup.
        /// </summary>
        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion

       
    }
}
