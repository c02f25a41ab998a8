// Stand-in for the vendor's touch list control library (BeeMobile), which no package
// registry serves: a small working list with only the members the program uses.
// One row per row of the bound table, drawn in the row style that its NormalRowStyle or,
// when selected, SelectedRowStyle indexes in RowStyles; NoDataText shows when there is no row.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BeeMobile
{
	[Flags]
	public enum Alignment { Left = 1, Center = 2, Right = 4 }

	public enum RowItemType { Text }

	public enum AnimationDirection { Left, Right }

	public class SelectedIndexChangedEventArgs : EventArgs { }

	public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs args);

	public class ItemStyleText
	{
		public string Name;
		public string DisplayMember;
		public Alignment Alignment = Alignment.Left;
		public RowItemType DataType;
		public Font Font = Control.DefaultFont;
		public Color ForeColor = Color.Black;
		public bool TextWrapEnabled = true;
	}

	public class RowStyle
	{
		public string Name;
		public List<ItemStyleText> ItemStyles = new List<ItemStyleText>();
	}

	public class GradientBackground
	{
		public Color Color1, Color2, Color3, Color4;
	}

	public class RowItem { }

	public class RowItemText : RowItem
	{
		public string Text;
	}

	public class Row
	{
		public int NormalRowStyle = 0;
		public int SelectedRowStyle = 1;
		internal DataRow Data;
		internal TouchList List;

		/// <summary>The text of the column the item style displays (the name matched with case), or null.</summary>
		internal string TextOf(ItemStyleText item)
		{
			DataColumn column = Data == null ? null : Data.Table.Columns[item.DisplayMember];
			if (column == null || column.ColumnName != item.DisplayMember)
				return null;
			return Data[column].ToString();
		}

		/// <summary>The item of the row's style with that name, holding the bound column's text.</summary>
		public Dictionary<string, RowItem> Items
		{
			get
			{
				Dictionary<string, RowItem> items = new Dictionary<string, RowItem>();
				foreach (ItemStyleText style in List.RowStyles[NormalRowStyle].ItemStyles)
				{
					string text = TextOf(style);
					if (text != null)
						items[style.Name] = new RowItemText { Text = text };
				}
				return items;
			}
		}
	}

	public class TouchList : Control
	{
		public List<RowStyle> RowStyles = new List<RowStyle>();
		public List<Row> Rows = new List<Row>();
		public GradientBackground CursorGradientBackground = new GradientBackground();
		public int AllRowsCount { get; set; }
		public int CursorRadius { get; set; }
		public int MouseMoveTimeThresholdQVGA { get; set; }
		public int MouseMoveTimeThresholdVGA { get; set; }
		public int ScrollBarValue { get; set; }
		public string NoDataText { get; set; }

		public event SelectedIndexChangedEventHandler SelectedIndexChanged;
		public event EventHandler SelectedItemPressed;
		public event EventHandler EnterKeyPressed;

		DataTable dataSource;
		int selectedIndex;

		public TouchList()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			BackColor = Color.White;
		}

		public DataTable DataSource
		{
			get { return dataSource; }
			set
			{
				if (dataSource != null)
					dataSource.TableCleared -= OnTableCleared;
				dataSource = value;
				if (dataSource != null)
					dataSource.TableCleared += OnTableCleared;
				ReloadData();
			}
		}

		void OnTableCleared(object sender, DataTableClearEventArgs e)
		{
			ReloadData();
		}

		/// <summary>Builds one row per row of the data source; the selection stays where it is.</summary>
		public void ReloadData()
		{
			Rows.Clear();
			if (dataSource != null)
				foreach (DataRow data in dataSource.Rows)
					Rows.Add(new Row { Data = data, List = this });
			Invalidate();
		}

		public void ReloadData(AnimationDirection direction, DataTable table)
		{
			DataSource = table;
		}

		public void ForceRefresh()
		{
			Refresh();
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = Math.Max(0, Math.Min(value, Rows.Count - 1));
				ScrollToSelection();
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, new SelectedIndexChangedEventArgs());
				Invalidate();
			}
		}

		RowStyle StyleOf(int index)
		{
			Row row = Rows[index];
			return RowStyles[index == selectedIndex ? row.SelectedRowStyle : row.NormalRowStyle];
		}

		/// <summary>Single-aligned items share the row's first line; an item aligned Left|Right spans a line of its own.</summary>
		int RowHeight(int index)
		{
			int line = 0, spans = 0;
			foreach (ItemStyleText item in StyleOf(index).ItemStyles)
			{
				if (Rows[index].TextOf(item) == null)
					continue;
				if (item.Alignment == (Alignment.Left | Alignment.Right))
					spans += item.Font.Height;
				else
					line = Math.Max(line, item.Font.Height);
			}
			return line + spans + 4;
		}

		int RowTop(int index)
		{
			int top = -ScrollBarValue;
			for (int i = 0; i < index; i++)
				top += RowHeight(i);
			return top;
		}

		void ScrollToSelection()
		{
			if (selectedIndex >= Rows.Count)
				return;
			int top = RowTop(selectedIndex), bottom = top + RowHeight(selectedIndex);
			if (top < 0)
				ScrollBarValue += top;
			else if (bottom > Height)
				ScrollBarValue += bottom - Height;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Rows.Count == 0)
			{
				TextRenderer.DrawText(e.Graphics, NoDataText, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				return;
			}
			int top = -ScrollBarValue;
			for (int i = 0; i < Rows.Count && top < Height; i++)
			{
				int height = RowHeight(i);
				Rectangle bounds = new Rectangle(0, top, Width, height);
				top += height;
				if (bounds.Bottom < 0 || Rows[i].Data == null)
					continue;
				if (i == selectedIndex)
					using (Brush cursor = new LinearGradientBrush(bounds, CursorGradientBackground.Color1, CursorGradientBackground.Color2, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(cursor, bounds);
				int y = bounds.Bottom - 2;
				foreach (ItemStyleText item in StyleOf(i).ItemStyles)
					if (item.Alignment == (Alignment.Left | Alignment.Right) && Rows[i].TextOf(item) != null)
						y -= item.Font.Height;
				foreach (ItemStyleText item in StyleOf(i).ItemStyles)
				{
					string text = Rows[i].TextOf(item);
					if (text == null)
						continue;
					if (item.Alignment == (Alignment.Left | Alignment.Right))
					{
						TextRenderer.DrawText(e.Graphics, text, item.Font, new Rectangle(2, y, Width - 4, item.Font.Height), item.ForeColor, TextFormatFlags.EndEllipsis);
						y += item.Font.Height;
						continue;
					}
					TextFormatFlags flags = item.Alignment == Alignment.Right ? TextFormatFlags.Right : item.Alignment == Alignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
					TextRenderer.DrawText(e.Graphics, text, item.Font, new Rectangle(2, bounds.Top + 2, Width - 4, item.Font.Height), item.ForeColor, flags);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			int top = -ScrollBarValue;
			for (int i = 0; i < Rows.Count; i++)
			{
				top += RowHeight(i);
				if (e.Y < top)
				{
					if (i == selectedIndex && SelectedItemPressed != null)
						SelectedItemPressed(this, EventArgs.Empty);
					else if (i != selectedIndex)
						SelectedIndex = i;
					return;
				}
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ScrollBarValue = Math.Max(0, ScrollBarValue - e.Delta / 4);
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Enter || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Up && selectedIndex > 0)
				SelectedIndex = selectedIndex - 1;
			else if (e.KeyCode == Keys.Down && selectedIndex < Rows.Count - 1)
				SelectedIndex = selectedIndex + 1;
			else if (e.KeyCode == Keys.Enter && EnterKeyPressed != null)
				EnterKeyPressed(this, EventArgs.Empty);
		}
	}
}
