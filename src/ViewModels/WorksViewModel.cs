using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.Views;
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using HandyControl.Tools;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using daltelor.Properties;

namespace daltelor.ViewModels
{
    /// <summary>
    /// Lists the saved works read from the local SQLite store.
    /// </summary>
    internal class WorksViewModel
    {
        public ObservableCollection<WritingModel> workDatas { get; set; } = new ObservableCollection<WritingModel>();

        public WorksViewModel()
        {
            RefreshData();
        }

        /// <summary>
        /// Clears the list before reloading, so calling this again replaces the items instead of
        /// adding duplicates.
        /// </summary>
        public void RefreshData()
        {
            this.workDatas.Clear();
            List<WritingModel> DictionaryList = SqliteHelperUtil.Instance.queryAllWritingModels();
            for (int i = 0; i < DictionaryList.Count; i++)
            {
                this.workDatas.Add(DictionaryList[i]);
            }
        }
    }
}
