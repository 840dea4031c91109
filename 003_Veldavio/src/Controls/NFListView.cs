/*
 * A ListView subclass that cuts repaint flicker and adds case-insensitive lookups of rows by their
 * first-column text and of cells by column header text. GetSubItemText and SetSubItemText find the
 * column through GetSubItemIndex, then index into the row's subitems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Veldavio.Controls
{
    /// <summary>
    /// 无窗口时发送 SetItem 消息给控件，产生闪烁，解决闪烁
    /// </summary>
    public class NFListView : ListView
    {
        public NFListView()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Without EnableNotifyMessage, WinForms does not call OnNotifyMessage, so the filter
            // below would never run.
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnNotifyMessage(Message m)
        {
            // Notifications with ID 0x14 are dropped, and every other one goes to the base
            // handler.
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }

        }

        /// <summary>
        /// 查找item，比较小写的文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public ListViewItem GetItem(string text)
        {
            foreach (ListViewItem lvi in base.Items)
            {
                // Both sides are lowercased, so a null text throws, and the first matching row is
                // returned.
                if (text.ToLower() == lvi.Text.ToLower()) return lvi;
            }
            return null;
        }

        /// <summary>
        /// 根据子列名返回文本
        /// </summary>
        /// <param name="lvi"></param>
        /// <param name="SubItemName">子列名</param>
        /// <returns></returns>
        public string GetSubItemText(ListViewItem lvi, string SubItemName)
        {
            int index = GetSubItemIndex(SubItemName);
            if (index > -1)
            {
                // The row must have a subitem at the column's index, or the indexer throws.
                return lvi.SubItems[index].Text;
            }
            return "";
        }

        /// <summary>
        /// 根据子列名设置文本
        /// </summary>
        /// <param name="lvi"></param>
        /// <param name="SubItemName"></param>
        /// <param name="value"></param>
        public void SetSubItemText(ListViewItem lvi, string SubItemName, string value)
        {
            int index = GetSubItemIndex(SubItemName);
            if (index > -1)
            {
                lvi.SubItems[index].Text = value;
            }
        }

        /// <summary>
        /// 返回子列名的索引
        /// </summary>
        /// <param name="SubItemName"></param>
        /// <returns></returns>
        public int GetSubItemIndex(string SubItemName)
        {
            foreach (ColumnHeader col in base.Columns)
            {
                if (col.Text.ToLower() == SubItemName.ToLower())
                {
                    // When several headers share a name, the first one that matches without regard
                    // to case wins.
                    return col.Index;
                }
            }
            return -1;
        }
     
        public void RemoveItem(string itemtext)
        {
            foreach (ListViewItem lvi in base.Items)
            {
                if (lvi.Text.ToLower() == itemtext.ToLower())
                {
                    lvi.Remove();
                    // Leaving the loop at once removes only the first match and stops iterating
                    // the collection that was just changed.
                    break;
                    
                }
            }

        }
    }
}
