/*
 * A details-view list control that shows the objects returned by GetItems, one row per object,
 * with each cell's text read by reflection from the property named when its column was added.
 * RefreshData rebuilds the rows inside BeginUpdate/EndUpdate and stores each object in its row's
 * Tag. Double-click or Enter edits the selected row, and Delete or Backspace deletes the
 * selection. Both actions read the Tags, pass them to the overridable EditEntity or
 * DeleteEntities, then reload. Rows sort either by a clicked column header, comparing cell text,
 * or by an outside IComparer set through ListSorter that compares the bound objects and locks the
 * header.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Reflection;

namespace ZaldaRo.Presentation.Controls
{
	public class ListViewBase : UserControl
	{
		#region Component Framework
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The only child control, docked to fill the user control; all rows, columns and sorters
		/// live on it.
		/// </summary>
		private System.Windows.Forms.ListView lvData;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lvData = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lvData
			// 
			this.lvData.BackColor = System.Drawing.SystemColors.Info;
			this.lvData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvData.FullRowSelect = true;
			this.lvData.GridLines = true;
			this.lvData.HideSelection = false;
			this.lvData.LabelWrap = false;
			this.lvData.Location = new System.Drawing.Point(0, 0);
			this.lvData.MultiSelect = false;
			this.lvData.Name = "lvData";
			this.lvData.ShowGroups = false;
			this.lvData.ShowItemToolTips = true;
			this.lvData.Size = new System.Drawing.Size(620, 393);
			this.lvData.TabIndex = 0;
			this.lvData.UseCompatibleStateImageBehavior = false;
			this.lvData.View = System.Windows.Forms.View.Details;
			this.lvData.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvData_MouseDoubleClick);
			this.lvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvData_KeyDown);
			this.lvData.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvData_ColumnClick);
			// 
			// ListViewBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lvData);
			this.Name = "ListViewBase";
			this.Size = new System.Drawing.Size(620, 393);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties

		/// <summary>
		/// ReloadItems and column sorting cast every column to ListViewBaseColumnHeader, so columns
		/// should be added through AddColumn rather than through this list.
		/// </summary>
		public ListView TheList
		{
			get
			{
				return this.lvData;
			}
		}

		#endregion

		#region List Sorting

		/// <summary>
		/// The outside comparer set through ListSorter; while it is non-null, header clicks are
		/// ignored.
		/// </summary>
		private IComparer sorter;

		#endregion


		#region Private Variables

		/// <summary>
		/// Checked by DoDelete and DoEdit; when false, the key or mouse action silently does
		/// nothing.
		/// </summary>
		private bool allowDelete = true;
		private bool allowEdit = true;

		#endregion

		#region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewBase"/> class.
        /// </summary>
		public ListViewBase()
		{
			this.InitializeComponent();
		}

		#endregion

        /// <summary>
        /// Whether the user should be allowed to delete items from this list
        /// </summary>
        /// <value><c>true</c> if [allow delete]; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public bool AllowDelete
		{
			get 
			{
				return this.allowDelete;
			}
			set 
			{ 
				this.allowDelete = value;
			}
		}

        /// <summary>
        /// Whether the user should be allowed to edit items in this list
        /// </summary>
        /// <value><c>true</c> if [allow edit]; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public bool AllowEdit
		{
			get
			{
				return this.allowEdit;
			}
			set
			{
				this.allowEdit = value;
			}
		}

        /// <summary>
        /// You can set an instance of Icomparer to sort this ListView with. If this is set this
        /// control will use this comparer instead of providing its own sorting.
        /// </summary>
        /// <value>The list sorter.</value>
		[Browsable(false)]
        public IComparer ListSorter
        {
            get
            {
                return sorter;
            }
            set
            {
                sorter = value;
                // The wrapper hands the comparer the rows' Tags, the bound objects, instead of
                // ListViewItems; the header is made non-clickable because lvData_ColumnClick
                // ignores clicks while a comparer is set.
                if (sorter != null)
                {
                    lvData.ListViewItemSorter = new ListViewBaseThirdPartySorter(sorter);
                    lvData.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                }
                else
                {
                    // Clearing the comparer removes all sorting; rows keep their current order
                    // until a header click installs a column sorter.
                    lvData.ListViewItemSorter = null;
                    lvData.HeaderStyle = ColumnHeaderStyle.Clickable;
                }
            }
        }

        /// <summary>
        /// Adds a column to the ListView by name with the correct text, size the column source data property name.
        /// </summary>
        /// <param name="text">Text to display on the column</param>
        /// <param name="dataPropertyName">The data property in the object to bind to.</param>
        /// <param name="defaultWidth">The default width of the column.</param>
        public void AddColumn(string text, string dataPropertyName, int defaultWidth)
        {
            // The header remembers the property to read; Text and Name are both set to the display
            // text.
            ListViewBaseColumnHeader header = new ListViewBaseColumnHeader(dataPropertyName);
            header.Text = text;
            header.Name = text;
            header.Width = defaultWidth;

            lvData.Columns.Add(header);
        }

        /// <summary>
        /// Refreshes all columns and data in the ListView 
        /// </summary>
        public virtual void RefreshData()
        {
            try
            {
                // BeginUpdate stops repainting while every row is rebuilt. The finally block runs
                // EndUpdate even when GetItems or a property getter throws, and such errors are
                // shown in a message box rather than passed to the caller.
                lvData.BeginUpdate();
                ReloadItems();
            }
            catch (Exception e)
            {
                StdMessageBox.ShowError("Error loading data: " + e.Message);
            }
            finally
            {
                lvData.EndUpdate();
            }
        }

        private void ReloadItems()
        {
            // Rows are cleared before GetItems runs, so if it throws, the list is left empty.
            lvData.Items.Clear();

            IList items = GetItems();

            foreach (Object item in items)
            {
                ListViewItem lvitem = new ListViewItem();
                // The Tag holds the bound object; editing, deleting and both sorters read it back.
                lvitem.Tag = item;
                lvData.Items.Add(lvitem);

                // Column Index 0 fills the item's own text and later columns are appended as
                // subitems in column order. A null or missing property becomes an empty string
                // through Convert.ToString.
                foreach (ListViewBaseColumnHeader col in lvData.Columns)
                {
                    if (col.Index == 0)
                    {
                        lvitem.Text = Convert.ToString(GetItemValue(col, item));
                    }
                    else
                    {
                        lvitem.SubItems.Add(Convert.ToString(GetItemValue(col, item)));
                    }
                }
            }

            // Re-applies whichever sorter is installed to the freshly loaded rows.
            lvData.Sort();
        }

        /// <summary>
        /// Scans the object's public properties for an exact, case-sensitive name match. It returns
        /// null when none match, which shows as an empty cell; a column bound to "Name" on an
        /// object whose Name is "Widget" yields "Widget".
        /// </summary>
        private static object GetItemValue(ListViewBaseColumnHeader col, Object item)
        {
            Type t = item.GetType();

            PropertyInfo[] properties = t.GetProperties();
            foreach (PropertyInfo info in properties)
            {
                if (info.Name == col.DataPropertyName)
                {
                    return info.GetValue(item, null);
                }
            }

            return null;
        }

		#region Actions

		private void DoEdit()
		{
			if (!allowEdit)
				return;

			// An edit needs exactly one selected row; with MultiSelect off, this mainly catches an
			// empty selection.
			if (this.lvData.SelectedItems.Count != 1)
			{
				StdMessageBox.ShowWarning(string.Format("Please select one, and only one, {0} to edit", EntityName));
				return;
			}

			object entity = this.lvData.SelectedItems[0].Tag;
			// Only DialogResult.OK reloads the rows; any other result leaves them as they are.
			DialogResult result = this.EditEntity(entity);

			if (result == DialogResult.OK)
				this.RefreshData();
		}


		private void DoDelete()
		{
			if (!allowDelete)
				return;

			if (this.lvData.SelectedItems.Count < 1)
			{
				// EntityName fills the text; with "order" this reads "Please select one or more
				// orders to delete".
				StdMessageBox.ShowWarning(string.Format("Please select one or more {0}s to delete", EntityName));
				return;
			}

			DialogResult result = StdMessageBox.ShowQuestion(
				string.Format("Are you sure you want to delete the selected {0}s. This action cannot be undone.", 
				EntityName));

			// Any answer other than Yes aborts without touching the data.
			if (result != DialogResult.Yes)
				return;

			// The Tags are copied out before DeleteEntities runs; RefreshData then reloads
			// whatever GetItems returns.
			object[] entities = new object[this.lvData.SelectedItems.Count];
			for (int i=0; i < this.lvData.SelectedItems.Count; i++)
			{
				entities[i] = this.lvData.SelectedItems[i].Tag;
			}

			this.DeleteEntities(entities);

			this.RefreshData();
		}
		#endregion

		#region Overrideable Methods

		/// <summary>
		/// Used only in the warning and confirmation texts; the base value is empty.
		/// </summary>
		protected virtual string EntityName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Throws unless overridden; RefreshData catches the exception and shows it as a load
		/// error.
		/// </summary>
		protected virtual IList GetItems()
		{
			throw new Exception("You must implement GetItems");
		}

		protected virtual ListView.ColumnHeaderCollection GetColumns()
		{
			throw new Exception("You must implement GetColumns");
		}

		protected virtual DialogResult EditEntity(object entity)
		{
			throw new Exception("You must implement EditEntity");
		}

		protected virtual void DeleteEntities(object[] entities)
		{
			throw new Exception("You must implement DeleteEntities");
		}
		#endregion

		#region Event Handlers
		private void lvData_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.DoEdit();
		}

		private void lvData_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter edits; marking it handled keeps the key from being processed further.
			if (e.KeyCode == Keys.Return)
			{
				this.DoEdit();
				e.Handled = true;
			}

			// Delete and Backspace both delete the selection after confirmation.
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				this.DoDelete();
				e.Handled = true;
			}
		}

        private void lvData_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Header clicks do nothing while an outside comparer is installed.
            if (sorter != null)
                return;

            ListViewBaseColumnHeader clickedCol = (ListViewBase.ListViewBaseColumnHeader)this.lvData.Columns[e.Column];

            // Clicking the current sort column again flips its direction and re-sorts; any other
            // column gets a new ascending sorter. Clicking A sorts A ascending, clicking A again
            // sorts it descending, and then clicking B sorts B ascending.
            if (lvData.ListViewItemSorter != null && ((ListViewBaseColumnSorter)lvData.ListViewItemSorter).Column == clickedCol)
            {
                ((ListViewBaseColumnSorter)lvData.ListViewItemSorter).Inverted = !((ListViewBaseColumnSorter)lvData.ListViewItemSorter).Inverted;
                lvData.Sort();
            }
            else
            {
                lvData.ListViewItemSorter = new ListViewBaseColumnSorter(clickedCol, false);
            }
        }

		#endregion


        #region Inner Classes

        /// <summary>
        /// A column header that carries the bound property name, fixed at construction.
        /// </summary>
        private class ListViewBaseColumnHeader : ColumnHeader
        {
            public string DataPropertyName
            {
                get
                {
                    return dataPropertyName;
                }
            }

            private string dataPropertyName = "";

            public ListViewBaseColumnHeader(string dataPropertyName)
            {
                this.dataPropertyName = dataPropertyName;
            }
        }

        private class ListViewBaseColumnSorter : System.Collections.IComparer
        {
            public ListViewBaseColumnHeader Column;
            public bool Inverted;

            public ListViewBaseColumnSorter(ListViewBaseColumnHeader column, bool inverted)
            {
                Column = column;
                Inverted = inverted;
            }

            /// <summary>
            /// Both cells are compared as strings with string.CompareTo, so numbers sort as text:
            /// "10" comes before "9". Null values become "" and sort first in ascending order.
            /// Inverted swaps the operands to give descending order.
            /// </summary>
            public int Compare(object x, object y)
            {
                string vx = Convert.ToString(GetItemValue(Column, ((ListViewItem)x).Tag));
                string vy = Convert.ToString(GetItemValue(Column, ((ListViewItem)y).Tag));

                if (Inverted)
                    return vy.CompareTo(vx);
                else
                    return vx.CompareTo(vy);
            }
        }


        /// <summary>
        /// Adapts an outside IComparer by passing it the Tags of the two rows being compared.
        /// </summary>
        private class ListViewBaseThirdPartySorter : System.Collections.IComparer
        {
            private IComparer sorter;

            public ListViewBaseThirdPartySorter(IComparer sorter)
            {
                this.sorter = sorter;
            }

            public int Compare(object x, object y)
            {
                return sorter.Compare(((ListViewItem)x).Tag, ((ListViewItem)y).Tag);
            }
        }

        #endregion
    }
}
