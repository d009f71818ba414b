/*
 * Adds a new JF_User account or edits an existing one, setting the admin flag, system permissions
 * and allowed categories. Only users whose isAdmin value is true can use it. Page_Load runs that
 * check on every request, then either copies the posted form values into the g_ fields on a
 * postback, or on the first load sets up add or edit mode and binds the category list. The click
 * handlers run after Page_Load and read only those g_ fields, while selcat marks the categories a
 * user already has.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;

namespace PrideRix.Net.manageNews.User
{
	public class JF_EditUser : System.Web.UI.Page
	{
		protected inc conn = new inc();
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.TextBox NickName;
		protected System.Web.UI.WebControls.TextBox UserPwd;
		protected System.Web.UI.WebControls.TextBox con_UserPwd;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		/// <summary>
		/// Filled from the posted form in Page_Load on postbacks, or from the database in edit
		/// mode; the click handlers depend on Page_Load having set them first.
		/// </summary>
		public string g_UserName,g_NickName,g_UserPwd,g_IsAdmin,g_CategoryID;
		/// <summary>
		/// style starts hidden and is cleared only when the edited user is not an admin.
		/// </summary>
		public string g_SystemSet = "",style="DISPLAY: none";
		public string UserID;
		protected System.Web.UI.WebControls.Button u_add;
		protected System.Web.UI.WebControls.Repeater list_category;
		protected System.Web.UI.WebControls.Label modifypwd;
		protected System.Web.UI.WebControls.Button u_modify;
		protected System.Web.UI.WebControls.Panel permission;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			conn.open();
			OleDbCommand oRsUser = new OleDbCommand("select isAdmin from JF_User where UserName=@UserName",conn.dbconn);
			oRsUser.Parameters.Add("@UserName",inc.GetUserCookies("UserName", Request.RawUrl));
			// A missing user gives null, which Convert.ToString turns into "", so both non-admins
			// and unknown names are sent to JF_EditMyinfo.aspx and the page ends there.
			if(Convert.ToString(oRsUser.ExecuteScalar())!="True")
			{
				Response.Write("<script>window.location.href='JF_EditMyinfo.aspx'</script>");
				conn.close();
				Response.End();
			}
			u_modify.Attributes["onclick"]="javascript:return CheckUser('2');";
			u_add.Attributes["onclick"]="javascript:return CheckUser('1');";
			UserID=inc.FilterSql(Request.QueryString["UserID"],true,false);
			if(this.Page.IsPostBack){
				g_UserName = UserName.Text;
				g_NickName = NickName.Text;
				g_UserPwd = UserPwd.Text;
				g_SystemSet = Request.Form["SystemSet"];
				// Unchecked boxes are not posted, so with no system setting or category checked
				// these fields become "" instead of null.
				if (g_SystemSet == null ) g_SystemSet = "";
				// IsAdmin has no default; a null value later converts to false, and any text other
				// than "True" or "False" makes Convert.ToBoolean throw.
				g_IsAdmin = Request.Form["IsAdmin"];
				g_CategoryID = Request.Form["CategoryID"];
				if (g_CategoryID == null) g_CategoryID = "";
			}
			else{
				// "0" means add mode; any other UserID loads that user for editing, with the user
				// name locked.
				if(UserID!="0")
				{
					u_add.Visible=false;
					UserName.Enabled=false;
					OleDbCommand rsUserObj = new OleDbCommand("select UserName,SystemSet,IsAdmin,CategoryID,NickName from JF_User where UserID=@UserID",conn.dbconn);
					rsUserObj.Parameters.Add("@UserID",UserID);
					OleDbDataReader rsUserData= rsUserObj.ExecuteReader();
					if (rsUserData.Read())
					{
						UserName.Text=rsUserData[0].ToString();
						NickName.Text=rsUserData["NickName"].ToString();
						g_SystemSet=rsUserData["SystemSet"].ToString();
						g_IsAdmin=rsUserData["IsAdmin"].ToString();
						if (g_IsAdmin=="False")
						{
							style="";
						}
						g_CategoryID=rsUserData["CategoryID"].ToString();
					}
					else
					{
						Response.Write("<script>alert('您未登录或登录超时!');top.window.location.href='../Login/JF_Login.aspx'</script>");
					}					
					rsUserData.Close();
				}
				else
				{
					inc.ChkPermission("user|add");
					u_modify.Visible=false;
				}
				
				OleDbCommand oRs = new OleDbCommand("select CategoryID,CompriseCategoryCount,SubCategoryCount,CategoryName,CategoryParent,CategoryDate from JF_Category order by CategoryRoot desc,orders",conn.dbconn);
				OleDbDataAdapter oRsData = new OleDbDataAdapter(oRs);
				DataSet oRsDataset = new DataSet();
				oRsData.Fill(oRsDataset);
				list_category.DataSource=oRsDataset;
				list_category.DataBind();         
			}
			conn.close();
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
			this.u_add.Click += new System.EventHandler(this.u_add_Click);
			this.u_modify.Click += new System.EventHandler(this.u_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	    

		private void u_add_Click(object sender, System.EventArgs e)
		{
			conn.open();
			OleDbCommand oRs = new OleDbCommand("select count(userid) from JF_User where UserName=@UserName",conn.dbconn);
			oRs.Parameters.Add("@UserName",g_UserName);
			// User names must be unique; the count is checked before inserting.
			if((int)oRs.ExecuteScalar()>0)
			{
				Response.Write("<script>alert('用户名已经存在,请重新输入用户名');history.back()</script>");
				conn.close();
			}
			else
			{
				OleDbCommand oRsUser = new OleDbCommand("insert into JF_User(UserName,UserPwd,SystemSet,IsAdmin,CategoryID,NickName)values(@UserName,@UserPwd,@SystemSet,@IsAdmin,@CategoryID,@NickName)",conn.dbconn);
				oRsUser.Parameters.Add("@UserName",g_UserName);
				oRsUser.Parameters.Add("@UserPwd",inc.Encrypt(g_UserPwd));
				oRsUser.Parameters.Add("@SystemSet",g_SystemSet);
				oRsUser.Parameters.Add("@IsAdmin",Convert.ToBoolean(g_IsAdmin));
                oRsUser.Parameters.Add("@CategoryID",g_CategoryID);
                oRsUser.Parameters.Add("@NickName",g_NickName);
                oRsUser.ExecuteNonQuery();
				Response.Write("<script>alert('用户添加成功，点击确定返回!');window.location.href='JF_User.aspx'</script>");
				conn.close();
			}
		}

		private void u_modify_Click(object sender, System.EventArgs e)
		{
			conn.open();
			// UserName is not part of this update, so an account's name cannot change through this
			// page.
			string rsUser = "update JF_User set SystemSet=@SystemSet,IsAdmin=@IsAdmin,CategoryID=@CategoryID,NickName=@NickName where UserID=@UserID";
			OleDbCommand oRsUser = new OleDbCommand(rsUser,conn.dbconn);
			oRsUser.Parameters.Add("@SystemSet",g_SystemSet);
			oRsUser.Parameters.Add("@IsAdmin",Convert.ToBoolean(g_IsAdmin));
			oRsUser.Parameters.Add("@CategoryID",g_CategoryID);
			oRsUser.Parameters.Add("@NickName",g_NickName);
			oRsUser.Parameters.Add("@UserID",UserID);
			oRsUser.ExecuteNonQuery();
			// An empty box keeps the stored password unchanged.
			if (g_UserPwd!="")
			{
				string sql = "update JF_User set UserPwd=@UserPwd where UserID=@UserID";
				OleDbCommand oRs = new OleDbCommand(sql,conn.dbconn);
				oRs.Parameters.Add("@UserPwd",inc.Encrypt(g_UserPwd));
				oRs.Parameters.Add("@UserID",UserID);
				oRs.ExecuteNonQuery();
			}
			Response.Write("<script>alert('用户修改成功，点击确定返回!');window.location.href='JF_User.aspx'</script>");
			conn.close();
		}

		/// <summary>
		/// Returns "checked" when CategoryID is one whole entry of the comma list, else "":
		/// ("3,7,12", "7") gives "checked", while ("3,17", "7") gives "".
		/// </summary>
		public string selcat(string AllCategoryID,string CategoryID)
		{
			if (AllCategoryID == null)
			{
				return("");
			}
			else
			{
				string b="";
				foreach (string a in AllCategoryID.Split(','))
				{
					if(a==CategoryID)
					{
						b="checked";
						break;
					}
				}
				return(b);
			}
		}

	}
}
