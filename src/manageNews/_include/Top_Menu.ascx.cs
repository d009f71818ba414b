/*
 * A user control whose load handler, wired in OnInit, is empty, so it adds no behavior beyond
 * UserControl.
 */
namespace PrideRix.Net.manageNews.News
{
    using System;
    using System.Web.UI;

    public class Top_Menu : UserControl
    {
        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
