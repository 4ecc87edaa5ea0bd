/*
 * Copies images to the clipboard in two forms, the standard image format and a PNG stream under a
 * custom "PNG" format name, so that alpha survives. It reads images back with the PNG data
 * preferred over the standard image formats. ContainsImage and GetImage check the formats in the
 * same order.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

namespace MyLib.UI
{
	public static class ClipboardEx
	{
		public static void SetImage(BitmapSource image)
		{
			DataObject data = new DataObject();
			//setImageだとAlphaをビットマップにして入れるので透過しない
			data.SetImage(image);
			//PNGで対応
			var ms = new MemoryStream();
			var encoder = new PngBitmapEncoder
			{
				Frames = { BitmapFrame.Create(image) }
			};
			encoder.Save(ms);
			// The PNG encoding keeps the alpha channel; autoConvert false stops the data being
			// offered as other formats.
			data.SetData("PNG", ms, false);

			// Passing true asks the clipboard to keep the data after the application exits.
			Clipboard.SetDataObject(data, true);
		}

		public static bool ContainsImage()
		{
			// A null data object means the clipboard gives nothing to read.
			IDataObject data = Clipboard.GetDataObject();
			if (data == null)
				return false;
			// PNG タイプであればそれを使う
			if (data.GetDataPresent("PNG"))
			{
				return true;
			}
			// ウｨンドウズメタファイル形式のとき、PNG タイプがなければ、
			// Clipboard.GetImage メソッドでは、Bitmap や EnhancedMetafile
			// にしかならないため、アルファ値の情報が欠落してしまう。
			if (Clipboard.ContainsImage())
			{
				return true;
			}
			// 画像以外
			return false;
		}

		/// <summary>
		/// Returns null when the clipboard holds no image. PNG data is decoded with its pixel
		/// format preserved, and only the first frame is returned.
		/// </summary>
		public static BitmapSource GetImage()
		{
			IDataObject data = Clipboard.GetDataObject();
			if (data == null)
				return null;

			// PNG タイプであればそれを使う
			if (data.GetDataPresent("PNG"))
			{
				// PNG データを取得する
				var ms = (MemoryStream)data.GetData("PNG");
				// Imageに変換して返す
				return BitmapDecoder.Create(
					ms,
					BitmapCreateOptions.PreservePixelFormat,
					BitmapCacheOption.Default)
					.Frames[0];
			}

			// ウｨンドウズメタファイル形式のとき、PNG タイプがなければ、
			// Clipboard.GetImage メソッドでは、Bitmap や EnhancedMetafile
			// にしかならないため、アルファ値の情報が欠落してしまう。
			if (Clipboard.ContainsImage())
			{
				return Clipboard.GetImage();
			}

			// 画像以外
			return null;
		}
	}
}
