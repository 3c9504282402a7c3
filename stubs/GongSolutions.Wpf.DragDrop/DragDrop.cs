// Stand-in for the GongSolutions.Wpf.DragDrop library: only the drag and drop descriptions the
// plug-in and its host hand each other, carrying the dragged data and the allowed effect.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
	public class DragInfo
	{
		public DragInfo(object data)
		{
			this.Data = data;
		}

		public object Data { get; set; }

		public DragDropEffects Effects { get; set; }
	}

	public class DropInfo
	{
		public DropInfo(object data)
		{
			this.Data = data;
		}

		public object Data { get; private set; }

		public DragDropEffects Effects { get; set; }
	}
}
