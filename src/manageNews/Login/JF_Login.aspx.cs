/*
 * Handles the administrator login form. On the button click it reads the user's stored password
 * and nickname and compares the stored password with inc.Encrypt of the typed one. A failed check
 * counts an error and sends the browser back. A passed check counts the login, writes a JF_Log
 * row, sets the name cookies and session value, then redirects. Every query runs on the one
 * connection in conn, which the click opens first and closes on each path before responding.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace PrideRix.Net.manageNews.Login
{
	/// <summary>
	/// JF_Login 管理员登录
	/// </summary>
	public class JF_Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox UserPwd;
		protected System.Web.UI.WebControls.Button Login;
		protected inc conn=new inc();

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private void Login_Click(object sender, System.EventArgs e)
		{
			conn.open();
			// OleDb binds parameters by position, so the single @UserName placeholder takes the
			// one value added next.
			OleDbCommand cmd=new OleDbCommand("select UserPwd,NickName from JF_User where UserName=@UserName",conn.dbconn);
			cmd.Parameters.Add("@UserName",UserName.Text);
			OleDbDataReader dr=cmd.ExecuteReader();
			bool exist=dr.Read();
			// An unknown user name and a wrong password both give pass = false and take the same
			// failure path.
			bool pass=exist && dr["UserPwd"].ToString()==inc.Encrypt(UserPwd.Text);
			string NickName=exist?dr["NickName"].ToString():"";
			// The needed values are copied out before the reader is closed, so the later commands
			// can run on the same connection.
			dr.Close();

			if (!pass)
			{
				// For an unknown user name this update matches no row and changes nothing.
				OleDbCommand errcmd=new OleDbCommand("update JF_User set ErrLogCount=ErrLogCount+1 where UserName=@UserName",conn.dbconn);
				errcmd.Parameters.Add("@UserName",UserName.Text);
				errcmd.ExecuteNonQuery();
				conn.close();
				Response.Write("<script>alert('用户名或密码错误!');history.back();</script>");
				return;
			}

			OleDbCommand logcmd=new OleDbCommand("update JF_User set LogCount=LogCount+1 where UserName=@UserName",conn.dbconn);
			logcmd.Parameters.Add("@UserName",UserName.Text);
			logcmd.ExecuteNonQuery();
			OleDbCommand inscmd=new OleDbCommand("insert into JF_Log(UserName,DateAndTime)values(@UserName,@DateAndTime)",conn.dbconn);
			inscmd.Parameters.Add("@UserName",UserName.Text);
			inscmd.Parameters.Add("@DateAndTime",DateTime.Now);
			inscmd.ExecuteNonQuery();
			conn.close();

			// Path "/" makes both cookies visible to every page of the site, not only this folder.
			Response.Cookies["JF_UserName"].Value=UserName.Text;
			Response.Cookies["JF_UserName"].Path="/";
			Response.Cookies["JF_NickName"].Value=NickName;
			Response.Cookies["JF_NickName"].Path="/";
			Session["JF_UserName"]=UserName.Text;

			string ReturnUrl=Request.QueryString["ReturnUrl"];
			// Only a site path with one leading slash is followed; "//host" and "/\host", which a
			// browser reads as another host, fall back to the news list.
			if (ReturnUrl!=null && ReturnUrl.StartsWith("/") && !ReturnUrl.StartsWith("//") && !ReturnUrl.StartsWith("/\\"))
				Response.Redirect(ReturnUrl);
			else
				Response.Redirect("../News/JF_News.aspx");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// Wires the Click and Load handlers before base.OnInit runs.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Login.Click += new System.EventHandler(this.Login_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
