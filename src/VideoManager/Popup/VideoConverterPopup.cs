/*
 * Holds the video converter popup and the option items it lists. VideoConverterPopup works with
 * the host's popup frame by raising Closed and TitleChange, and focuses the convert button the
 * first time it loads. ConverterSetup pairs a setup name with a check state and raises a property
 * change on every assignment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Evvinor.Interface;
using Evvinor.Interface.Framework;
using Evvinor.Interface.Multimedia;
using Evvinor.Interface.Database;
using Evvinor.MVVM;


namespace Evvinor.Plugin.VideoManager.Popup
{
    /// <summary>
    /// Interaction logic for VideoConverter.xaml
    /// </summary>
    public partial class VideoConverterPopup : UserControl, UI.Dialogs.IPopupFrame
    {
        public VideoConverterPopup()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(VideoConverterPopup_Loaded);
        }

        #region IPopupFrame members

        public event UI.Dialogs.Close Closed;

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

        /// <summary>
        /// Unsubscribing first makes the focus move happen on the first load only. Removing a new
        /// delegate instance works because delegates compare equal by target and method.
        /// </summary>
        void VideoConverterPopup_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(VideoConverterPopup_Loaded);
            ui_btnConvert.Focus();
        }

    }

    public class ConverterSetup : ViewModelBase
    {
        private string _SetupName;
        private bool _IsChecked;
        /// <summary>
        /// Assigns through the property setters, so change notifications fire during construction
        /// too.
        /// </summary>
        public ConverterSetup(string setupName, bool Checked)
        {
            SetupName = setupName;
            IsChecked = Checked;
        }

        public String SetupName
        {
            get
            {
                return _SetupName;
            }
            set
            {
                _SetupName = value;
                OnPropertyChanged("SetupName");
            }
        }
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            // Raises the notification even when the value is unchanged.
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
