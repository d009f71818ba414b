/*
 * Admin page for polls. It lists poll groups (JF_VoteClass) with their summed vote counts, deletes
 * a group together with its options, edits a group's title, type and options (JF_Vote), and adds
 * new groups. Page_Load runs on every request: it fills the embed-code dropdown, handles the "del"
 * and "modify" query actions, and binds the paged list only on a first load. The v_add and
 * v_modify click handlers run after Page_Load on postback and use the VoteClassID it parsed from
 * the query string. Every step opens and closes the one shared inc connection, and caught
 * exceptions are handed to inc.Err.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace PrideRix.Net.manageNews.Other
{
	public class JF_Vote : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button v_add;
		protected System.Web.UI.WebControls.Panel add;
		protected System.Web.UI.WebControls.TextBox VoteTitle;
		public string action;
		public string VoteClassID;
		public string VoteType;
		public string VotePath;
		protected System.Web.UI.WebControls.Repeater list_oldoper;
		protected System.Web.UI.WebControls.Button v_modify;
		protected System.Web.UI.WebControls.Panel modify;
		/// <summary>
		/// Shared by Page_Load, BindData and both click handlers; each opens it before running its
		/// commands and closes it afterwards.
		/// </summary>
		private inc conn = new inc();
        protected System.Web.UI.WebControls.Repeater list_vote;
		protected System.Web.UI.WebControls.DropDownList remotecode;
		protected Wuqi.Webdiyer.AspNetPager pager;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
 
			try
			{
				action=Request["action"];
				// Delete, edit and insert steps all key on this value, so a modify postback acts
				// on the same group as the page that rendered the form.
				VoteClassID=inc.FilterSql(Request["VoteClassID"],true,false);
				v_modify.Attributes["onclick"]="javascript:return chkVote();javascript:return Modify();";
				v_add.Attributes["onclick"]="javascript:return chkVote();";
				remotecode.Attributes["onchange"]="drop2text(code,this.options[this.selectedIndex].value)";
				conn.open();
				// Absolute address of vote.aspx under this application, built from the request
				// host and application path; each dropdown entry below wraps it in a script tag.
				VotePath="http://"+Request.Url.Host+Request.ApplicationPath+"/vote.aspx";
				OleDbDataAdapter adapter = new OleDbDataAdapter("select Title,VoteClassID from JF_VoteClass order by VoteClassID desc",conn.dbconn);
				DataSet myDataSet = new DataSet();    
				adapter.Fill(myDataSet); 
				// The first entry embeds the script with no VoteClassID; each later entry adds
				// ?VoteClassID=<id> for one group, newest group first because of the descending
				// sort.
				remotecode.Items.Add(new ListItem("最新投票","<script src='"+VotePath+"'></script>"));
				for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
				{
					remotecode.Items.Add(new ListItem(myDataSet.Tables[0].Rows[i]["Title"].ToString(),"<script src='"+VotePath+"?VoteClassID="+myDataSet.Tables[0].Rows[i]["VoteClassID"].ToString()+"'></script>"));
				}
				if (action == "del")
				{
					inc.ChkPermission("vote|delvote");
					// The group row is deleted first, then its options in JF_Vote by the same key;
					// OleDb binds parameters by position, so each command's values must be added
					// in placeholder order.
					OleDbCommand cmd=new OleDbCommand("delete from JF_VoteClass where VoteClassID=@VoteClassID",conn.dbconn);
					cmd.Parameters.Add("@VoteClassID",VoteClassID);
					cmd.ExecuteNonQuery();					
					OleDbCommand cmd2=new OleDbCommand("delete from JF_Vote where VoteClassID=@VoteClassID",conn.dbconn);
					cmd2.Parameters.Add("@VoteClassID",VoteClassID);
					cmd2.ExecuteNonQuery();
					Response.Write("<script>alert('投票删除成功，点击确定键返回!');window.location.href='JF_Vote.aspx'</script>");
				}
				if (action == "modify")	
				{
					inc.ChkPermission("vote|modifyvote");
					// Switches the form to edit mode: the modify panel gets the group's current
					// title in VoteTitle and its Type in VoteType, and list_oldoper renders the
					// existing options.
					modify.Visible=true;
					add.Visible=false;
					OleDbCommand cmd=new OleDbCommand("select * from JF_VoteClass where VoteClassID=@VoteClassID",conn.dbconn);
					cmd.Parameters.Add("@VoteClassID",VoteClassID);
					OleDbDataReader reader=cmd.ExecuteReader();
					if (reader.Read())
					{
						VoteTitle.Text=reader["Title"].ToString();
						VoteType=reader["Type"].ToString();
					}
					reader.Close();
					OleDbCommand cmd2=new OleDbCommand("select * from JF_Vote where VoteClassID=@VoteClassID",conn.dbconn);
					cmd2.Parameters.Add("@VoteClassID",VoteClassID);
					OleDbDataReader reader2=cmd2.ExecuteReader();
					list_oldoper.DataSource=reader2;
					list_oldoper.DataBind();					
					reader2.Close();
				}
				conn.close();
				// The list is bound only on a first load, not on the postbacks raised by the add
				// and modify buttons.
				if(!this.Page.IsPostBack)
					BindData();
			}
			catch(Exception ex)
			{
				inc.Err(ex);
			}

		}
		private void BindData()
		{
			conn.open();
			// The total group count goes to the pager so it can work out PageCount and the info
			// text.
			OleDbCommand cmd1=new OleDbCommand("select count(VoteClassID) from JF_VoteClass",conn.dbconn);
			pager.RecordCount=(int)cmd1.ExecuteScalar();
			// CountVote is the sum of StatCount over one group's options, computed per group by
			// the correlated subquery.
			OleDbCommand comm=new OleDbCommand("select a.*,(select sum(StatCount) from JF_Vote where VoteClassID=a.VoteClassID) as CountVote from JF_VoteClass a order by VoteClassID desc",conn.dbconn);
			OleDbDataAdapter adapter=new OleDbDataAdapter(comm);
			
			DataSet myDataSet=new DataSet();
			// Fill skips to the current page, with CurrentPageIndex counted from 1: PageSize 10 on
			// page 3 starts at row 10*(3-1)=20 and takes 10 rows.
			adapter.Fill(myDataSet,pager.PageSize*(pager.CurrentPageIndex-1),pager.PageSize,"news");
			list_vote.DataSource=myDataSet.Tables[0];
			list_vote.DataBind();
			//显示页数
			pager.CustomInfoText="总数：<font color=\"blue\"><b>"+pager.RecordCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 总页数：<font color=\"blue\"><b>"+pager.PageCount.ToString()+"</b></font>";
			pager.CustomInfoText+=" 当前页：<font color=\"red\"><b>"+pager.CurrentPageIndex.ToString()+"</b></font>";
			conn.close();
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
			this.v_add.Click += new System.EventHandler(this.v_add_Click);
			this.v_modify.Click += new System.EventHandler(this.v_modify_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void v_add_Click(object sender, System.EventArgs e)
		{
			// The permission check sits outside the try, so anything it throws does not reach
			// inc.Err.
			inc.ChkPermission("vote|addvote");
			try{				
				conn.open();
				string title = Request["VoteTitle"];
				string votetype = Request["Votetype"];
				OleDbCommand cmd=new OleDbCommand("insert into JF_VoteClass(Title,Type)values(@Title,@Type)",conn.dbconn);
				cmd.Parameters.Add("@Title",title);
				cmd.Parameters.Add("@Type",votetype);
				cmd.ExecuteNonQuery();

				//获取ID号
				OleDbCommand cmdid=new OleDbCommand("select VoteClassID from JF_VoteClass order by VoteClassID desc",conn.dbconn);
				string idtmp=cmdid.ExecuteScalar().ToString();
			
				// VoteOper and StatCount arrive as parallel arrays of same-named form fields;
				// index i of one pairs with index i of the other.
				string[] arr=Request.Form.GetValues("VoteOper");
				string[] arr2=Request.Form.GetValues("StatCount");
				// Blank option texts are skipped; the loop reads StatCount at every index it
				// keeps, so that array must be at least as long.
				for (int i=0;i<arr.Length;i++)
					if (arr[i].Length > 0)
					{
						int tmp=0;
						try
						{
							// A count that is empty, non-numeric or outside -32768..32767 leaves
							// tmp at 0 instead of failing the insert.
							tmp=Convert.ToInt16(arr2[i]);
						}
						catch
						{
						}
						OleDbCommand cmdinsert=new OleDbCommand("insert into JF_Vote(VoteOper,VoteClassID,StatCount)values(@VoteOper,@VoteClassID,@StatCount)",conn.dbconn);
						cmdinsert.Parameters.Add("@VoteOper",arr[i]);
						// The name has no @, but OleDb matches by position, so this value still
						// fills the second placeholder.
						cmdinsert.Parameters.Add("VoteClassID",idtmp);
						cmdinsert.Parameters.Add("@StatCount",tmp);
						cmdinsert.ExecuteNonQuery();
					}
				conn.close();
				Response.Write("<script>alert('投票增加成功，点击确定键返回!');window.location.href='JF_Vote.aspx'</script>");
			}
			catch(Exception ex)
			{
				inc.Err(ex);
			}
		}

		private void v_modify_Click(object sender, System.EventArgs e)
		{			
			inc.ChkPermission("vote|modifyvote");
			try
			{
				
				conn.open();
				// The group is updated by the VoteClassID that Page_Load set, because Page_Load
				// runs before this click handler.
				string title = Request["VoteTitle"];
				string votetype = Request["Votetype"];
				//更改主表
				OleDbCommand cmdmd=new OleDbCommand("update JF_VoteClass set Title=@Title,Type=@Type where VoteClassID=@VoteClassID",conn.dbconn);
				cmdmd.Parameters.Add("@Title",title);
				cmdmd.Parameters.Add("@Type",votetype);
				cmdmd.Parameters.Add("@VoteClassID",VoteClassID);
				cmdmd.ExecuteNonQuery();

				//更改子表
				string ID = Request["OldID"];

				// OldID is one comma-joined string of existing option IDs, while OldVoteOper and
				// OldStatCount are per-field arrays; element i of each must describe the same
				// option.
				String[] voteoperarr=Request.Form.GetValues("OldVoteOper");
				String[] statcountarr=Request.Form.GetValues("OldStatCount");
				String[] idarr=ID.Split(',');
				for (int i=0;i<idarr.Length;i++)
				{
					// An existing option whose text was cleared is deleted; otherwise its text and
					// count are overwritten, with StatCount passed as the raw posted string.
					if( voteoperarr[i]=="")
					{
						OleDbCommand cmd=new OleDbCommand("delete from JF_Vote where ID=@ID",conn.dbconn);
						cmd.Parameters.Add("@ID",idarr[i]);
						cmd.ExecuteNonQuery();
					}
					else
					{
						OleDbCommand cmd=new OleDbCommand("update JF_Vote set VoteOper=@VoteOper,StatCount=@StatCount where ID=@ID",conn.dbconn);
						cmd.Parameters.Add("@VoteOper",voteoperarr[i]);
						cmd.Parameters.Add("@StatCount",statcountarr[i]);
						cmd.Parameters.Add("@ID",idarr[i]);
						cmd.ExecuteNonQuery();
					}
				}
				//往子表增加

				String[] voteoperarr2=Request.Form.GetValues("VoteOper");
				String[] statcountarr2=Request.Form.GetValues("StatCount");
				String[] idarr2=ID.Split(',');
				// New options go through the same blank-skip and Int16 parsing as v_add_Click, but
				// attach to the existing VoteClassID.
				for (int i=0;i<voteoperarr2.Length;i++)
				{
					if (voteoperarr2[i].Length > 0)
					{
						int tmp=0;
						try
						{
							tmp=Convert.ToInt16(statcountarr2[i]);
						}
						catch
						{
						}
						OleDbCommand cmdinsert=new OleDbCommand("insert into JF_Vote(VoteOper,VoteClassID,StatCount)values(@VoteOper,@VoteClassID,@StatCount)",conn.dbconn);
						cmdinsert.Parameters.Add("@VoteOper",voteoperarr2[i]);
						cmdinsert.Parameters.Add("VoteClassID",VoteClassID);
						cmdinsert.Parameters.Add("@StatCount",tmp);
						cmdinsert.ExecuteNonQuery();
					}
				}
				
				conn.close();
				Response.Write("<script>alert('投票修改成功，点击确定键返回!');window.location.href='JF_Vote.aspx'</script>");
			}
			catch(Exception ex)
			{
				inc.Err(ex);
			}				
		}
	}
}
