/*
 * Holds one user account record and picks a display name from it.
 */
namespace Veldavio.Entity
{
    public class AuthUser
    {
        public string userId { get; set; } /* 相对 rowid */
        public string username { get; set; }/* 用户名 */
        public string password { get; set; }/* 密码 */
        public int role { get; set; }/* 角色ID */
        public string rolename { get; set; }/* 角色名称 */
        public int rights { get; set; }/* 权限，填写FlagCode列表 */
        public string memo { get; set; }/* 备注 */
        public string email { get; set; }/* Email地址 */
        public string nickname { get; set; }/* 昵称 */
        /// <summary>
        /// 找到可视化名称
        /// </summary>
        /// <returns></returns>
        public string FriendlyName()
        {
            // Falls back in the order nickname, username, email, userId, skipping null or empty
            // values, and returns an empty string when all four are blank.
            if (nickname != null && nickname != "") return nickname;
            if (username != null && username != "") return username;
            if (email !=null && email != "") return email;
            if (userId != null && userId != "") return userId;
            return "";
        }
    }
}
