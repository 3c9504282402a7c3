/*
 * Presents the rows of a DataView as a playlist by overriding the base provider's Current path and
 * Image for the row at CurrentIndex. Rows are found by position or by exact file-path match. Each
 * lookup walks the view from the start, so its cost grows with the row count. Current reads the
 * FilePath column as a string. Image prefers raw bytes in the Image column, falls back to decoding
 * the file named in ThumbnailPath, and returns null when neither gives a picture.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows;
using Evvinor.Interface.Multimedia.MediaPlay;
using Evvinor.Common.Multimedia;

namespace Evvinor.Plugin.VideoManager
{
    public class VideoPlaylistProvider : PlaylistProviderBase
    {
        /// <summary>
        /// Column names the rows must carry; indexing a DataRowView with a name the table lacks
        /// throws, so the bound table needs all three.
        /// </summary>
        private readonly string FilePathColumn = "FilePath";        
        private readonly string imageColumn = "Image";
        private readonly string thumbnailPathColumn = "ThumbnailPath";

        public VideoPlaylistProvider(DataView dataView)
        {
            this.Source = dataView;
        }

        public DataRowView GetDataView(string path)
        {
            // string.Equals is ordinal and case-sensitive, so "C:\a.mp4" does not match
            // "c:\a.mp4". A DBNull cell becomes an empty string through ToString, and only the
            // first matching row is returned.
            return this.Source.Cast<DataRowView>().FirstOrDefault(p => p[FilePathColumn].ToString().Equals(path));
        }

        public DataRowView GetDataView(int index)
        {
            // Returns null instead of throwing for an index outside the view, e.g. -1 or one equal
            // to the row count.
            return this.Source.Cast<DataRowView>().ElementAtOrDefault(index);
        }

        public int GetIndexOf(DataRowView item)
        {
            // Returns the zero-based position of the first equal row, e.g. 2 for the third row, or
            // -1 when the loop ends without a match.
            int index = 0;
            foreach (DataRowView view in this.Source.Cast<DataRowView>())
            {
                if (view.Equals(item))
                    return index;
                index++;
            }
            return -1;
        }

        
        #region Properties
        public override string Current
        {
            get
            {
                string path = null;
                DataRowView temp = this.GetDataView(this.CurrentIndex);
                if (temp != null)
                { 
                    // The "as string" cast gives null for DBNull or non-string cells, so Current
                    // is null both for an out-of-range index and for an empty cell.
                    path = temp[this.FilePathColumn] as string;                
                }

                return path;
            }
        }

        public override BitmapImage Image
        {
            get
            {
                BitmapImage b = null;
                DataRowView temp = this.GetDataView(this.CurrentIndex);

                if (temp != null)
                {
                    byte[] imgbyte = temp[this.imageColumn] as byte[];
                    string thumbnailSource = temp[this.thumbnailPathColumn] as string;
                    // Stored bytes win even when a thumbnail path is also present. An empty,
                    // non-null byte array gets null back from ByteToBitmapImage, and the path is
                    // then not tried.
                    if (imgbyte != null)
                       b = this.ByteToBitmapImage(imgbyte);                                                                        
                    else if (!string.IsNullOrEmpty(thumbnailSource))
                    {
                        try
                        {
                            // OnLoad makes EndInit read the whole stream, so the file is closed
                            // right after; FileShare.Read lets other readers open it meanwhile.
                            using (System.IO.Stream srm = new FileStream(thumbnailSource,FileMode.Open,FileAccess.Read,FileShare.Read))
                            {
                                b = new BitmapImage();
                                b.BeginInit();                            
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.StreamSource = srm;
                                b.EndInit();
                            }
                        }
                        catch {
                            // A missing, locked or undecodable file leaves Image null instead of
                            // throwing to the caller.
                            b = null;
                        }
                    }
                       
                }
                return b;
            }
        }
        #endregion

        #region private method

        private BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage bimg = null;
            try
            {

                // Zero-length input skips decoding, so the method returns null.
                if (bytes.Length > 0)
                {
                    bimg = new BitmapImage();
                    MemoryStream strm = new MemoryStream(bytes);
                    // The stream already wraps this array, so the write copies the bytes over
                    // themselves and leaves the position at the end. Resetting Position to 0 lets
                    // the decoder read from the first byte.
                    strm.Write(bytes, 0, bytes.Length);
                    strm.Position = 0;
                    bimg.BeginInit();                    
                    // Embedded color profiles are ignored during decoding. Unlike the file branch,
                    // no cache option is set and the memory stream is not disposed.
                    bimg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bimg.StreamSource = strm;
                    bimg.EndInit();
                }
            }
            catch
            {
                // Any decoding error, such as bytes that are not an image, becomes a null result.
                return null;
            }
            return bimg;
        }

        #endregion
    }
}
