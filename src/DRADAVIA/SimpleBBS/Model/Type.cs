/*
 * A forum board: SortNum sets its place in the list, and IsDel 1 removes it from that list.
 */
namespace DRADAVIA.SimpleBBS.Model
{
    /// <summary>
    /// 论坛分类实体
    /// </summary>
    public class Type
    {
        public string Id { get; set; }
        public string TypeName { get; set; }
        public int SortNum { get; set; }
        public int IsDel { get; set; }
        public string BeginTime { get; set; }
    }
}
