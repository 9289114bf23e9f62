/*
 * One category that can hold video samples, image samples or both, each kept as the caller's own
 * ObservableCollection reference.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    public class TwTypeModel
    {
        public string Id { set; get; }
        public string Title { set; get; }
        public string No { set; get; }
        //视频样例数据List
        public ObservableCollection<TwVideoSampleModel> VideoSampleTypeDataList { set; get; }
        //图片样例数据List
        public ObservableCollection<TwPaintSampleModel> PaintSampleTypeDataList { set; get; }

        public TwTypeModel(string id, 
            string title, 
            string no, 
            ObservableCollection<TwVideoSampleModel> videoSampleTypeDataList,
            ObservableCollection<TwPaintSampleModel> paintSampleTypeDataList)
        {
            Id = id;
            Title = title;
            No = no;
            // References are stored as passed, so a null list stays null and later changes to the
            // caller's collection appear here.
            VideoSampleTypeDataList = videoSampleTypeDataList;
            PaintSampleTypeDataList = paintSampleTypeDataList;
        }
    }
}
