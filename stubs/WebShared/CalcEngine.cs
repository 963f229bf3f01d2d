// Stand-in for the calculation-engine interfaces of the maker's library
// (Infragistics.WebUI.CalcEngine) that the grid takes part in: the calc manager a page may hold,
// the participant and reference contracts, and the dirty-value notification. Only the members
// the web controls call are declared.
using System;

namespace Infragistics.WebUI.CalcEngine
{
	/// <summary>
	/// An object of the calc network a formula can read or write.
	/// </summary>
	public interface IUltraCalcReference
	{
	}

	/// <summary>
	/// Something the designer can pick formulas for.
	/// </summary>
	public interface IFormulaProvider
	{
	}

	/// <summary>
	/// A control that registers its references with a calc manager.
	/// </summary>
	public interface IUltraCalcParticipant
	{
		void RecreateReference();
		IUltraCalcManager CalcManager { get; set; }
		IUltraCalcReference RootReference { get; }
		bool SuppressCalcSettings { get; }
		ReferenceNode GetDesignerReferences(IFormulaProvider formulaProvider);
	}

	public delegate void UltraCalcReferenceEventHandler(object sender, UltraCalcReferenceEventArgs e);

	/// <summary>
	/// The calc manager control of a page.
	/// </summary>
	public interface IUltraCalcManager
	{
		event UltraCalcReferenceEventHandler CalcEngineDirtyValue;
		void AddParticipant(IUltraCalcParticipant participant);
		void RemoveParticipant(IUltraCalcParticipant participant);
		void AddReference(IUltraCalcReference reference);
		void RemoveReference(IUltraCalcReference reference);
		void EnsureCalculated(IUltraCalcReference reference, bool wait);
	}

	public class UltraCalcReferenceEventArgs : EventArgs
	{
		private IUltraCalcReference reference;

		public UltraCalcReferenceEventArgs(IUltraCalcReference reference)
		{
			this.reference = reference;
		}

		public IUltraCalcReference Reference
		{
			get { return this.reference; }
		}
	}

	/// <summary>
	/// A reference used without its anchor; it wraps the real reference.
	/// </summary>
	public class RefUnAnchored : IUltraCalcReference
	{
		private IUltraCalcReference wrappedReference;

		public RefUnAnchored(IUltraCalcReference wrappedReference)
		{
			this.wrappedReference = wrappedReference;
		}

		public IUltraCalcReference WrappedReference
		{
			get { return this.wrappedReference; }
		}
	}

	/// <summary>
	/// A node of the reference tree a participant shows in the formula designer.
	/// </summary>
	public class ReferenceNode
	{
		public IUltraCalcReference Reference;
		public ReferenceNode[] ChildReferences;
	}
}
