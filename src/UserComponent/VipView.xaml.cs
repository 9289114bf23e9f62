/*
 * Shows a membership purchase panel that lists plans, may discount the first plan with a coupon,
 * and displays a payment QR code for the chosen plan and payment channel. On load it selects the
 * first plan, writes prices through RefreshUI, requests a code through ClickPay, and starts a 100
 * ms timer that counts down to midnight. Choosing a plan, switching tabs and toggling the payment
 * method each call ClickPay. ClickPay reruns RefreshUI, builds the order parameters, calls the
 * Alipay or WeChat unified-order API, and turns the returned URL into a QR image through ToPay.
 * The shared state is info (the current plan), couponDiscount, isValidCoupon, isWxPay and
 * _payRequestId, which lets only the newest request update the view.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace daltelor.UserComponent
{
    public partial class VipView : UserControl
    {
        /// <summary>
        /// Created once, on first load. The null check in VipView_Loaded keeps a later Loaded event
        /// from starting a second timer.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Resolved when the control is constructed, by scanning the application's open windows for
        /// a MainWindow. It is null if none is open at that moment.
        /// </summary>
        private MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// 0 means the membership tab and 1 the oil tab. ShowVip and ShowOil set it; RefreshVip and
        /// ClickVip read it.
        /// </summary>
        public int selectedTabIndex = 0;
        /// <summary>
        /// The plan whose productid and price the order request uses. It is set on load, by the
        /// radio buttons, by tab switches and by UserCoupon.
        /// </summary>
        public VipInfoModel info { get; set; }

        public VipViewModel model { get; set; }

        /// <summary>
        /// Position of the chosen plan. ClickVip uses it to index VipInfoModels, so it must be a
        /// valid position in that list.
        /// </summary>
        public int selectProductIndex { get; set; }

        /// <summary>
        /// Chooses the branch in ClickPay: 1 takes the Alipay request and any other value the
        /// WeChat request.
        /// </summary>
        public int isWxPay { get; set; }

        /// <summary>
        /// Amount subtracted from the first plan's price. RefreshUI sets it to APP.Coupon or 0, and
        /// RefreshVip and RefreshVipPrice read it.
        /// </summary>
        public int couponDiscount { get; set; }

        /// <summary>
        /// True only when RefreshUI applied the coupon to the first plan; ClickPay then adds the
        /// coupon id to the order.
        /// </summary>
        public bool isValidCoupon { get; set; }

        public int dseconds { get; set; } //毫秒值计数器

        /// <summary>
        /// Holds the last successful payment URL for each channel and product, keyed "ali" or "wx"
        /// followed by productid. ClickPay reuses a stored URL when the server answers code 200401.
        /// </summary>
        JObject CodeUrlCaches = new JObject();
        /// <summary>
        /// Incremented by each ClickPay that reaches the request. A reply is applied only if no
        /// newer request started while it was awaited, so a slow reply for an earlier plan cannot
        /// replace the current QR code.
        /// </summary>
        private int _payRequestId;
        /// <summary>
        /// Sets the view model as data context before Loaded fires, because VipView_Loaded reads
        /// model.VipInfoModels.
        /// </summary>
        public VipView()
        {
            InitializeComponent();
            model = new VipViewModel();
            this.DataContext = model;
            isWxPay = 0;//0 代表微信，1代表阿里
            couponDiscount = 0; //优惠券
            dseconds = Tools.GetTimeStamp(false); //毫秒值计数器

            // The loading work runs every time the control is loaded. Once info is set it is kept
            // across loads, so later loads keep the plan chosen last.
            this.Loaded += VipView_Loaded;
        }

        /// <summary>
        /// Shows the plan page instead of the coupon page, makes sure a plan is chosen, prices it,
        /// requests its QR code, starts the countdown and fills in the user area.
        /// </summary>
        private async void VipView_Loaded(object sender, RoutedEventArgs e)
        {
            vip.Visibility = Visibility.Visible;
            coupon.Visibility = Visibility.Collapsed;

            // Only the first load picks the first plan; later loads keep whatever info was last
            // selected.
            if (info == null)
            {
                //默认选中第一个套餐
                info = model.VipInfoModels[0];
                SelectedLifetime();
            }
            // RefreshUI must run before ClickPay reads couponDiscount and isValidCoupon. ClickPay
            // calls it again, so this first call fills in the prices even when there is no user
            // and ClickPay returns early.
            RefreshUI();
            // ClickVip later uses this index to look info up again in VipInfoModels.
            selectProductIndex = info.index;
            ClickPay();

            // The Tick handler works out the time left until the next local midnight again on
            // every tick.
            if (_timer == null)
            {
                _timer = new DispatcherTimer();
                _timer.Interval = TimeSpan.FromMilliseconds(100);
                _timer.Tick += (s, ee) =>
                {
                    DateTime now = DateTime.Now;
                    // Tomorrow's date at 00:00. For example, at 21:30:15.250 the difference is
                    // 02:29:44.750.
                    DateTime secondNow = now.Date.AddDays(1);
                    var timeDifference = (secondNow - now);
                    //更新UI
                    var hour = timeDifference.Hours.ToString("00");
                    var minute = timeDifference.Minutes.ToString("00");
                    var second = timeDifference.Seconds.ToString("00");
                    var millisecond = timeDifference.Milliseconds.ToString("000");
                    cutdownTime.Text = hour + ":" + minute + ":" + second + "." + millisecond;
                    hour2.Text = hour;
                    minute2.Text = minute;
                    second2.Text = second;
                    millisecond2.Text = millisecond;
                };
                _timer.Start();
            };
            // ClickPay returns at its first await, so RefreshVip fills in the user area while the
            // order request is still pending.
            RefreshVip();
            return;
        }

        /// <summary>
        /// Marks the first membership plan as checked and clears every other plan. An empty list
        /// leaves nothing to mark.
        /// </summary>
        public void SelectedLifetime()
        {
            for (int i = 0; i < model.VipInfoModels.Count; i++)
            {
                VipInfoModel infoModel = model.VipInfoModels[i];
                if (i == 0)
                {
                    infoModel.isChecked = true;
                }
                else
                {
                    infoModel.isChecked = false;
                }
            }
        }

        /// <summary>
        /// Fills in the user header, the VIP line, the coupon banner and the tab state from stored
        /// settings. It has no await, so it runs to the end before returning.
        /// </summary>
        public async void RefreshVip()
        {
            // The display name falls back in order: userName, then telephone, then userid with a
            // prefix. With none of these the user is shown as not logged in, and the oil tab and
            // list are collapsed.
            if (UserInfo.GetSettingString("userName").Length > 0)
            {
                userName.Text = UserInfo.GetSettingString("userName");
            }
            else if (UserInfo.GetSettingString("telephone").Length > 0)
            {
                userName.Text = UserInfo.GetSettingString("telephone");
            }
            else if (UserInfo.GetSettingString("userid").Length > 0)
            {
                userName.Text = "用户" + UserInfo.GetSettingString("userid");
            }
            else
            {
                userName.Text = "您尚未登录";
                oilMenu.Visibility = Visibility.Collapsed;
                oilList.Visibility = Visibility.Collapsed;
                vipMenu.IsChecked = true;
            }

            if (UserInfo.GetSettingString("vipstatus") == "1")
            {
                // The text before the first '-' in vipendtime is read as a year. A year after 2100
                // shows lifetime membership, so "2999-12-31" shows lifetime while "2030-01-01"
                // shows the stored date.
                string[] arr = UserInfo.GetSettingString("vipendtime").Split('-');
                int time = Convert.ToInt32(arr[0]);
                if (time > 2100)
                {
                    vipInfo.Text = "会员日期：终身会员";
                }
                else
                {
                    String stTime = UserInfo.GetSettingString("vipendtime").ToString();
                    vipInfo.Text = "会员日期：" + stTime;
                }
                noCoupon.Visibility = Visibility.Visible;
                showCoupon.Visibility = Visibility.Collapsed;
            }
            else
            {
                vipInfo.Text = "您还不是会员哦！";
                // For non-members the coupon banner depends on couponDiscount as RefreshUI last
                // set it.
                if (couponDiscount > 0)
                {
                    chargeActivity.Text = "新人限时优惠" + couponDiscount.ToString() + "元";
                    noCoupon.Visibility = Visibility.Collapsed;
                    showCoupon.Visibility = Visibility.Visible;
                }
                else
                {
                    noCoupon.Visibility = Visibility.Visible;
                    showCoupon.Visibility = Visibility.Collapsed;
                }
            }

            if (selectedTabIndex == 0)
            {
                vipMenu.IsChecked = true;
            }
            else
            {
                oilMenu.IsChecked = true;
            }

            // Only members are offered the oil tab; for anyone else both its button and its list
            // are collapsed.
            if (UserInfo.GetSettingString("vipstatus") == "1")
            {
                oilMenu.Visibility = Visibility.Visible;
            }
            else
            {
                oilMenu.Visibility = Visibility.Collapsed;
                oilList.Visibility = Visibility.Collapsed;
            }
            // With no userid, ClickPay requests no order, so the QR area shows a bundled image
            // instead.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                erImage.Source = new BitmapImage(new Uri("../Assets/Images/Vip/ercode.png", UriKind.Relative));
            }
        }

        private void ClickWechatPay(object sender, RoutedEventArgs e)
        {

        }
        private void ClickAliPay(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Decides whether the coupon applies, writes the price and coupon fields, and sets the
        /// couponDiscount and isValidCoupon values that ClickPay reads next.
        /// </summary>
        public void RefreshUI()
        {
            // The coupon path is taken for non-members or when there is no userid. A member with a
            // userid always gets the plain price.
            if (UserInfo.GetSettingString("vipstatus") != "1" || UserInfo.GetSettingString("userid") == "" || UserInfo.GetSettingString("userid") == null)
            {
                string showCouponString = UserInfo.GetSettingString("ShowCoupon");
                // The coupon is offered only after ShowCoupon is "1". ClickClose sets it the first
                // time a non-member tries to close the panel.
                if (showCouponString != null && showCouponString.Equals("1"))
                {
                    couponDiscount = APP.Coupon;
                    // The discount applies only to the plan with index 0. For example, a
                    // first-plan realprice of "199" with APP.Coupon 20 shows 179, while any other
                    // plan keeps its own price and sends no coupon id.
                    if (info.index == 0)
                    {
                        couponView.Visibility = Visibility.Visible;
                        price.Text = (double.Parse(model.VipInfoModels[0].realprice) - couponDiscount).ToString();
                        isValidCoupon = true;
                    }
                    else
                    {
                        couponView.Visibility = Visibility.Collapsed;
                        price.Text = double.Parse(info.realprice).ToString();
                        isValidCoupon = false;
                    }
                    chargeActivity.Text = "新人限时优惠" + couponDiscount.ToString() + "元";
                    noCoupon.Visibility = Visibility.Collapsed;
                    showCoupon.Visibility = Visibility.Visible;
                    CouponValue.Text = APP.Coupon.ToString() ?? "";
                    couponNum.Text = APP.Coupon.ToString() ?? "";
                }
                else
                {
                    couponDiscount = 0;
                    noCoupon.Visibility = Visibility.Visible;
                    showCoupon.Visibility = Visibility.Collapsed;
                    couponView.Visibility = Visibility.Collapsed;
                    price.Text = info.realprice.ToString();
                    isValidCoupon = false;
                }
            }
            else
            {
                couponDiscount = 0;
                noCoupon.Visibility = Visibility.Visible;
                showCoupon.Visibility = Visibility.Collapsed;
                couponView.Visibility = Visibility.Collapsed;
                price.Text = info.realprice.ToString();
                isValidCoupon = false;
            }
            //刷新优惠券页价格
            if (model.VipInfoModels != null && model.VipInfoModels.Count > 0)
            {
                OriginalPrice.Text = model.VipInfoModels[0].realprice;
                CouponPrice.Text = (double.Parse(model.VipInfoModels[0].realprice) - APP.Coupon).ToString();
                CouponValue.Text = APP.Coupon.ToString() ?? "";
            }

        }
        /// <summary>
        /// With no userid, shows the bundled image and stops; otherwise it requests a payment code
        /// for the current plan through ClickPay.
        /// </summary>
        public void LoadUserInfo()
        {
            if (UserInfo.GetSettingString("userid") == "" || (UserInfo.GetSettingString("userid") == null))
            {
                erImage.Source = new BitmapImage(new Uri("../Assets/images/Vip/ercode.png", UriKind.Relative));
                return;
            }
            else
            {
                ClickPay();
            }
        }

        //点击购买VIP
        private void ClickVip(object sender, RoutedEventArgs e)
        {
            // On the membership tab, info is looked up again by selectProductIndex before the
            // request; on the oil tab the current info is used as it is.
            if (selectedTabIndex == 0)
            {
                info = model.VipInfoModels[selectProductIndex];
            }
            ClickPay();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The sender's DataContext is expected to be a VipInfoModel; that plan becomes info
            // and a code is requested for it at once.
            var radioButton = sender as FrameworkElement;
            VipInfoModel newSelectedItem = radioButton.DataContext as VipInfoModel;
            //更新model和UI 点击支付时直接使用info即可
            info = newSelectedItem;
            selectProductIndex = info.index;
            ClickPay();
        }
        //我已完成支付
        private void ClickFinish(object sender, MouseButtonEventArgs e)
        {
            // Records the fee and refreshes user info before the panel closes.
            OrderFinish();
            _mainWindow.CloseVip();
        }
        /// <summary>
        /// Stores the current plan's realprice as lastFee, then calls Login.GetUserInfo.
        /// </summary>
        public void OrderFinish()
        {
            UserInfo.UpdateSettingString("lastFee", info.realprice.ToString());
            Login.GetUserInfo();
        }
        //刷新支付二维码
        private void ClickRefresh(object sender, MouseButtonEventArgs e)
        {
            // With no userid, the panel closes and login opens instead of a code request.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                //跳转到登录窗口
                _mainWindow.CloseVip();
                _mainWindow.ClickLogin(null, null);
            }
            else
            {
                ClickPay();
            }
        }
        //关闭窗口
        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            // Members close at once. A non-member closes only if the coupon page was already
            // shown; otherwise the first attempt switches to the coupon page and sets ShowCoupon,
            // so the next attempt closes.
            if (UserInfo.GetSettingString("vipstatus") == "1")
            {
                _mainWindow.CloseVip();
            }
            else
            {
                string isOpenCoupon = UserInfo.GetSettingString("ShowCoupon");
                if (isOpenCoupon != null && isOpenCoupon.Equals("1"))
                {
                    //直接退出
                    _mainWindow.CloseVip();
                }
                else
                {
                    //显示优惠券页，并在本地记录已展示过
                    coupon.Visibility = Visibility.Visible;
                    vip.Visibility = Visibility.Collapsed;
                    UserInfo.UpdateSettingString("ShowCoupon", "1");
                }
            }
            // Runs on every path, including the one that switches to the coupon page instead of
            // closing.
            OrderFinish();
        }
        //选择微信支付
        private void ClickWxCharge(object sender, RoutedEventArgs e)
        {
            // Each payment-method switch swaps the check images and requests a new code for the
            // current plan on that channel.
            isWxPay = 0;
            wechatChecked.Source = new BitmapImage(new Uri("../Assets/Images/Vip/selected.png", UriKind.Relative));
            alipayChecked.Source = new BitmapImage(new Uri("../Assets/Images/Vip/unSelect.png", UriKind.Relative));
            ClickPay();
        }
        //选择支付宝支付
        private void ClickZhiCharge(object sender, RoutedEventArgs e)
        {
            isWxPay = 1;//支付方式 0 微信 1 支付宝
            wechatChecked.Source = new BitmapImage(new Uri("../Assets/Images/Vip/unSelect.png", UriKind.Relative));
            alipayChecked.Source = new BitmapImage(new Uri("../Assets/Images/Vip/selected.png", UriKind.Relative));
            ClickPay();
        }
        //获取支付信息
        private async void ClickPay()
        {
            // Sets couponDiscount and isValidCoupon, which the price and coupoid parameter below
            // depend on.
            RefreshUI();//刷新UI
            // productid is always sent, coupoid only when RefreshUI judged the coupon valid, and
            // paycode according to the channel below.
            JObject param = new JObject();
            int price;
            if (info.index == 0)
            {
                price = Tools.GetInt(info.realprice) - couponDiscount;
            }
            else
            {
                price = Tools.GetInt(info.realprice);
            }
            param.Add("productid", info.productid);
            if (isValidCoupon)
            {
                param.Add("coupoid", APP.Couponid);
            }
            // No request is made without a userid, so a logged-out user sees only the prices
            // RefreshUI wrote.
            if (UserInfo.GetSettingString("userid").Length == 0) { return; }
            // A new request number is claimed before awaiting. After the await, this reply is
            // dropped if another ClickPay ran in the meantime, and priceList is left as the newer
            // request sets it.
            int requestId = ++_payRequestId;
            if (isWxPay == 1)
            {
                // The plan list is disabled while the request is pending and is enabled again only
                // by the request that is still current.
                priceList.IsEnabled = false;
                param.Add("paycode", "ALI_QR");
                JObject resultDatas = await NewRequestApi.AliUnifiedOrder(param);
                if (requestId != _payRequestId) { return; }
                priceList.IsEnabled = true;
                // Keying by channel and product means a stored WeChat URL is never shown for
                // Alipay.
                string key = "ali" + info.productid;
                if (resultDatas != null)
                {
                    // Code "0" means success: the QR URL is read from data.paydata.qrCode, drawn,
                    // then stored.
                    string code = resultDatas["code"].ToString();
                    if (code.Equals("0"))
                    {
                        JObject data = (JObject)resultDatas["data"];
                        string code_url = data["paydata"]["qrCode"].ToString();
                        ToPay(code_url);
                        CodeUrlCaches[key] = code_url;
                    }
                    else
                    {
                        // Code 200401 shows the stored URL for this channel and product if there
                        // is one, with no message. Any other code shows the server's msg.
                        if (code.Equals("200401"))
                        {
                            if (CodeUrlCaches[key] != null)
                            {
                                string code_url = CodeUrlCaches[key].ToString();
                                ToPay(code_url);
                            }
                        }
                        else
                        {
                            string msg = resultDatas["msg"].ToString();
                            MessageBox.Show(msg, "");
                        }
                    }
                }
                else
                {
                    // A null reply shows a fixed failure message and leaves the current image in
                    // place.
                    MessageBox.Show("获取支付二维码失败", "");
                }
            }
            else
            {
                priceList.IsEnabled = false;
                // Same flow as the Alipay branch, with paycode WX_NATIVE; the URL comes from
                // data.paydata.codeUrl.
                param.Add("paycode", "WX_NATIVE");
                JObject resultDatas = await NewRequestApi.WxUnifiedOrder(param);
                if (requestId != _payRequestId) { return; }
                priceList.IsEnabled = true;
                string key = "wx" + info.productid;
                if (resultDatas != null)
                {
                    string code = resultDatas["code"].ToString();
                    if (code.Equals("0"))
                    {
                        JObject data = (JObject)resultDatas["data"];
                        string code_url = data["paydata"]["codeUrl"].ToString();
                        ToPay(code_url);
                        CodeUrlCaches[key] = code_url;
                    }
                    else
                    {
                        if (code.Equals("200401"))
                        {
                            if (CodeUrlCaches[key] != null)
                            {
                                string code_url = CodeUrlCaches[key].ToString();
                                ToPay(code_url);
                            }
                        }
                        else
                        {
                            string msg = resultDatas["msg"].ToString();
                            MessageBox.Show(msg, "");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("获取支付二维码失败", "");
                }
            }
        }

        private void ToPay(string code_url)
        {
            // The image is cleared first, so a missing userid or a failure leaves the QR area
            // empty instead of showing an earlier code.
            erImage.Source = null;
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                try
                {
                    // If CreateEr.Create throws, the exception is caught and the area stays empty.
                    erImage.Source = CreateEr.Create(code_url);
                }
                catch (Exception ex)
                {
                    code_url = ex.Message;
                }
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowEquityPopup();
        }

        private void ShowVipRights(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowVipRight();
        }
        private void Close(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.CloseVip();
        }
        private void UserCoupon(object sender, MouseButtonEventArgs e)
        {
            // Leaves the coupon page for the plan page and selects the first plan, so that the
            // RefreshUI call inside ClickPay can apply the coupon.
            vip.Visibility = Visibility.Visible;
            coupon.Visibility = Visibility.Collapsed;
            // The coupon applies to the first plan, so the code is asked for that plan.
            info = model.VipInfoModels[0];
            selectProductIndex = info.index;
            SelectedLifetime();
            this.DataContext = model;
            ClickPay();

        }
        //查看协议
        private void ShowProtocol(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With shell execution, the system's default handler opens APP.ProtocolUrl. A
                // launch failure is only written to the trace output.
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = APP.ProtocolUrl,
                    UseShellExecute = true // 使用 shell 执行
                };
                // 启动进程  
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                // 处理异常  
                Trace.WriteLine("启动进程失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 开通会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowVip(object sender, RoutedEventArgs e)
        {
            // Switches to the membership list and takes the last plan whose IsChecked is true as
            // info. If none is checked, info keeps its previous value.
            vipMenu.IsChecked = true;
            priceList.Visibility = Visibility.Visible;
            oilList.Visibility = Visibility.Collapsed;
            selectedTabIndex = 0;

            for (int i = 0; i < model.VipInfoModels.Count; i++)
            {
                VipInfoModel infoModel = model.VipInfoModels[i];
                if (infoModel.IsChecked)
                {
                    info = infoModel;
                }
            }

            // ClickPay runs RefreshUI before its first await, so RefreshVipPrice sees the
            // couponDiscount it set.
            ClickPay();
            RefreshVipPrice();
        }

        /// <summary>
        /// 刷新开通会员价格
        /// </summary>
        private void RefreshVipPrice()
        {
            // Same rule as RefreshUI, but it reads couponDiscount as it is now, so couponDiscount
            // must already be set by RefreshUI.
            if (info.index == 0)
            {
                // 有优惠时显示优惠区域
                if (couponDiscount != 0)
                {
                    couponView.Visibility = Visibility.Visible;
                    price.Text = (double.Parse(model.VipInfoModels[0].realprice) - couponDiscount).ToString();
                }
                else
                {
                    couponView.Visibility = Visibility.Collapsed;
                    price.Text = info.realprice.ToString();
                }
            }
            else
            {
                // Plans other than the first never show the coupon area.
                couponView.Visibility = Visibility.Collapsed;
                price.Text = info.realprice;
            }
        }

        /// <summary>
        /// 开通石油会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowOil(object sender, RoutedEventArgs e)
        {
            // Works like ShowVip for OilInfoModels. RefreshOilPrice then replaces whatever price
            // RefreshUI wrote, since the oil tab shows no coupon.
            oilMenu.IsChecked = true;
            priceList.Visibility = Visibility.Collapsed;
            oilList.Visibility = Visibility.Visible;
            selectedTabIndex = 1;

            for (int i = 0; i < model.OilInfoModels.Count; i++)
            {
                VipInfoModel infoModel = model.OilInfoModels[i];
                if (infoModel.IsChecked)
                {
                    info = infoModel;
                }
            }

            ClickPay();
            RefreshOilPrice();
        }

        /// <summary>
        /// 刷新开通石油会员价格
        /// </summary>
        private void RefreshOilPrice()
        {
            // Hides the coupon area and shows the plan's own realprice text.
            couponView.Visibility = Visibility.Collapsed;
            price.Text = info.realprice;
        }

        private void OilButton_Checked(object sender, RoutedEventArgs e)
        {
            // Works like RadioButton_Checked for an oil plan, then applies the oil price display
            // again after the RefreshUI call inside ClickPay.
            var radioButton = sender as FrameworkElement;
            VipInfoModel newSelectedItem = radioButton.DataContext as VipInfoModel;
            //更新model和UI 点击支付时直接使用info即可
            info = newSelectedItem;
            // selectProductIndex takes the oil item's index; ClickVip reads it only on the
            // membership tab.
            selectProductIndex = info.index;
            ClickPay();
            RefreshOilPrice();
        }
    }
}
