/*
 * A pop-up panel that collects up to three audience labels and up to three style labels from two
 * groups of checkboxes, then publishes them through the shared APP.OriSetArray. CheckBox_Click
 * keeps the reader list in step with the first group, and CheckBox_Click2 does the same for the
 * style list with the second group. The confirm handler rebuilds OriSetArray as the article
 * string, the joined audiences and the joined styles, and stops with a warning if either list is
 * empty. The backdrop and cancel paths instead empty OriSetArray. Every close goes through
 * TransData, which clears both lists and then invokes the host's closeSet callback.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace daltelor.UserComponent
{
    /// <summary>
    /// OrgSetForm.xaml 的交互逻辑
    /// </summary>
    public partial class OrgSetView : UserControl
    {
        /// <summary>
        /// Callback shape the host supplies; every path here passes it an empty string.
        /// </summary>
        public delegate void CloseSet(string value1);
        /// <summary>
        /// The host must assign this before any close path runs, because TransData calls it
        /// directly.
        /// </summary>
        public CloseSet closeSet;
        /// <summary>
        /// Labels of the checked audience boxes, at most three; read by Button_Click_1 and emptied
        /// by TransData.
        /// </summary>
        JArray reader = new JArray();
        /// <summary>
        /// Labels of the checked style boxes, kept the same way by CheckBox_Click2.
        /// </summary>
        JArray style = new JArray();
        public OrgSetView()
        {
            InitializeComponent();

            // The DataContext is set on Loaded, so each load into the tree gets a fresh
            // OriginalSetViewModel.
            this.Loaded += OrgSetView_Loaded;
        }
        private void OrgSetView_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = new OriginalSetViewModel();
        }
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the backdrop discards any saved settings and closes the panel.
            APP.OriSetArray.RemoveAll();
            TransData("");
        }
        private void TransData(string u)
        {
            // Only the lists are cleared; the checkboxes keep whatever state they had.
            style.RemoveAll();
            reader.RemoveAll();
            closeSet(u);
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            // The checkbox's content text is both the stored value and the key that is matched
            // when the box is unchecked.
            string text = checkBox.Content.ToString();
            if (checkBox != null)
            {
                // 检查CheckBox是否被选中
                if (checkBox.IsChecked == true)
                {
                    // 在这里处理CheckBox被选中时的逻辑
                    if (reader.Count < 3)
                    {
                        reader.Add(text);
                    }
                    else
                    {
                        HandyControl.Controls.MessageBox.Show("最多只能选中3个选项");
                        // Unchecking the box keeps the UI in step with reader, which stays at
                        // three entries.
                        checkBox.IsChecked = false;
                    }
                }
                else
                {
                    // 在这里处理CheckBox未被选中时的逻辑
                    for (int i = 0; i < reader.Count; i++)
                    {
                        if (reader[i].ToString() == text)
                        {
                            reader.RemoveAt(i);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works like CheckBox_Click with the same limit of three, but stores into style.
        /// </summary>
        private void CheckBox_Click2(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            string text = checkBox.Content.ToString();
            if (checkBox != null)
            {
                // 检查CheckBox是否被选中
                if (checkBox.IsChecked == true)
                {
                    // 在这里处理CheckBox被选中时的逻辑
                    if (style.Count < 3)
                    {
                        style.Add(text);
                    }
                    else
                    {
                        HandyControl.Controls.MessageBox.Show("最多只能选中3个选项");
                        checkBox.IsChecked = false;
                    }
                }
                else
                {
                    // 在这里处理CheckBox未被选中时的逻辑
                    for (int i = 0; i < style.Count; i++)
                    {
                        if (style[i].ToString() == text)
                        {
                            style.RemoveAt(i);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cancel button behaves exactly like a click on the backdrop.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            APP.OriSetArray.RemoveAll();
            TransData("");
        }

        private void Article_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext must be a TypeModel, and its Id becomes the shared
            // APP.ChangeType.
            TypeModel typeModel = (sender as FrameworkElement).DataContext as TypeModel;
            APP.ChangeType = typeModel.Id.ToString();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // OriSetArray is rebuilt in a fixed order: the article string, then the audiences,
            // then the styles.
            APP.OriSetArray.RemoveAll();
            APP.OriSetArray.Add(APP.ArticleString);
            if (reader.Count > 0)
            {
                // Labels are joined with the enumeration comma, so ["A","B"] becomes "A、B".
                string mergedText = string.Join("、", reader);
                APP.OriSetArray.Add(mergedText);
            }
            else
            {
                HandyControl.Controls.Growl.Warning("请选择对应人群", "");
                // Returning here leaves the panel open, with OriSetArray holding only
                // ArticleString.
                return;
            }
            if (style.Count > 0)
            {
                string mergedText2 = string.Join("、", style);
                APP.OriSetArray.Add(mergedText2);
            }
            else
            {
                HandyControl.Controls.Growl.Warning("请选择对应风格", "");
                // Here OriSetArray keeps ArticleString and the audience string but gets no style
                // entry.
                return;
            }

            // Only a selection that has both audiences and styles reaches this close call.
            TransData("");
        }
    }
}
