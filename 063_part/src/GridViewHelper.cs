// GridViewHelper: groups a GridView's rows by a column, written from its callers (RegisterGroup, GroupHeader, ApplyGroupSort).
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

public delegate void GroupEvent(string groupName, object[] values, GridViewRow row);

public class GridViewHelper
{
    readonly GridView grid;
    readonly List<string> groups = new List<string>();
    readonly Dictionary<string, object> last = new Dictionary<string, object>();
    readonly List<KeyValuePair<GridViewRow, GridViewRow>> headers = new List<KeyValuePair<GridViewRow, GridViewRow>>();
    public event GroupEvent GroupHeader;

    public GridViewHelper(GridView grid)
    {
        this.grid = grid;
        grid.DataBinding += (s, e) => { last.Clear(); headers.Clear(); };
        grid.RowDataBound += RowDataBound;
        // Inserted once the view state is saved: rows put in before would shift the saved state of the rows after them.
        grid.PreRender += (s, e) => grid.Page.SaveStateComplete += (s2, e2) => InsertHeaders();
    }

    // Each change of the column's value starts a group: a header row spanning the grid, shown before the group's first row.
    public void RegisterGroup(string column, bool auto, bool hideGroupColumns)
    {
        groups.Add(column);
        if (hideGroupColumns)
            foreach (DataControlField field in grid.Columns)
                if (field is BoundField && ((BoundField)field).DataField == column) field.Visible = false;
    }

    public void ApplyGroupSort()
    {
        var view = grid.DataSource as System.Data.DataView ?? (grid.DataSource as System.Data.DataTable)?.DefaultView;
        if (view != null) view.Sort = string.Join(",", groups);
    }

    void RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow || e.Row.DataItem == null) return;
        foreach (string column in groups)
        {
            object value = DataBinder.Eval(e.Row.DataItem, column);
            if (last.ContainsKey(column) && Equals(last[column], value)) continue;
            last[column] = value;
            var header = new GridViewRow(-1, -1, DataControlRowType.DataRow, DataControlRowState.Normal);
            header.Cells.Add(new TableCell { Text = System.Convert.ToString(value), ColumnSpan = grid.Columns.Count > 0 ? grid.Columns.Count : e.Row.Cells.Count });
            if (GroupHeader != null) GroupHeader(column, new[] { value }, header);
            headers.Add(new KeyValuePair<GridViewRow, GridViewRow>(e.Row, header));
        }
    }

    void InsertHeaders()
    {
        foreach (var pair in headers)
        {
            var table = pair.Key.Parent as Table;
            if (table != null) table.Rows.AddAt(table.Rows.GetRowIndex(pair.Key), pair.Value);
        }
        headers.Clear();
    }
}
