/*
 * A download record for the SQLite [File] table; each property becomes one @ parameter in
 * FileBLL.Parameters. FileSize and FileVersion are free text, while DownLoadTimes, SortNum and
 * IsDel are ints.
 */
namespace DRADAVIA.SimpleBBS.Model
{
    /// <summary>
    /// 下载文件实体
    /// </summary>
    public class File
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string FileUrl { get; set; }
        public string FileVersion { get; set; }
        public string FileSize { get; set; }
        public string FileType { get; set; }
        public int DownLoadTimes { get; set; }
        public int SortNum { get; set; }
        public string UserName { get; set; }
        public string TypeId { get; set; }
        public int IsDel { get; set; }
        public string BeginTime { get; set; }
    }
}
