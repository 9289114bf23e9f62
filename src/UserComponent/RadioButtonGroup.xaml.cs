/*
 * Radio-button group control with a bindable GroupName; a click on any of its buttons copies that
 * button's Tag into APP.ChangeType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


namespace daltelor.UserComponent
{
    /// <summary>
    /// RadioButtonGroup.xaml 的交互逻辑
    /// </summary>
    public partial class RadioButtonGroup : UserControl
    {
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        /// <summary>
        /// GroupName defaults to null until it is set in markup or code.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register(nameof(GroupName), typeof(string), typeof(RadioButtonGroup), new PropertyMetadata(null));

        public RadioButtonGroup()
        {
            InitializeComponent();
        }
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            // Tag must hold a string or null, or this cast throws.
            Common.APP.ChangeType = (string)radioButton.Tag;
        }
    }
}
