/*
 * Gives callers static one-line entry points that open and close the main window's panels and
 * dialogs without holding a window reference. Each method reads the shared MainWindow.Instance
 * when it is called and forwards to the matching method on it, so that instance must exist before
 * any of these run. Most methods come in show and close pairs. The task list, login and VIP entry
 * points are single calls, and VIP also has a close.
 */
namespace daltelor.Utils
{
    public class TwDialogUtil
    {



        //显示ai 创作
        public static void ShowAiCreateDialog()
        {
            // The instance is looked up on every call rather than cached, so these methods always
            // act on the current main window.
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowAiCreate();
        }
        //关闭ai 创作
        public static void CloseAiCreateDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseAiCreate();
        }



        //显示ai 标题
        public static void ShowAiTitleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowAiTitle();
        }
        //关闭ai 标题
        public static void CloseAiTitleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseAiTitle();
        }


        //显示ai 台词
        public static void ShowAiLineDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowAiLine();
        }
        //关闭ai 台词
        public static void CloseAiLineDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseAiLine();
        }

        

        //显示视频素材
        public static void ShowVideoMaterialDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowVideoMaterial();
        }
        //关闭视频素材
        public static void CloseVideoMaterialDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseVideoMaterial();
        }

        //显示绘画样式
        public static void ShowPaintingSampleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowPaintingSample();
        }
        //关闭绘画样式
        public static void ClosePaintingSampleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ClosePaintingSample();
        }

        //显示漫画短视频样式
        public static void ShowComicVideoSampleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowComicVideoSample();
        }
        //关闭漫画短视频样式
        public static void CloseComicVideoSampleDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseComicVideoSample();
        }



        //打开视频背景预设编辑
        public static void ShowVideoPresetsBackgroundDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowVideoPresetsBackground();
        }
        //关闭视频背景预设编辑
        public static void CloseVideoPresetsBackgroundDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseVideoPresetsBackground();
        }


        //显示文字位置
        public static void ShowFontPositionDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowFontPosition();
        }
        //关闭文字位置
        public static void CloseFontPositionDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseFontPosition();
        }

        //播音主播
        public static void ShowAnchorDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            // The dubbing-anchor methods on MainWindow back this pair, which is named differently
            // here.
            mainWindow.ShowDubbingAnchor();
        }
        //关闭播音主播
        public static void CloseAnchorDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseDubbingAnchor();
        }

        //背景音乐设置
        public static void ShowBackgroundMusicDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowBackgroundMusic();
        }
        //关闭背景音乐设置
        public static void CloseBackgroundMusicDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseBackgroundMusic();
        }

        //字幕设置
        public static void ShowSubtitleSettingDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.ShowSubtitleSetting();
        }
        //关闭字幕设置
        public static void CloseSubtitleSettingDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseSubtitleSetting();
        }

        //显示加载
        public static void ShowLoadingDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            // Show and close are separate calls with no counting, so one close ends the loading
            // state however many shows came before it.
            mainWindow.ShowLoading();
        }
        //关闭加载
        public static void CloseLoadingDialog()
        {
            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseLoading();
        }

        //任务列表显示
        public static void ShowWorkSpackPage() {
            MainWindow mainWindow = MainWindow.Instance;
            // Opens the task list; no matching close exists here.
            mainWindow.ShowWorkSpackPage();
        }


        public static void ShowLoginDialog() {

            MainWindow mainWindow = MainWindow.Instance;
            // Reuses the login button's click handler with null sender and null event arguments,
            // so that handler must not depend on either.
            mainWindow.ClickLogin(null, null);
        }

        public static void ShowVipDialog()
        {

            MainWindow mainWindow = MainWindow.Instance;
            // Also goes through a click handler with null arguments, while CloseVipDialog calls a
            // plain close method.
            mainWindow.ClickVip(null, null);
        }

        public static void CloseVipDialog()
        {

            MainWindow mainWindow = MainWindow.Instance;
            mainWindow.CloseVip();
        }

    }
}
