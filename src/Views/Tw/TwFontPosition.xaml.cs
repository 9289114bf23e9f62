/*
 * A dialog for placing subtitles vertically: a bar on a canvas is dragged by a thumb and kept
 * inside the canvas. On submit, its position becomes a percentage of canvas height measured from
 * the bottom, stored in Delegate_FontPosition.Send.
 */
using daltelor.Common.Tw;
using daltelor.Utils;
using System;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace daltelor.Views.Tw
{
	public partial class TwFontPosition : System.Windows.Controls.UserControl
	{
		public TwFontPosition()
		{
			InitializeComponent();
			// 每次打开时把字幕条放回底部
			Loaded += (s, e) => InitPosition();
		}

		private void Back(object sender, MouseButtonEventArgs e)
		{
			TwDialogUtil.CloseFontPositionDialog();
		}

		private void InitPosition()
		{
			// Puts the bar's top 50 pixels above the canvas bottom.
			Canvas.SetTop(movableBorder, mainCanvas.ActualHeight - 50);
		}

		private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			double newTop = Canvas.GetTop(movableBorder) + e.VerticalChange;
			// 确保移动的边框不会出画布的边界
			double maxTop = mainCanvas.ActualHeight - movableBorder.ActualHeight;
			// Clamps newTop to the range 0 to maxTop, so the bar stays fully inside the canvas.
			newTop = newTop < 0 ? 0 : (newTop > maxTop ? maxTop : newTop);
			Canvas.SetTop(movableBorder, newTop);
		}

		private void SubmitFontPosition(object sender, MouseButtonEventArgs e)
		{
			// For example, height 500 and top 450 give round(500-450-30)=20, then 20/500*100=4, so
			// Send becomes "4".
			Delegate_FontPosition.Send = Math.Floor(Math.Round(mainCanvas.ActualHeight - Canvas.GetTop(movableBorder) - 30) / mainCanvas.ActualHeight * 100).ToString();
			TwDialogUtil.CloseFontPositionDialog();
		}

        private void Close(object sender, System.Windows.RoutedEventArgs e)
        {
			Back(null, null);
        }
    }
}
