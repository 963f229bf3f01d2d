using System;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraWebGrid
	{
		/// <summary>
		/// The postbacks the grid's markup raises. "Page:n" moves to page n unless a
		/// PageIndexChanged handler cancels. "Click:", "DblClick:" and "CellButton:" name what was
		/// clicked by the tail of its element id: "rc_2_0_3" cell 3 of child row 0 of root row 2,
		/// "r_2_0" that row, "c_0_3" column 3 of band 0.
		/// </summary>
		public virtual void RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == null)
				return;
			int colon = eventArgument.IndexOf(':');
			string command = colon < 0 ? eventArgument : eventArgument.Substring(0, colon);
			string target = colon < 0 ? string.Empty : eventArgument.Substring(colon + 1);
			switch (command)
			{
				case "Page":
				{
					int newPageIndex = int.Parse(target);
					int oldPageIndex = this.lo.Pager.CurrentPageIndex;
					if (newPageIndex == oldPageIndex || newPageIndex < 1)
						return;
					this.bInsidePageChange = true;
					try
					{
						if (this.OnPageIndexChanged(newPageIndex, oldPageIndex))
							return;
						this.lo.Pager.CurrentPageIndex = newPageIndex;
						if (this.lo.Rows.Count == 0 && !this.OnInitializeDataSource())
							this.DataBind();
					}
					finally
					{
						this.bInsidePageChange = false;
					}
					break;
				}
				case "Click":
				case "DblClick":
				case "CellButton":
				{
					UltraGridCell cell = null;
					UltraGridRow row = null;
					UltraGridColumn column = null;
					if (target.StartsWith("rc_"))
					{
						cell = this.ResolveCellLevel(target.Substring(3));
						if (cell != null)
						{
							row = cell.Row;
							column = cell.Column;
						}
					}
					else if (target.StartsWith("r_"))
						row = this.ResolveRowLevel(target.Substring(2));
					else if (target.StartsWith("c_"))
						column = this.ResolveColumnLevel(target.Substring(2));
					if (command == "Click")
						this.OnClick(row, column, cell);
					else if (command == "DblClick")
						this.OnDblClick(row, column, cell);
					else if (cell != null)
						this.OnClickCellButton(cell);
					break;
				}
			}
		}
	}
}
