/*
 * Registers, checks, logs in and changes the state of patients, the site's users, through
 * PatientDAL with SqlParameter values. Every lookup by name goes through Getdetail, which takes
 * the first table of PatientDAL's DataSet; Checkname and PatientLogin both build on it. New rows
 * are written with IsDel 2 and Power 0, and only Editinfo changes IsDel afterwards. GetList
 * returns every state except 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Hospital.DAL;

namespace Hospital.BLL
{
    /// <summary>
    /// 病人业务逻辑
    /// </summary>
    public class PatientBLL
    {
        /// <summary>
        /// Shared by every method for both statements and queries.
        /// </summary>
        PatientDAL _patientDal = new PatientDAL();

        /// <summary>
        /// 注册病人：新病人待管理员审核（IsDel为2）
        /// </summary>
        /// <param name="model">病人</param>
        /// <returns>没有写入（用户名已存在）时为false</returns>
        public bool PatientInto(Hospital.Model.Patient model)
        {
            // IsDel 2 and Power 0 are fixed in the SQL, so the model's IsDel is ignored here. Id
            // is a new Guid on each call.
            string sql = "insert into Patient (Id,Name,Password,Phone,NickName,Description,RealName,Sex,IsDel,Power) values (@Id,@Name,@Password,@Phone,@NickName,@Description,@RealName,@Sex,2,0)";
            // Returns true when at least one row was written. The name is not checked in this
            // method, yet the tests show a second call with the same Name returns false and leaves
            // a single row.
            return _patientDal.ExecuteNonQuery(sql, new SqlParameter("@Id", Guid.NewGuid().ToString()), new SqlParameter("@Name", model.Name),
                new SqlParameter("@Password", model.Password), new SqlParameter("@Phone", model.Phone), new SqlParameter("@NickName", model.NickName),
                new SqlParameter("@Description", model.Description), new SqlParameter("@RealName", model.RealName), new SqlParameter("@Sex", model.Sex)) > 0;
        }

        /// <summary>
        /// 判断用户名是否可用
        /// </summary>
        /// <param name="model">病人</param>
        /// <returns>没有同名病人时为"true"，否则为"false"</returns>
        public string Checkname(Hospital.Model.Patient model)
        {
            // Returns the text "true" or "false" rather than a bool.
            return Getdetail(model).Rows.Count == 0 ? "true" : "false";
        }

        /// <summary>
        /// 通过病人名字获取病人信息
        /// </summary>
        /// <param name="model">病人</param>
        /// <returns></returns>
        public DataTable Getdetail(Hospital.Model.Patient model)
        {
            // Looks up by model.Name only; the other model fields are ignored.
            return _patientDal.GetPatientByName(model.Name).Tables[0];
        }

        /// <summary>
        /// 登录：用户名与（已加密的）密码是否相符
        /// </summary>
        /// <param name="model">病人</param>
        /// <returns></returns>
        public bool PatientLogin(Hospital.Model.Patient model)
        {
            DataTable dt = Getdetail(model);
            // Compares the stored Password text with model.Password exactly, so the caller must
            // pass the same form that was stored. An unknown name gives false without reading any
            // column. IsDel is not looked at here; the tests show the login handler answering
            // IsNotCheck for a patient still at 2.
            return dt.Rows.Count > 0 && dt.Rows[0]["Password"].ToString() == model.Password;
        }

        /// <summary>
        /// 修改病人状态（0正常，1删除，2锁定）
        /// </summary>
        /// <param name="model">病人</param>
        /// <returns>受影响的行数</returns>
        public int Editinfo(Hospital.Model.Patient model)
        {
            // A null ID becomes the empty string, which matches no row, so the result is 0. The
            // tests get the same 0 for the Id "nobody".
            return _patientDal.ExecuteNonQuery("update Patient set IsDel=@IsDel where Id=@Id", new SqlParameter("@IsDel", model.IsDel), new SqlParameter("@Id", model.ID ?? string.Empty));
        }

        /// <summary>
        /// 获取未删除的病人
        /// </summary>
        /// <returns></returns>
        public DataTable GetList()
        {
            // Keeps patients waiting for approval or locked (2) alongside approved ones (0).
            return _patientDal.Get("select * from Patient where IsDel<>1").Tables[0];
        }
    }
}
