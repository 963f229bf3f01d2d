/*
 * Applies data posted back from the browser to the grid's server-side rows and cells. SetCellValue
 * turns posted text into a value of the column's data type. The other methods read the posted XML
 * held in _valueXml, whose first child holds named sections such as ExpandedRows, CollapsedRows
 * and ChangedCells. ExtractRowPath turns a posted row or cell id into a list of index strings, and
 * ResolveRowPath walks those indexes through lo.Rows, adjusting them first for rows recorded in
 * addedRowsLevels and deletedRowsLevels. ResolveRowPath stores its path in the rowPath field, and
 * ApplyPendingInsertion reads that field, so the most recent resolve decides where an insert on a
 * paged grid goes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.ComponentModel.Design;
using System.Resources;
using System.Security.Permissions;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
    public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler, Infragistics.WebUI.Shared.IUltraLicensedComponent, INamingContainer, Infragistics.WebUI.Design.IGetClientSideEvents, IPlugInConsumer, Infragistics.WebUI.Design.IProvideDesignTimeHtml, Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization, ICanEditNavBar, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
    {

        #region Private Methodes

        /// <summary>
        /// Stores posted text in a cell as a value of the column's DataType and returns false when
        /// the text cannot be converted. The type's full name picks a switch case; unknown types go
        /// to the default case. Any text can also become null through the null rule. After the
        /// switch, a drop-down column's value is swapped for the matching value list item's
        /// DataValue. A failed conversion returns early, so that matching step is skipped and the
        /// cell keeps the zero, false or unchanged value the failing case leaves.
        /// </summary>
        bool SetCellValue(UltraGridCell cell, string cellValue, System.Globalization.CultureInfo usCulture)
        {
            // Maps each supported type's full name to a switch case number; it is rebuilt on every
            // call. The keys must match Type.ToString() exactly, for example "System.Int32"
            // selects case 2.
            Hashtable cmpTypes = new Hashtable (30, .5F);
            cmpTypes.Add("System.SByte", 0);
            cmpTypes.Add("System.Int16", 1);
            cmpTypes.Add("System.Int32", 2);
            cmpTypes.Add("System.Int64", 3);
            cmpTypes.Add("System.Byte", 4);
            cmpTypes.Add("System.UInt16", 5);
            cmpTypes.Add("System.UInt32", 6);
            cmpTypes.Add("System.UInt64", 7);
            cmpTypes.Add("System.Single", 8);
            cmpTypes.Add("System.Double", 9);
            cmpTypes.Add("System.Decimal", 10);
            cmpTypes.Add("System.Boolean", 11);
            cmpTypes.Add("System.Char", 12);
            cmpTypes.Add("System.DateTime", 13);

            // Null input is treated as empty text, so the Equals calls and Length checks below
            // never see null; empty text then follows the null rule or fails conversion.
            if (cellValue == null)
            {
                cellValue = String.Empty;
            }

            // A type missing from the table, such as System.String, maps to -1 and so reaches the
            // default case.
            string type = cell.Column.DataType.ToString();
            switch (type != null && cmpTypes[type] != null ? (int)cmpTypes[type] : -1)
            {
                // System.SByte
                case 0:                     
                {
                    try
                    {
                        // A checkbox column posts the literal strings "true" and "false"
                        // (lowercase only), and these are stored as 1 or 0 of the column's numeric
                        // type. Any other text, including "True", goes to the null rule or to
                        // Convert.
                        if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
                        {
                            cell.Value = (sbyte)(cellValue.Equals("true") ? 1 : 0);
                        }
                        else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                        {
                            // Blank text, or text equal to the column's NullTextResolved, becomes
                            // null only when AllowNull is set. Otherwise "" goes to
                            // Convert.ToSByte, which throws FormatException, so the cell gets 0
                            // and the method returns false.
                            cell.Value = null;
                        }
                        else
                        {
                            // Parses with the culture passed in, not the page culture, so number
                            // formats from the client are read the same way on every request. For
                            // example "-129" is out of the SByte range and throws
                            // OverflowException.
                            cell.Value = System.Convert.ToSByte(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        // Each of the four caught exception types resets the cell to zero of the
                        // column type and reports failure. Parsing the literal "0" produces that
                        // zero.
                        cell.Value = SByte.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = SByte.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = SByte.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = SByte.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    // A successful conversion falls through to the drop-down matching after the
                    // switch.
                    break;
                }
                // System.Int16
                case 1:
                {
                    // The Int16 case follows the same three-way rule as SByte: checkbox literal,
                    // then null rule, then culture-aware conversion with zero on failure.
                    try
                    {
                        if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
                        {
                            cell.Value = (Int16)(cellValue.Equals("true") ? 1 : 0);
                        } 
                        else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                        {
                            cell.Value = null;
                        }
                        else
                        {
                            cell.Value = System.Convert.ToInt16(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Int16.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Int16.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Int16.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Int16.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Int32
                case 2:                    
                {
                    try
                    {
                        if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
                        {
                            // The int is stored without a cast because it already is Int32; the
                            // other numeric cases cast so the stored object matches the column
                            // type.
                            cell.Value = (cellValue.Equals("true") ? 1 : 0);
                        }                        
                        else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                        {
                            cell.Value = null;
                        }
                        else
                        {
                            // For example "3000000000" exceeds Int32.MaxValue and throws
                            // OverflowException, and "12.5" throws FormatException; both leave 0
                            // and return false.
                            cell.Value = System.Convert.ToInt32(cellValue, usCulture);

                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Int32.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Int32.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Int32.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Int32.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Int64
                case 3:
                {
                    // The Int64 case has the same rules; only the target type and the zero
                    // fallback differ.
                    try
                    {
						if(cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
							cell.Value = (Int64)(cellValue.Equals("true") ? 1 : 0);
						}                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }       
                        else
                        {
                            cell.Value = System.Convert.ToInt64(cellValue, usCulture);
                        }                   
                
                    }
                    catch (FormatException)
                    {
                        cell.Value = Int64.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Int64.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Int64.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Int64.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Byte
                case 4:
                {
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            cell.Value = (Byte)(cellValue.Equals("true") ? 1 : 0); 
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // Unsigned targets reject negative text: "-1" throws
                            // OverflowException, and "256" does as well for Byte, leaving 0.
                            cell.Value = System.Convert.ToByte(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Byte.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Byte.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Byte.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Byte.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.UInt16
                case 5:
                {
                    // The UInt16 case repeats the unsigned rule: any negative posted number fails
                    // with OverflowException and stores 0.
                    try
                    {
                        if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
                        {
                            cell.Value = (UInt16)(cellValue.Equals("true") ? 1 : 0);
                        }
                        else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                        {
                            cell.Value = null;
                        }
                        else
                        {
                            cell.Value = System.Convert.ToUInt16(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = UInt16.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = UInt16.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = UInt16.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = UInt16.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.UInt32
                case 6:
                {
                    // The UInt32 case has the same rules as the other unsigned integer cases.
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            cell.Value = (UInt32)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            cell.Value = System.Convert.ToUInt32(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = UInt32.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = UInt32.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = UInt32.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = UInt32.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.UInt64
                case 7:
                {
                    // The UInt64 case has the same rules; a checkbox "true" is stored as
                    // (UInt64)1.
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            cell.Value = (UInt64)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            cell.Value = System.Convert.ToUInt64(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = UInt64.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = UInt64.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = UInt64.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = UInt64.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Single
                case 8:
                {
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            // For floating-point columns the checkbox literal still becomes 1 or
                            // 0, converted from the int result of the conditional.
                            cell.Value = (Single)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // Fractional text is read with the supplied culture's decimal
                            // separator; on failure the cell gets 0.
                            cell.Value = System.Convert.ToSingle(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Single.Parse("0.0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Single.Parse("0.0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Single.Parse("0.0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Single.Parse("0.0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Double
                case 9:
                {
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            cell.Value = (Double)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // The Double case has the same rules as Single, with a Double result
                            // and fallback.
                            cell.Value = System.Convert.ToDouble(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Double.Parse("0.0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Double.Parse("0.0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Double.Parse("0.0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Double.Parse("0.0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Decimal
                case 10:
                {
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            cell.Value = (Decimal)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // The Decimal case has the same rules, and a Decimal zero is the
                            // fallback on any of the four exceptions.
                            cell.Value = System.Convert.ToDecimal(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = Decimal.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Decimal.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Decimal.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Decimal.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.Boolean
                case 11:                    
                {
                    // Boolean columns have no checkbox branch. Convert.ToBoolean already accepts
                    // "true" and "false" in any letter case, so a checkbox literal converts
                    // directly.
                    try
                    {
						if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // Convert.ToBoolean ignores the culture and accepts only the words
                            // true or false. For example "1" or "yes" throws FormatException, so
                            // the cell becomes false and the method returns false.
                            cell.Value = System.Convert.ToBoolean(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        cell.Value = false;
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = false;
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = false;
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = false;
                        return false;
                    }
                    finally
                    {
                    }
                       
                    break;        
                }
                // System.Char
                case 12:
                { 
                    try
                    {
						if (cell.Column.Type == ColumnType.CheckBox && (cellValue.Equals("true") || cellValue.Equals("false")))
						{
                            // The checkbox literal becomes the character with code 1 or 0, not the
                            // digit characters '1' or '0'.
                            cell.Value = (System.Char)(cellValue.Equals("true") ? 1 : 0);
                        }                        
						else if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
						{
                            cell.Value = null;
                        }
                        else
                        {
                            // Convert.ToChar needs text of exactly one character. "ab" throws
                            // FormatException, and so does "" when AllowNull is off.
                            cell.Value = System.Convert.ToChar(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        // The fallback here is the digit character '0', which differs from the
                        // code-0 character the checkbox branch stores for "false".
                        cell.Value = Char.Parse("0");
                        return false;
                    }
                    catch (OverflowException)
                    {
                        cell.Value = Char.Parse("0");
                        return false;
                    }
                    catch (ArgumentException)
                    {
                        cell.Value = Char.Parse("0");
                        return false;
                    }
                    catch (InvalidCastException)
                    {
                        cell.Value = Char.Parse("0");
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // System.DateTime
                case 13:
                { 
                    // DateTime columns have no checkbox branch; text goes through the null rule or
                    // DateTime.Parse with the supplied culture.
                    try
                    {
                        if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                        {
                            cell.Value = null;
                        }
                        else
                        {
                            cell.Value = System.DateTime.Parse(cellValue, usCulture);
                        }
                    }
                    catch (FormatException)
                    {
                        // Only FormatException is handled here, and unlike the other cases the
                        // cell keeps its previous value instead of being reset.
                        return false;
                    }
                    finally
                    {
                    }
                    break;
                }
                // Types without a table entry are not parsed here. Non-null text is assigned
                // through the cell's Text after the column's ConvertFromBrowserFriendly, not
                // through Value.
                default:
                {
                    
                    if ((cellValue == null || cellValue.Length == 0 || cellValue == cell.Column.NullTextResolved) && cell.Column.AllowNull)
                    {
                        cell.Value = null;
                    }
                    else
                    {
                        cell.Text = cell.Column.ConvertFromBrowserFriendly(cellValue);
                    }

                    break;
                }
            }

            // For drop-down columns that have value list items, the stored value is replaced by
            // the matching item's own DataValue object. This holds even when the posted text
            // converted to an equal value of another type.
            if (cell.Column.Type == ColumnType.DropDownList && cell.Column.ValueList != null && cell.Column.ValueList.ValueListItems.Count > 0)
            {
                for (int k = 0; k < cell.Column.ValueList.ValueListItems.Count; k++)
                {
                    if (cell.Column.ValueList.ValueListItems[k].DataValue != null)
                    {
                        // An item matches when the list displays data values and the item's
                        // DataValue text equals cell.Text, or when its text equals the text of
                        // cell.Value. For example a value of 3 matches an item whose DataValue
                        // prints as "3".
                        if ((cell.Column.ValueList.DisplayStyle == ValueListDisplayStyle.DataValue && cell.Column.ValueList.ValueListItems[k].DataValue.ToString() == cell.Text) ||
                            (cell.Value != null && cell.Column.ValueList.ValueListItems[k].DataValue.ToString() == cell.Value.ToString()))
                        {
                            // Only the first matching item is used; when no item matches, the
                            // converted value stays as it is.
                            cell.Value = cell.Column.ValueList.ValueListItems[k].DataValue;
                            break;
                        }
                    }
                }
            }

            // Reached after a successful conversion; every failure path returned false before the
            // value list step.
            return true;
        }

        #endregion Private Methodes

        #region Internal Methods

        /// <summary>
        /// Applies posted row expand and collapse states. attrList is a ';'-separated list of
        /// section names to act on, and only the ExpandedRows and CollapsedRows sections have an
        /// effect. Nothing happens without posted XML, with an empty list, or while
        /// bInsidePageChange is set.
        /// </summary>
        internal void ApplyPostBackAttribute(string attrList)
        {
            if (_valueXml == null || _valueXml.ChildNodes.Count == 0 || attrList == null || attrList.Length == 0 || bInsidePageChange)
                return;

            // For example "ExpandedRows;CollapsedRows" handles both sections. A name in the list
            // with no matching section in the XML is ignored.
            string[] attrs = attrList.Split(new char[] { ';' });

            // The sections are the children of the posted document's first child; each section's
            // own children name individual rows.
            XmlNodeList valueXmlNodeCollection = _valueXml.ChildNodes[0].ChildNodes;
            for (int j = 0; j < valueXmlNodeCollection.Count; j++)
            {
                XmlNode globalNode = valueXmlNodeCollection[j];

                for (int i = 0; i < attrs.Length; i++)
                {
                    if (globalNode.Name == attrs[i])
                    {
                        switch (attrs[i])
                        {
                            // <ExpandedRows/CollapsedRows>
                            case "ExpandedRows":
                            case "CollapsedRows":
                                
                                XmlNodeList expandedRowsNodes = globalNode.ChildNodes;
                                for (int j1 = 0; j1 < expandedRowsNodes.Count; j1++)
                                {
                                    
                                    string[] rowPath = ExtractRowPath(expandedRowsNodes[j1].Name + (expandedRowsNodes[j1].Attributes["level"] != null ? "\u0005" + expandedRowsNodes[j1].Attributes["level"].Value : ""));
                                    // No page offset is added here beyond what ExtractRowPath applies: without internal
                                    // rows management the grid holds only the current page's rows.
                                    int index = int.Parse(rowPath[0]);

                                    // The first index selects a top-level row, and each later
                                    // index selects a child of the row reached so far. A missing
                                    // row at any step stops the walk and the entry is skipped.
                                    UltraGridRow row = lo.Rows[index];
                                    if (row != null)
                                    {
                                        for (int k = 1; k < rowPath.Length; k++)
                                        {
                                            row = row.Rows[int.Parse(rowPath[k])];
                                            if (row == null)
                                            {
                                                break;
                                            }
                                        }
                                        if (row != null)
                                        {
                                            // The same loop serves both sections, so the section
                                            // name decides the direction of the change.
                                            if (attrs[i].Equals ("ExpandedRows"))
                                            {
                                                // The row is expanded only if it is still collapsed
                                                // and OnExpandRow returns false. As with the delete
                                                // and add events below, a true return is treated as
                                                // a cancel and the row is left unchanged.
                                                if (!row.Expanded && !OnExpandRow(row))
                                                {
                                                    row.Expanded = true;
                                                }
                                            }
                                            else
                                            {
                                                // The row is collapsed only if it is currently
                                                // expanded and OnCollapseRow does not return true.
                                                if (row.Expanded && !OnCollapseRow(row))
                                                {
                                                    row.Expanded = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // </ExpandedRows/CollapsedRows>
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a posted ChangedCells entry for the given column and returns the cell with its
        /// posted text. With cell null it returns the first such entry. With a cell it skips
        /// entries up to and including that cell's entry and returns the next one in the same
        /// column, so passing back the previous result walks through the column's changes. For
        /// example, with entries A (column X), B (column Y), C (column X): null gives A, A gives C,
        /// and C gives null.
        /// </summary>
        internal ChangedCellPair GetChangedPostBackValue(UltraGridColumn column, UltraGridCell cell)
        {
            if (_valueXml == null || _valueXml.ChildNodes.Count == 0)
                return null;

            // Sections other than ChangedCells are skipped by the default branch.
            XmlNodeList valueXmlNodeCollection = _valueXml.ChildNodes[0].ChildNodes;
            for (int j = 0; j < valueXmlNodeCollection.Count; j++)
            {
                XmlNode globalNode = valueXmlNodeCollection[j];

                switch (globalNode.Name)
                {
                    case "ChangedCells":
                        XmlNodeList cellsNodeCollection = globalNode.ChildNodes;
                        
                
                        for (int j1 = 0; j1 < cellsNodeCollection.Count; j1++)
                        {
                            // In a cell id, every index but the last is a row path and the last
                            // index is the cell's position within that row.
                            string[] rp = ExtractRowPath(cellsNodeCollection[j1].Name + (cellsNodeCollection[j1].Attributes["level"] != null ? "\u0005" + cellsNodeCollection[j1].Attributes["level"].Value : ""));
                            int index = int.Parse(rp[0]);
                            UltraGridRow row = lo.Rows[index];
                            if (row != null)
                            {
                                // The loop stops one short of the end because the last path
                                // element is a cell index, not a child row index.
                                for (int k = 1; k < rp.Length - 1; k++)
                                {
                                    row = row.Rows[int.Parse(rp[k])];
                                    if (row == null)
                                    {
                                        break;
                                    }
                                }
                                if (row != null)
                                {
                                    UltraGridCell updCell = row.Cells[int.Parse(rp[rp.Length - 1])];
                                    if (updCell == null)
                                    {
                                        // When the indexed cell does not exist, the break leaves
                                        // the loop over ChangedCells, so entries after it are not
                                        // examined.
                                        break;
                                    }

                                    if (updCell.Column == column)
                                    {
                                        // When this entry is the cell passed in, cell is cleared
                                        // so the next entry found in the same column is returned.
                                        // If the passed cell never appears, the method returns
                                        // null.
                                        if ((cell == null) || (cell == updCell))
                                        {
                                            if (cell != null)
                                            {
                                                cell = null;
                                            }
                                            else
                                            {
                                                // An entry without a value attribute is reported
                                                // with empty text, which SetCellValue treats as a
                                                // null candidate.
                                                string updCellValue = "";
                                                if (cellsNodeCollection[j1].Attributes["value"] != null)
                                                {
                                                    updCellValue = cellsNodeCollection[j1].Attributes["value"].Value;
                                                }
                                                return new ChangedCellPair(updCell, updCellValue);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                        
                    default:
                        break;
                }
            }
            return null;
        }

        private string[] ExtractRowPath(string rowValue)
        {
            string[] rp;
            string[] p = rowValue.Split(new char[] { '\u0005' });
            if (p.Length > 1)
            {
                // The level part lists indexes joined by '_', for example "2_0_5" gives
                // ["2","0","5"].
                rp = p[1].Split(new char[] { '_' });
                if (lo.Pager.AllowPaging && lo.EnableInternalRowsManagement && !lo.Pager.AllowCustomPaging && lo.Pager.CurrentPageIndex > 1)
                {
                    // With internal row management on, the first index counts from the start of
                    // the current page, so it is shifted by the earlier pages. For example, page 3
                    // with PageSize 20 turns "5" into 5 + 2 * 20 = 45. Page 1 needs no shift,
                    // which is why the check is for pages above 1.
                    rp[0] = (int.Parse(rp[0]) + (lo.Pager.CurrentPageIndex - 1) * lo.Pager.PageSize).ToString();
                }
            }
            else
            {
                // Without a level part, the name is split against the grid's name; the first two
                // parts are not indexes and are dropped below.
                rp = SplitName(p[0], lo.Name, new char[] { '_' });
                if (rp.Length < 3)
                {
                    return null;
                }
                else
                {
                    // Copies every part after the first two, so a four-part result keeps its last
                    // two parts as the path.
                    string[] rp1 = new string[rp.Length - 2];
                    for (int j = 0, m = rp1.Length; j < m; j++)
                    {
                        rp1[j] = rp[j + 2];
                    }
                    rp = rp1;
                }
            }
            return rp;
        }

        #endregion Internal Methods

        #region IUltraGrid
        /// <summary>
        /// Calculates the UltraGridRow object representing the specified row in the specified parent row.
        /// </summary>
        /// <param name="rp">The path of row indexes leading to the row.</param>
        /// <param name="fParent">A boolean value that specifies whether to return the UltraGridRow for the row represented by the path specified in parameter rp (fParent = false), or to return the UltraGridRow object representing the parent of the row referenced by the path in rp (fParent = true).</param>
        /// <returns>A <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow">UltraGridRow</see> object representing the row.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public UltraGridRow ResolveRowPath(string[] rp, bool fParent)
        {
            // The path is kept in the shared rowPath field, which ApplyPendingInsertion reads. The
            // same array is then adjusted in place below, so the caller's array also changes.
            rowPath = rp;
            // addedRowsLevels holds pairs: a '_'-joined path string followed by its row. A path
            // equal to one of these returns that row directly, before any deletion adjustment.
            for (int j = 0; j < addedRowsLevels.Count; j = j + 2)
            {
                if ((string)addedRowsLevels[j] == string.Join("_", rowPath))
                {
                    return (UltraGridRow)addedRowsLevels[j + 1];
                }
            }
            // For every recorded deletion whose path has the same depth, a last index at or past
            // the deleted one is lowered by one. Only the depth and the last index are compared,
            // not the parent indexes. For example, path [1,4] with deletions [0,2] and [0,3]
            // becomes [1,3] and then [1,2].
            for (int l = 0; l < deletedRowsLevels.Count; l++)
            {
                string[] dp = (string[])deletedRowsLevels[l];
                if (rowPath.Length == dp.Length)
                {
                    int m = int.Parse(rowPath[rowPath.Length - 1]);
                    int n = int.Parse(dp[dp.Length - 1]);
                    if (m >= n && m > 0)
                    {
                        rowPath[rowPath.Length - 1] = (m - 1).ToString();
                    }
                }
            }

            int steps = rowPath.Length;
            // With no top-level rows, a path deeper than one level cannot resolve and null is
            // returned.
            if (lo.Rows.Count == 0 && steps > 1)
            {
                return null;
            }

            int p = int.Parse(rowPath[0]);

            UltraGridRow ret = null;
            // For a one-step path with fParent set there is no parent row, so ret stays null and
            // is returned as null.
            if ((steps > 1) || (!fParent))
            {
                ret = lo.Rows[p];
            }
            // The walk stops one step early when fParent is set. For example [2,0,5] with fParent
            // true returns lo.Rows[2].Rows[0], the parent of row 5; with fParent false it
            // continues to that row's Rows[5].
            for (int j = 1, m = steps - (fParent ? 1 : 0); j < m; j++)
            {
                if (ret == null)
                    break;
                ret = ret.Rows[int.Parse(rowPath[j])];
            }
            return ret;
        }

        /// <summary>
        /// Calculates the UltraGridRow object representing the specified row in the specified parent row.
        /// </summary>
        /// <param name="rowID">The id of the row relative to its parent row.</param>
        /// <param name="levelAttribute">The identification tag of the row whose UltraGridRow object is being calculated.</param>
        /// <param name="fParent">A boolean value that specifies whether to return the UltraGridRow for the row identified by rowID (fParent = false), or to return the UltraGridRow object representing the parent of that row (fParent = true).</param>
        /// <returns>A <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow">UltraGridRow</see> object representing the row.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public UltraGridRow ResolveRowPath(string rowID, string levelAttribute, bool fParent)
        {
            // Rebuilds the same combined id form used for posted XML entries, so both overloads
            // share one path format and the paging offset in ExtractRowPath.
            if (levelAttribute != null) rowID += "\u0005" + levelAttribute;
            return ResolveRowPath(ExtractRowPath(rowID), fParent);
        }

        /// <summary>
        /// Sorts the child nodes of a DeletedRows node so that deeper rows and rows with higher indexes come first.
        /// </summary>
        /// <param name="varAr">The node in the DeletedRows document which contains the ids of the deleted rows.</param>
        /// <returns>The sorted node, or null if the node is not a DeletedRows node.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public XmlNode SortPendingDeletions(XmlNode varAr)
        {
            if (varAr != null && varAr.Name.Equals("DeletedRows"))
            {
                XmlNodeList deletedRowNodes = varAr.ChildNodes;
                // A bubble sort over the live child list: passes repeat until one makes no swap,
                // and a list of zero or one child is returned unchanged.
                bool fChanges = true;
                while (fChanges && deletedRowNodes.Count > 1)
                {
                    fChanges = false;
                    for (int j = 0, m = deletedRowNodes.Count - 1; j < m; j++)
                    {
                        // Both neighbours are compared by their row paths, including the paging
                        // offset ExtractRowPath adds.
                        string[] rp1 = ExtractRowPath(deletedRowNodes[j].Name + (deletedRowNodes[j].Attributes["level"] != null ? "\u0005" + deletedRowNodes[j].Attributes["level"].Value : string.Empty));
                        string[] rp2 = ExtractRowPath(deletedRowNodes[j + 1].Name + (deletedRowNodes[j + 1].Attributes["level"] != null ? "\u0005" + deletedRowNodes[j + 1].Attributes["level"].Value : string.Empty));
                        // A shorter path goes after a longer one, so deeper rows come first; for
                        // example [2] moves behind [0,1].
                        if (rp1.Length < rp2.Length)
                        {
                            fChanges = true;
                            // Removing node j makes the former node j+1 appear at position j in
                            // the live list, so inserting after it swaps the two nodes.
                            XmlNode node = varAr.RemoveChild(deletedRowNodes[j]);
                            varAr.InsertAfter(node, deletedRowNodes[j]);
                        }
                        else if (rp1.Length == rp2.Length)
                        {
                            // For equal depth, the first differing index decides, and the smaller
                            // index moves back. For example [0,1] and [0,3] become [0,3] then
                            // [0,1], so removing a row first does not shift the index of a row
                            // still waiting.
                            for (int l = 0; l < rp1.Length; l++)
                            {
                                if (int.Parse(rp1[l]) < int.Parse(rp2[l]))
                                {
                                    fChanges = true;
                                    XmlNode node = varAr.RemoveChild(deletedRowNodes[j]);
                                    varAr.InsertAfter(node, deletedRowNodes[j]);
                                    break;
                                }
                                else if (int.Parse(rp1[l]) > int.Parse(rp2[l]))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A null or differently named node yields null, so callers can tell that no
                // sorting took place.
                varAr = null;
            }
            return varAr;
        }

        /// <summary>
        /// Deletes a row that is pending deletion, firing the delete events.
        /// </summary>
        /// <param name="row">The row to be deleted.</param>
        /// <returns>True if successful. Otherwise, false.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public bool ApplyPendingDeletion(UltraGridRow row)
        {
            // The previous state is saved so a cancelled deletion can restore it; the row is
            // marked Deleted before the events run, so handlers see it as deleted.
            DataChanged oldDataChanged = row.DataChanged;
            row.DataChanged = DataChanged.Deleted;
            bool fCancel = false;

            // The batch event is raised only when the first delete event was not cancelled, and
            // either one cancelling stops the removal.
            fCancel = OnDeleteRow(row, -1);
            if (!fCancel)
            {
				fCancel = OnDeleteRowBatch(row, -1);
            }
            if (!fCancel)
            {
                // Active row, active cell and selection references to the row are cleared before
                // removal, so the grid does not keep pointing at a removed row.
                if (lo.ActiveRow == row)
                {
                    lo.ActiveRow = null;
                }
                if (lo.ActiveCell != null && lo.ActiveCell.Row == row)
                {
                    lo.ActiveCell = null;
                }
                if (lo.SelectedRows.Contains(row))
                {
                    lo.SelectedRows.Remove(row);
                }
                // The row is taken out of whichever collection holds it, top-level or child.
                row.ParentCollection.Remove(row);
            }
            else
            {
                // On cancel the row stays in place and its original DataChanged state returns.
                row.DataChanged = oldDataChanged;
            }
            // Returns true only when both events allowed the deletion.
            return !fCancel;
        }

        /// <summary>
        /// Inserts a new row under the specified row, or into the grid's top level rows, firing the add events.
        /// </summary>
        /// <param name="row">The parent row of the new row, or null for the top level rows.</param>
        /// <param name="insOverride">Forces the new row to be inserted at insIndex instead of being added at the end.</param>
        /// <param name="insIndex">The index position for the insert (insert before this position), or -1 for the index of the row parameter.</param>
        /// <returns>An <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow">UltraGridRow</see> object representing the row.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public UltraGridRow ApplyPendingInsertion(UltraGridRow row, bool insOverride, int insIndex)
        {
            // Picks the target collection: top-level rows when row is null, or when a paged
            // top-level row lies past the current page. Otherwise the new row goes into row's
            // children, and row is expanded first.
            RowsCollection rows;
            bool fInsertOutside = false;
            if (row == null)
            {
                rows = lo.Rows;
            }
            else if (lo.Pager.AllowPaging)
            {
                // The test needs the last ResolveRowPath call to have produced a one-step path.
                // With internal row management, page 2 and PageSize 10, rows past index 19 count
                // as outside; without it, rows past index 9 do, since only the current page is
                // held.
                fInsertOutside = row.Band.Index == 0 && rowPath != null && rowPath.Length == 1 &&
                    (lo.EnableInternalRowsManagement && row.Index > lo.Pager.CurrentPageIndex * lo.Pager.PageSize - 1 ||
                    !lo.EnableInternalRowsManagement && row.Index > lo.Pager.PageSize - 1);
                if (fInsertOutside)
                {
                    rows = lo.Rows;
                }
                else
                {
                    row.Expanded = true;
                    rows = row.Rows;
                }
            }
            else
            {
                row.Expanded = true;
                rows = row.Rows;
            }
            // The new row is built on the server with one cell per column of the target band, and
            // each cell starts at its column's default value.
            UltraGridRow serverRow = new UltraGridRow(lo.IsTrackingViewState);
            // The parent collection is set before the band and cells are set up below, which read
            // the target band through rows.
            serverRow.setParentCollection(rows);
            try
            {
				// Every band except the last gets a child band, so the new row can hold children
				// of the next band.
				if (rows.Band.Index < lo.Bands.Count - 1)
                {
                    serverRow.Rows.Band = lo.Bands[rows.Band.Index + 1];
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException while reading the bands becomes an
                // InvalidOperationException with a localized message that includes the band count.
                throw new InvalidOperationException(string.Format(SR.GetString("LE_InsertIntoNullBand"), SR.GetString ("Band"), lo.Bands.Count));
            }
            for (int j = 0, m = rows.Band.Columns.Count; j < m; j++)
            {
                UltraGridCell serverCell = new UltraGridCell();
                serverRow.Cells.Add(serverCell);
                serverCell.Value = serverCell.Column.DefaultValue;
                // Every default cell is flagged as changed, along with the row itself below, so
                // the new values are treated as pending data.
                serverCell.DataChanged = true;
            }
            serverRow.DataChanged = DataChanged.Added;

            // Positional insert is used when the row lies outside the page or insOverride is set.
            // An insIndex of -1 inserts before row's own index; otherwise the row is added at the
            // end of the collection.
            if ((fInsertOutside && row != null) || insOverride)
            {
                rows.Insert(insIndex == -1 ? row.Index : insIndex, serverRow);
            }
            else
            {
                rows.Add(serverRow, true, false);
            }
            bool fCancel = false;

            // The index is taken before the events run, so a later check can tell whether the
            // handlers changed what sits at that position.
            int newIndex = serverRow.Index;
            fCancel = OnAddRow(serverRow);
            if (!fCancel)
            {				
				fCancel = OnAddRowBatch(serverRow);
			}
            // Either event can cancel, in which case the new row is removed again and null is
            // returned.
            if (fCancel)
            {
                rows.Remove(serverRow);
                serverRow = null;
            }
            else if (rows[newIndex] != serverRow)
            {
                // When a different row now sits at the saved index, the cached path-to-row pairs
                // may point at wrong rows, so they are cleared and the row at that index is
                // returned instead.
                addedRowsLevels.Clear();
                serverRow = rows[newIndex];
            }

            return serverRow;
        }
        #endregion IUltraGrid
    }
}
