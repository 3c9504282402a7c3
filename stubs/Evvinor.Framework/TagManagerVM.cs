// Stand-in for the host's tag manager view model: the typed tag is added to the selected videos
// through the media DB.
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Evvinor.Interface.Database;
using Evvinor.Interface.Util;
using Evvinor.MVVM;
using Evvinor.UI.Dialogs;

namespace Evvinor.Plugin.ContentsManagerLib
{
	public class TagManagerVM : ViewModelBase
	{
		private readonly IMediaDB mediaDB;
		private readonly IList selectedItems;
		private RelayCommand applyCommand;

		public TagManagerVM(IMediaDB mediaDB, IMediaDB otherMediaDB, IList selectedItems, ICRMManager crmManager, EContentsType contentsType, string contents)
		{
			this.mediaDB = mediaDB;
			this.selectedItems = selectedItems;
		}

		public string TagText { get; set; }

		public ICommand ApplyCommand
		{
			get
			{
				if (this.applyCommand == null)
				{
					this.applyCommand = new RelayCommand(p => this.ApplyCommand_Execute(p), p => true);
				}

				return this.applyCommand;
			}
		}

		/// <summary>
		/// Adds the tag to each selected video that lacks it, then closes the popup given.
		/// </summary>
		public void ApplyCommand_Execute(object sender)
		{
			var tag = (this.TagText ?? string.Empty).Trim();
			if (tag.Length > 0)
			{
				foreach (var row in this.selectedItems.OfType<DataRowView>().ToList())
				{
					var tags = (row["Tag"] as string ?? string.Empty).Split(',').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
					if (!tags.Contains(tag))
					{
						tags.Add(tag);
						var value = string.Join(", ", tags);
						this.mediaDB.SetDataRowValue((string)row["FilePath"], "Tag", value);
						if (row.Row.Table != this.mediaDB.ContentsDataTable)
						{
							row.Row["Tag"] = value;
						}
					}
				}
			}

			var view = sender as IPopupFrame;
			if (view != null)
			{
				view.Close();
			}
		}
	}
}
