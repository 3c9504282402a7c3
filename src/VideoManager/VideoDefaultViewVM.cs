/*
 * Supplies the text and commands for the empty video library view. The caller passes in the
 * add-files and add-folder commands, and each of the three message templates is filled with the
 * localized video menu name when it is read.
 */
using Evvinor.Locale.Resources;
using Evvinor.MVVM;
using System.Windows.Input;

namespace Evvinor.Plugin.VideoManager
{
	public class VideoDefaultViewVM : ViewModelBase
	{ 
		private string noAddedfile = Res.MSG_NoAddedFile;
		private string easilyManage = Res.MSG_EasilyManage;
		private string addToLibrary = Res.MSG_AddToLibrary;

		public VideoDefaultViewVM(ICommand addFilesCommand, ICommand addFolderCommand)
		{
			AddFilesCommand = addFilesCommand;
			AddFolderCommand = addFolderCommand;
		}

		/// <summary>
		/// Clears both command references. No change notice is raised, so bound controls are not
		/// told of it.
		/// </summary>
		public void DeInit()
		{
			AddFilesCommand = null;
			AddFolderCommand = null;
		}

		public ICommand AddFilesCommand { get; set; }
		public ICommand AddFolderCommand { get; set; }

		public string NoAddedFile
		{
			get
			{
				return string.Format(noAddedfile, Res.MNU_Video);
			}
		}

		public string EasilyManage
		{
			get
			{
				return string.Format(easilyManage, Res.MNU_Video);
			}
		}

		public string AddToLibrary
		{
			get
			{
				return string.Format(addToLibrary, Res.MNU_Video);
			}
		}
	}
}
