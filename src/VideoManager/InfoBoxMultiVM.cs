/*
 * Summarizes a multi-row selection for an info popup. The constructor walks the selected rows
 * once, adding up total byte size and total play length and collecting distinct extensions. It
 * then formats these into the display strings FileCount, PlayTime, FileSize and FileType. These
 * properties are set only in the constructor and raise no change notifications. ConfirmCommand
 * closes the popup view that is passed as its parameter.
 */
using System;
using System.Collections.Generic;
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


namespace Evvinor.Plugin.VideoManager
{
    public class InfoBoxMultiVM : ViewModelBase
    {
        public String FileCount
        {
            get;
            set;
        }

        public string FileType
        {
            get;
            set;
        }
        public String FileSize
        {
            get;
            set;
        }
        public String PlayTime
        {
            get;
            set;
        }


        public InfoBoxMultiVM(object obj)
        {
            // obj must be an IList whose items are DataRowView rows; anything else leaves list
            // null or fails the cast in the loop.
            System.Collections.IList list = (obj as System.Collections.IList);
            long LongPlayTime = 0;
            long LongFileSize = 0;
            string typestring = "";
            string tempstring;

            foreach (DataRowView FileRow in list)
            {
                tempstring = GetFileType(FileRow);
                // Each extension is looked up with its separators, so only repeats are dropped; a
                // name without an extension adds nothing.
                if (tempstring != "" && (", " + typestring).IndexOf(", " + tempstring + ", ") == -1)
                {
                    typestring = typestring + tempstring + ", ";
                }

                // FileSize must hold a boxed long because it is unboxed directly. An empty
                // PlayLength, which is how DBNull converts to a string, is skipped rather than
                // cast.
                LongFileSize += (long)FileRow["FileSize"];
                if (FileRow["PlayLength"].ToString() != "")
                {
                    LongPlayTime += (long)FileRow["PlayLength"];
                }

                
            }

            // The resource string is a format string with one placeholder, which receives the row
            // count.
            FileCount = string.Format(Evvinor.Locale.Resources.Res.MNU_TotalCount, list.Count.ToString());
            PlayTime = GetDurationString(LongPlayTime);
            FileSize = FileSizeParser(LongFileSize.ToString());

            // Cuts the trailing ", "; with no extension listed the type stays empty.
            FileType = typestring.Length > 0 ? typestring.Substring(0, typestring.Length - 2) : typestring;
            //File type 뿌려주내.
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds by integer division; example 3725 gives
        /// 01:02:05. Hours are not wrapped, so 100 hours or more prints three digits.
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
        /// Picks the largest unit whose ratio is strictly above 1 and shows up to two decimals. So
        /// exactly 1048576 bytes prints 1024 KB, while 1572864 prints 1.5 MB.
        /// </summary>
        private string FileSizeParser(string filesize)
        {
            float f_size = float.Parse(filesize);
            if ((f_size / (1024f * 1024f)) > 1)
            {
                return String.Format("{0:0.##} MB", f_size / (1024f * 1024f));
            }
            else if ((f_size / (1024f)) > 1)
            {
                return String.Format("{0:0.##} KB", f_size / (1024f));
            }
            else
            {
                return String.Format("{0:0.##} B", f_size);
            }
        }

        /// <summary>
        /// Path.GetExtension keeps the leading dot, e.g. .mp4, and gives an empty string when the
        /// name has none; a name it rejects also yields an empty string here.
        /// </summary>
        private string GetFileType(System.Data.DataRowView data)
        {
            string fileName = data["FileName"].ToString();

            try
            {
                return Path.GetExtension(fileName);
            }
            catch
            {
                return "";
            }
        }

        #region ConfirmCommand(Button)
        private RelayCommand _ConfirmCommand;
        /// <summary>
        /// Created on first access and can always execute.
        /// </summary>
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
        /// The command parameter is expected to be the InfoBoxMulti view itself; any other value is
        /// ignored.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            Popup.InfoBoxMulti view = sender as Popup.InfoBoxMulti;
            if (view != null)
            {
                view.Close();
            }
        }
        #endregion
    }
}
