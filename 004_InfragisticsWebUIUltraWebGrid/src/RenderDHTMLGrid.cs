/*
 * Computes the text shown in a grid column's footer for one summary kind: sum, average, minimum,
 * maximum or row count, or the stored footer text when the footer total is a formula. For the
 * aggregate kinds, the method walks the rows by index through GetNGRowsCount and GetNGRow. It
 * converts each non-null cell to a numeric or date type chosen from the column's DataType string
 * and folds the values into one accumulator. The result goes first to the column's custom editor
 * control when that control accepts the type, then through the column's Format string, then
 * through plain ToString. Combinations with no matching case end as an empty string, while a
 * column with no DataType yields null.
 */
using System;

namespace Infragistics.WebUI.UltraWebGrid {
	internal partial class RenderDHTMLGrid : GridRendererBase
	{
        /// <summary>
        /// Returns null only when DataType is null and an empty string when no case produced text.
        /// The si argument picks the aggregate, but a formula footer overrides it. Callers get text
        /// ready to place in the footer cell.
        /// </summary>
        internal static string ColumnFooterSummary(RowsCollection rows, UltraGridColumn column, SummaryInfo si) {
			  if (column.DataType == null) return null;
			  // Decimal, Single and Double conversions parse with this en-US culture, so text such
			  // as "1.5" reads as one and a half whatever the server culture. The Int64 and
			  // DateTime conversions, and all final formatting, still use the current culture.
			  System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			  string retVal = null;
			  // One builder is shared by every branch. Only one branch runs per call, so it is
			  // appended to at most once and the composed format string never doubles up.
			  System.Text.StringBuilder formatter = new System.Text.StringBuilder();
			  // This is checked before si. When the footer total is a formula, the text already
			  // held by the footer is returned and the requested summary kind is ignored.
			  if (SummaryInfo.Formula == column.Footer.Total) {
				  int columnIndex = column.Index;
				  // Formula results are looked up by the column's index within the footer, not by
				  // name.
				  if (rows.Footer.IsError(columnIndex)) {
					  UltraGridBand band = column.Band;
					  // An errored formula result is wrapped in a span whose class joins layout
					  // name, band index, column index and footerErrorClassStr with hyphens. For
					  // example, layout Grid1, band 0 and column 3 give the class Grid1-0-3-
					  // followed by that field's value.
					  return string.Format("<span style='height:100%;width:100%' class='{0}-{1}-{2}-{3}'>{4}</span>", band.Layout.Name, band.Index.ToString(), columnIndex.ToString(), footerErrorClassStr, rows.Footer.GetFooterText(columnIndex));
				  } else
					  return rows.Footer.GetFooterText(columnIndex);
			  }
			  // Each case either fills retVal or leaves it null. A data type without a matching
			  // case inside a summary kind leaves null, which becomes an empty string at the end.
			  switch (si) {
				  case SummaryInfo.Sum:
					    // All eight integer types share one branch and are summed as a long. A
					    // UInt64 cell above long.MaxValue throws OverflowException in the
					    // conversion, which is caught, so that cell adds 0.
					    switch (column.DataType) {
						    case "System.SByte":
						    case "System.Byte":
						    case "System.Int16":
						    case "System.UInt16":
						    case "System.Int32":
						    case "System.UInt32":
						    case "System.Int64":
						    case "System.UInt64": {
							    long totalLong = 0;
							    // The row count is re-read on every pass through the loop
							    // condition. A null row or a null cell value is skipped and
							    // neither adds to the total nor counts as zero.
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    long val = 0;
									    try {
										    // Every listed conversion failure is swallowed and
										    // leaves val at 0, so a cell holding text such as
										    // "abc" adds nothing to the sum.
										    val = Convert.ToInt64(row.GetCellValue(column));
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {
									    } finally {}
									    totalLong += val;
								    }
							    }
							    // The DataType string is resolved to a Type so the editor can say
							    // whether it renders that type. The value passed is still a long
							    // even for Int32 or Byte columns.
							    Type valueType = System.Type.GetType(column.DataType);
							    // The editor is tried only for Custom columns. If it declines the
							    // type or returns null, the Format string and then ToString are
							    // used instead.
							    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(valueType))
								    retVal = column.editorControl.RenderValue(totalLong);
							    if (retVal == null && column.Format != null && column.Format.Length > 0) {
								    // The column's Format becomes a composite format item. For
								    // example, Format N2 builds "{0:N2}", and a total of 1234
								    // renders as 1,234.00 under a culture with comma grouping.
								    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalLong);
							    } else if (retVal == null) {
								    // With no editor output and no Format, the default text of the
								    // current culture is used; for example, 1500 gives "1500".
								    retVal = totalLong.ToString();						
							    }
							    break;
						    }
						    // Decimal cells keep exact base-ten values in the total, so 0.1 added
						    // ten times gives exactly 1.0.
						    case "System.Decimal": {
							    decimal total = 0;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    decimal val = 0;
									    try {
										    // This parses with en-US rules, so "2.50" reads as
										    // 2.5. Any failure leaves val at 0.
										    val = Convert.ToDecimal(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {								
									    } finally {}
									    total += val;
								    }
							    }
							    // The editor gets the decimal total itself, so its rendering
							    // decides scale and symbols.
							    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
								    retVal = column.editorControl.RenderValue(total);
							    if (retVal == null && column.Format != null && column.Format.Length > 0) {
								    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
							    } else if (retVal == null) {
								    retVal = total.ToString();						
							    }
							    break;}
						    // Single values are summed in float precision, so totals beyond about
						    // seven significant digits are rounded.
						    case "System.Single": {
							    float total = 0;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    float val = 0;
									    try {
										    // Text cells are parsed with en-US rules. Values
										    // outside the float range throw OverflowException,
										    // which is caught and adds 0.
										    val = Convert.ToSingle(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {								
									    } finally {}
									    total += val;
								    }
							    }
							    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
								    retVal = column.editorControl.RenderValue(total);
							    if (retVal == null && column.Format != null && column.Format.Length > 0) {
								    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
							    } else if (retVal == null) {
								    retVal = total.ToString();						
							    }
							    break;}
						    // String columns fall into the Double branch. Each text is parsed as
						    // an en-US number, and text that is not a number adds 0, so "3", "x"
						    // and "4.5" sum to 7.5.
						    case "System.String":
						    case "System.Double": {
							    double total = 0;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    double val = 0;
									    try {
										    // Values that are already numeric are converted
										    // directly. Only strings go through the en-US parse.
										    val = Convert.ToDouble(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {
									    } finally {}
									    total += val;
								    }
							    }
							    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
								    retVal = column.editorControl.RenderValue(total);
							    if (retVal == null && column.Format != null && column.Format.Length > 0) {
								    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
							    } else if (retVal == null) {
								    retVal = total.ToString();						
							    }
							    break;}
						    // Booleans are summed as a count of true cells rather than as numbers.
						    case "System.Boolean": {
							    int total = 0;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    // The null check uses the cell's value, but the test reads
									    // the cell's text lowercased. A cell counts only when that
									    // text is exactly "true", so True, false and TRUE give 2.
									    string val = row.GetCellText(column).ToString().ToLower();
									    if (val.Equals("true")) total += 1;
								    }
							    }
							    // The editor and formatting receive the int count, not a bool.
							    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
								    retVal = column.editorControl.RenderValue(total);
							    if (retVal == null && column.Format != null && column.Format.Length > 0) {
								    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
							    } else if (retVal == null) {
								    retVal = total.ToString();						
							    }
							    break;}
					    }
					    break;
				  // Averages cover the same data types as sums except Boolean, whose column gets
				  // an empty footer here.
				  case SummaryInfo.Avg:
					    // The divisor is the full row count, including rows whose cell is null or
					    // fails to convert. For example, values 10 and 20 plus one null cell over
					    // three rows give 30 / 3 = 10, not 15.
					    int rCount = GetNGRowsCount(rows);
					    // This guards the division. With no rows, retVal stays null and the caller
					    // receives an empty string.
					    if (rCount > 0){
						    switch (column.DataType) {
							    case "System.SByte":
							    case "System.Byte":
							    case "System.Int16":
							    case "System.UInt16":
							    case "System.Int32":
							    case "System.UInt32":
							    case "System.Int64":
							    case "System.UInt64": {
								    long totalLong = 0;
								    for (int i=0; i<GetNGRowsCount(rows);i++) {
									    UltraGridRow row = GetNGRow(rows,i);
									    if (row != null && row.GetCellValue(column) != null) {
										    long val = 0;
										    try {
											    val = Convert.ToInt64(row.GetCellValue(column));
										    } catch (System.InvalidCastException) {
										    } catch (System.ArgumentException) {
										    } catch (System.FormatException) {
										    } catch (System.OverflowException) {										
										    } finally {}
										    totalLong += val;
									    }
								    }
								    // Integer division truncates toward zero, so a total of 7 over
								    // two rows gives 3, and -7 gives -3.
								    totalLong = totalLong/rCount;
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(totalLong);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalLong);
								    } else if (retVal == null) {
									    retVal = totalLong.ToString();						
								    }
								    break;}
							    case "System.Decimal": {
								    decimal total = 0;
								    for (int i=0; i<GetNGRowsCount(rows);i++) {
									    UltraGridRow row = GetNGRow(rows,i);
									    if (row != null && row.GetCellValue(column) != null) {
										    decimal val = 0;
										    try {
											    val = Convert.ToDecimal(row.GetCellValue(column),ci);
										    } catch (System.InvalidCastException) {
										    } catch (System.ArgumentException) {
										    } catch (System.FormatException) {
										    } catch (System.OverflowException) {										
										    } finally {}
										    total += val;
									    }
								    }
								    // Decimal division keeps the fraction; for example, 10 over
								    // three rows gives 3.3333333333333333333333333333 before any
								    // Format is applied.
								    total = total/rCount;
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
								    break;}
							    case "System.Single": {
								    float total = 0;
								    for (int i=0; i<GetNGRowsCount(rows);i++) {
									    UltraGridRow row = GetNGRow(rows,i);
									    if (row != null && row.GetCellValue(column) != null) {
										    float val = 0;
										    try {
											    val = Convert.ToSingle(row.GetCellValue(column),ci);
										    } catch (System.InvalidCastException) {
										    } catch (System.ArgumentException) {
										    } catch (System.FormatException) {
										    } catch (System.OverflowException) {										
										    } finally {}
										    total += val;
									    }
								    }
								    // Float division keeps the fraction, rounded to float
								    // precision; for example, 10 over three rows gives about
								    // 3.333333.
								    total = total/rCount;
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
								    break;}
							    // Strings are averaged as en-US parsed doubles. Unparsable text
							    // adds 0 yet still counts in the divisor, so "4", "x" over two
							    // rows gives 2.
							    case "System.String":
							    case "System.Double": {
								    double total = 0;
								    for (int i=0; i<GetNGRowsCount(rows);i++) {
									    UltraGridRow row = GetNGRow(rows,i);
									    if (row != null && row.GetCellValue(column) != null) {
										    double val = 0;
										    try {
											    val = Convert.ToDouble(row.GetCellValue(column),ci);
										    } catch (System.InvalidCastException) {
										    } catch (System.ArgumentException) {
										    } catch (System.FormatException) {
										    } catch (System.OverflowException) {										
										    } finally {}
										    total += val;
									    }
								    }
								    // Double division is done after the loop, so the divisor is
								    // the count read once before it.
								    total = total/rCount;
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
								    break;}
						    }
					    }
					    break;
				  // Minimums also handle DateTime. Boolean and other types leave an empty footer.
				  case SummaryInfo.Min:
					    switch (column.DataType) {
						    case "System.SByte":
						    case "System.Byte":
						    case "System.Int16":
						    case "System.UInt16":
						    case "System.Int32":
						    case "System.UInt32":
						    case "System.Int64":
						    case "System.UInt64": {
							    // The total starts at long.MaxValue so the first real value
							    // replaces it. This starting value also serves as the marker for
							    // "nothing found".
							    long totalLong = long.MaxValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    // A failed conversion leaves val at 0, and that 0 still
									    // takes part in the comparison. For example, cells 5,
									    // "abc" and 8 give a minimum of 0.
									    long val = 0;
									    try {
										    val = Convert.ToInt64(row.GetCellValue(column));
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val<totalLong) totalLong = val;
								    }
							    }
							    // The footer stays empty when there are no rows, all cells are
							    // null, or every value equals long.MaxValue.
							    if (totalLong!=long.MaxValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(totalLong);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalLong);
								    } else if (retVal == null) {
									    retVal = totalLong.ToString();						
								    }
							    }
							    break;}
						    case "System.Decimal": {
							    // With all three 32-bit parts set to -1, the sign positive and a
							    // scale of 0, this builds the largest positive decimal. It plays
							    // the same starting and marker role as long.MaxValue above.
							    decimal total = new decimal(-1,-1,-1,false,0);
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    decimal val = 0;
									    try {
										    val = Convert.ToDecimal(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    // Any converted value below the largest decimal replaces
									    // the total. A failed conversion takes part as 0.
									    if (val<total) total = val;
								    }
							    }
							    // The comparison rebuilds the same largest decimal. If it is still
							    // unchanged, no value was found and retVal stays null.
							    if (total!=new decimal(-1,-1,-1,false,0)) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    case "System.Single": {
							    // float.MaxValue is both the start and the "nothing found" marker.
							    // A float cell exactly at that value therefore renders nothing.
							    float total = float.MaxValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    float val = 0;
									    try {
										    val = Convert.ToSingle(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val<total) total = val;
								    }
							    }
							    // Only when some value lowered the total is it passed through the
							    // editor, Format and ToString chain.
							    if (total!=float.MaxValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    // String minimums parse each text as an en-US double, and text that
						    // cannot be parsed counts as 0.
						    case "System.String":
						    case "System.Double": {
							    // double.MaxValue is the start and the marker, in the same pattern
							    // as the other minimum branches.
							    double total = double.MaxValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    double val = 0;
									    try {
										    val = Convert.ToDouble(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val<total) total = val;
								    }
							    }
							    // An unchanged double.MaxValue means no row supplied a smaller
							    // value, so the footer is left empty.
							    if (total!=double.MaxValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    // DateTime cells are converted with the current culture, unlike the
						    // decimal and floating-point branches.
						    case "System.DateTime": {
							    DateTime totalDate = DateTime.MaxValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    // val starts at DateTime.MaxValue rather than a zero date,
									    // so a cell that fails conversion can never become the
									    // minimum.
									    DateTime val = DateTime.MaxValue;
									    try {
										    val = Convert.ToDateTime(row.GetCellValue(column));
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val<totalDate) totalDate = val;
								    }
							    }
							    // An unchanged DateTime.MaxValue means no usable date was found,
							    // so retVal stays null.
							    if (totalDate!=DateTime.MaxValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(totalDate);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    // A Format such as "d" renders the date through "{0:d}" in
									    // the current culture.
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalDate);
								    } else if (retVal == null) {
									    retVal = totalDate.ToString();						
								    }
							    }
							    break;}
					    }
					    break;
				  // Maximums mirror the minimum branches with the comparisons reversed and minimum
				  // values as the starting markers.
				  case SummaryInfo.Max:
					    switch (column.DataType) {
						    case "System.SByte":
						    case "System.Byte":
						    case "System.Int16":
						    case "System.UInt16":
						    case "System.Int32":
						    case "System.UInt32":
						    case "System.Int64":
						    case "System.UInt64": {
							    // long.MinValue is the start and the "nothing found" marker. A
							    // column whose only value is long.MinValue renders nothing.
							    long totalLong = long.MinValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    // A failed conversion leaves val at 0, which can become
									    // the maximum. For example, cells -5, "abc" and -2 give 0.
									    long val = 0;
									    try {
										    val = Convert.ToInt64(row.GetCellValue(column));
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val>totalLong) totalLong = val;
								    }
							    }
							    // The editor, Format and ToString chain runs only after some value
							    // raised the total above the marker.
							    if (totalLong!=long.MinValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(totalLong);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalLong);
								    } else if (retVal == null) {
									    retVal = totalLong.ToString();						
								    }
							    }
							    break;}
						    case "System.Decimal": {
							    // The same all-ones parts with the sign flag true build the most
							    // negative decimal, which serves as the starting value and marker.
							    decimal total = new decimal(-1,-1,-1,true,0);
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    decimal val = 0;
									    try {
										    val = Convert.ToDecimal(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    // Decimal values are parsed with en-US rules before the
									    // comparison.
									    if (val>total) total = val;
								    }
							    }
							    // An unchanged most-negative decimal means no value was found, so
							    // the footer stays empty.
							    if (total!=new decimal(-1,-1,-1,true,0)) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    case "System.Single": {
							    // float.MinValue is the most negative float, not the smallest
							    // positive one, so negative cells still win the comparison.
							    float total = float.MinValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    float val = 0;
									    try {
										    val = Convert.ToSingle(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    // A failed conversion takes part as 0 in the comparison,
									    // the same as in the integer branch.
									    if (val>total) total = val;
								    }
							    }
							    if (total!=float.MinValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(total);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else if (retVal == null) {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    case "System.String":
						    // String maximums parse each text as an en-US double, so "9", "10"
						    // give 10 and not the text order.
						    case "System.Double": {
							    // double.MinValue is the most negative double and acts as the
							    // marker for "nothing found".
							    double total = double.MinValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    double val = 0;
									    try {
										    val = Convert.ToDouble(row.GetCellValue(column),ci);
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val>total) total = val;
								    }
							    }
							    // Once a value was found, this branch renders only through Format
							    // or ToString. The custom editor is not consulted here.
							    if (total!=double.MinValue) {
								    if (column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), total);
								    } else {
									    retVal = total.ToString();						
								    }
							    }
							    break;}
						    case "System.DateTime": {
							    // The starting date is DateTime.MinValue, which also serves as the
							    // marker for "no date found".
							    DateTime totalDate = DateTime.MinValue;
							    for (int i=0; i<GetNGRowsCount(rows);i++) {
								    UltraGridRow row = GetNGRow(rows,i);
								    if (row != null && row.GetCellValue(column) != null) {
									    // A failed conversion leaves val at DateTime.MinValue, so
									    // it can never exceed the running maximum.
									    DateTime val = DateTime.MinValue;
									    try {
										    val = Convert.ToDateTime(row.GetCellValue(column));
									    } catch (System.InvalidCastException) {
									    } catch (System.ArgumentException) {
									    } catch (System.FormatException) {
									    } catch (System.OverflowException) {										
									    } finally {}
									    if (val>totalDate) totalDate = val;
								    }
							    }
							    // An unchanged DateTime.MinValue leaves the footer empty, as when
							    // the only dates equal that minimum.
							    if (totalDate!=DateTime.MinValue) {
								    if (column.Type == ColumnType.Custom && column.editorControl != null && column.editorControl.CanRenderType(System.Type.GetType(column.DataType)))
									    retVal = column.editorControl.RenderValue(totalDate);
								    if (retVal == null && column.Format != null && column.Format.Length > 0) {
									    retVal = string.Format(formatter.Append("{0:").Append(column.Format).Append("}").ToString(), totalDate);
								    } else if (retVal == null) {
									    retVal = totalDate.ToString();						
								    }
							    }
							    break;}
					    }
					    break;
				  // The count reads no cell values, so it does not depend on the column's type
				  // once the DataType check at the top has passed.
				  case SummaryInfo.Count:
					    // Every row in the collection counts, including rows whose cell in this
					    // column is null; for example, five rows with two empty cells give "5".
					    int rowCount = GetNGRowsCount(rows);
					    retVal = rowCount.ToString();
					    break;
			  }
			  // Turns the null left by unmatched combinations, such as Sum on a DateTime column or
			  // Min on a Boolean column, into an empty string.
			  if (retVal != null)
				  return retVal;
			  else
				  return string.Empty;		
        }
    }
}
