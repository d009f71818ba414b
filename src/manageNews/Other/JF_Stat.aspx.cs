/*
 * Counts news items grouped by a column chosen in the Otype dropdown, optionally limited to one
 * category and an inclusive day range. Page_Load fills the category dropdown as an indented tree
 * and sets both date boxes to today. The submit handler builds a parameterized query and binds its
 * reader straight to the repeater.
 */
namespace PrideRix.Net.manageNews.Other
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class JF_Stat : Page
    {
        private inc conn = new inc();
        protected System.Web.UI.WebControls.Button s_submit;
        protected System.Web.UI.WebControls.TextBox etime;
        protected System.Web.UI.WebControls.TextBox stime;
        protected System.Web.UI.WebControls.Repeater list_stat;
        protected System.Web.UI.WebControls.DropDownList Category;
        protected System.Web.UI.WebControls.DropDownList Otype;
        protected System.Web.UI.WebControls.CheckBox AllDate;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        private void InitializeComponent()
        {
            this.s_submit.Click += new EventHandler(this.s_submit_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            inc.ChkPermission("system|stat");
            if (!base.IsPostBack)
            {
                this.stime.Text = DateTime.Now.ToString("yyyy-MM-dd");
                this.etime.Text = this.stime.Text;
                this.conn.open();
                string selectCommand = "select CategoryID,CompriseCategoryCount,CategoryName,CategoryParent from JF_Category order by CategoryRoot desc,orders";
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(selectCommand, this.conn.dbconn);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                int count = dataSet.Tables[0].Rows.Count;
                // Value 0 means no category filter in s_submit.
                this.Category.Items.Add(new ListItem("所有栏目", "0"));
                for (int i = 0; i < count; i++)
                {
                    // CompriseCategoryCount sets the indent at two dashes per level, and the item
                    // value is prefixed with the parent ID. A category 12 under parent 5 with
                    // count 2 shows as "----Name" with value "5,12"; a top-level category 12 gets
                    // just "12".
                    string indent = "";
                    string parentPath = "";
                    if (dataSet.Tables[0].Rows[i]["CategoryParent"].ToString() != "0")
                    {
                        parentPath = dataSet.Tables[0].Rows[i]["CategoryParent"].ToString() + ",";
                    }
                    for (int j = 0; j < Convert.ToInt16(dataSet.Tables[0].Rows[i]["CompriseCategoryCount"]); j++)
                    {
                        indent = indent + "--";
                    }
                    this.Category.Items.Add(new ListItem(indent + dataSet.Tables[0].Rows[i]["CategoryName"].ToString(), parentPath + dataSet.Tables[0].Rows[i]["CategoryID"].ToString()));
                }
                this.conn.close();
            }
        }

        private void s_submit_Click(object sender, EventArgs e)
        {
            this.conn.open();
            string groupColumn = this.Otype.SelectedValue;
            string categoryID = this.Category.SelectedValue;
            string whereClause = "";
            if (categoryID != "0")
            {
                // OleDb placeholders are positional, so the parameters below must be added in the
                // same order as their ? marks appear. Their names are not used for matching.
                whereClause = "where CategoryID=?";
            }
            if (!this.AllDate.Checked)
            {
                // A length over 10 is true only once the 19-character category clause is set, so
                // this chooses between appending with "and" and starting a new where.
                if (whereClause.Length > 10)
                {
                    whereClause = whereClause + " and InputDate>=? and InputDate<=?";
                }
                else
                {
                    whereClause = " where InputDate>=? and InputDate<=?";
                }
            }
            // Otype's value is used as both the selected and the grouped column, aliased otype,
            // with each group's count aliased total for the repeater.
            string cmdText = "select " + groupColumn + " as otype,count(NewsID) as total from JF_News " + whereClause + " group by " + groupColumn + "";
            OleDbCommand command = new OleDbCommand(cmdText, this.conn.dbconn);
            if (categoryID != "0")
            {
                command.Parameters.Add("@CategoryID", categoryID);
            }
            if (!this.AllDate.Checked)
            {
                command.Parameters.Add("@stime", OleDbType.Date).Value = Convert.ToDateTime(this.stime.Text);
                // 86399 seconds is one day less a second, so an end date read as midnight covers
                // the whole day up to 23:59:59. Both boxes must parse as dates, or Convert throws.
                command.Parameters.Add("@etime", OleDbType.Date).Value = Convert.ToDateTime(this.etime.Text).AddSeconds(86399);
            }
            OleDbDataReader reader = command.ExecuteReader();
            // The reader is bound directly and must stay open until DataBind finishes.
            this.list_stat.DataSource = reader;
            this.list_stat.DataBind();
            reader.Close();
            this.conn.close();
        }
    }
}
