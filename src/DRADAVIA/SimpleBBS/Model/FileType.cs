/*
 * A download category without an Id; FileTypeBLL.AddTypeList creates one with a new Guid.
 */
namespace DRADAVIA.SimpleBBS.Model
{
    /// <summary>
    /// 文件分类实体
    /// </summary>
    public class FileType
    {
        public string TypeName { get; set; }
        public string TypeContent { get; set; }
        public int SortNum { get; set; }
        public string ParentID { get; set; }
        public string BeginTime { get; set; }
    }
}
