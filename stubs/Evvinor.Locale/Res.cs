// Stand-in for the host's localized string resources: short English text for each string the
// plug-in names, with {0} where the plug-in formats it.
namespace Evvinor.Locale.Resources
{
	public static class Res
	{
		public static string MNU_AllDisplay { get { return "All display"; } }
		public static string MNU_Convert { get { return "Convert"; } }
		public static string MNU_CreateDate { get { return "Date created"; } }
		public static string MNU_Delete { get { return "Delete"; } }
		public static string MNU_Duplicate { get { return "Duplicate"; } }
		public static string MNU_Edit { get { return "Edit"; } }
		public static string MNU_EditDate { get { return "Date modified"; } }
		public static string MNU_EditName { get { return "Edit name"; } }
		public static string MNU_File { get { return "File"; } }
		public static string MNU_FileFormat { get { return "Format"; } }
		public static string MNU_FileName { get { return "File name"; } }
		public static string MNU_FileSize { get { return "File size"; } }
		public static string MNU_LastPlayDate { get { return "Last played"; } }
		public static string MNU_MovieConverting { get { return "Convert video"; } }
		public static string MNU_NewVideoPlaylist { get { return "New video playlist"; } }
		public static string MNU_Notice { get { return "Notice"; } }
		public static string MNU_Photo { get { return "Photo"; } }
		public static string MNU_PlayCount { get { return "Play count"; } }
		public static string MNU_PlayingTime { get { return "Length"; } }
		public static string MNU_PodcastFileSize { get { return "Size"; } }
		public static string MNU_Rating { get { return "Rating"; } }
		public static string MNU_RecentlyImportedVideo { get { return "Recently imported"; } }
		public static string MNU_Resolution { get { return "Resolution"; } }
		public static string MNU_ShootingDate { get { return "Date taken"; } }
		public static string MNU_StarMarkedVideo { get { return "Star marked"; } }
		public static string MNU_TagAdministrator { get { return "Tags"; } }
		public static string MNU_TotalCount { get { return "{0} files"; } }
		public static string MNU_TransferDevice { get { return "Transfer to device"; } }
		public static string MNU_Video { get { return "Video"; } }
		public static string MNU_VideoInfo { get { return "Video information"; } }
		public static string MSG_AddToLibrary { get { return "Add {0} files or a folder to the library."; } }
		public static string MSG_CurrentMoviePlaying { get { return "Playing on {0}"; } }
		public static string MSG_EasilyManage { get { return "Easily manage your {0} files here."; } }
		public static string MSG_ImageFileCorrupted { get { return "The file format is invalid."; } }
		public static string MSG_NoAddedFile { get { return "No {0} files have been added."; } }
		public static string MSG_Tag { get { return "Tag"; } }
	}
}
