/*
 * A comment row. Every field is a string except IsDel, an int that defaults to 0, which keeps the
 * comment listed.
 */
namespace DRADAVIA.SimpleBBS.Model
{
    /// <summary>
    /// 评论实体
    /// </summary>
    public class Comment
    {
        public string Id { get; set; }
        public string ArticleId { get; set; }
        public string CContent { get; set; }
        public string BeginTime { get; set; }
        public string ParentId { get; set; }
        public int IsDel { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
