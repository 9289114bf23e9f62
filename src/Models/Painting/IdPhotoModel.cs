/*
 * Describes one image task result for display. Only ossoutputurl raises change notification,
 * through ViewModelBase, so a bound image refreshes when the output link is set. The other fields
 * are plain properties that bindings do not see change.
 */
using daltelor.Common;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace daltelor.Models.Painting
{
    public class IdPhotoModel: ViewModelBase
    {
        public string traceid { get; set; } //taskId
        public string taskstatus { get; set; } //任务状态 0失败 1成功 2任务处理中
        public string taskstatusstr { get; set; }//任务状态描述
        /// <summary>
        /// Public backing store for ossoutputurl; writing it directly skips the notification.
        /// </summary>
        public string _ossoutputurl { get; set; } //生成的效果图OSS链接
        public string ossoutputurl
        {
            get => _ossoutputurl;
            set
            {
                _ossoutputurl = value;
                onPropertyChanged(nameof(ossoutputurl));
            }
        }
        public string message { get; set; } //提示信息

        public IdPhotoModel(string traceid, string taskstatus, string taskstatusstr, string ossoutputurl, string message)
        {
            this.traceid = traceid;
            this.taskstatus = taskstatus;
            this.taskstatusstr = taskstatusstr;
            this.ossoutputurl = ossoutputurl;
            this.message = message;
        }

    }
}
