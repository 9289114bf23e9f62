/*
 * Record of one generated presentation. It combines links such as fileUrl, jsonFileUrl and
 * coverLink with local-file fields such as filePath, fileName and jsonFilePath. Every field is a
 * string, so times, status and flags are kept and compared as text. Only pptName raises
 * PropertyChanged, and only on a real change. PptName holds the same value but updates bindings
 * silently. The constructor copies its twenty-six arguments in order.
 */
using System.ComponentModel;

namespace daltelor.Models.Ppt
{
    public class PptWorksModel : INotifyPropertyChanged
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string traceId { get; set; }
        public string templateId { get; set; }
        public string taskId { get; set; }
        public string createTime { get; set; }
        public string updateTime { get; set; }
        public string fileUrl { get; set; }
        public string jsonFileUrl { get; set; }
        public string coverLink { get; set; }
        public string status { get; set; }
        public string delFlag { get; set; }
        public string outlineId { get; set; }
        //标题
        public string PptName { get; set; }

        // 标题
        public string pptName
        {
            get => PptName;
            set
            {
                // Equal strings skip both the store and the event, so setting the same name again
                // raises nothing.
                if (PptName != value)
                {
                    PptName = value;
                    OnPropertyChanged(nameof(pptName));
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public string filePath { get; set; } //本地保存的ppt文件地址
        public string fileName { get; set; } //本地保存的ppt文件名称（主题+时间戳）
        public string jsonFilePath { get; set; } //本地保存的ppt的json文件地址
        public string ossUrl { get; set; }
        public string type { get; set; }
        public string newCoverLink { get; set; } // 替换后的封面（用本地地址替换网络链接）
        public string appid { get; set; } // AppId
        public string mainIdea { get; set; } // 主题（方便以后检索）
        public string cover { get; set; } // 封面原始链接
        public string prefixUrl { get; set; } // 下载的前缀地址
        public string pptSrc { get; set; } // ppt预览图（效果图）
        public string remarkStage { get; set; } // 标题

        /// <summary>
        /// All parameters are strings matched by position, so the call site must follow this order;
        /// e.g. passing filePath where fileName is expected compiles and silently mixes the two
        /// local fields.
        /// </summary>
        public PptWorksModel(string id,
            string userId,
            string traceId,
            string templateId,
            string taskId,
            string createTime,
            string updateTime,
            string fileUrl,
            string jsonFileUrl,
            string coverLink,
            string status,
            string delFlag,
            string outlineId,
            string pptName,
            string filePath,
            string fileName,
            string jsonFilePath,
            string ossUrl,
            string type,
            string newCoverLink,
            string appid,
            string mainIdea,
            string cover,
            string prefixUrl,
            string pptSrc,
            string remarkStage)
        {
            this.id = id;
            this.userId = userId;
            this.traceId = traceId;
            this.templateId = templateId;
            this.taskId = taskId;
            this.createTime = createTime;
            this.updateTime = updateTime;
            this.fileUrl = fileUrl;
            this.jsonFileUrl = jsonFileUrl;
            this.coverLink = coverLink;
            this.status = status;
            this.delFlag = delFlag;
            this.outlineId = outlineId;
            // Goes through the notifying setter, but the event has no handlers during
            // construction, so nothing is told.
            this.pptName = pptName;
            this.PptName = pptName;
            this.filePath = filePath;
            this.fileName = fileName;
            this.jsonFilePath = jsonFilePath;
            this.ossUrl = ossUrl;
            this.type = type;
            this.newCoverLink = newCoverLink;
            this.appid = appid;
            this.mainIdea = mainIdea;
            this.cover = cover;
            this.prefixUrl = prefixUrl;
            this.pptSrc = pptSrc;
            this.remarkStage = remarkStage;
        }
    }
}
