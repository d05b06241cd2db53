/*
 * A site user as PatientBLL reads and writes it. IsDel holds the state, 0 approved, 1 deleted, 2
 * waiting or locked, and Password is compared exactly as stored.
 */
namespace Hospital.Model
{
    /// <summary>
    /// 病人（论坛用户）实体
    /// </summary>
    public class Patient
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string Phone { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string RealName { get; set; }
        public int Sex { get; set; }
        public int IsDel { get; set; }
    }
}
