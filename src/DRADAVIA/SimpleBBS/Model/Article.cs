/*
 * An article row as the BLL classes pass it: every field is a string, including BeginTime, whose
 * text the lists sort on.
 */
namespace DRADAVIA.SimpleBBS.Model
{
    /// <summary>
    /// 文章实体
    /// </summary>
    public class Article
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string SContent { get; set; }
        public string BeginTime { get; set; }
        public string TypeId { get; set; }
        public string TypeName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
