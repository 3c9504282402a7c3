/*
 * View model for the video player popup. The constructor takes the view as a plain object and
 * keeps it only if it is a VideoPlayer. In windowed mode it fixes that view at 500 by 350 and
 * requests a redraw, while full-size mode leaves the size to layout. Four commands (previous,
 * next, play, pause) are created lazily on the first read of their property and reused afterwards.
 * Each is always executable and forwards to a matching public _Execute method.
 */
using System.Windows.Input;
using Evvinor.MVVM;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using Evvinor.Plugin.VideoManager;

namespace Evvinor.Plugin.VideoManager.Popup
{
    class VideoPlayerVM : Evvinor.MVVM.ViewModelBase
    {
        #region Property

        /// <summary>
        /// Null when the constructor was given anything other than a VideoPlayer; in that case
        /// FullSizeMode also stays at its default of false.
        /// </summary>
        public VideoPlayer View;
        public bool FullSizeMode { get; set; }

        #endregion

        #region constructor

        public VideoPlayerVM(object view, bool fullsizemode)
        {
            View = view as VideoPlayer;
            if (View != null)
            {
                FullSizeMode = fullsizemode;
                if(!FullSizeMode) {
                    // Sizes are WPF device-independent units, so 500 by 350 scales with the system
                    // DPI setting.
                    View.Width = 500;
                    View.Height = 350;
                    // Setting Width and Height already triggers a new layout; InvalidateVisual
                    // additionally asks for a fresh render pass.
                    View.InvalidateVisual();
                }
            }
        }

        #endregion

        #region Command part
        #region PlayPreCommand part
        private RelayCommand _PlayPreCommand = null;
        public ICommand PlayPreCommand
        {
            get
            {
                // Built on first access so that every binding reading the property shares one
                // instance. Because canexecute always returns true, bound controls are never
                // disabled by this command.
                if (this._PlayPreCommand == null)
                    this._PlayPreCommand = new RelayCommand(
                       execute => this.PlayPreCommand_Execute(),
                       canexecute => true);

                return this._PlayPreCommand;
            }
        }

        public void PlayPreCommand_Execute()
        {
        }
        #endregion

        #region PlayNextCommand part
        private RelayCommand _PlayNextCommand = null;
        public ICommand PlayNextCommand
        {
            get
            {
                // Same lazy pattern as PlayPreCommand: one instance, always executable.
                if (this._PlayNextCommand == null)
                    this._PlayNextCommand = new RelayCommand(
                       execute => this.PlayNextCommand_Execute(),
                       canexecute => true);

                return this._PlayNextCommand;
            }
        }

        public void PlayNextCommand_Execute()
        {
        }
        #endregion
        #region PlayCommand part
        private RelayCommand _PlayCommand = null;
        public ICommand PlayCommand
        {
            get
            {
                // Same lazy pattern; CanExecute is always true.
                if (this._PlayCommand == null)
                    this._PlayCommand = new RelayCommand(
                       execute => this.PlayCommand_Execute(),
                       canexecute => true);

                return this._PlayCommand;
            }
        }

        public void PlayCommand_Execute()
        {
        }
        #endregion
        #region PauseCommand part
        private RelayCommand _PauseCommand = null;
        public ICommand PauseCommand
        {
            get
            {
                // Same lazy pattern; CanExecute is always true.
                if (this._PauseCommand == null)
                    this._PauseCommand = new RelayCommand(
                       execute => this.PauseCommand_Execute(),
                       canexecute => true);

                return this._PauseCommand;
            }
        }

        public void PauseCommand_Execute()
        {
        }
        #endregion
        #endregion
    }
}
