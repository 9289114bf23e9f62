/*
 * One preset background choice with a name, a dpi and a url. The casing is reversed from the other
 * checked models: isChecked is the silent backing property, and IsChecked raises PropertyChanged
 * on real changes.
 */
using System.ComponentModel;

namespace daltelor.Models.Tw
{
    public class TwVideoPresetBackgroundModel : INotifyPropertyChanged
    {
        public string uniqueNo { get; set; }
        public string name { get; set; }
        public string dpi { get; set; }
        public string url { get; set; }
        public bool isChecked { get; set; }


        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public TwVideoPresetBackgroundModel(string uniqueNo, 
            string name, 
            string dpi,
            string url,
            bool isChecked = false)
        {
            this.uniqueNo = uniqueNo;
            this.name = name;
            this.dpi =dpi;
            this.url = url;
            // Goes through IsChecked; passing the default false equals the initial value, so the
            // guard skips the event.
            this.IsChecked = isChecked;
        }
    }
}
