/*
 * Keeps a menu item's drop-down in step with a RecentFileList. The constructor fills the drop-down
 * from Filenames, then rebuilds it whenever FileListChanged fires. Each entry stores its file name
 * in Tag, and a click raises FileClicked with that name. An empty list shows a single disabled
 * placeholder.
 */
using System;
using System.Windows.Forms;
using ZaldaRo.Core;

namespace ZaldaRo.Presentation.Controls
{
    public class RecentFileListMenuItemManager
    {
        private RecentFileList _fileList;
        private ToolStripMenuItem _menuItem;

        public event FileClickedHandler FileClicked;

        public RecentFileListMenuItemManager(RecentFileList fileList, ToolStripMenuItem menuItem)
        {
            _fileList = fileList;
            _menuItem = menuItem;
            RefreshMenuItems();

            _fileList.FileListChanged += new EventHandler(_fileList_FileListChanged);
        }

        void _fileList_FileListChanged(object sender, EventArgs e)
        {
            RefreshMenuItems();
        }

        private void RefreshMenuItems()
        {
            // Clearing drops the old entries along with their Click handlers, so a rebuild never
            // duplicates them.
            _menuItem.DropDownItems.Clear();

            foreach (string s in _fileList.Filenames)
            {
                ToolStripItem item = _menuItem.DropDownItems.Add(s);
                item.Tag = s;
                item.Click += new EventHandler(fileMenuItem_Click);
            }

            // Count is checked after the loop, so the placeholder appears only when Filenames
            // yielded nothing.
            if (_menuItem.DropDownItems.Count == 0)
            {
                // The placeholder has no Click handler and is disabled, so it never reaches
                // fileMenuItem_Click.
                ToolStripItem item = _menuItem.DropDownItems.Add("No Recent Projects");
                item.Enabled = false;
            }
        }

        private void fileMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            // The file name is read from Tag, which was set to the same string as the entry's
            // text.
            string filename = (string)(item.Tag);

            // With no subscribers, a click does nothing.
            if (this.FileClicked != null)
                this.FileClicked(this, new FileClickedHandlerEventArgs(filename));
        }


    }

    public class FileClickedHandlerEventArgs : EventArgs
    {
        private string _filename;

        public string Filename
        {
            get
            {
                return _filename;
            }
        }

        public FileClickedHandlerEventArgs(string filename)
        {
            _filename = filename;
        }

    }
}
