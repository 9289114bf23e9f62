/*
 * One outline line with a title and a level, both strings. Title and title share one value. Only
 * the lower-case title notifies bindings, and only when the text actually changes, so writes
 * through Title update silently.
 */
using System.ComponentModel;

namespace daltelor.Models.Ppt
{
    public class PptOutlineModel : INotifyPropertyChanged
    {
        // 标题
        public string Title { get; set; }

        // 标题
        public string title
        {
            get => Title;
            set
            {
                if (Title != value)
                {
                    Title = value;
                    OnPropertyChanged(nameof(title));
                }
            }
        }

        // 级别
        public string level { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PptOutlineModel(string title, string level)
        {
            // The notifying setter runs here, but no handler can be attached during construction.
            this.title = title;
            this.level = level;
        }
    }

}
