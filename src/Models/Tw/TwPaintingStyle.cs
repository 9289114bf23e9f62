/*
 * One selectable painting style with its prompt fields and a checked flag. isChecked notifies
 * bindings on real changes, and IsChecked is its silent backing property. The constructor defaults
 * to unchecked.
 */
namespace daltelor.Models.Tw
{
    public class TwPaintingStyle :System.ComponentModel.INotifyPropertyChanged
    {
        public string id { get; set; }
        public string styles { get; set; }
        public string styleName { get; set; }
        public string platform { get; set; }
        public string template { get; set; }
        public string promptWords { get; set; }

        // 是否勾选
        public bool IsChecked { get; set; }

        // 是否勾选
        public bool isChecked
        {
            get => IsChecked;
            set
            {
                // The guard keeps repeated writes of the same value from raising events, so
                // toggling code can assign freely.
                if (IsChecked != value)
                {
                    IsChecked = value;
                    OnPropertyChanged(nameof(isChecked));
                }
            }
        }


        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public TwPaintingStyle(string id, string styles, string styleName, string platform, string template, string promptWords, bool isChecked = false)
        {
            this.id = id;
            this.styles = styles;
            this.styleName = styleName;
            this.platform = platform;
            this.template = template;
            this.promptWords = promptWords;
            // Runs through the notifying setter; with the default false it matches the initial
            // value, so neither the store nor the event happens.
            this.isChecked = isChecked;
        }
    }
}
