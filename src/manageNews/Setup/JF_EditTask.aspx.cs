/*
 * Adds or edits a row of JF_Task. A tid of "0" opens an empty add form; any other tid loads that
 * task so its type, categories and time are shown for change. The first request loads the task and
 * binds every category into list_category, where selcat marks the ones already chosen. On postback
 * Page_Load copies the posted TaskType, CategoryID and TaskTime into the g_ fields. ASP.NET raises
 * Load before button click events, so btn_TaskAdd_Click and btn_TaskModify_Click write the values
 * gathered here.
 */
namespace PrideRix.Net.manageNews.Setup
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	
	public class JF_EditTask : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater list_category;
		public string tid;
		public string TCategoryID="";
		public string TaskType="";
		public string g_TaskType;
		public string g_CategoryID;
		public string g_TaskTime;
		protected System.Web.UI.WebControls.DropDownList TaskTime; 
		protected System.Web.UI.WebControls.Panel permission;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button btn_TaskAdd;
		protected System.Web.UI.WebControls.Button btn_TaskModify;

		protected inc conn=new inc();
		private void Page_Load(object sender, System.EventArgs e)
		{
			tid=inc.FilterSql(Request["tid"],true,false);
			conn.open();

			if(!this.Page.IsPostBack)
			{
				//ID为0就是添加
				if(tid!="0")
				{
					btn_TaskModify.Visible=true;
					btn_TaskAdd.Visible=false;

					OleDbCommand cmd=new OleDbCommand("Select * From JF_Task Where Tid=@Tid",conn.dbconn);
					cmd.Parameters.Add("@Tid",tid);
					OleDbDataReader dr=cmd.ExecuteReader();
					if(dr.Read())
					{
						TCategoryID=dr["TaskCategoryID"].ToString();
						TaskType=dr["TaskType"].ToString();
						// The ""+…+"" wrap turns a DBNull TaskTime into "" so FindByValue still
						// gets a string. If no item carries that value, IndexOf yields -1.
						TaskTime.SelectedIndex=TaskTime.Items.IndexOf(TaskTime.Items.FindByValue(""+dr["TaskTime"]+""));
					}
					dr.Close();
				}
				OleDbCommand cmdCategory=new OleDbCommand("Select CategoryID,CompriseCategoryCount,SubCategoryCount,CategoryName,CategoryParent,CategoryDate From JF_Category Order By CategoryRoot Desc,Orders",conn.dbconn);
				OleDbDataAdapter dapCategory=new OleDbDataAdapter(cmdCategory);
				DataSet ds=new DataSet();
				dapCategory.Fill(ds);
				list_category.DataSource=ds;
				list_category.DataBind();
			}
			else
			{
					// These fields are read from the raw request rather than from server controls,
					// so an absent field comes back null. It is replaced by "" and the insert or
					// update then writes an empty string.
					g_TaskType=Request["TaskType"];
					if(g_TaskType==null)
					 g_TaskType="";

					g_CategoryID=Request["CategoryID"];
					if(g_CategoryID==null)
					 g_CategoryID="";
					g_TaskTime=TaskTime.SelectedValue;
			}
			conn.close();
		}

	

		/// <summary>
		/// Returns "checked" when CategoryID equals one entry of the comma list: ("3,12,5","12")
		/// gives "checked", while ("3,12,5","1") gives "". A null list also gives "". The match is
		/// exact string equality, so an entry " 12" with a leading space would not match "12".
		/// </summary>
		public string selcat(string AllCategoryID,string CategoryID)
		{
			if(AllCategoryID==null)
			return "";
			string checkStr="";

			foreach (string s in AllCategoryID.Split(','))
			if(s==CategoryID)
			{
				checkStr="checked";
				break;
			}
			return checkStr;
		}


		private void btn_TaskAdd_Click(object sender, System.EventArgs e)
		{
				conn.open();
				//插入数据
				OleDbCommand cmdAdd=new OleDbCommand("Insert Into JF_Task(TaskType,TaskTime,TaskCategoryID)Values(@TaskType,@TaskTime,@TaskCategoryID)",conn.dbconn);
				cmdAdd.Parameters.Add("@TaskType",g_TaskType);
				cmdAdd.Parameters.Add("@TaskTime",g_TaskTime);
				cmdAdd.Parameters.Add("@TaskCategoryID",g_CategoryID);
				cmdAdd.ExecuteNonQuery();
				conn.close();
				Response.Write("<script>alert('添加成功!点击确定返回');window.location.href='JF_TaskManage.aspx'</script>");

		}

		private void btn_TaskModify_Click(object sender, System.EventArgs e)
		{
				conn.open();
				//修改数据
				OleDbCommand cmdModify=new OleDbCommand("Update JF_Task Set TaskType=@TaskType,TaskTime=@TaskTime,TaskCategoryID=@TaskCategoryID WHERE Tid=@Tid",conn.dbconn);
				// OleDb binds parameters in the order they are added, not by name, so this order
				// must follow the placeholders in the SQL, with @Tid last for the Where clause.
				cmdModify.Parameters.Add("@TaskType",g_TaskType);
				cmdModify.Parameters.Add("@TaskTime",g_TaskTime);
				cmdModify.Parameters.Add("@TaskCategoryID",g_CategoryID);
				cmdModify.Parameters.Add("@Tid",tid);
				cmdModify.ExecuteNonQuery();
				conn.close();

				Response.Write("<script>alert('修改成功!点击确定返回');window.location.href='JF_TaskManage.aspx'</script>");

		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.btn_TaskAdd.Click += new System.EventHandler(this.btn_TaskAdd_Click);
			this.btn_TaskModify.Click += new System.EventHandler(this.btn_TaskModify_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
