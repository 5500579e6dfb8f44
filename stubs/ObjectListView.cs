// Stand-in for the ObjectListView control (not served here): a ListView in virtual mode whose
// cells show the row object's member named by each column's AspectName. Only the members that
// the windows use are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour { None, InlineMenu, Submenu, ModelDialog }

        readonly List<object> objects = new List<object>();

        public ObjectListView()
        {
            RetrieveVirtualItem += (sender, e) => e.Item = CreateItem(objects[e.ItemIndex]);
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public bool CellEditUseWholeCell { get; set; }
        public bool HeaderUsesThemes { get; set; }
        public bool HeaderWordWrap { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public int RowHeight { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseSubItemCheckBoxes { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool UseFiltering { get; set; }

        public ListViewItem SelectedItem
        {
            get { return SelectedIndices.Count > 0 ? Items[SelectedIndices[0]] : null; }
        }

        public void AddObjects(ICollection modelObjects)
        {
            objects.AddRange(modelObjects.Cast<object>());
            VirtualListSize = objects.Count;
        }

        public void AddObject(object modelObject)
        {
            AddObjects(new[] { modelObject });
        }

        public void RefreshObject(object modelObject)
        {
            int index = objects.IndexOf(modelObject);
            if (index >= 0)
            {
                RedrawItems(index, index, false);
            }
        }

        public int GetItemCount()
        {
            return objects.Count;
        }

        ListViewItem CreateItem(object modelObject)
        {
            return new ListViewItem(Columns.Cast<OLVColumn>()
                .Select(column => Convert.ToString(modelObject.GetType().GetProperty(column.AspectName)?.GetValue(modelObject)))
                .ToArray());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public bool FillsFreeSpace { get; set; }
    }
}
