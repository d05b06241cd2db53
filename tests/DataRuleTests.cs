/*
 * Runs the business classes against their real data layers: DBAccess and PatientDAL on SQL Server,
 * and SQLiteDBHelper on SQLite. Each test makes its own rows with fresh Guid ids, names or type
 * ids, so rows left by other tests neither match its filters nor upset its counts. Where a query
 * can also return other rows, order is checked by comparing positions from Row rather than fixed
 * indexes. The SQLite tests call CreateDB before touching the [File] table.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DRADAVIA.SimpleBBS.BLL;
using DRADAVIA.SimpleBBS.DAL;
using DRADAVIA.SimpleBBS.Model;
using Hospital.BLL;
using Xunit;

namespace SimpleBBS.Tests
{
    /// <summary>业务类经数据层访问 SQL Server（替身）与 SQLite 时的规则</summary>
    public class DataRuleTests
    {
        /// <summary>
        /// The random Name means Checkname answers "true" before the first insert. SiteTests reuses
        /// this helper.
        /// </summary>
        public static Hospital.Model.Patient NewPatient(string password = "PW")
        {
            return new Hospital.Model.Patient { Name = "p" + Guid.NewGuid().ToString("N"), Password = password, Phone = "1", NickName = "n", Description = "d", RealName = "张三", Sex = 1 };
        }

        /// <summary>
        /// Hyphenated Guid text, used as row Ids and as filters that no other test shares.
        /// </summary>
        static string Unique()
        {
            return Guid.NewGuid().ToString();
        }

        [Fact]
        public void Registration_waits_for_approval_and_a_taken_name_fails()
        {
            PatientBLL bll = new PatientBLL();
            Hospital.Model.Patient p = NewPatient();
            Assert.Equal("true", bll.Checkname(p));
            Assert.True(bll.PatientInto(p));
            DataTable dt = bll.Getdetail(p);
            // Column 0 being Id shows Getdetail returns the table's own column order from "select
            // *".
            Assert.Equal("Id", dt.Columns[0].ColumnName);
            // ToString makes the check independent of the column's CLR type.
            Assert.Equal("2", dt.Rows[0]["IsDel"].ToString());
            Assert.Equal("0", dt.Rows[0]["Power"].ToString());
            Assert.Equal("张三", dt.Rows[0]["RealName"]);
            // A second insert with the same Name gives false, and the count below stays at 1.
            Assert.False(bll.PatientInto(p));
            Assert.Equal("false", bll.Checkname(p));
            Assert.Equal(1, bll.Getdetail(p).Rows.Count);
        }

        [Fact]
        public void Login_needs_the_right_password_of_an_existing_name()
        {
            PatientBLL bll = new PatientBLL();
            // The password is stored as given, so the same text logs in.
            Hospital.Model.Patient p = NewPatient("RIGHT");
            bll.PatientInto(p);
            Assert.True(bll.PatientLogin(p));
            p.Password = "WRONG";
            Assert.False(bll.PatientLogin(p));
            // A new patient has a different random name that was never inserted, so even the right
            // password fails.
            Assert.False(bll.PatientLogin(NewPatient("RIGHT")));
        }

        [Fact]
        public void Editinfo_changes_the_state_and_the_list_leaves_out_the_deleted()
        {
            PatientBLL bll = new PatientBLL();
            Hospital.Model.Patient p = NewPatient();
            bll.PatientInto(p);
            // PatientInto makes the Id itself, so the test reads it back before calling Editinfo.
            p.ID = bll.Getdetail(p).Rows[0]["Id"].ToString();
            p.IsDel = 0;
            Assert.Equal(1, bll.Editinfo(p));
            Assert.Equal("0", bll.Getdetail(p).Rows[0]["IsDel"].ToString());
            Assert.Contains(p.Name, Names(bll.GetList()));
            p.IsDel = 1;
            bll.Editinfo(p);
            Assert.DoesNotContain(p.Name, Names(bll.GetList()));
            // An Id that matches no row gives an affected count of 0.
            p.ID = "nobody";
            Assert.Equal(0, bll.Editinfo(p));
        }

        /// <summary>
        /// Joins the Name column with ";" so Contains can look for one random name in the whole
        /// list.
        /// </summary>
        static string Names(DataTable dt)
        {
            string names = "";
            foreach (DataRow row in dt.Rows) names += row["Name"] + ";";
            return names;
        }

        [Fact]
        public void Boards_list_by_sort_number_without_the_deleted_and_an_update_shows()
        {
            TypeBLL bll = new TypeBLL();
            // Positions are compared rather than fixed, since GetTypeList also returns every other
            // board. SortNum 899 sorts before 900.
            DRADAVIA.SimpleBBS.Model.Type late = new DRADAVIA.SimpleBBS.Model.Type { Id = Unique(), TypeName = "late", SortNum = 900, BeginTime = "2026-01-01T00:00:00" };
            DRADAVIA.SimpleBBS.Model.Type early = new DRADAVIA.SimpleBBS.Model.Type { Id = Unique(), TypeName = "early", SortNum = 899, BeginTime = "2026-01-01T00:00:00" };
            Assert.Equal("1", bll.AddType(late));
            bll.AddType(early);
            DataTable dt = bll.GetTypeList();
            Assert.True(Row(dt, early.Id) < Row(dt, late.Id));
            // An apostrophe and Chinese text check that the update's quoting round-trips; SortNum
            // 901 moves the board after 900.
            early.TypeName = "健康's";
            early.SortNum = 901;
            Assert.Equal("1", bll.UpdateType(early));
            dt = bll.GetTypeList();
            Assert.True(Row(dt, early.Id) > Row(dt, late.Id));
            Assert.Equal("健康's", bll.GetTypeById(early.Id).Rows[0]["TypeName"]);
            Assert.Equal("1", bll.DeleteType(late));
            // Row answers -1 once the deleted board is filtered out.
            Assert.Equal(-1, Row(bll.GetTypeList(), late.Id));
        }

        /// <summary>
        /// Index of the first row whose Id text equals id, or -1 when no row does.
        /// </summary>
        public static int Row(DataTable dt, string id)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
                if (dt.Rows[i]["Id"].ToString() == id) return i;
            return -1;
        }

        [Fact]
        public void Articles_come_newest_first_and_comments_oldest_first_as_typed()
        {
            ArticleBLL abll = new ArticleBLL();
            CommentBLL cbll = new CommentBLL();
            string typeId = Unique();
            // A fresh typeId means only these two articles match, so the order can be checked at
            // rows 0 and 1; January is older than February.
            Article older = new Article { Id = Unique(), Title = "It's old", SContent = "c", BeginTime = "2026-01-01T08:00:00", TypeId = typeId };
            Article newer = new Article { Id = Unique(), Title = "new", SContent = "c", BeginTime = "2026-02-01T08:00:00", TypeId = typeId };
            Assert.Equal("1", abll.AddArticle(older));
            abll.AddArticle(newer);
            DataTable dt = abll.GetArticleListByType(typeId);
            Assert.Equal(new[] { newer.Id, older.Id }, new[] { dt.Rows[0]["Id"], dt.Rows[1]["Id"] });
            Assert.Equal("It's old", abll.GetArticleListById(older.Id).Rows[0]["Title"]);
            // The full list holds every board's articles, so only relative positions are compared.
            Assert.True(Row(abll.GetALLArticleList(), newer.Id) < Row(abll.GetALLArticleList(), older.Id));

            // Inserted out of order: "second" (March 2) before "first" (March 1). The IsDel 1
            // comment is the newest but must not appear.
            cbll.AddComment(new Comment { Id = Unique(), ArticleId = older.Id, CContent = "second", BeginTime = "2026-03-02T00:00:00" });
            cbll.AddComment(new Comment { Id = Unique(), ArticleId = older.Id, CContent = "first", BeginTime = "2026-03-01T00:00:00" });
            cbll.AddComment(new Comment { Id = Unique(), ArticleId = older.Id, CContent = "hidden", BeginTime = "2026-03-03T00:00:00", IsDel = 1 });
            dt = cbll.GetCommentByArticleId(older.Id);
            // Ascending BeginTime puts March 1 first, and the hidden comment leaves exactly two
            // rows.
            Assert.Equal(new object[] { "first", "second" }, new[] { dt.Rows[0]["CContent"], dt.Rows[1]["CContent"] });
            Assert.Equal(2, dt.Rows.Count);
            // The article's removal is checked by reading it back by Id.
            Assert.Equal("1", abll.DeleteArticle(older));
            Assert.Equal(0, abll.GetArticleListById(older.Id).Rows.Count);
        }

        [Fact]
        public void File_categories_list_the_children_of_a_parent_by_sort_number()
        {
            FileTypeBLL bll = new FileTypeBLL();
            string parent = Unique();
            // SortNum 2 is added before SortNum 1, so the expected a-then-b order comes from
            // SortNum and not from insertion.
            Assert.Equal("1", bll.AddTypeList(new FileType { TypeName = "b", TypeContent = "x", SortNum = 2, ParentID = parent }));
            bll.AddTypeList(new FileType { TypeName = "a", TypeContent = "x", SortNum = 1, ParentID = parent });
            DataTable dt = bll.GetUploadList(parent);
            Assert.Equal(new object[] { "a", "b" }, new[] { dt.Rows[0]["TypeName"], dt.Rows[1]["TypeName"] });
            // AddTypeList makes the Id itself, so it is taken from the listed row.
            Assert.Equal("b", bll.GetFileTypeById(dt.Rows[1]["Id"].ToString()).Rows[0]["TypeName"]);
            Assert.Equal(0, bll.GetUploadList(Unique()).Rows.Count);
        }

        [Fact]
        public void File_records_are_added_updated_and_deleted_in_SQLite()
        {
            // Makes sure the SQLite database and the [File] table exist before FileBLL uses them.
            new SQLiteDBHelper().CreateDB();
            FileBLL bll = new FileBLL();
            string typeId = Unique();
            File file = new File { Id = Unique(), FileName = "a.zip", FileUrl = "/a.zip", FileVersion = "1.0", FileSize = "2MB", FileType = "zip", SortNum = 2, UserName = "u", TypeId = typeId, BeginTime = "2026-01-01T00:00:00" };
            // Strings not set here are stored as well; SortNum 1 lists this record before file's
            // 2.
            File other = new File { Id = Unique(), FileName = "b.zip", SortNum = 1, TypeId = typeId };
            Assert.Equal(1, bll.AddUpload(file));
            bll.AddUpload(other);
            Assert.Equal(new object[] { "b.zip", "a.zip" }, new[] { bll.GetUploadByTypeId(typeId).Rows[0]["FileName"], bll.GetUploadByTypeId(typeId).Rows[1]["FileName"] });
            // The apostrophe checks that the parameterized update stores text as given.
            file.FileVersion = "2.0's";
            Assert.Equal(1, bll.UpdateUpload(file));
            Assert.Equal("2.0's", bll.GetUploadById(file.Id).Rows[0]["FileVersion"]);
            Assert.Equal(1, bll.DeleteUpload(other));
            Assert.Equal(1, bll.GetUploadByTypeId(typeId).Rows.Count);
            // A soft delete hides the record from the category list but not from a lookup by Id.
            Assert.Equal(1, bll.GetUploadById(other.Id).Rows.Count);
        }

        [Fact]
        public void InsertAll_answers_0_and_keeps_nothing_when_a_statement_fails()
        {
            string id = Unique();
            // The first statement is valid and the second names a table that does not exist. The
            // "0" answer and the absence of the first row show that InsertAll keeps all of its
            // statements or none of them.
            string answer = new DBAccess().InsertAll(new[] { "insert into [Type] (Id,TypeName,SortNum,IsDel) values ('" + id + "','x',1,0)", "insert into NoSuchTable values (1)" });
            Assert.Equal("0", answer);
            Assert.Equal(0, new TypeBLL().GetTypeById(id).Rows.Count);
        }

        [Fact]
        public void Data_helpers_run_a_statement_once_return_the_scalar_and_raise_a_failed_write()
        {
            string id = Unique();
            // GetData given a statement that returns no rows yields an empty table. The single row
            // found by Id shows the insert ran exactly once.
            Assert.Equal(0, new DBAccess().GetData("insert into [Type] (Id,TypeName,SortNum,IsDel) values ('" + id + "','x',1,0)").Rows.Count);
            Assert.Equal(1, new TypeBLL().GetTypeById(id).Rows.Count);
            new SQLiteDBHelper().CreateDB();
            // The SQL Server id was never written to SQLite, so the count comes back as 0.
            Assert.Equal(0, Convert.ToInt32(new SQLiteDBHelper().ExecuteScalar("select count(*) from [File] where Id=@Id", new[] { new SQLiteParameter("@Id", id) })));
            // Each data layer's ExcuteSqlQuery raises an exception on a failed write instead of
            // returning a code.
            Assert.ThrowsAny<Exception>(() => DBAccess.ExcuteSqlQuery("insert into NoSuchTable values (1)"));
            Assert.ThrowsAny<Exception>(() => SQLiteDBHelper.ExcuteSqlQuery("insert into NoSuchTable values (1)"));
            Assert.ThrowsAny<Exception>(() => new Hospital.DAL.PatientDAL().ExcuteSqlQuery("insert into NoSuchTable values (1)"));
        }
    }
}
