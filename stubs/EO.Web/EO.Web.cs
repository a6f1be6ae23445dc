// Stand-in for the EO.Web assembly: only the members this site calls (licence registration, a data-bound menu, an HTML editor, a colour picker), rendered as plain HTML without client script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EO.Web
{
    /// <summary>The toolkit's licence registration: this stand-in needs no licence, so the key is ignored.</summary>
    public static class Runtime
    {
        public static void AddLicense(string licenseKey) { }
    }

    public class ItemIcon
    {
        public string Url { get; set; }
    }

    public class MenuItemCollection : List<MenuItem> { }

    public class MenuGroup
    {
        public MenuItemCollection Items { get; } = new MenuItemCollection();
    }

    public class MenuItem
    {
        public MenuItem() { }
        public MenuItem(string text) { Text = text; }
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public ItemIcon LeftIcon { get; } = new ItemIcon();
        public MenuGroup SubMenu { get; } = new MenuGroup();
    }

    /// <summary>Sets an item property (Property; '-' steps into a sub-object, e.g. "LeftIcon-Url") from a data field.</summary>
    public class DataBinding
    {
        public string DataField { get; set; }
        public string Property { get; set; }

        internal void Apply(object dataItem, MenuItem item)
        {
            object value = DataBinder.GetPropertyValue(dataItem, DataField);
            if (value == null || value is DBNull) return;
            object target = item;
            string[] path = Property.Split('-');
            for (int i = 0; i < path.Length - 1; i++)
                target = target.GetType().GetProperty(path[i]).GetValue(target, null);
            var prop = target.GetType().GetProperty(path[path.Length - 1]);
            prop.SetValue(target, Convert.ChangeType(value, prop.PropertyType), null);
        }
    }

    /// <summary>
    /// Menu: Items, or built by DataBind() from DataSource where DataFields ("A|B|C") names the
    /// field of each level; rows with the same value at a level share an item, an empty field ends
    /// the row's path, and Bindings fill the row's last item. Items are kept in view state.
    /// </summary>
    public class Menu : WebControl
    {
        public Menu() : base(HtmlTextWriterTag.Div) { }

        public MenuItemCollection Items { get; } = new MenuItemCollection();
        public object DataSource { get; set; }
        public string DataFields { get; set; }
        public List<DataBinding> Bindings { get; } = new List<DataBinding>();
        public bool EnableKeyboardNavigation { get; set; }

        public override void DataBind()
        {
            base.OnDataBinding(EventArgs.Empty);
            object source = DataSource is IListSource ls ? ls.GetList() : DataSource;
            if (!(source is IEnumerable rows) || string.IsNullOrEmpty(DataFields)) return;
            Items.Clear();
            string[] fields = DataFields.Split('|');
            foreach (object row in rows)
            {
                MenuItemCollection level = Items;
                MenuItem item = null;
                foreach (string field in fields)
                {
                    string text = Convert.ToString(DataBinder.GetPropertyValue(row, field));
                    if (text == "") break;
                    item = level.FirstOrDefault(m => m.Text == text);
                    if (item == null) level.Add(item = new MenuItem(text));
                    level = item.SubMenu.Items;
                }
                if (item != null) foreach (DataBinding b in Bindings) b.Apply(row, item);
            }
        }

        static object Save(MenuItemCollection items)
        {
            return items.Select(m => new object[] { m.Text, m.NavigateUrl, m.LeftIcon.Url, Save(m.SubMenu.Items) }).ToArray();
        }

        static void Load(MenuItemCollection items, object state)
        {
            foreach (object[] s in (object[])state)
            {
                var m = new MenuItem((string)s[0]) { NavigateUrl = (string)s[1] };
                m.LeftIcon.Url = (string)s[2];
                Load(m.SubMenu.Items, s[3]);
                items.Add(m);
            }
        }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), Save(Items));
        }

        protected override void LoadViewState(object savedState)
        {
            var p = (Pair)savedState;
            base.LoadViewState(p.First);
            Items.Clear();
            Load(Items, p.Second);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderItems(writer, Items);
        }

        // An app-relative url (~/) is resolved; a relative one ("../Admin/x.aspx") is written as given, for the browser to resolve.
        string Url(string url) { return url.StartsWith("~") ? ResolveClientUrl(url) : url; }

        void RenderItems(HtmlTextWriter writer, MenuItemCollection items)
        {
            if (items.Count == 0) return;
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (MenuItem m in items)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (!string.IsNullOrEmpty(m.NavigateUrl)) writer.AddAttribute(HtmlTextWriterAttribute.Href, Url(m.NavigateUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                if (!string.IsNullOrEmpty(m.LeftIcon.Url))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, Url(m.LeftIcon.Url));
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.WriteEncodedText(m.Text ?? "");
                writer.RenderEndTag();
                RenderItems(writer, m.SubMenu.Items);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }

    /// <summary>HTML editor: Html is shown in a textarea and read back from the post.</summary>
    public class Editor : WebControl, IPostBackDataHandler
    {
        public Editor() : base(HtmlTextWriterTag.Textarea) { }

        public string Html
        {
            get { return (string)ViewState["Html"] ?? ""; }
            set { ViewState["Html"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Html));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Html) return false;
            Html = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }

    /// <summary>Colour picker; the pages declare it and call nothing on it.</summary>
    public class ColorPicker : WebControl { }
}
