/*
 * One selectable resource entry, holding its catalog fields as strings and a checked flag for the
 * UI. IsChecked and isChecked share one bool. isChecked raises PropertyChanged only when the value
 * flips, while IsChecked writes silently. The constructor sets the flag through isChecked, which
 * reaches no one because no handler exists yet.
 */
using System.ComponentModel;

namespace daltelor.Models.Tw
{
    public class TwMixCutResourceModel : INotifyPropertyChanged
    {
        public string id { get; set; }
        public string name { get; set; }
        public string work_path { get; set; }
        public string template_url { get; set; }
        public string type { get; set; }
        public string video_num { get; set; }
        public string cover_url { get; set; }
        public string video_size { get; set; }
        public string specs { get; set; }
        public string sort_no { get; set; }
        public string valid { get; set; }
        public string appid { get; set; }
        public string version { get; set; }
        public string note { get; set; }
        /// <summary>
        /// Writing here changes the checked state without telling bindings; code that must refresh
        /// the view should use isChecked.
        /// </summary>
        public bool IsChecked { get; set; }

        public bool isChecked
        {
            get => IsChecked;
            set
            {
                // Setting the current value again raises nothing, e.g. checking an already checked
                // item.
                if (IsChecked != value)
                {
                    IsChecked = value;
                    OnPropertyChanged(nameof(isChecked));
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public TwMixCutResourceModel(string id, string name, string work_path, string template_url, string type, string video_num, string cover_url, string video_size, string specs, string sort_no, string valid, string appid, string version, string note, bool isChecked)
        {
            this.id = id;
            this.name = name;
            this.work_path = work_path;
            this.template_url = template_url;
            this.type = type;
            this.video_num = video_num;
            this.cover_url = cover_url;
            this.video_size = video_size;
            this.specs = specs;
            this.sort_no = sort_no;
            this.valid = valid;
            this.appid = appid;
            this.version = version;
            this.note = note;
            this.isChecked = isChecked;
        }


    }
}
