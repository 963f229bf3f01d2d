/*
 * Event data carrying only the reason a value changed, read through Reason;
 * DefaultTreeTableCellEditor ends an edit on a ValueChanged notification only when that reason is
 * Validated.
 */
using System;
using System.Windows.Forms;
using ILOG.Views;

namespace ILOG.Views.Windows.Forms
{
	///<include file="Windows/Forms/ValueChangedEventArgs.xml"
	///path="ValueChangedEventArgs/Class/*"/>
	public class ValueChangedEventArgs : EventArgs 
	{
		private ValueChangedReason _reason;

		///<include file="Windows/Forms/ValueChangedEventArgs.xml"
		///path="ValueChangedEventArgs/Class/Constructor[@name='ValueChangedEventArgs-ValueChangedReason']/*"/>
		public ValueChangedEventArgs(ValueChangedReason reason)
		{
			_reason = reason;
		}

		///<include file="Windows/Forms/ValueChangedEventArgs.xml"
		///path="ValueChangedEventArgs/Class/Property[@name='Reason']/*"/>
		public ValueChangedReason Reason
		{
			get {return _reason;}
		}
	}
}
