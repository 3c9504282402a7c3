/*
 * View model of the video conversion popup. The constructor turns the given rows into FileList,
 * selects the first entry of each choice list and points the output at the host's default video
 * folder. ConvertCommand builds a request from either the device model or the custom values,
 * queues every file with the host's video encoder, starts it and closes the popup through
 * CancelCommand_Execute. That close only works when the command parameter is the popup view.
 * BrowseCommand lets the user pick another output folder, which also joins LocationList.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;

using Evvinor.Common.Metadata;
using Evvinor.Common.Multimedia;
using Evvinor.Interface.Framework;
using Evvinor.Interface.Multimedia;
using Evvinor.MVVM;

namespace Evvinor.Plugin.VideoManager.Popup
{
    /// <summary>
    /// Lists the selected videos with the conversion choices and hands each video to the host's
    /// encoder.
    /// </summary>
    public class VideoConverterVM : ViewModelBase
    {
        private static readonly string[] SubtitleExtensions = { ".smi", ".srt", ".sub", ".ass", ".ssa" };

        IPluginHost _pluginHost;

        public ObservableCollection<VideoFileInfo> FileList { get; private set; }

        public ConverterSetup DeviceSetup { get; private set; }
        public ConverterSetup CustomSetup { get; private set; }

        public string[] ModelList { get; private set; }
        public string SelectedModel { get; set; }
        public string[] FileTypeList { get; private set; }
        public string SelectedFileType { get; set; }
        public string[] ResolutionList { get; private set; }
        public string SelectedResolution { get; set; }
        public string[] FrameRateList { get; private set; }
        public string SelectedFrameRate { get; set; }
        public string[] BitrateList { get; private set; }
        public string SelectedBitrate { get; set; }

        public ObservableCollection<string> LocationList { get; private set; }

        private string _outputPath;
        public string OutputPath
        {
            get
            {
                return _outputPath;
            }
            set
            {
                _outputPath = value;
                OnPropertyChanged("OutputPath");
            }
        }

        /// <summary>
        /// obj must be a list of DataRowView rows with Title, FilePath, PlayLength and FileSize
        /// columns.
        /// </summary>
        public VideoConverterVM(object obj, IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
            FileList = new ObservableCollection<VideoFileInfo>();
            // An obj that is not an IList, or that holds anything but DataRowView rows, throws
            // InvalidCastException here.
            foreach (DataRowView row in (IList)obj)
            {
                string filePath = row["FilePath"].ToString();
                // A blank PlayLength counts as zero seconds.
                int playLength = row["PlayLength"].ToString() == "" ? 0 : Convert.ToInt32(row["PlayLength"]);
                // FileSize follows the same rule; a DBNull cell also prints as an empty string, so
                // a missing value gives 0 instead of a conversion error.
                long fileSize = row["FileSize"].ToString() == "" ? 0 : Convert.ToInt64(row["FileSize"]);
                FileList.Add(new VideoFileInfo(row["Title"].ToString(), filePath, playLength, fileSize, HasSubtitle(filePath)));
            }

            // GetRequestParameter reads only DeviceSetup.IsChecked; CustomSetup's state never
            // decides the mode.
            DeviceSetup = new ConverterSetup("Device", true);
            CustomSetup = new ConverterSetup("Custom", false);
            ModelList = new[] { "Phone", "Tablet", "TV" };
            FileTypeList = new[] { "MP4", "WMV", "AVI" };
            ResolutionList = new[] { "1920x1080", "1280x720", "640x480" };
            FrameRateList = new[] { "30", "25", "24" };
            BitrateList = new[] { "4000", "2000", "1000" };
            // Every choice starts on its first entry, so a request made without touching the lists
            // is complete: Phone, or MP4 at 1920x1080, 30 and 4000.
            SelectedModel = ModelList[0];
            SelectedFileType = FileTypeList[0];
            SelectedResolution = ResolutionList[0];
            SelectedFrameRate = FrameRateList[0];
            SelectedBitrate = BitrateList[0];

            LocationList = new ObservableCollection<string>();
            LocationList.Add(_pluginHost.EnvironVar.DefaultVideoFolder);
            // Until Browse picks another folder, output goes to the host's default video folder.
            OutputPath = LocationList[0];
        }

        /// <summary>
        /// True when a subtitle file of the video's name lies beside it.
        /// </summary>
        private bool HasSubtitle(string filePath)
        {
            try
            {
                // For C:\v\movie.mp4 this gives C:\v\movie, and the check below tries
                // C:\v\movie.smi, C:\v\movie.srt and the other extensions.
                string withoutExtension = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
                return SubtitleExtensions.Any(ext => File.Exists(withoutExtension + ext));
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The device setup converts with the model's profile; the custom one with the chosen
        /// values.
        /// </summary>
        public VideoRequestParameter GetRequestParameter()
        {
            VideoRequestParameter param = new VideoRequestParameter();
            // Only the fields of the chosen mode are set; the others keep whatever a new
            // VideoRequestParameter holds.
            param.UsingProfile = DeviceSetup.IsChecked;
            if (DeviceSetup.IsChecked)
            {
                param.ModelName = SelectedModel;
            }
            else
            {
                param.FileType = SelectedFileType;
                param.Resolution = SelectedResolution;
                param.FrameRate = SelectedFrameRate;
                param.Bitrate = SelectedBitrate;
            }
            // ConvertCommand_Execute copies this to the encoder's OutputPath.
            param.outputPath = OutputPath;
            return param;
        }

        #region BrowseCommand(Button)
        private RelayCommand _BrowseCommand;
        public System.Windows.Input.ICommand BrowseCommand
        {
            get
            {
                // Made on first read and reused, so every binding sees the same command.
                if (_BrowseCommand == null)
                {
                    _BrowseCommand = new RelayCommand(
                        param => this.BrowseCommand_Execute(param),
                        canexecute => true
                        );
                }

                return _BrowseCommand;
            }
        }

        public void BrowseCommand_Execute(object sender)
        {
            var folderDialog = _pluginHost.CommonDialog.FolderDlg;
            folderDialog.SelectedPath = OutputPath;
            if (folderDialog.ShowDialog())
            {
                // Contains compares strings exactly, so C:\Videos and c:\videos would both be
                // listed.
                if (!LocationList.Contains(folderDialog.SelectedPath))
                {
                    LocationList.Add(folderDialog.SelectedPath);
                }
                OutputPath = folderDialog.SelectedPath;
            }
        }
        #endregion

        #region ConvertCommand(Button)
        private RelayCommand _ConvertCommand;
        public System.Windows.Input.ICommand ConvertCommand
        {
            get
            {
                if (_ConvertCommand == null)
                {
                    _ConvertCommand = new RelayCommand(
                        param => this.ConvertCommand_Execute(param),
                        canexecute => FileList.Count > 0
                        );
                }

                return _ConvertCommand;
            }
        }

        /// <summary>
        /// Hands each video to the host's encoder as BATVideoConvert does, then closes the popup;
        /// a video whose information cannot be read is left out.
        /// </summary>
        public void ConvertCommand_Execute(object sender)
        {
            // Built once and used both to pick the encoder and for every file's encoding info.
            VideoRequestParameter encodingParam = GetRequestParameter();
            IVideoEncoder veManager = _pluginHost.GetMediaEncodeManagerByEncodingParam(encodingParam) as IVideoEncoder;
            // With no IVideoEncoder from the host, nothing is queued, yet the popup still closes
            // below.
            if (veManager != null)
            {
                foreach (VideoFileInfo file in FileList)
                {
                    try
                    {
                        // Only MediaInfoException is swallowed; any other exception leaves the
                        // loop, so encoding is not started and the popup stays open.
                        veManager.Add(file.FilePath, new VideoEncodingInfo(new EvvinorMediaInfo(file.FilePath), encodingParam));
                    }
                    catch (MediaInfoException)
                    {
                    }
                }
                // Set after all files are queued and before encoding starts.
                veManager.OutputPath = encodingParam.outputPath;
                veManager.StartEncodingMedia();
            }

            CancelCommand_Execute(sender);
        }
        #endregion

        #region CancelCommand(Button)
        private RelayCommand _CancelCommand;
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(
                        param => this.CancelCommand_Execute(param),
                        canexecute => true
                        );
                }

                return _CancelCommand;
            }
        }

        /// <summary>
        /// The command parameter must be the VideoConverterPopup view.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            // Any other parameter, null included, leaves the popup open.
            UI.Dialogs.IPopupFrame view = sender as UI.Dialogs.IPopupFrame;
            if (view != null)
            {
                view.Close();
            }
        }
        #endregion
    }
}
