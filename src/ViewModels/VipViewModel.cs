/*
 * Loads the purchase options for the VIP page. The constructor starts three async void loads for
 * the coupon, VIP products (type "101") and add-on pack products (type "103"), and each fills its
 * target as its request completes. The two product loads keep only items of their own type, sort
 * them in descending string order and mark the first as selected.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace daltelor.ViewModels
{
    public class VipViewModel
    {
        public ObservableCollection<VipInfoModel> VipInfoModels { get; set; } = new ObservableCollection<VipInfoModel>();
        public ObservableCollection<VipInfoModel> OilInfoModels { get; set; } = new ObservableCollection<VipInfoModel>();
        public VipViewModel()
        {
            InitVipDatas();
            InitOilDatas();
            // None of these calls is awaited, so all three requests run together and finish in any
            // order.
            this.InitCouponDatas();
        }
        private async void InitCouponDatas()
        {
            // 获取优惠券信息
            var infos = await RequestApi.GetCouponInfo(null);
            if (infos != null)
            {
                // Only the first coupon is used, and there is no length check before [0], so an
                // empty array throws.
                var coupo = (JArray)infos["coupo"];
                if (coupo != null)
                {
                    string coupon = coupo[0]["price"].ToString();
                    // The price string is converted to an int through Tools.GetInt, and the id is
                    // kept as a string in the APP fields.
                    APP.Coupon = Tools.GetInt(coupon);
                    APP.Couponid = coupo[0]["id"].ToString();
                }
            }
        }
        private async void InitVipDatas()
        {
            // 获取VIP产品信息
            JObject param = new JObject();

            param.Add("apiversion", "0");
            param.Add("producttype", "101");
            var sortArraryDes = await NewRequestApi.GetProductInfo(param);

            JArray vipArray = new JArray();
            JArray oilArray = new JArray();

            for (int i = 0; i < sortArraryDes.Count; i++)
            {
                var product = (JObject)sortArraryDes[i];

                string producttype = product["producttype"].ToString();
                // The response is filtered again by product type, so only type "101" items reach
                // the list.
                if (producttype.Equals("101"))
                {
                    vipArray.Add(product);
                }
            }

            // Durations are compared as strings, not numbers. For "30", "365" and "90" the
            // descending order is "90", "365", "30".
            var array = new JArray(vipArray.OrderByDescending(obj => (string)obj["duration"]).ToList());

            for (int i = 0; i < array.Count; i++)
            {
                var product = (JObject)array[i];
                bool isChecked = false;
                // The first item after sorting is preselected.
                if (i == 0)
                {
                    isChecked = true;
                }
                // The position i becomes the model's first argument, and the original price is
                // shown with a "原价" prefix. VIP entries pass empty strings where add-on packs pass
                // sell quantity and note.
                VipInfoModels.Add(new VipInfoModel(
                        i,
                        product["title"].ToString(),
                        product["productid"].ToString(),
                        product["productname"].ToString(),
                        "原价" + product["orginalprice"].ToString(),
                        product["realprice"].ToString(),
                        product["quantity"].ToString(),
                        product["producttype"].ToString(),
                        product["duration"].ToString(),
                        "",
                        "",
                        isChecked
                    ));
            }
        }

        private async void InitOilDatas()
        {
            // 获取加油包信息
            JObject param = new JObject();

            param.Add("apiversion", "0");
            param.Add("producttype", "103");
            var sortArraryDes = await NewRequestApi.GetProductInfo(param);

            JArray oilArray = new JArray();

            for (int i = 0; i < sortArraryDes.Count; i++)
            {
                var product = (JObject)sortArraryDes[i];

                string producttype = product["producttype"].ToString();
                if (producttype.Equals("103"))
                {
                    oilArray.Add(product);
                }
            }

            // The "sort" field is also compared as a string, so "9" comes before "10" in
            // descending order.
            var array = new JArray(oilArray.OrderByDescending(obj => (string)obj["sort"]).ToList());

            for (int i = 0; i < array.Count; i++)
            {
                var product = (JObject)array[i];
                bool isChecked = false;
                if (i == 0)
                {
                    isChecked = true;
                }
                // The first argument is offset by 3, so add-on packs start at 3. Their values stay
                // distinct from the VIP indices only while there are at most three VIP products.
                OilInfoModels.Add(new VipInfoModel(
                    i + 3,
                    product["title"].ToString(),
                    product["productid"].ToString(),
                    product["productname"].ToString(),
                    "原价" + product["orginalprice"].ToString(),
                    product["realprice"].ToString(),
                    product["quantity"].ToString(),
                    product["producttype"].ToString(),
                    product["duration"].ToString(),
                    product["sellquantity"].ToString(),
                    product["note"].ToString(),
                    isChecked
                ));
            }
        }
    }
}
