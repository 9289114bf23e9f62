/*
 * Hosts the painting section and switches between a sample gallery and four tool panels by setting
 * all five panels' visibility on every switch. The gallery shows sample categories from
 * PaintingViewModel as tabs. tab_SelectionChanged tracks the current category. Scrolling to the
 * bottom requests that category's next page of 20 samples and appends it. Clicking a sample puts
 * it in the shared TwCommonDate.paintSampleModel before opening the sample dialog, which reads it
 * from there.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models;
using daltelor.Models.Tw;
using daltelor.Utils;
using daltelor.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// Painting.xaml 的交互逻辑
    /// </summary>
    public partial class Painting : UserControl
    {
        /// <summary>
        /// Empty until Loaded replaces it with the tab's own ItemsSource, so items appended here
        /// show up in the tabs.
        /// </summary>
        public ObservableCollection<TwTypeModel> _sampleTypeList = new ObservableCollection<TwTypeModel>();
        /// <summary>
        /// The category being paged; it starts as a placeholder with Id "-1" and is replaced
        /// whenever the tab selection is non-null.
        /// </summary>
        private TwTypeModel _typeModel = new TwTypeModel("-1", "热门", "", null, null);
        public Painting()
        {
            InitializeComponent();
            this.DataContext = new PaintingViewModel();
            this.Loaded += Painting_Loaded;
        }

        private void Painting_Loaded(object sender, RoutedEventArgs e)
        {
            // sampleTypeList from PaintingViewModel is bound through DataContext; this needs the
            // binding to have run, hence Loaded rather than the constructor.
            _sampleTypeList = (ObservableCollection<TwTypeModel>)tab.ItemsSource;
        }

        /// <summary>
        /// Each Show method sets every panel, so exactly one of the five is visible afterwards.
        /// </summary>
        public void ShowPaintingPage()
        {
            root.Visibility = Visibility.Visible;
            textToPicture.Visibility = Visibility.Collapsed;
            pictureToPicture.Visibility = Visibility.Collapsed;
            faceMerge.Visibility = Visibility.Collapsed;
            idPhoto.Visibility = Visibility.Collapsed;
        }
        private void ShowTextToPicture(object sender, MouseButtonEventArgs e)
        {
            root.Visibility = Visibility.Collapsed;
            textToPicture.Visibility = Visibility.Visible;
            pictureToPicture.Visibility = Visibility.Collapsed;
            faceMerge.Visibility = Visibility.Collapsed;
            idPhoto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Like ShowTextToPicture, but it also calls textToPicture.Init with the given sample so
        /// the panel starts from it.
        /// </summary>
        public void ShowTextToPiature(TwPaintSampleModel paintSampleModel)
        {
            root.Visibility = Visibility.Collapsed;
            textToPicture.Visibility = Visibility.Visible;
            pictureToPicture.Visibility = Visibility.Collapsed;
            faceMerge.Visibility = Visibility.Collapsed;
            textToPicture.Init(paintSampleModel);
            idPhoto.Visibility = Visibility.Collapsed;
        }

        private void ShowPictureToPicture(object sender, MouseButtonEventArgs e)
        {
            root.Visibility = Visibility.Collapsed;
            textToPicture.Visibility = Visibility.Collapsed;
            pictureToPicture.Visibility = Visibility.Visible;
            faceMerge.Visibility = Visibility.Collapsed;
            idPhoto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the face merge panel and calls its Load with true each time it is opened.
        /// </summary>
        private void FaceMerge_1(object sender, MouseButtonEventArgs e)
        {
            root.Visibility = Visibility.Collapsed;
            textToPicture.Visibility = Visibility.Collapsed;
            pictureToPicture.Visibility = Visibility.Collapsed;
            faceMerge.Visibility = Visibility.Visible;
            faceMerge.Load(true);
            idPhoto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the idPhoto panel, not faceMerge, and calls its Load with true.
        /// </summary>
        private void FaceMerge_2(object sender, MouseButtonEventArgs e)
        {
            root.Visibility = Visibility.Collapsed;
            textToPicture.Visibility = Visibility.Collapsed;
            pictureToPicture.Visibility = Visibility.Collapsed;
            faceMerge.Visibility = Visibility.Collapsed;
            idPhoto.Visibility = Visibility.Visible;
            idPhoto.Load(true);
        }

        /// <summary>
        /// The sample must be stored before the dialog opens, because the dialog's content reads
        /// TwCommonDate.paintSampleModel when it loads.
        /// </summary>
        private void ShowPaintingSampleDialog(object sender, RoutedEventArgs e)
        {
            TwPaintSampleModel item = (sender as FrameworkElement).DataContext as TwPaintSampleModel;
            TwCommonDate.paintSampleModel = item;
            TwDialogUtil.ShowPaintingSampleDialog();
        }

        private async void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ScrollChanged bubbles up from nested scroll viewers, so the event's original source
            // is used and anything else is ignored.
            ScrollViewer viewer = e.OriginalSource as ScrollViewer;

            if (viewer != null)
            {
                // 检查滚动条是否滑动到底部
                if (viewer.VerticalOffset + viewer.ViewportHeight >= viewer.ExtentHeight)
                {
                    // If no category matches the current Id, for example while the "-1"
                    // placeholder is current, index stays 0 and the first category is paged.
                    int index = 0;
                    for(int i=0;i<_sampleTypeList.Count;i++)
                    {
                        if (_sampleTypeList[i].Id == _typeModel.Id)
                        {
                            index = i;
                            break;
                        }
                    }

                    // A count that is not a multiple of 20 means the last page was partial, so the
                    // category is exhausted and nothing more is requested.
                    if (_sampleTypeList[index].PaintSampleTypeDataList.Count % 20 != 0)
                        return;

                    JObject param = new JObject();

                    // The current category's Id goes to the server as type_id, even when index
                    // fell back to 0.
                    param.Add("type_id", _typeModel.Id);
                    // The page number comes from how many items are already loaded, at 20 per
                    // page. For example, 40 items give 40 / 20 + 1 = 3.
                    param.Add("page", (_sampleTypeList[index].PaintSampleTypeDataList.Count / 20) + 1);
                    param.Add("pageSize", "20");

                    var responseVideoSample = await RequestApi.GetSampleModelPaint(param);

                    // An empty "data" array means the server has no more items, so nothing is
                    // appended.
                    JArray sampleModelPaintList = (JArray)responseVideoSample["data"];
                    if (sampleModelPaintList.Count == 0)
                        return;
                    foreach (var item_ in sampleModelPaintList)
                    {
                        // pic_url fills two of the constructor arguments, and the sixth argument
                        // is an empty string.
                        _sampleTypeList[index].PaintSampleTypeDataList.Add(new TwPaintSampleModel(item_["id"].ToString(), item_["type_id"].ToString(), item_["pic_url"].ToString(), item_["resolution"].ToString(), item_["prompt"].ToString(), "", item_["pic_url"].ToString())); ;
                    }

                    // Assigns the same collection again; the new items were already added to it in
                    // place.
                    this.tab.ItemsSource = _sampleTypeList;
                }
            }
        }

        private void tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue can be null, for instance while the items change; the previous
            // category is then kept.
            TwTypeModel item = (TwTypeModel)tab.SelectedValue;
            if (item != null)
            {
                this._typeModel = item;
            }
        }
    }
}
