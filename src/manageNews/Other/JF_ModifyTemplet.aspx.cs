/*
 * Bulk-edits template text, either in every row of JF_Templet or in one chosen column of the
 * categories ticked in a bound category list. The TempletType value decides the target: the
 * literal "OhterTemplet" selects JF_Templet, and any other value is spliced into the SQL as a
 * JF_Category column name. With the all box ticked, the stored text is replaced outright by
 * objText. Otherwise each stored value has every occurrence of souText replaced by objText and is
 * written back.
 */
namespace PrideRix.Net.manageNews.Other
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Text.RegularExpressions;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class JF_ModifyTemplet : Page
    {
        protected System.Web.UI.WebControls.CheckBox all;
        private inc conn = new inc();
        protected System.Web.UI.WebControls.TextBox objText;
        protected System.Web.UI.WebControls.Repeater list_category;
        protected System.Web.UI.WebControls.Button t_submit;
        protected System.Web.UI.WebControls.TextBox souText;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.DropDownList TempletType;

        private void InitializeComponent()
        {
            this.t_submit.Click += new EventHandler(this.t_submit_Click);
            this.all.CheckedChanged += new EventHandler(this.all_CheckedChanged);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The permission check runs on every request, postbacks included. The client function
            // chkModifyTemplet can cancel the submit by returning false.
            inc.ChkPermission("system|Templet");
            this.t_submit.Attributes["onclick"] = "javascript:return chkModifyTemplet();";
            // The category list is bound only on first load, so postbacks do not re-read
            // JF_Category.
            if (!base.IsPostBack)
            {
                this.conn.open();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(new OleDbCommand("select CategoryID,CompriseCategoryCount,SubCategoryCount,CategoryName,CategoryParent,CategoryDate from JF_Category order by CategoryRoot desc,orders", this.conn.dbconn));
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                this.list_category.DataSource = dataSet;
                this.list_category.DataBind();
                this.conn.close();
            }
        }

        private void all_CheckedChanged(object sender, EventArgs e)
        {
            // souText is needed only for partial replacement, so it is hidden while whole-content
            // overwrite is selected.
            if (!this.all.Checked)
            {
                this.souText.Visible = true;
            }
            else
            {
                this.souText.Visible = false;
            }
        }

        private void t_submit_Click(object sender, EventArgs e)
        {
            string templetColumn = this.TempletType.SelectedValue;
            this.conn.open();
            if (templetColumn == "OhterTemplet")
            {
                OleDbCommand cmd = new OleDbCommand("select Tid,Templet from JF_Templet", this.conn.dbconn);
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                DataColumnCollection columns = dataSet.Tables[0].Columns;
                DataColumn[] myPrimaryKeyColumns = new DataColumn[] { columns["Tid"] };
                dataSet.Tables[0].PrimaryKey = myPrimaryKeyColumns;
                // Loops once per row read into the data set. Each update is sent straight to the
                // database, not through the adapter.
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    if (this.all.Checked)
                    {
                        string templet = this.objText.Text;
                        // This update has no where clause, so each run sets Templet to objText in
                        // every row.
                        OleDbCommand command2 = new OleDbCommand("update JF_Templet Set Templet=@Templet", this.conn.dbconn);
                        command2.Parameters.Add("@Templet", templet);
                        command2.ExecuteNonQuery();
                    }
                    else
                    {
                        // Plain string replacement of every occurrence. For example, stored text
                        // "a.css b.css" with souText "css" and objText "htm" becomes "a.htm
                        // b.htm". An empty souText makes String.Replace throw.
                        string templet = dataSet.Tables[0].Rows[i]["Templet"].ToString().Replace(this.souText.Text, this.objText.Text);
                        OleDbCommand command = new OleDbCommand("update JF_Templet Set Templet=@Templet where Tid=@Tid", this.conn.dbconn);
                        command.Parameters.Add("@Templet", templet);
                        command.Parameters.Add("@Tid", dataSet.Tables[0].Rows[i]["Tid"]);
                        command.ExecuteNonQuery();
                    }
                }
            }
            else
            {
                // Several posted categoryid values arrive comma-joined, such as "3,7,12". With
                // none posted the value is null, and the method closes the connection and returns
                // without a message.
                string categoryIDs = base.Request.Form["categoryid"];
                if (categoryIDs == null)
                {
                    this.conn.close();
                    return;
                }
                foreach (string categoryID in Regex.Split(categoryIDs, ","))
                {
                    if (this.all.Checked)
                    {
                        string sql = "update JF_Category set " + templetColumn + "=@Content where CategoryID=@CategoryID";
                        OleDbCommand command4 = new OleDbCommand(sql, this.conn.dbconn);
                        command4.Parameters.Add("@Content", this.objText.Text);
                        command4.Parameters.Add("@CategoryID", categoryID);
                        command4.ExecuteNonQuery();
                    }
                    else
                    {
                        // Reads the current column value for this category, applies the same
                        // souText-to-objText replacement, then writes it back by CategoryID.
                        OleDbCommand command5 = new OleDbCommand("select " + templetColumn + " From JF_Category where CategoryID=@CategoryID", this.conn.dbconn);
                        command5.Parameters.Add("@CategoryID", categoryID);
                        string content = command5.ExecuteScalar().ToString().Replace(this.souText.Text, this.objText.Text);
                        OleDbCommand command6 = new OleDbCommand("update JF_Category set " + templetColumn + "=@t where CategoryID=@CategoryID", this.conn.dbconn);
                        command6.Parameters.Add("@t", content);
                        command6.Parameters.Add("@CategoryID", categoryID);
                        command6.ExecuteNonQuery();
                    }
                }
            }
            // Both target paths end here, and success redirects back to this page.
            this.conn.close();
            base.Response.Write("<script>alert('修改成功,点击确定返回!');window.location.href='JF_ModifyTemplet.aspx'</script>");
        }
    }
}
