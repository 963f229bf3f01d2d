// Stand-in for the interfaces of the maker's shared web library that the web controls implement
// (Infragistics.WebUI, Infragistics.WebUI.Shared, Infragistics.WebUI.Design), the design-time
// attributes and editors they carry and the cursor names of their styles. Only the members the
// controls call are declared.
using System;
using System.ComponentModel;

namespace Infragistics.WebUI
{
	/// <summary>
	/// A control that takes pluggable renderer factories (such as a page navigation bar).
	/// </summary>
	public interface IPlugInConsumer
	{
		void AddFactory(IPlugInFactory factoryImpl);
		void RemoveFactory(IPlugInFactory factoryImpl);
	}

	/// <summary>
	/// A factory plugged into an IPlugInConsumer.
	/// </summary>
	public interface IPlugInFactory
	{
	}

	/// <summary>
	/// Design time: a control whose plugged-in navigation bar can be selected for editing.
	/// </summary>
	public interface ICanEditNavBar
	{
		bool IsNavBarEditable { get; }
		void EditNavBar();
	}
}

namespace Infragistics.WebUI.Shared
{
	/// <summary>
	/// A control that can serve as the editor of a grid column and render values in its cells.
	/// </summary>
	public interface IProvidesEmbeddableEditor
	{
		string EditorID { get; }
		string EditorClientID { get; }
		bool CanEditType(Type type);
		bool CanRenderType(Type type);
		string RenderValue(object value);
	}

	/// <summary>
	/// The mouse cursor a style shows; NotSet writes no cursor.
	/// </summary>
	public enum Cursors
	{
		NotSet,
		Hand
	}
}

namespace Infragistics.WebUI.Design
{
	/// <summary>
	/// Design time: the control's client-side event list and the name scripts address it by.
	/// </summary>
	public interface IGetClientSideEvents
	{
		object GetClientSideEvents();
		string GetClientSideControlName();
	}

	/// <summary>
	/// Design time: the HTML a designer shows for the control.
	/// </summary>
	public interface IProvideDesignTimeHtml
	{
		string GetDesignTimeHtml();
	}

	/// <summary>
	/// Design time: a control whose drop-down part the designer can show or hide.
	/// </summary>
	public interface ICanDropDown
	{
		bool DropDownVisible { get; set; }
	}

	/// <summary>
	/// Design time: the editor of image and file path properties; it picks a file.
	/// </summary>
	public class FilePathUIEditor : System.Windows.Forms.Design.FileNameEditor
	{
	}

	/// <summary>
	/// The XML namespace the designer's markup completion uses for the control's tags.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class IntellisenseTargetNamespaceAttribute : Attribute
	{
		private string targetNamespace;

		public IntellisenseTargetNamespaceAttribute(string targetNamespace)
		{
			this.targetNamespace = targetNamespace;
		}

		public string TargetNamespace
		{
			get { return this.targetNamespace; }
		}
	}

	/// <summary>
	/// The argument list the client-side event editor writes into a new handler function.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ClientSideEventArgumentsAttribute : Attribute
	{
		private string arguments;

		public ClientSideEventArgumentsAttribute(string arguments)
		{
			this.arguments = arguments;
		}

		public string Arguments
		{
			get { return this.arguments; }
		}
	}

	/// <summary>
	/// Whether the designer switches to the design view after editing the property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SwitchToDesignViewAttribute : Attribute
	{
		private bool switchToDesignView;

		public SwitchToDesignViewAttribute(bool switchToDesignView)
		{
			this.switchToDesignView = switchToDesignView;
		}

		public bool SwitchToDesignView
		{
			get { return this.switchToDesignView; }
		}
	}
}
