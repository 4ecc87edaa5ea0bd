/*
 * Saves and restores a window's position relative to the application's main window. Get stores the
 * offset as a fraction of the main window's size and keeps the width and height as absolute
 * values. Set turns the fractions back into screen coordinates and then keeps the rectangle inside
 * the virtual desktop that spans all monitors.
 */
using System.Windows;

namespace MyLib.Windows
{
	public static class WindowHelper
	{
		public static Rect GetDesktopBounds()
		{
			return new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
		}

		public static Rect GetBounds(this Window win)
		{
			return new Rect(win.Left, win.Top, win.Width, win.Height);
		}

		public static void SetBounds(this Window win, Rect rect)
		{
			win.Left = rect.X;
			win.Top = rect.Y;
			win.Width = rect.Width;
			win.Height = rect.Height;
		}

		public static void SetWindowRelativeLocation(Window win, Rect relativeLoc)
		{
			var parent = GetBounds(Application.Current.MainWindow);

			// e.g. main window at (100,100) sized 800x600 with relative (0.5,0.25,300,200) gives
			// (500,250,300,200); a stored size of 32 or less keeps the window's current size.
			Rect rect = new Rect(
				parent.X + parent.Width * relativeLoc.X,
				parent.Y + parent.Height * relativeLoc.Y,
				(relativeLoc.Width > 32) ? relativeLoc.Width : win.Width,
				(relativeLoc.Height > 32) ? relativeLoc.Height : win.Height);

			Rect desktopLoc = GetDesktopBounds();

			rect = EnsureInside(rect, desktopLoc);
			win.SetBounds(rect);
		}

		public static Rect GetWindowRelativeLocation(Window win)
		{
			var parent = GetBounds(Application.Current.MainWindow);

			// This is the inverse of SetWindowRelativeLocation: X and Y become fractions of the
			// main window's size, while width and height stay absolute.
			Rect rect = new Rect(
				(win.Left - parent.X) / parent.Width,
				(win.Top - parent.Y) / parent.Height,
				win.Width,
				win.Height);

			return rect;
		}

		private static Rect EnsureInside(Rect rect, Rect parent)
		{
			// The rectangle is shrunk first so that the shifts below can always fit it, e.g. a
			// desktop spanning 0–1920 with X 1800 and width 300 moves X to 1620.
			if (rect.Width > parent.Width)
				rect.Width = parent.Width;
			if (rect.Height > parent.Height)
				rect.Height = parent.Height;

			if (rect.X < parent.X)
				rect.X = parent.X;
			if (rect.Y < parent.Y)
				rect.Y = parent.Y;

			if (rect.Right > parent.Right)
				rect.X -= rect.Right - parent.Right;
			if (rect.Bottom > parent.Bottom)
				rect.Y -= rect.Bottom - parent.Bottom;

			return rect;
		}
	}
}
