/*
 * Checks the site's features from end to end: public pages and handlers are fetched over HTTP,
 * while captcha login and the session-based admin actions run in process through Site. Each test
 * creates its own boards, articles, categories and users under Guid-based names, then checks the
 * result either through the BLL classes or by finding markup fragments in the returned HTML. Those
 * fragments include the expected HTML encoding, such as "1&lt;2" and "&amp;". NewBoard, NewArticle
 * and AddCategory create data and return the new Id, which the following steps depend on.
 */
using System;
using System.Data;
using System.Net;
using System.Web.SessionState;
using DRADAVIA.SimpleBBS.BLL;
using DRADAVIA.SimpleBBS.WebUI.BBS.Manager;
using DRADAVIA.SimpleBBS.WebUI.BBS.Upload;
using Hospital.BLL;
using Xunit;

namespace SimpleBBS.Tests
{
    /// <summary>PLAN 中的每项功能：公开的经 HTTP 访问站点，验证码和管理员之后的在进程内带 Session 调用</summary>
    public class SiteTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so the value can go into names and
        /// URLs without encoding.
        /// </summary>
        static string Unique()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// AddType does not return the new Id, so the board is found again by name with
        /// DataTable.Select. A name containing an apostrophe would break that filter expression.
        /// </summary>
        static string NewBoard(string name)
        {
            // Sent over HTTP with no session, and the handler still answers "1".
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=AddType&SortNum=5&TypeName=" + Site.Encode(name)));
            DataTable dt = new TypeBLL().GetTypeList();
            return dt.Select("TypeName='" + name + "'")[0]["Id"].ToString();
        }

        /// <summary>
        /// Writes the article straight through ArticleBLL and skips the handler; the time string
        /// decides where it appears in the lists.
        /// </summary>
        static string NewArticle(string typeId, string title, string time)
        {
            string id = Guid.NewGuid().ToString();
            new ArticleBLL().AddArticle(new DRADAVIA.SimpleBBS.Model.Article { Id = id, Title = title, SContent = "c", BeginTime = time, TypeId = typeId, UserName = "u" });
            return id;
        }

        [Fact]
        public void Captcha_is_a_jpeg_kept_with_a_session()
        {
            // Plain HTTP: the first byte 0xFF is the start of a JPEG stream, and the Set-Cookie
            // header shows the code is kept in a session.
            using (HttpWebResponse r = Site.Send("/ValidateCode.aspx"))
            {
                Assert.Equal("image/jpg", r.ContentType);
                Assert.Equal(0xFF, r.GetResponseStream().ReadByte());
                Assert.Contains("ASP.NET_SessionId", r.Headers["Set-Cookie"]);
            }
        }

        [Fact]
        public void Register_writes_a_waiting_patient_once_and_the_name_check_sees_it()
        {
            // A fresh name, so CheckName answers status y before registering and status n
            // afterwards.
            string name = "r" + Unique();
            string form = "username=" + name + "&password=pw&phone=1&CompanyName=c&CompanyE=e&RealName=" + Site.Encode("李四") + "&Sex=0";
            Assert.Contains("\"status\":\"y\"", Site.Get("/Patient/ashx/Member/CheckName.ashx?param=" + name));
            Assert.Equal("true", Site.Get("/Patient/ashx/register.ashx", form));
            // The same form again answers "false" because the name is already taken.
            Assert.Equal("false", Site.Get("/Patient/ashx/register.ashx", form));
            Assert.Contains("\"status\":\"n\"", Site.Get("/Patient/ashx/Member/CheckName.ashx?param=" + name));
            // The new patient waits for approval with IsDel 2.
            Assert.Equal("2", new PatientBLL().Getdetail(new Hospital.Model.Patient { Name = name }).Rows[0]["IsDel"].ToString());
        }

        /// <summary>
        /// Runs in process because the captcha value is kept in the session under ValationNo, which
        /// a test can only preset here.
        /// </summary>
        static string Login(HttpSessionStateContainer session, string name, string password, string code)
        {
            string query = "flag=Login&Url=/back&validate=" + code + "&userName=" + name + "&password=" + password;
            return Site.Handle(new Hospital.Patient.ashx.login(), "/Patient/ashx/login.ashx", query, session);
        }

        [Fact]
        public void Login_behind_the_captcha_sets_the_session_and_logout_clears_it()
        {
            SessionStateItemCollection items = new SessionStateItemCollection();
            // Stored as an int, while the login sends the code as the text "4321".
            items["ValationNo"] = 4321;
            HttpSessionStateContainer session = Site.Session(items);
            Assert.Equal("{\"result\":\"True\",\"Url\":\"/back\"}", Login(session, "admin", "admin123", "4321"));
            // A successful login writes UserName, UserId and Power into the session; the admin's
            // Power is "1".
            Assert.Equal("admin", items["UserName"]);
            Assert.Equal("00000000-0000-0000-0000-000000000001", items["UserId"]);
            Assert.Equal("1", items["Power"]);

            Site.Handle(new Hospital.Patient.ashx.OutLogin(), "/Patient/ashx/OutLogin.ashx", "", session);
            // Logging out sets the entries to empty strings rather than removing them.
            Assert.Equal("", items["UserName"]);
            Assert.Equal("", items["UserId"]);
        }

        [Fact]
        public void Login_refuses_a_wrong_captcha_a_wrong_password_and_a_patient_not_approved()
        {
            SessionStateItemCollection items = new SessionStateItemCollection();
            HttpSessionStateContainer session = Site.Session(items);
            // With no ValationNo in the session, any code answers ValiErr.
            Assert.Contains("ValiErr", Login(session, "admin", "admin123", "4321"));
            items["ValationNo"] = 4321;
            // A wrong code leaves the stored value in place, so the next attempt with 4321 gets
            // through to the password check.
            Assert.Contains("ValiErr", Login(session, "admin", "admin123", "1234"));
            Assert.Contains("\"result\":\"False\"", Login(session, "admin", "wrong", "4321"));
            // After an attempt that passed the captcha, even with a wrong password, the code is
            // used up and has to be set again.
            Assert.Contains("ValiErr", Login(session, "admin", "admin123", "4321"));
            items["ValationNo"] = 4321;
            Assert.Contains("\"result\":\"False\"", Login(session, "nobody" + Unique(), "admin123", "4321"));
            items["ValationNo"] = 4321;

            // The patient is stored with this fixed password value and stays at IsDel 2.
            Hospital.Model.Patient p = DataRuleTests.NewPatient("8FE4C11451281C094A6578E6DDBF5EED");
            new PatientBLL().PatientInto(p);
            // The login answers IsNotCheck for a patient not yet approved, and no UserName is put
            // into the session.
            Assert.Contains("IsNotCheck", Login(session, p.Name, "pw", "4321"));
            Assert.Null(items["UserName"]);
        }

        [Fact]
        public void Forum_home_and_board_list_articles_newest_first_with_replies()
        {
            string board = "b" + Unique();
            string typeId = NewBoard(board);
            // Makes four articles dated "2026-01-01" to "2026-04-01"; " 1<2" checks HTML encoding
            // in the list.
            for (int i = 1; i <= 4; i++) NewArticle(typeId, "t" + i + board + " 1<2", "2026-0" + i + "-01T00:00:00");
            string first = Site.Get("/BBS/WebUI/ArticleList.aspx?Id=" + typeId);
            // The board page puts t4 before t3 and t2 before t1.
            Assert.True(first.IndexOf("t4" + board) < first.IndexOf("t3" + board) && first.IndexOf("t2" + board) < first.IndexOf("t1" + board));
            Assert.Contains("t4" + board + " 1&lt;2</a>", first);

            string home = Site.Get("/BBS/WebUI/ArticleTypeList.aspx");
            Assert.Contains(board + "</a>", home);
            Assert.Contains("t2" + board + " 1&lt;2</a>", home);
            // With four articles, the home page shows t2 but not the oldest, t1.
            Assert.DoesNotContain("t1" + board, home);
        }

        [Fact]
        public void A_new_article_is_posted_from_its_board_and_takes_comments_in_order()
        {
            string board = "b" + Unique();
            string typeId = NewBoard(board);
            // Opening the add page from a board preselects that board in the dropdown.
            Assert.Contains("\" selected>" + board, Site.Get("/BBS/WebUI/ArticleAdd.aspx?TypeId=" + typeId));
            string title = "a" + Unique();
            // Encoded twice, because the query parsing removes one layer. The detail page is
            // expected to show the raw HTML "内容 <b>粗</b> & 100%" exactly as written.
            string content = Site.Encode(Site.Encode("内容 <b>粗</b> & 100%"));
            SessionStateItemCollection items = new SessionStateItemCollection();
            items["UserId"] = "u1";
            items["UserName"] = "lisi";
            // The query claims UserName=admin, yet the stored author is lisi, which is taken from
            // the session.
            Assert.Equal("1", Site.Handle(new DRADAVIA.SimpleBBS.WebUI.ashx.Article(), "/ashx/Article.ashx", "Flag=Add&Title=" + title + "&CContent=" + content + "&TypeId=" + typeId + "&TypeName=" + board + "&UserId=u2&UserName=admin", Site.Session(items)));
            DataRow article = new ArticleBLL().GetArticleListByType(typeId).Rows[0];
            Assert.Equal("lisi", article["UserName"]);
            string id = article["Id"].ToString();

            // Each reply is a separate request; "two & 2<3" must come out HTML-encoded.
            foreach (string reply in new[] { "one", "two & 2<3" })
                Assert.Equal("1", Site.Handle(new DRADAVIA.SimpleBBS.WebUI.ashx.Comment(), "/ashx/Comment.ashx", "Flag=CommentAdd&ArticleId=" + id + "&CContent=" + Site.Encode(reply) + "&ParentId=" + id + "&UserId=u2&UserName=admin", Site.Session(items)));
            string page = Site.Get("/BBS/WebUI/ArticleDetail.aspx?Id=" + id);
            Assert.Contains(title, page);
            Assert.Contains(board, page);
            Assert.Contains("内容 <b>粗</b> & 100%", page);
            // Floor labels follow comment order: "#1楼" comes before reply one, and that reply
            // comes before "#2楼 ".
            Assert.True(page.IndexOf("#1楼") < page.IndexOf("<p>one</p>") && page.IndexOf("<p>one</p>") < page.IndexOf("#2楼 "));
            Assert.Contains("<p>two &amp; 2&lt;3</p>", page);
            Assert.Contains("|lisi", Site.Get("/BBS/WebUI/ArticleList.aspx?Id=" + typeId));
        }

        [Fact]
        public void Admin_deletes_an_article_from_the_admin_list()
        {
            string title = "d" + Unique();
            // The type "x" matters only because DeleteTypeList lists every article.
            string id = NewArticle("x", title + " 1<2", "2026-01-01T00:00:00");
            string list = Site.Load<DeleteTypeList>("/BBS/Manager/DeleteTypeList.aspx", "", "admin").strb.ToString();
            Assert.Contains("ArticleId=\"" + id + "\" class=\"DeleteArticle\"", list);
            Assert.Contains(title + " 1&lt;2</a>", list);
            // Over HTTP with no session the delete answers "0"; with an admin session it answers
            // "1".
            Assert.Equal("0", Site.Get("/ashx/Article.ashx", "Flag=DeleteArticle&ArticleId=" + id));
            Assert.Equal("1", Site.Handle(new DRADAVIA.SimpleBBS.WebUI.ashx.Article(), "/ashx/Article.ashx", "Flag=DeleteArticle&ArticleId=" + id, Site.Session("admin")));
            Assert.DoesNotContain(id, Site.Load<DeleteTypeList>("/BBS/Manager/DeleteTypeList.aspx", "", "admin").strb.ToString());
        }

        [Fact]
        public void Admin_edits_and_deletes_a_board()
        {
            string typeId = NewBoard("b" + Unique());
            // TypeList builds its markup into strb during Page_Load.
            Assert.Contains("class='EditType' TypeId='" + typeId + "'", Site.Load<TypeList>("/BBS/Manager/TypeList.aspx", "", "admin").strb.ToString());
            // Renaming over HTTP without a session answers "1".
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=EditType&TypeId=" + typeId + "&TypeName=renamed&SortNum=7"));
            TypeDetail detail = Site.Load<TypeDetail>("/BBS/Manager/TypeDetail.aspx", "TypeId=" + typeId, "admin");
            Assert.Equal("renamed", detail.TypeName);
            // TypeDetail exposes SortNum as the text "7".
            Assert.Equal("7", detail.SortNum);
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=DeleteType&TypeId=" + typeId));
            Assert.DoesNotContain(typeId, Site.Load<TypeList>("/BBS/Manager/TypeList.aspx", "", "admin").strb.ToString());
        }

        [Fact]
        public void A_board_without_a_sort_number_answers_the_error_and_is_not_stored()
        {
            string name = "b" + Unique();
            // An empty SortNum makes the handler answer with error text containing "format", and
            // no board is stored.
            Assert.Contains("format", Site.Get("/ashx/Manager.ashx", "Flag=AddType&SortNum=&TypeName=" + name));
            Assert.Empty(new TypeBLL().GetTypeList().Select("TypeName='" + name + "'"));
        }

        [Fact]
        public void Admin_pages_send_anyone_else_to_the_login_page()
        {
            foreach (string page in new[] { "TypeList", "TypeDetail", "DeleteTypeList", "CheckUser" })
            {
                // Send does not follow redirects, so the 302 and its Location header can be
                // checked; the Url parameter points back to the requested page.
                using (HttpWebResponse r = Site.Send("/BBS/Manager/" + page + ".aspx"))
                {
                    Assert.Equal(HttpStatusCode.Found, r.StatusCode);
                    Assert.EndsWith("/BBS/Account/Plogin.aspx?Url=/BBS/Manager/" + page + ".aspx", r.Headers["Location"]);
                }
            }
            // The login page the redirect leads to carries the captcha field.
            Assert.Contains("name=\"validate\"", Site.Get("/BBS/Account/Plogin.aspx?Url=/BBS/Manager/TypeList.aspx"));
        }

        [Fact]
        public void Admin_approves_locks_and_deletes_users()
        {
            Hospital.Model.Patient p = DataRuleTests.NewPatient();
            // The "&" checks that CheckUser HTML-encodes the nickname.
            p.NickName = "A & B Co.";
            new PatientBLL().PatientInto(p);
            string id = new PatientBLL().Getdetail(p).Rows[0]["Id"].ToString();
            string users = Site.Load<CheckUser>("/BBS/Manager/CheckUser.aspx", "", "admin").strb.ToString();
            Assert.Contains("class='OpenUser' UserId='" + id + "'", users);
            Assert.Contains(">A &amp; B Co.</td>", users);
            // Each flag is paired with the IsDel it should set: Pass 0, Close 2, Delete 1. These
            // run over HTTP without a session.
            foreach (string flag in new[] { "Pass:0", "Close:2", "Delete:1" })
            {
                Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=" + flag.Split(':')[0] + "&UserId=" + id));
                Assert.Equal(flag.Split(':')[1], new PatientBLL().Getdetail(p).Rows[0]["IsDel"].ToString());
            }
            // After Delete the user drops out of the CheckUser list.
            Assert.DoesNotContain(id, Site.Load<CheckUser>("/BBS/Manager/CheckUser.aspx", "", "admin").strb.ToString());
        }

        /// <summary>
        /// Finds the new category's Id by name among its parent's children; the name must not
        /// contain an apostrophe because of the Select filter.
        /// </summary>
        static string AddCategory(string name, string parentId, int sortNum = 1)
        {
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=AddFileType&FileTypeName=" + Site.Encode(name) + "&FileTypeContent=about&SortNum=" + sortNum + "&ParentId=" + parentId));
            return new FileTypeBLL().GetUploadList(parentId).Select("TypeName='" + name + "'")[0]["Id"].ToString();
        }

        [Fact]
        public void Download_categories_are_added_shown_in_three_levels_and_cascade()
        {
            string top = "c" + Unique();
            // Builds a three-level chain, top under "0", then second, then third; " & co" checks
            // encoding.
            string topId = AddCategory(top, "0");
            string secondId = AddCategory("second" + top + " & co", topId);
            AddCategory("third" + top, secondId);
            string tree = Site.Get("/BBS/Upload/FileTypeList.aspx");
            // The tree shows the top level as a link to UploadList, the second as a span and the
            // third with a "*" prefix.
            Assert.Contains("UploadList.aspx?ParentId=" + topId + "\">" + top + "</a>", tree);
            Assert.Contains("<span>second" + top + " &amp; co</span>", tree);
            Assert.Contains("*third" + top, tree);
            Assert.Contains("value=\"" + topId + "\" >" + top, Site.Get("/BBS/Upload/AddUpload.aspx"));
            // FileTypeAdd with an Id fills the form with that category's name.
            Assert.Contains("name=\"FileTypeName\" value=\"" + top + "\"", Site.Get("/BBS/Upload/FileTypeAdd.aspx?Id=" + topId));

            // The handler returns ready-made select markup for the second level (Type2, whose
            // onchange calls GetTypeList) and for the third (Type3).
            string type2 = Site.Get("/ashx/Manager.ashx", "Flag=GetFileType&ParentId=" + topId);
            Assert.Contains("<select Id=\"Type2\"", type2);
            Assert.Contains("onchange=\"GetTypeList();\"", type2);
            Assert.Contains(">second" + top + " &amp; co</option>", type2);
            string type3 = Site.Get("/ashx/Manager.ashx", "Flag=GetFileType2&ParentId=" + secondId);
            Assert.Contains("<select Id=\"Type3\"", type3);
            Assert.Contains(">third" + top, type3);
        }

        [Fact]
        public void Files_are_added_edited_listed_under_their_category_and_deleted()
        {
            Assert.Contains("TextBox1", Site.Get("/Test.aspx"));
            AddCategory("c" + Unique(), "0");
            // The category the file goes into, with SortNum 2.
            string typeId = AddCategory("c" + Unique(), "0", 2);
            // Starts with "&" so it can be appended after the Flag; the encoded FileUrl holds its
            // own "?" and "&".
            string form = "&FileName=a.zip&FileUrl=" + Site.Encode("/files/a.zip?v=1&t=2") + "&FileVersion=1.5&FileSize=3MB&FileType=zip&SortNum=1&TypeId=" + typeId;
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=AddUpload" + form));
            string list = Site.Get("/BBS/Upload/UploadList.aspx?ParentId=" + typeId);
            // The stored URL is output in the href with "&" encoded as "&amp;".
            Assert.Contains("<a href=\"/files/a.zip?v=1&amp;t=2\">", list);
            // A visitor sees no edit or delete links.
            Assert.DoesNotContain("EditUpload", list);
            // Cells in order: name, version, size, a time text holding a year like 2026, type, and
            // a download count of 0.
            Assert.Matches("a.zip</td><td[^>]*>1.5</td><td[^>]*>3MB</td><td[^>]*>[^<]*2\\d{3}[^<]*</td><td[^>]*>zip</td><td[^>]*>0</td>", list);

            string id = new FileBLL().GetUploadByTypeId(typeId).Rows[0]["Id"].ToString();
            // As admin the list adds EditUpload and DeleteUpload links carrying the file Id.
            string admin = Site.Load<UploadList>("/BBS/Upload/UploadList.aspx", "ParentId=" + typeId, "admin").strb.ToString();
            Assert.Contains("class='EditUpload'  FileId='" + id + "'", admin);
            Assert.Contains("class='DeleteUpload'  FileId='" + id + "'", admin);
            // Resends the same fields with the version changed from 1.5 to 2.0.
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=EditUpload&FileId=" + id + form.Replace("1.5", "2.0")));
            string edit = Site.Get("/BBS/Upload/AddUpload.aspx?FileId=" + id);
            Assert.Contains("name=\"FileVersion\" value=\"2.0\"", edit);
            // The edit page preselects the file's category.
            Assert.Contains("value=\"" + typeId + "\" selected>", edit);
            Assert.Equal("1", Site.Get("/ashx/Manager.ashx", "Flag=DeleteUpload&FileId=" + id));
            // After the soft delete the category shows the "暂时没有下载信息" message.
            Assert.Contains("暂时没有下载信息", Site.Get("/BBS/Upload/UploadList.aspx?ParentId=" + typeId));
        }

        [Fact]
        public void Default_page_shows_the_request_headers_host_and_gateway()
        {
            // Fetched over HTTP, so the host header shows the loopback address.
            string page = Site.Get("/Default.aspx");
            Assert.Contains("header:", page);
            Assert.Contains("host:127.0.0.1", page);
            Assert.Contains("GatewayVersion:", page);
            Assert.Contains("论坛首页", page);
        }

        [Fact]
        public void Test_page_shows_the_source_of_the_address_typed()
        {
            // Posts the address of the register page back to Test.aspx, copying every hidden "__"
            // field from a first GET so the postback is accepted.
            string form = "TextBox1=" + Site.Encode(Site.Url + "/BBS/Account/pregister.aspx") + "&Button1=x";
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(Site.Get("/Test.aspx"), "id=\"(__\\w+)\" value=\"([^\"]*)\""))
                form += "&" + m.Groups[1].Value + "=" + Site.Encode(m.Groups[2].Value);
            string result = Site.Get("/Test.aspx", form);
            // The page answers with that page's source, HTML-encoded, including the register
            // form's data-post address.
            Assert.Contains("&lt;form data-post=&quot;/Patient/ashx/register.ashx&quot;&gt;", result);
        }
    }
}
