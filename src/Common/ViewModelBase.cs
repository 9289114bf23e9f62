/*
 * Base class for bindable objects: onPropertyChanged raises PropertyChanged, using the calling
 * member's name when no name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace daltelor.Common
{
    //属性通知基类
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public void onPropertyChanged([CallerMemberName] string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
