/*
 * Groups video materials under one named category, keeping the caller's collection reference in
 * videoMaterialList, so changes made through that collection show up here.
 */
using System.Collections.ObjectModel;
namespace daltelor.Models.Tw
{
    public class TwVideoMaterialTypeModel
    {
        public string id { set; get; }
        public string name { set; get; }
        public string orderId { set; get; }
        public string typeId { set; get; }
        public ObservableCollection<TwVideoMaterialModel> videoMaterialList { set; get; }

        public TwVideoMaterialTypeModel(string id, string name, string orderId, string typeId, ObservableCollection<TwVideoMaterialModel> videoMaterialList)
        {
            this.id = id;
            this.name = name;
            this.orderId = orderId;
            this.typeId = typeId;
            this.videoMaterialList = videoMaterialList;
        }
    }
}
