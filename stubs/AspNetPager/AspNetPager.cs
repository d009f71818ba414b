// Stands in for Webdiyer's AspNetPager paging control (Wuqi.Webdiyer.AspNetPager).
// A small stand-in written for this project: only the members the site's code and markup use.
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public delegate void PageChangedEventHandler(object src, PageChangedEventArgs e);

    public class PageChangedEventArgs : EventArgs
    {
        private readonly int newPageIndex;
        public PageChangedEventArgs(int newPageIndex) { this.newPageIndex = newPageIndex; }
        public int NewPageIndex { get { return newPageIndex; } }
    }

    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event PageChangedEventHandler PageChanged;

        private T Get<T>(string key, T dflt) { object o = ViewState[key]; return o == null ? dflt : (T)o; }

        public int CurrentPageIndex { get { return Math.Max(1, Get("CurrentPageIndex", 1)); } set { ViewState["CurrentPageIndex"] = value; } }
        public int PageSize { get { return Get("PageSize", 10); } set { ViewState["PageSize"] = value; } }
        public int RecordCount { get { return Get("RecordCount", 0); } set { ViewState["RecordCount"] = value; } }
        public int PageCount { get { return PageSize <= 0 ? 1 : Math.Max(1, (RecordCount + PageSize - 1) / PageSize); } }
        public string CustomInfoText { get { return Get("CustomInfoText", ""); } set { ViewState["CustomInfoText"] = value; } }

        // Attributes the markup may set.
        public bool UrlPaging { get; set; }
        public string UrlPageIndexName { get; set; } = "page";
        public string ShowCustomInfoSection { get; set; } = "Left";   // Left, Right, Never
        public string CustomInfoSectionWidth { get; set; } = "40%";
        public string HorizontalAlign { get; set; } = "Right";
        public int NumericButtonCount { get; set; } = 10;
        public string FirstPageText { get; set; } = "首页";
        public string PrevPageText { get; set; } = "上一页";
        public string NextPageText { get; set; } = "下一页";
        public string LastPageText { get; set; } = "尾页";
        /// <summary>
        /// ShowPageIndexBox and ShowInputBox are stored but never read. This stub draws no
        /// page-number input box, while the real AspNetPager can show one for jumping to a typed
        /// page.
        /// </summary>
        public string ShowPageIndexBox { get; set; }
        public string ShowInputBox { get; set; }
        public bool AlwaysShow { get; set; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        private int UrlPageIndex()
        {
            int n;
            string s = Page.Request.QueryString[UrlPageIndexName];
            return s != null && int.TryParse(s, out n) && n > 0 ? n : 0;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (UrlPaging && UrlPageIndex() > 0) ViewState["CurrentPageIndex"] = UrlPageIndex();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (UrlPaging && !Page.IsPostBack && UrlPageIndex() > 0) OnPageChanged(new PageChangedEventArgs(UrlPageIndex()));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!UrlPaging) Page.ClientScript.GetPostBackEventReference(this, "");   // makes the page emit __doPostBack
        }

        protected virtual void OnPageChanged(PageChangedEventArgs e)
        {
            if (PageChanged != null) PageChanged(this, e);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int n;
            if (int.TryParse(eventArgument, out n)) OnPageChanged(new PageChangedEventArgs(n));
        }

        private string PageUrl(int n)
        {
            if (!UrlPaging) return Page.ClientScript.GetPostBackClientHyperlink(this, n.ToString());
            HttpRequest req = Page.Request;
            StringBuilder sb = new StringBuilder(req.Path).Append('?');
            foreach (string key in req.QueryString.AllKeys)
                if (key != null && string.Compare(key, UrlPageIndexName, true) != 0)
                    sb.Append(HttpUtility.UrlEncode(key, req.ContentEncoding)).Append('=').Append(HttpUtility.UrlEncode(req.QueryString[key], req.ContentEncoding)).Append('&');
            return sb.Append(UrlPageIndexName).Append('=').Append(n).ToString();
        }

        private void Link(HtmlTextWriter w, string text, int n, bool enabled)
        {
            if (enabled) w.Write("<a href=\"" + PageUrl(n).Replace("&", "&amp;").Replace("\"", "&quot;") + "\">" + text + "</a> ");
            else w.Write("<span>" + text + "</span> ");
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            if (AlwaysShow || PageCount > 1) base.RenderControl(writer);
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            int count = PageCount, cur = Math.Min(CurrentPageIndex, count), nb = Math.Max(1, NumericButtonCount);
            bool info = string.Compare(ShowCustomInfoSection, "Never", true) != 0, right = string.Compare(ShowCustomInfoSection, "Right", true) == 0;
            w.Write("<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
            if (info && !right) w.Write("<td width=\"" + CustomInfoSectionWidth + "\">" + CustomInfoText + "</td>");
            w.Write("<td align=\"" + HorizontalAlign + "\">");
            Link(w, FirstPageText, 1, cur > 1);
            Link(w, PrevPageText, cur - 1, cur > 1);
            int start = (cur - 1) / nb * nb + 1;
            for (int i = start; i <= count && i < start + nb; i++)
                if (i == cur) w.Write("<b style=\"color:red\">" + i + "</b> ");
                else Link(w, i.ToString(), i, true);
            Link(w, NextPageText, cur + 1, cur < count);
            Link(w, LastPageText, count, cur < count);
            w.Write("</td>");
            if (info && right) w.Write("<td width=\"" + CustomInfoSectionWidth + "\">" + CustomInfoText + "</td>");
            w.Write("</tr></table>");
        }
    }
}
