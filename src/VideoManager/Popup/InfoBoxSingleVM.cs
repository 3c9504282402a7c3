/*
 * Backs the single-file info popup. The constructor reads one media row, plus a media type derived
 * from the path, into display strings; only the file name is meant to be edited. ConfirmCommand
 * renames the file through the parent VideoManagerVM when the edited name differs from the one in
 * the path and is not blank, updates the row's FileName, and only then closes the view. If the
 * rename fails, the popup stays open. CloseCommand closes without renaming.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Evvinor.Interface;
using Evvinor.Interface.Framework;
using Evvinor.Interface.Multimedia;
using Evvinor.Interface.Database;
using Evvinor.MVVM;
using System.IO;
using System.Data;

namespace Evvinor.Plugin.VideoManager.Popup
{
    public class InfoBoxSingleVM : ViewModelBase
    {
        IPluginHost _pluginHost;
        IMediaDB _mediaDB;
        /// <summary>
        /// Underlying row of the DataRowView passed in; every displayed value except the media type
        /// is read from its columns.
        /// </summary>
        DataRow _mediaData;

        VideoManagerVM Parent { get; set; }

        private String _fileName = string.Empty;
        /// <summary>
        /// Set by the FileName setter on any change. Because the constructor assigns FileName, it
        /// is already true after construction whenever the name is non-empty.
        /// </summary>
        public bool IsDataChanged { get; set; }
        public String FileName
        {
            get
            {
                return _fileName;
            }

            set
            {
                if (!_fileName.Equals(value))
                {
                    _fileName = value;
                    IsDataChanged = true;
                }
            }
        }

        public String FileFullPath { get; set; }

        public String FileExtention
        {
            get;
            set;
        }
        public String FilePath
        {
            get;
            set;
        }

        public String MediaType
        {
            get;
            set;
        }
        public String FileSize
        {
            get;
            set;
        }

        public String VideoSize
        {
            get;
            set;
        }
        public String PlayLength
        {
            get;
            set;
        }
        public String VCodec
        {
            get;
            set;
        }
        public String ACodec
        {
            get;
            set;
        }
        public String DateCreated
        {
            get;
            set;
        }
        public String DateModified
        {
            get;
            set;
        }
        public String DateTaken
        {
            get;
            set;
        }
        public String Tag { get; set; }

        public InfoBoxSingleVM(IPluginHost pluginHost, IMediaDB mediaDB, object obj, VideoManagerVM parent)
        {
            this.Parent = parent;
            _pluginHost = pluginHost;
            _mediaDB = mediaDB;
            // obj must be a DataRowView; its Row is kept so that columns can be read by name.
            _mediaData = (obj as System.Data.DataRowView).Row;

            FileFullPath = _mediaData["FilePath"].ToString();
            FileName = System.IO.Path.GetFileNameWithoutExtension(FileFullPath);
            // Folder part without the trailing separator; LastIndexOf finds the name and extension
            // even if they also appear earlier in the path.
            FilePath = FilePathParser(FileFullPath , FileName);
            FileExtention = Path.GetExtension(FileFullPath);
            // The media type comes from the host's file format manager based on the path, not from
            // the row.
            EMediaType mediatype = _pluginHost.FileFormatManager.RetrieveFileMediaType(FileFullPath);
            MediaType = _pluginHost.FileFormatManager.GetMediaTypeString(mediatype);
            FileSize = FileSizeParser(_mediaData["FileSize"].ToString());
            // Joins the stored width and height, e.g. 1920 X 1080.
            VideoSize = _mediaData["Width"].ToString() + " X " + _mediaData["Height"].ToString();

            // An empty PlayLength, which is how DBNull converts, shows a plain 0 rather than
            // 00:00:00; otherwise the text is parsed as a count of seconds.
            if (_mediaData["PlayLength"].ToString() == "")
            {
                PlayLength = "0";
            }
            else
            {
                PlayLength = GetDurationString(long.Parse(_mediaData["PlayLength"].ToString()));
            }

            VCodec = _mediaData["VCodec"].ToString();
            ACodec = _mediaData["ACodec"].ToString();
            DateCreated = _mediaData["DateCreated"].ToString();
            DateModified = _mediaData["DateModified"].ToString();
            DateTaken = _mediaData["DateTaken"].ToString();
            Tag = _mediaData["Tag"].ToString();
        }

        /// <summary>
        /// Finds the last occurrence of name plus extension and keeps everything before the
        /// separator that precedes it. Example: C:\v\clip.mp4 with name clip gives index 5 and
        /// returns C:\v. The name must be preceded by at least one character.
        /// </summary>
        private string FilePathParser(string filepath, string filename)
        {
            int pathpos = filepath.LastIndexOf(filename + Path.GetExtension(filepath));
            return filepath.Substring(0, pathpos - 1);
        }

        /// <summary>
        /// Integer division by 3600 and 60 gives hours, minutes and seconds; example 3725 seconds
        /// gives 01:02:05.
        /// </summary>
        private string GetDurationString(long playLength)
        {
            long seconds = 0;
            long minuites = 0;
            long hours = 0;
            long timeleft = 0;
            timeleft = playLength;
            hours = timeleft / 3600;
            minuites = (timeleft - (3600 * hours)) / 60;
            seconds = timeleft % 60;
            return String.Format("{0:00}:{1:00}:{2:00}", hours, minuites, seconds);
        }

        /// <summary>
        /// Uses the largest unit whose ratio is strictly above 1; example 2048 bytes gives 2 KB,
        /// while exactly 1024 bytes stays 1024 B.
        /// </summary>
        private string FileSizeParser(string filesize)
        {
            float f_size = float.Parse(filesize);
            if ( (f_size / (1024f * 1024f) ) > 1)
            {
                return String.Format("{0:0.##} MB", f_size / (1024f * 1024f));
            }
            else if ((f_size / ( 1024f) ) > 1)
            {
                return String.Format("{0:0.##} KB", f_size / (1024f));
            }
            else
            {
                return String.Format("{0:0.##} B", f_size );
            }
        }

        /// <summary>
        /// FileInfo.Extension includes the leading dot.
        /// </summary>
        private string GetExtension(String FilePath)
        {
            System.IO.FileInfo FileData = new FileInfo(FilePath);
            return FileData.Extension.ToString();
        }

        /// <summary>
        /// Drops as many trailing characters as FileExt is long; example clip.mp4 with .mp4 gives
        /// clip. FileExt must not be longer than FileName.
        /// </summary>
        private string GetTitle(String FileName, String FileExt)
        {
            int nolen = FileName.Length;
            int extlen = FileExt.Length;
            return FileName.Substring(0, nolen - extlen);
        }



        #region CloseCommand(Button)
        private RelayCommand _CloseCommand;
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand == null)
                {
                    _CloseCommand = new RelayCommand(
                        param => this.CloseCommand_Execute(param),
                        canexecute => true
                        );
                }

                return _CloseCommand;
            }
        }
        /// <summary>
        /// Closes without applying the edited FileName.
        /// </summary>
        public void CloseCommand_Execute(object sender)
        {
            InfoBoxSingle view = sender as InfoBoxSingle;
            if (view != null)
            {
                view.Close();
            }
        }
        #endregion

        #region ConfirmCommand(Button)
        private RelayCommand _ConfirmCommand;
        public System.Windows.Input.ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(
                        param => this.ConfirmCommand_Execute(param),
                        canexecute => true
                        );
                }

                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// The edited name is compared with the name in the current path, not with IsDataChanged,
        /// so typing the original name back skips the rename.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            string newPath = FileFullPath;
            if (!Path.GetFileNameWithoutExtension(FileFullPath).Equals(FileName) && !FileName.Trim().Equals(""))
            {
                // ReplaceFileName reports success and returns the renamed path through newPath.
                // SetDataRowValue then receives that new path together with the new name plus the
                // original extension for the FileName column.
                if (Parent.ReplaceFileName(FileFullPath, FileName, ref newPath))
                {
                    Parent.SetDataRowValue(newPath, "FileName", FileName + FileExtention);
                }
                else
                {
                    // A failed rename returns before closing, so the popup stays open with the
                    // edited name.
                    return;   
                }

            }

            // Also reached when the name is unchanged or blank, which closes the view without
            // renaming.
            InfoBoxSingle view = sender as InfoBoxSingle;
            if (view != null)
            {
                view.Close();
            }
        }
        #endregion

    }
}
