// Stand-in for the AjaxControlToolkit assembly: only the members this site's code and markup use; there is no client script, so the server does the toolkit's work (tabs post back, a modal popup renders only while shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Base of the extenders: the control it extends, by ID, and whether it is on.</summary>
    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public bool Enabled { get; set; } = true;
        public string BehaviorID { get; set; }

        /// <summary>Finds a control by ID in this naming container or the ones around it.</summary>
        protected Control FindNear(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            for (Control nc = NamingContainer; nc != null; nc = nc.NamingContainer)
            {
                Control c = nc.FindControl(id);
                if (c != null) return c;
            }
            return null;
        }
    }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; }
        public string CssClass { get; set; }
    }

    public class ValidatorCalloutExtender : ExtenderControlBase
    {
        public string HighlightCssClass { get; set; }
    }

    public class CollapsiblePanelExtender : ExtenderControlBase
    {
        public string ExpandControlID { get; set; }
        public string CollapseControlID { get; set; }
        public bool Collapsed { get; set; }
        public string TextLabelID { get; set; }
        public string ExpandedText { get; set; }
        public string CollapsedText { get; set; }
        public string ImageControlID { get; set; }
        public string ExpandedImage { get; set; }
        public string CollapsedImage { get; set; }
        public bool SuppressPostBack { get; set; }
    }

    public class AlwaysVisibleControlExtender : ExtenderControlBase { }
    public class ColorPickerExtender : ExtenderControlBase { }
    public class PasswordStrength : ExtenderControlBase { }

    public class MaskedEditExtender : ExtenderControlBase
    {
        public string Mask { get; set; }
    }

    public class AutoCompleteExtender : ExtenderControlBase
    {
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public int MinimumPrefixLength { get; set; } = 3;
    }

    /// <summary>
    /// Shows the popup panel (PopupControlID) only while shown: Show() or a click of the target
    /// button shows it; Hide() or a click of the OK/Cancel button hides it. Set before PreRender.
    /// While it is shown its background covers the page, so only the popup panel can be used: on
    /// the post-back that follows, a post-back event of a control outside the panel is not raised
    /// and the popup stays shown; an event of a control inside the panel (or of a timer) is raised,
    /// and one from inside the panel closes the popup unless the page shows it again.
    /// </summary>
    public class ModalPopupExtender : ExtenderControlBase, IPostBackEventHandler
    {
        bool? shown;
        bool covered, reached;
        public string PopupControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        public string OkControlID { get; set; }
        public string CancelControlID { get; set; }
        public bool DropShadow { get; set; }

        public void Show() { shown = true; }
        public void Hide() { shown = false; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Page.PreRender runs before any child's PreRender, so the panel's contents get theirs.
            Page.PreRender += (s, a) =>
            {
                Control popup = FindNear(PopupControlID);
                if (popup == null || !Enabled) return;
                bool show = shown ?? (covered && !reached);
                popup.Visible = show;
                if (show && popup is WebControl w) w.Style.Remove("display");
                ViewState["Covered"] = show;
            };
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            covered = (bool?)ViewState["Covered"] ?? false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Mono's ImageButton refuses an EventHandler through IButtonControl.Click: it takes its own handler type.
            Control t = FindNear(TargetControlID);
            if (t is ImageButton image) image.Click += (s, a) => Show();
            else if (t is IButtonControl target) target.Click += (s, a) => Show();
            foreach (string id in new[] { OkControlID, CancelControlID })
                if (FindNear(id) is ImageButton button) button.Click += (s, a) => Hide();
                else if (FindNear(id) is IButtonControl b) b.Click += (s, a) => Hide();
            // The page was covered when posted: this extender raises the post-back event in its place.
            if (covered && Enabled && Page.IsPostBack) Page.RegisterRequiresRaiseEvent(this);
        }

        /// <summary>Raises the posted control's event only when the control is inside the popup panel.</summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            NameValueCollection form = Page.Request.Form;
            string argument = null;
            Control source = null;
            foreach (string key in form.AllKeys)
            {
                if (key == null) continue;
                source = Page.FindControl(key.EndsWith(".x") ? key.Substring(0, key.Length - 2) : key);
                if (source is IPostBackEventHandler) break;
                source = null;
            }
            if (source == null && !string.IsNullOrEmpty(form["__EVENTTARGET"]))
            {
                source = Page.FindControl(form["__EVENTTARGET"]);
                argument = form["__EVENTARGUMENT"];
            }
            // A timer ticks by script, not by a click, so the background does not stop it.
            if (source is Timer timer)
            {
                ((IPostBackEventHandler)timer).RaisePostBackEvent(argument);
                return;
            }
            Control popup = FindNear(PopupControlID), c = source;
            while (c != null && c != popup) c = c.Parent;
            if (c == null) return;
            reached = true;
            if (source is IPostBackEventHandler handler) handler.RaisePostBackEvent(argument);
        }
    }

    /// <summary>One tab: its header text and its content (ContentTemplate or added controls).</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class TabPanel : WebControl
    {
        public TabPanel() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? ""; }
            set { ViewState["HeaderText"] = value; }
        }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            if (ContentTemplate != null) ContentTemplate.InstantiateIn(this);
            base.OnInit(e);
        }
    }

    /// <summary>One pane of an accordion: its header and content, both always shown (no client script to fold them).</summary>
    public class AccordionPane : WebControl
    {
        public AccordionPane() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Header { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Content { get; set; }

        protected override void OnInit(EventArgs e)
        {
            if (Header != null) Header.InstantiateIn(this);
            if (Content != null) Content.InstantiateIn(this);
            base.OnInit(e);
        }
    }

    /// <summary>The tabs of a TabContainer, in order: the TabPanels among its controls.</summary>
    public class TabPanelCollection : IEnumerable<TabPanel>
    {
        readonly Control owner;
        internal TabPanelCollection(Control owner) { this.owner = owner; }

        public void Add(TabPanel tab) { owner.Controls.Add(tab); }
        public int Count { get { return Enumerable.Count(this); } }
        public TabPanel this[int index] { get { return this.ElementAt(index); } }
        public IEnumerator<TabPanel> GetEnumerator() { return owner.Controls.OfType<TabPanel>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Tab strip: each visible tab's header is a post-back link; choosing another tab sets
    /// ActiveTabIndex and raises ActiveTabChanged. All visible tabs render (so their inputs post
    /// back), the inactive ones hidden.
    /// </summary>
    [ParseChildren(false), PersistChildren(true)]
    public class TabContainer : WebControl, IPostBackEventHandler
    {
        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        public event EventHandler ActiveTabChanged;

        public int ActiveTabIndex
        {
            get { return (int?)ViewState["ActiveTabIndex"] ?? 0; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public TabPanelCollection Tabs { get { return new TabPanelCollection(this); } }

        public TabPanel ActiveTab
        {
            get { return ActiveTabIndex >= 0 && ActiveTabIndex < Tabs.Count ? Tabs[ActiveTabIndex] : null; }
            set { ActiveTabIndex = Tabs.ToList().IndexOf(value); }
        }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TabPanel) base.AddParsedSubObject(obj);
        }

        protected virtual void OnActiveTabChanged(EventArgs e)
        {
            if (ActiveTabChanged != null) ActiveTabChanged(this, e);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (int.TryParse(eventArgument, out index) && index != ActiveTabIndex && index >= 0 && index < Tabs.Count)
            {
                ActiveTabIndex = index;
                OnActiveTabChanged(EventArgs.Empty);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<TabPanel> tabs = Tabs.ToList();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_header");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for (int i = 0; i < tabs.Count; i++)
            {
                if (!tabs[i].Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, i == ActiveTabIndex ? "ajax__tab_active" : "ajax__tab_tab");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                if (tabs[i].Enabled && i != ActiveTabIndex)
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + Page.ClientScript.GetPostBackEventReference(this, i.ToString()));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(tabs[i].HeaderText);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for (int i = 0; i < tabs.Count; i++)
            {
                if (i != ActiveTabIndex) tabs[i].Style["display"] = "none";
                tabs[i].RenderControl(writer);
            }
            writer.RenderEndTag();
        }
    }
}

namespace AjaxControlToolkit.HTMLEditor
{
    /// <summary>HTML editor: Content is shown in a textarea and read back from the post; a validator checks Content.</summary>
    [ValidationProperty("Content")]
    public class Editor : WebControl, IPostBackDataHandler
    {
        public Editor() : base(HtmlTextWriterTag.Textarea) { }

        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Content));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Content) return false;
            Content = posted;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}

// Namespaces that pages import without using anything in them (329_part, 436_part).
namespace AjaxControlToolkit.HTMLEditor.ToolbarButton
{
    public abstract class CommonButton : WebControl { }
}

namespace AjaxControlToolkit.Controls.RatingControl
{
    public class Rating : WebControl { }
}
