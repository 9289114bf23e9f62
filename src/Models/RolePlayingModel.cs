/*
 * Role definition with a numeric id, a display name, an opening line, an avatar URL and up to two
 * sample questions. All of them are plain properties set by the constructor, and empty questions
 * are stored exactly as passed.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 角色扮演的角色：subName 是角色的开场白，questionOne / questionTwo 是示例问题（可为空）。
    /// </summary>
    public class RolePlayingModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string subName { get; set; }
        public string avaterUrl { get; set; }
        public string questionOne { get; set; }
        public string questionTwo { get; set; }

        public RolePlayingModel(int id, string name, string subName, string avaterUrl, string questionOne, string questionTwo)
        {
            this.id = id;
            this.name = name;
            this.subName = subName;
            this.avaterUrl = avaterUrl;
            this.questionOne = questionOne;
            this.questionTwo = questionTwo;
        }
    }
}
