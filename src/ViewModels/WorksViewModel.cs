/*
 * Mirrors every writing record returned by the shared SQLite helper into an observable list for
 * binding. The constructor loads it once, and RefreshData can be called again to reload it.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.Views;
using HandyControl.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels
{
    internal class WorksViewModel
    {
        public ObservableCollection<WritingModel> workDatas { get; set; } = new ObservableCollection<WritingModel>();

        public WorksViewModel()
        {
            RefreshData();
        }

        public void RefreshData()
        {
            // Clearing first keeps repeated refreshes from duplicating entries; bound views see a
            // reset followed by one add per record.
            this.workDatas.Clear();
            // The records come back as a list in the helper's order, and that order is kept.
            List<WritingModel> DictionaryList = SqliteHelperUtil.Instance.queryAllWritingModels();
            for (int i = 0; i < DictionaryList.Count; i++)
            {
                this.workDatas.Add(DictionaryList[i]);
            }
        }
    }
}
