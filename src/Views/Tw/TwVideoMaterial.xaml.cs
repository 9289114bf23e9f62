/*
 * Dialog code for picking one mix-cut resource: a click stores the chosen item, and submit hands
 * it on through a static holder and closes the dialog.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using daltelor.ViewModels.Tw;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using static System.Net.Mime.MediaTypeNames;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwVideoMaterial.xaml 的交互逻辑
    /// </summary>
    public partial class TwVideoMaterial : UserControl
    {
        /// <summary>
        /// Last item the user clicked; it stays null until a choice is made.
        /// </summary>
        private TwMixCutResourceModel _mixCutResourceModel = null;

        public TwVideoMaterial()
        {
            InitializeComponent();
            this.DataContext = new TwTweetsViewModel();
        }

        private void Back(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.CloseVideoMaterialDialog();
        }

        private void ChooseVideoMaterial(object sender, RoutedEventArgs e)
        {
            // Takes the model from the clicked element's binding, so it works for whichever list
            // entry raised the event.
            _mixCutResourceModel = (sender as FrameworkElement).DataContext as TwMixCutResourceModel;
        }

        private void SubmitVideoMaterial(object sender, MouseButtonEventArgs e)
        {
            // With no choice made, submit does nothing and the dialog stays open.
            if (_mixCutResourceModel != null)
            {
                Delegate_MixCutResourceModel.Send = _mixCutResourceModel;
                TwDialogUtil.CloseVideoMaterialDialog();
            }
        }


    }
}
