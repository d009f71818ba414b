// Stands in for the FCKeditor.Net control (FredCK.FCKeditorV2.FCKeditor).
// A small stand-in written for this project: a plain <textarea> carrying Value, only the members the site uses.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;

namespace FredCK.FCKeditorV2
{
    public class FCKeditor : Control, IPostBackDataHandler
    {
        public string Value { get { return (string)ViewState["Value"] ?? ""; } set { ViewState["Value"] = value; } }

        // Attributes the markup may set.
        public string Width { get; set; } = "100%";
        public string Height { get; set; } = "200px";
        public string BasePath { get; set; } = "/fckeditor/";
        public string ToolbarSet { get; set; } = "Default";

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string v = postCollection[UniqueID];
            if (v != null) Value = v;
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" style=\"width:" +
                HttpUtility.HtmlAttributeEncode(Width) + ";height:" + HttpUtility.HtmlAttributeEncode(Height) + "\">\r\n" +
                HttpUtility.HtmlEncode(Value) + "</textarea>");
        }
    }
}
