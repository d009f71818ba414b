/*
 * Lets the logged-in user, identified by the UserName that inc.GetUserCookies returns, change
 * their own nickname and optionally their password in JF_User. The first load fills the form from
 * that user's row. The modify handler always writes the nickname, and writes the encrypted
 * password only when the password box is not empty.
 */
using System;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PrideRix.Net.manageNews.User
{
	public class JF_EditMyinfo : System.Web.UI.Page
	{
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox NickName;
		protected System.Web.UI.WebControls.TextBox UserPwd;
		protected System.Web.UI.WebControls.Label modifypwd;
		protected System.Web.UI.WebControls.TextBox con_UserPwd;
		protected System.Web.UI.WebControls.Button u_modify;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack) 
			{
				conn.open();
				OleDbCommand oRsUser = new OleDbCommand("select UserName,NickName from JF_User where UserName=@UserName",conn.dbconn);
				oRsUser.Parameters.Add("@UserName",inc.GetUserCookies("UserName", Request.RawUrl));
				OleDbDataReader oRsDataUser = oRsUser.ExecuteReader();
				if(oRsDataUser.Read())
				{
					UserName.Text=oRsDataUser[0].ToString();
					NickName.Text=oRsDataUser["NickName"].ToString();
				}
				else
				{
					// No matching row means the cookie name matches no user; the script sends the
					// browser to JF_User.aspx.
					Response.Write("<script>alert(\"抱歉！未找到该用户! ^_^ \");window.location.href='JF_User.aspx';</script>");
				}
				oRsDataUser.Close();
				conn.close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.u_modify.Click += new System.EventHandler(this.u_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void u_modify_Click(object sender, System.EventArgs e)
		{
			string gNickName=NickName.Text;
			string gUserPwd=UserPwd.Text;
			conn.open();
			OleDbCommand oRsNick = new OleDbCommand("update JF_User set NickName=@NickName where UserName=@UserName",conn.dbconn);
			oRsNick.Parameters.Add("@NickName",gNickName);
			oRsNick.Parameters.Add("@UserName",inc.GetUserCookies("UserName", Request.RawUrl));
			oRsNick.ExecuteNonQuery();
			// An empty box keeps the stored password unchanged.
			if (gUserPwd!="")
			{
				string sql = "update JF_User set UserPwd=@UserPwd where UserName=@UserName";
				OleDbCommand oRs = new OleDbCommand(sql,conn.dbconn);
				oRs.Parameters.Add("@UserPwd",inc.Encrypt(gUserPwd));
				// OLE DB binds parameters by position, not by name, so this value fills the
				// @UserName placeholder as the second parameter.
				oRs.Parameters.Add("@UserID",inc.GetUserCookies("UserName", Request.RawUrl));
				oRs.ExecuteNonQuery();
			}
			Response.Write("<script>alert('修改成功，点击确定返回!');window.location.href='JF_EditMyinfo.aspx'</script>");
			conn.close();
		}

		
	}
}
