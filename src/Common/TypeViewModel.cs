/*
 * Supplies a fixed list of three type options for binding, built once in the constructor with ids
 * 0 to 2 (polish, rewrite, creative). Each option carries a relative image path.
 */
using daltelor.Models;
using System.Collections.ObjectModel;


namespace daltelor.Common
{
    class TypeViewModel
    {
        public ObservableCollection<TypeModel> TypeList { get; set; }= new ObservableCollection<TypeModel>() ;
        public TypeViewModel()
        {
            InitTypeList();
        }
        private void InitTypeList()
        {
            // The first entry alone is created with the flag set to true.
            TypeList.Add(new TypeModel(0, "润色", true, "../../Assets/Images/original/runse.png"));
            TypeList.Add(new TypeModel(1, "改写", false, "../../Assets/Images/original/gaixie.png"));
            TypeList.Add(new TypeModel(2, "创意", false, "../../Assets/Images/original/chuangyi.png"));
        }
    }
}
