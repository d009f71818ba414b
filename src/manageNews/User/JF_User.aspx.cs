/*
 * Shows the user list to administrators only. The UserName cookie picks the current user. When
 * that user's isAdmin value reads as True, every user row, ordered by UserID, is loaded into the
 * list_user repeater. Anyone else is sent by a script redirect to the page for editing their own
 * details.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PrideRix.Net.manageNews.User
{
	public class JF_User : System.Web.UI.Page
	{
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.Repeater list_user;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			conn.open();
			OleDbCommand oRsUser = new OleDbCommand("select isAdmin from JF_User where UserName=@UserName",conn.dbconn);
			oRsUser.Parameters.Add("@UserName",inc.GetUserCookies("UserName", Request.RawUrl));
			// The admin flag is compared as text, so the stored boolean must render exactly as
			// True.
			if(oRsUser.ExecuteScalar().ToString()!="True")
			{
				Response.Write("<script>window.location.href='JF_EditMyinfo.aspx'</script>");
			}
			else
			{
				OleDbDataAdapter oRsData = new OleDbDataAdapter("select UserID,UserName,NickName,IsAdmin,LogCount from JF_User order by UserID",conn.dbconn);
				DataSet oRsDataset = new DataSet();
				oRsData.Fill(oRsDataset);
				list_user.DataSource=oRsDataset;
				list_user.DataBind();
			}
			conn.close();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
