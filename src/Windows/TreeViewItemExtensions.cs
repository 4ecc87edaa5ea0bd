using System.Windows.Controls;

namespace MyLib.Windows
{
	public static class TreeViewItemExtensions
	{
		/// <summary>
		/// How many TreeViewItems the item is nested in; 0 for an item directly under the
		/// TreeView.
		/// </summary>
		public static int GetDepth(this TreeViewItem item)
		{
			int depth = 0;
			var parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
			while (parent != null)
			{
				depth++;
				parent = ItemsControl.ItemsControlFromItemContainer(parent) as TreeViewItem;
			}
			return depth;
		}
	}
}
