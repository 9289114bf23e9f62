/*
 * A WPF user-center panel with five views (profile, consumption records, invoice, about, points),
 * switched by the RadioButtonN_Checked handlers. Each handler checks its own menu item, shows its
 * panel and hides the rest. initUserInfo fills the profile from stored settings.
 * initRecordsOfConsumption loads bills into recordsOfConsumptionList, and the two invoice handlers
 * read the last bill from that list, so an invoice can only be sent after the records view has
 * loaded bills. Closing, buying oil, logging out and a successful invoice all go back through the
 * MainWindow found at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using Newtonsoft.Json.Linq;
using static daltelor.Common.APP;

namespace daltelor.UserComponent
{
    public partial class UserInfoView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the bills from the latest load that returned records. A load whose history is
        /// empty returns early and leaves this list as it was. Until bills are loaded it stays
        /// empty, and both invoice handlers refuse to submit.
        /// </summary>
        private List<RecordsOfConsumptionModle> recordsOfConsumptionList = new List<RecordsOfConsumptionModle>();

        /// <summary>
        /// Looked up once, when the control is constructed, among the application's open windows.
        /// It is null if no MainWindow exists at that moment, so this control must be created after
        /// the main window.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public UserInfoView()
        {
            InitializeComponent();
            // Calling the first tab handler directly sets the starting state: the profile panel is
            // visible, every other panel is hidden and the logo is loaded.
            RadioButton1_Checked(null, null);
            // Clearing the inputs on every Loaded event, not only in the constructor, means each
            // time the view is shown again the invoice forms start empty.
            this.Loaded += UserInfoView_Loaded;
        }

        private void UserInfoView_Loaded(object sender, RoutedEventArgs e)
        {
            ClearText();
        }

        /// <summary>
        /// Reads only the stored settings, not the server. It must run again after those settings
        /// change, as FlushVipInfo does after a refresh.
        /// </summary>
        public void initUserInfo()
        {
            userInfoPage.Width = APP.WindowWidth;
            userInfoPage.Height = APP.WindowHeight;
            // An empty avatar setting falls back to the packaged image. A non-empty value is
            // passed to Uri without a UriKind, so it must be an absolute URI or the constructor
            // throws.
            if (UserInfo.GetSettingString("userImage").Length > 0)
            {
                userImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(UserInfo.GetSettingString("userImage")));
            }
            else{
                userImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Assets/Images/avatar.png"));
            }  
            // The display name falls back in order: stored name, then telephone, then "用户" plus
            // the user id. For example, an empty name and phone with user id 42 shows 用户42.
            if (UserInfo.GetSettingString("userName").Length > 0)
            {
                userName.Text = UserInfo.GetSettingString("userName");
            }
            else if(UserInfo.GetSettingString("telephone").Length>0)
            {
                userName.Text = UserInfo.GetSettingString("telephone");
            }
            else
            {
                userName.Text = "用户" + UserInfo.GetSettingString("userid");
            }
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                userId.Text = UserInfo.GetSettingString("userid");
            }
            // vipendtime is split on "-" and its first piece is parsed as the year, which throws
            // if that piece is not numeric. A year above 2100, such as 2199, is shown as lifetime
            // membership. Otherwise the text before the first space is shown, so "YYYY-MM-DD
            // hh:mm:ss" displays as "YYYY-MM-DD".
            if (UserInfo.GetSettingString("vipstatus") == "1")
            {
                string[] vipEndtimeItem = UserInfo.GetSettingString("vipendtime").Split("-");
                int vipEndtimeItemYear = Convert.ToInt32(vipEndtimeItem[0]);
                if (vipEndtimeItemYear > 2100)
                {
                    vipInfo.Text = "会员日期：终身会员";
                }
                else
                {
                    string[] vipEndDate = UserInfo.GetSettingString("vipendtime").Split(" ");
                    vipInfo.Text = "会员日期：" + vipEndDate[0];
                }
                vipSignImage.Visibility = Visibility.Visible;
                vipSignImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Assets/Images/vipsign.png", UriKind.Relative));
                // The points menu item is shown only while vipstatus is "1" and is hidden
                // otherwise.
                userInfoMenu5.Visibility = Visibility.Visible;
            }
            else
            {
                vipInfo.Text = "您还不是VIP会员，充值会员享特权";
                vipSignImage.Visibility = Visibility.Hidden;
                userInfoMenu5.Visibility = Visibility.Hidden;
            }
            currentVersion.Text = "1.5.5";
            appName.Text = AppName;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions. Code after
        /// the await runs back on the UI context, so it can touch the controls. A null response
        /// leaves the panels and the list unchanged.
        /// </summary>
        public async void initRecordsOfConsumption()
        {
            JObject result =  await RequestApi.getBills(null);
            if (result != null)
            {
                List<RecordsOfConsumptionModle> recordsOfConsumptionList_ = new List<RecordsOfConsumptionModle>();
                // An empty history string shows the "choose" panel in place of the list and keeps
                // the earlier bills for invoicing.
                if(result["history"].ToString() == ""){
                    chooseOneOfTheConsumptionRecords.Visibility = Visibility.Visible;
                    visibilityRecordsOfConsumption.Visibility = Visibility.Hidden;
                    return ;
                }
                // Every history entry must be an object that has all seven keys. A missing key
                // makes the indexer return null, and the ToString call then throws.
                foreach (JObject jo in result["history"])
                {
                    RecordsOfConsumptionModle record = new RecordsOfConsumptionModle(jo["description"].ToString(), jo["time"].ToString(), jo["userid"].ToString(), jo["fee"].ToString(), jo["tradeno"].ToString(), jo["type"].ToString(), jo["bill_id"].ToString());
                    recordsOfConsumptionList_.Add(record);
                }
                // The new list is bound first and only then replaces the field. Clearing the old
                // list no longer affects the display, because ItemsSource already points at the
                // new one.
                recordsOfConsumption.ItemsSource = recordsOfConsumptionList_;
                recordsOfConsumptionList.Clear();
                recordsOfConsumptionList = recordsOfConsumptionList_;
                // These visibility changes undo the early visibility set by RadioButton2_Checked
                // once the data has arrived.
                chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden;
                visibilityRecordsOfConsumption.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The five tab handlers follow one pattern: check their own menu item, then set all seven
        /// content panels so exactly one of them is visible.
        /// </summary>
        public void RadioButton1_Checked(object sender, RoutedEventArgs e)
        {
            userInfoMenu1.IsChecked = true;
            visibilityMyInfo.Visibility = Visibility.Visible;
            visibilityMyPoints.Visibility = Visibility.Hidden;
            EmptyRecordsOfConsumption.Visibility = Visibility.Hidden;
            visibilityRecordsOfConsumption.Visibility = Visibility.Hidden;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden;
            visibilityInvoice.Visibility = Visibility.Hidden;
            visibilityAboutUs.Visibility = Visibility.Hidden;
            // APP.LogoImage is treated as a relative URI, resolved against the application.
            LogoImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(APP.LogoImage, UriKind.Relative));
        }

        public void RadioButton2_Checked(object sender, RoutedEventArgs e)
        {
            userInfoMenu2.IsChecked = true;
            visibilityMyInfo.Visibility = Visibility.Hidden;
            visibilityMyPoints.Visibility = Visibility.Hidden;
            EmptyRecordsOfConsumption.Visibility = Visibility.Hidden;
            visibilityRecordsOfConsumption.Visibility = Visibility.Visible;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden; 
            visibilityInvoice.Visibility = Visibility.Hidden;
            visibilityAboutUs.Visibility = Visibility.Hidden;
            // Every time this tab is selected the bills are fetched again. The list panel is shown
            // at once, and initRecordsOfConsumption may swap it for the "choose" panel after the
            // response.
            initRecordsOfConsumption();
        }

        private void RadioButton3_Checked(object sender, RoutedEventArgs e)
        {
            userInfoMenu3.IsChecked = true;
            visibilityMyInfo.Visibility = Visibility.Hidden;
            visibilityMyPoints.Visibility = Visibility.Hidden;
            EmptyRecordsOfConsumption.Visibility = Visibility.Hidden;
            visibilityRecordsOfConsumption.Visibility = Visibility.Hidden;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden; 
            visibilityInvoice.Visibility = Visibility.Visible;
            visibilityAboutUs.Visibility = Visibility.Hidden;
        }

        public void RadioButton4_Checked(object sender, RoutedEventArgs e)
        {
            userInfoMenu4.IsChecked = true;
            visibilityMyInfo.Visibility = Visibility.Hidden;
            visibilityMyPoints.Visibility = Visibility.Hidden;
            EmptyRecordsOfConsumption.Visibility = Visibility.Hidden;
            visibilityRecordsOfConsumption.Visibility = Visibility.Hidden;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden; 
            visibilityInvoice.Visibility = Visibility.Hidden;
            visibilityAboutUs.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The points view shows buyOil only for VIPs. It starts an async points load without
        /// waiting for it, and puts a new GetRecordsViewModel in DataContext each time the tab is
        /// selected.
        /// </summary>
        public void RadioButton5_Checked(object sender, RoutedEventArgs e)
        {
            userInfoMenu5.IsChecked = true;
            visibilityMyInfo.Visibility = Visibility.Hidden;
            visibilityMyPoints.Visibility = Visibility.Visible;
            EmptyRecordsOfConsumption.Visibility = Visibility.Hidden;
            visibilityRecordsOfConsumption.Visibility = Visibility.Hidden;
            chooseOneOfTheConsumptionRecords.Visibility = Visibility.Hidden;
            visibilityInvoice.Visibility = Visibility.Hidden;
            visibilityAboutUs.Visibility = Visibility.Hidden;

            if ("1" == UserInfo.GetSettingString("vipstatus"))
            {
                buyOil.Visibility = Visibility.Visible;
            }
            else{
                buyOil.Visibility = Visibility.Hidden;
            }
            InitMyPointsData();
            this.DataContext = new GetRecordsViewModel();
        }
       /// <summary>
       /// A null response sets all three totals to 0积分. Otherwise every numberdetail entry whose
       /// sellgroup is "3" overwrites the texts, so the last match wins and no match leaves them
       /// unchanged. For example, remainingfree 10, remainingquantity 20 and oil 5 give 35积分 total,
       /// 20积分 for the month and 5积分 of oil.
       /// </summary>
       private async void InitMyPointsData()
        {
            JObject userPolicyInfo = await NewRequestApi.GetUserRight(new JObject());
            if (userPolicyInfo == null)
            {
                totalPoints.Text = "0积分";
                monthPoints.Text = "0积分";
                oilPoints.Text = "0积分";
                return;
            }
            JArray numberdetail = (JArray)userPolicyInfo["numberdetail"];
            for (int i = 0; i < numberdetail.Count; i++)
            {
                JObject model = (JObject)numberdetail[i];
                if (model["sellgroup"].ToString().Equals("3"))
                {
                   int points = Tools.GetInt(model["remainingfree"].ToString()) + Tools.GetInt(model["remainingquantity"].ToString()) + Tools.GetInt(model["oil"].ToString());
                    totalPoints.Text = points.ToString()+"积分";
                    monthPoints.Text = Tools.GetInt(model["remainingquantity"].ToString()) + "积分";
                    oilPoints.Text = Tools.GetInt(model["oil"].ToString()) + "积分";
                }
            }
            // Reached only when a response arrived, whether or not any group matched. It selects
            // the earned-records toggle after the totals are set.
            getRecords.IsChecked = true;
        }

        /// <summary>
        /// The earned (addList) and spent (consumeList) lists share one spot, and only one of them
        /// is visible at a time.
        /// </summary>
        private void GetRecords(object sender, RoutedEventArgs e)
        {
            addList.Visibility = Visibility.Visible;
            consumeList.Visibility = Visibility.Hidden;
        }

        private void ConsumeRecords(object sender, RoutedEventArgs e)
        {
            addList.Visibility = Visibility.Hidden;
            consumeList.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The user-info panel closes before the oil popup opens, so the two are not shown
        /// together.
        /// </summary>
        private void BuyOil(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.CloseShowUserinfo();
            _mainWindow.ShowOilPopup();
        }
        private void CloseShowUserInfoPopup(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseShowUserinfo();
            ClearText();
        }

        private void LoginOut(object sender, RoutedEventArgs e )
        {
            _mainWindow.LoginOut(null, null);
        }

        /// <summary>
        /// Shows the company form and its submit button and hides the personal ones.
        /// SelectedPersonInvoice does the reverse.
        /// </summary>
        private void SelectedCompanyInvoice(object sender, RoutedEventArgs e)
        {
            companyInvoice.Visibility = Visibility.Visible;
            companyInvoiceButton.Visibility = Visibility.Visible;
            personInvoice.Visibility = Visibility.Hidden;
            personInvoiceButton.Visibility = Visibility.Hidden;

            companyInvoiceButton.Visibility = Visibility.Visible;
            personInvoiceButton.Visibility = Visibility.Hidden;
        }

        private void SelectedPersonInvoice(object sender, RoutedEventArgs e)
        {
            companyInvoice.Visibility = Visibility.Hidden;
            companyInvoiceButton.Visibility = Visibility.Hidden;
            personInvoice.Visibility = Visibility.Visible;
            personInvoiceButton.Visibility = Visibility.Visible;

            companyInvoiceButton.Visibility = Visibility.Hidden;
            personInvoiceButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// All eight company fields must be non-blank after trimming, and the phone needs at least
        /// 10 trimmed characters; only its length is checked. The payload uses the untrimmed text.
        /// header_type "1" marks a company invoice, and id_card is sent empty.
        /// </summary>
        private void CompanyInvoiceButton(object sender, RoutedEventArgs e)
        {
            if (companyName.Text.Trim().Length > 0 && companyNumber.Text.Trim().Length > 0 && companyEmail.Text.Trim().Length > 0 && 
                componyPhoneNumber.Text.Trim().Length > 0 && enterprise_phone.Text.Trim().Length > 0 && enterprise_address.Text.Trim().Length > 0 && open_bank.Text.Trim().Length > 0 && bank_account.Text.Trim().Length > 0)
            {
                if (componyPhoneNumber.Text.Trim().Length < 10)
                {
                    HandyControl.Controls.Growl.Info("请输入正确的手机号！", "");
                    return;
                }
                JObject p = new JObject();
                p.Add("header_type", "1");
                p.Add("appname",APP.AppName);
                p.Add("header_title", companyName.Text);
                p.Add("tax_id", companyNumber.Text);
                p.Add("enterprise_phone", enterprise_phone.Text);
                p.Add("enterprise_address", enterprise_address.Text);
                p.Add("open_bank", open_bank.Text);
                p.Add("bank_account", bank_account.Text);
                p.Add("id_card", "");
                p.Add("email", companyEmail.Text);
                p.Add("phone", componyPhoneNumber.Text);
                // The invoice is tied to the last bill in the loaded list, following the server's
                // order. With no loaded bills a notice is shown and nothing is sent.
                if (recordsOfConsumptionList.Count == 0)
                {
                    HandyControl.Controls.Growl.Info("未消费，无法开票！", "");
                }
                else
                {
                    p.Add("out_trade_no", recordsOfConsumptionList.Last().tradeno);
                    p.Add("bill_id", recordsOfConsumptionList.Last().billid);
                    p.Add("fee", recordsOfConsumptionList.Last().fee);
                    Invoice(p);
                }
            }
            else{
                HandyControl.Controls.Growl.Info("请将信息填写完整！", "");
            }
        }

         /// <summary>
         /// A personal invoice needs four non-blank fields plus the same 10-character phone check.
         /// header_type "2" is sent with all company fields empty, and personNumber goes into
         /// id_card.
         /// </summary>
         private void PersonInvoiceButton(object sender, RoutedEventArgs e)
        {
            if (personName.Text.Trim().Length > 0 && personNumber.Text.Trim().Length > 0 && personEmail.Text.Trim().Length > 0 && personPhoneNumber.Text.Trim().Length > 0)
            {
                if (personPhoneNumber.Text.Trim().Length < 10)
                {
                    HandyControl.Controls.Growl.Info("请输入正确的手机号！", "");
                    return;
                }
                JObject p = new JObject();
                p.Add("header_type","2");
                p.Add("header_title", personName.Text);
                p.Add("tax_id", "");
                p.Add("enterprise_phone", "");
                p.Add("enterprise_address", "");
                p.Add("open_bank","");
                p.Add("bank_account", "" );
                p.Add("id_card",personNumber.Text);
                p.Add("email",personEmail.Text);
                p.Add("phone",personPhoneNumber.Text);
                p.Add("appname", APP.AppName);
                if (recordsOfConsumptionList.Count == 0)
                {
                    HandyControl.Controls.Growl.Info("未消费过，无法开票！", "");
                }
                else
                {
                    p.Add("out_trade_no",recordsOfConsumptionList.Last().tradeno);
                    p.Add("bill_id", recordsOfConsumptionList.Last().billid);
                    p.Add("fee",recordsOfConsumptionList.Last().fee);
                    Invoice(p);
                }
            }
            else{
                HandyControl.Controls.Growl.Info("请将信息填写完整！", "");
            }
        }
        /// <summary>
        /// A null response ends silently, leaving the form filled. Only a descinfo of exactly
        /// "success" clears the forms and closes the panel. Any other descinfo is shown to the user
        /// as it stands, and the form is kept for another try.
        /// </summary>
        private async void Invoice(JObject param)
        {
            JObject result = await RequestApi.ApplyInvoice(param);
            if (result == null)
            {
                return;
            }
            if (result["descinfo"].ToString() == "success")
            {
                HandyControl.Controls.Growl.Success("发票创建成功，工作人员会在七个工作日内为您处理，请注意邮箱查收！", "");
                ClearText();
                _mainWindow.CloseShowUserinfo();
            }
            else
            {
                HandyControl.Controls.Growl.Info(result["descinfo"].ToString(), "");
            }
        }
        /// <summary>
        /// Resets both invoice forms. It is called on Loaded, when the panel is closed, and after a
        /// successful invoice.
        /// </summary>
        public void ClearText()
        {
            companyName.Text = string.Empty;
            companyNumber.Text = string.Empty;
            enterprise_phone.Text = string.Empty;
            enterprise_address.Text = string.Empty;
            open_bank.Text = string.Empty;
            bank_account.Text = string.Empty;
            companyEmail.Text = string.Empty;
            componyPhoneNumber.Text = string.Empty;

            personName.Text = string.Empty;
            personNumber.Text = string.Empty;
            personEmail.Text = string.Empty;
            personPhoneNumber.Text = string.Empty;
        }
        private void copyUserId(object sender, MouseButtonEventArgs e)
        {
            // Copies the id as displayed. That text is left unchanged by initUserInfo when the
            // stored id is empty.
            Clipboard.SetDataObject(userId.Text);
            HandyControl.Controls.Growl.Success("复制成功！", "");
        }

        /// <summary>
        /// Counts down 4s to 0s, one second per step, about five seconds in all, before asking the
        /// server. The label is restored before the request. A null response changes nothing else.
        /// Otherwise the id, VIP end time and status are stored, the profile is redrawn and the
        /// main window refreshes its login display.
        /// </summary>
        private async void FlushVipInfo(object sender, MouseButtonEventArgs e)
        {
            int Verification_Code = 5;
            for (int i = Verification_Code - 1; i >= 0; i--)
            {
                flushVip.Text = i + "s";
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            flushVip.Text = "刷新会员";
            JObject resultDatas =  await NewRequestApi.GetUserRight(new JObject());
            if (resultDatas != null)
            {
                UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());
                UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
                UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
                initUserInfo();
                _mainWindow.changeLoginStatus();
            }
        }
    }
}
