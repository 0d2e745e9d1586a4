/*
 * Defines two message handlers that the list view's message router installs.
 * ListViewEraseBackgroundFilter claims WM_ERASEBKGND and hands it to
 * WmPaintHandler.PreFilterMessage. VerifyMetroSubItemZeroNotifier watches LVM_INSERTITEMW and, in
 * Details view, replaces the new item's first sub-item with a MetroListViewSubItem, so owner
 * drawing finds the Metro sub-item type in column zero as well as in the others. OnDrawItem reuses
 * ToMetroListViewSubItem for the same conversion.
 */
#region

using System;
using System.Collections.Generic;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    partial class MetroListView
    {
        internal class ListViewEraseBackgroundFilter : MessageFilterBase
        {
            public ListViewEraseBackgroundFilter()
                : this(null)
            {
            }

            /// <summary>
            /// WM_ERASEBKGND is appended to any extra ids through ConcatMessageIds. The
            /// parameterless constructor passes null for the extra ids.
            /// </summary>
            public ListViewEraseBackgroundFilter(IEnumerable<int> messageIds)
                : base(ConcatMessageIds(messageIds, new[] { Win32.WM_ERASEBKGND }))
            {
            }

            protected override bool PreFilterMessage(ref Message m)
            {
                return WmPaintHandler.PreFilterMessage(ref m, false);
            }
        }

        private class VerifyMetroSubItemZeroNotifier : MessageNotifierBase
        {
            private const int LVM_INSERTITEMW = 0x104D;

            public VerifyMetroSubItemZeroNotifier()
                : base(new[] { LVM_INSERTITEMW })
            {
            }

            protected override void Notify(ref Message m)
            {
                switch (m.Msg)
                {
                    case LVM_INSERTITEMW:
                        MetroListView metroListView;
                        if (MetroComponent.TryGetFromHandle(m.HWnd, out metroListView))
                        {
                            if (metroListView.View == View.Details)
                            {
                                // The result of the insert message is the new item's index. A
                                // negative value means the insert failed, so no item is looked up
                                // and nothing is converted.
                                int itemIndex = (int)m.Result.ToInt64();
                                if (itemIndex >= 0)
                                {
                                    var listViewItem = metroListView.Items[itemIndex];
                                    var metroListViewItem = listViewItem as IMetroListViewItem;
                                    // In Details view, every item inserted into a MetroListView
                                    // must implement IMetroListViewItem. A plain ListViewItem
                                    // makes this notification throw.
                                    if (metroListViewItem == null)
                                    {
                                        throw new InvalidOperationException();
                                    }
                                    if (listViewItem.SubItems.Count > 0)
                                    {
                                        var subItem = listViewItem.SubItems[0];
                                        if (!(subItem is MetroListViewSubItem))
                                        {
                                            listViewItem.SubItems[0] = ToMetroListViewSubItem(listViewItem, subItem);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            /// <summary>
            /// The owner is cast to MetroListViewItem, so a non-Metro owner throws
            /// InvalidCastException. Only Font, Name, Tag and Text are carried over from the old
            /// sub-item, and Text is passed to the constructor and then assigned again.
            /// </summary>
            internal static MetroListViewSubItem ToMetroListViewSubItem(ListViewItem owner, ListViewItem.ListViewSubItem value)
            {
                return new MetroListViewSubItem((MetroListViewItem)owner, value.Text)
                    {
                        Font = value.Font,
                        Name = value.Name,
                        Tag = value.Tag,
                        Text = value.Text
                    };
            }
        }
    }
}
