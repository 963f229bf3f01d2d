using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Fills a layout from a data source. A DataSet's table (the data member, or the first) fills
	/// band 0, and each table's first child relation the next band: a band per table, a bound
	/// column per data column, a row per data row with a cell per column, and under each row its
	/// related child rows. Other lists fill band 0 from their items' properties. Declared
	/// columns bind to the data column of their key; new data columns are added while the layout
	/// generates columns. The grid's InitializeBand, InitializeLayout and InitializeRow events are
	/// raised on the way.
	/// </summary>
	internal class DBBinding
	{
		private UltraWebGrid grid;
		private UltraGridLayout layout;

		internal DBBinding(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		internal DBBinding(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		private UltraGridLayout Layout
		{
			get { return this.grid != null ? this.grid.DisplayLayout : this.layout; }
		}

		internal void DataBind(object dataSource, string dataMember)
		{
			UltraGridLayout lo = this.Layout;
			if (dataSource is IListSource && !(dataSource is DataSet))
				dataSource = ((IListSource)dataSource).GetList();
			lo.Rows.Clear();
			if (dataSource == null)
				return;

			ArrayList relations = new ArrayList();
			DataView view = RootView(dataSource, dataMember);
			if (view != null)
			{
				for (DataTable table = view.Table; table.ChildRelations.Count > 0 && relations.Count + 1 < 32; )
				{
					DataRelation relation = table.ChildRelations[0];
					relations.Add(relation);
					table = relation.ChildTable;
				}
				this.PrepareBand(lo, 0, view.Table.TableName, ColumnsOf(view.Table));
				for (int i = 0; i < relations.Count; i++)
					this.PrepareBand(lo, i + 1, ((DataRelation)relations[i]).ChildTable.TableName, ColumnsOf(((DataRelation)relations[i]).ChildTable));
			}
			else
				this.PrepareBand(lo, 0, dataMember, ItemProperties(dataSource));

			for (int i = 0; i < lo.Bands.Count; i++)
				if (this.grid != null)
					this.grid.OnInitializeBand(lo.Bands[i]);
			if (this.grid != null)
				this.grid.OnInitializeLayout(lo);

			lo.Rows.Band = lo.Bands[0];
			if (view != null)
			{
				if (lo.Bands[0].sortOrder.Length > 0)
					view.Sort = lo.Bands[0].sortOrder;
				this.AddRows(lo, lo.Rows, view, relations, 0);
			}
			else
			{
				int index = 0;
				foreach (object item in (IEnumerable)dataSource)
					this.AddRow(lo, lo.Rows, item, index++, relations, 0);
			}
			if (lo.ViewType == ViewType.OutlookGroupBy && this.grid != null)
				foreach (UltraGridBand band in lo.Bands)
					if (band.SortedColumns.Count > 0 && band.SortedColumns[0].IsGroupByColumn)
						this.grid.needPerformGroupRows = true;
		}

		private static DataView RootView(object dataSource, string dataMember)
		{
			DataSet dataSet = dataSource as DataSet;
			if (dataSet != null)
			{
				DataTable table = dataMember != null && dataMember.Length > 0 ? dataSet.Tables[dataMember] : (dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null);
				if (table == null)
					throw new ArgumentException("The data set holds no table " + dataMember + ".");
				return table.DefaultView;
			}
			if (dataSource is DataTable)
				return ((DataTable)dataSource).DefaultView;
			return dataSource as DataView;
		}

		private static PropertyDescriptorCollection ColumnsOf(DataTable table)
		{
			return ((ITypedList)table.DefaultView).GetItemProperties(null);
		}

		private static PropertyDescriptorCollection ItemProperties(object list)
		{
			if (list is ITypedList)
				return ((ITypedList)list).GetItemProperties(null);
			foreach (object item in (IEnumerable)list)
				return TypeDescriptor.GetProperties(item);
			return PropertyDescriptorCollection.Empty;
		}

		/// <summary>
		/// Makes sure the band exists and binds its columns to the data's properties; properties
		/// that are child relations are left out.
		/// </summary>
		private void PrepareBand(UltraGridLayout lo, int index, string tableName, PropertyDescriptorCollection properties)
		{
			while (lo.Bands.Count <= index)
				lo.Bands.Add(new UltraGridBand(lo.IsTrackingViewState));
			UltraGridBand band = lo.Bands[index];
			band.Layout = lo;
			if (band.Key == null)
				band.Key = tableName;
			band.BaseTableName = tableName;
			foreach (PropertyDescriptor property in properties)
			{
				if (typeof(IBindingList).IsAssignableFrom(property.PropertyType))
					continue;
				UltraGridColumn column = band.Columns.FromKey(property.Name);
				if (column == null)
				{
					if (!lo.AutoGenerateColumns)
						continue;
					column = new UltraGridColumn(lo.IsTrackingViewState);
					column.Key = property.Name;
					band.Columns.Add(column);
				}
				column.BaseColumnName = property.Name;
				column.IsBound = true;
				Type type = Nullable.GetUnderlyingType(property.PropertyType);
				column.DataType = (type == null ? property.PropertyType : type).FullName;
			}
		}

		private void AddRows(UltraGridLayout lo, RowsCollection rows, DataView view, ArrayList relations, int level)
		{
			for (int i = 0; i < view.Count; i++)
				this.AddRow(lo, rows, view[i], i, relations, level);
			if (rows.Band.SortedColumns.Count > 0 && rows.Band.sortOrder.Length == 0)
				rows.Sort(false);
		}

		private void AddRow(UltraGridLayout lo, RowsCollection rows, object item, int index, ArrayList relations, int level)
		{
			UltraGridBand band = lo.Bands[level];
			UltraGridRow row = new UltraGridRow(lo.IsTrackingViewState);
			rows.Add(row, false, false);
			row.DataSourceIndex = index;
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
			foreach (UltraGridColumn column in band.Columns)
			{
				object value = null;
				PropertyDescriptor property = column.IsBound && column.BaseColumnName != null ? properties.Find(column.BaseColumnName, true) : null;
				if (property != null)
					value = property.GetValue(item);
				row.Cells.Add().Value = value is DBNull ? null : value;
			}
			row.DataKey = DataKeyOf(band, item as DataRowView, properties, item);

			DataRowView rowView = item as DataRowView;
			if (rowView != null && level < relations.Count && lo.LoadOnDemand != LoadOnDemand.Manual)
			{
				DataView children = rowView.CreateChildView((DataRelation)relations[level]);
				UltraGridBand childBand = lo.Bands[level + 1];
				if (childBand.sortOrder.Length > 0)
					children.Sort = childBand.sortOrder;
				row.Rows.Band = childBand;
				this.AddRows(lo, row.Rows, children, relations, level + 1);
			}
			if (this.grid != null)
				this.grid.OnInitializeRow(row, item);
		}

		/// <summary>
		/// The value of the band's DataKeyField, else of the table's one-column primary key.
		/// </summary>
		private static object DataKeyOf(UltraGridBand band, DataRowView rowView, PropertyDescriptorCollection properties, object item)
		{
			string field = band.DataKeyField;
			if ((field == null || field.Length == 0) && rowView != null && rowView.Row.Table.PrimaryKey.Length == 1)
				field = rowView.Row.Table.PrimaryKey[0].ColumnName;
			if (field == null || field.Length == 0)
				return null;
			PropertyDescriptor property = properties.Find(field, true);
			object value = property == null ? null : property.GetValue(item);
			return value is DBNull ? null : value;
		}
	}
}
