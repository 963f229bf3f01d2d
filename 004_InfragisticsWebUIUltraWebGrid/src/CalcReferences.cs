using System;
using Infragistics.WebUI.CalcEngine;
using Infragistics.WebUI.UltraWebGrid.UltraCalc;

namespace Infragistics.WebUI.UltraWebGrid.UltraCalc
{
	/// <summary>
	/// A reference of the calc network that points into a grid.
	/// </summary>
	public abstract class UltraWebGridRefBase : IUltraCalcReference
	{
		public abstract UltraWebGrid Grid { get; }
	}

	/// <summary>
	/// A formula of the grid. valueDirtyCounter goes up each time the calc manager reports an
	/// input of the formula changed, so a cached result older than it is stale.
	/// </summary>
	public abstract class FormulaRefBase : UltraWebGridRefBase
	{
		internal int valueDirtyCounter;
	}

	/// <summary>
	/// An object a formula writes its result into. verifiedValueDirtyCounter is the formula's
	/// counter the held result was computed at.
	/// </summary>
	public abstract class FormulaTargetRefBase : UltraWebGridRefBase
	{
		internal int verifiedValueDirtyCounter;

		internal abstract FormulaRefBase ContainingFormulaRef { get; }
	}
}

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The layout's reference: the root the grid registers with a calc manager.
	/// </summary>
	internal class GridReference : UltraWebGridRefBase
	{
		private UltraGridLayout layout;

		internal GridReference(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		public override UltraWebGrid Grid
		{
			get { return this.layout.Grid; }
		}
	}

	/// <summary>
	/// A band's reference.
	/// </summary>
	internal class BandReference : UltraWebGridRefBase
	{
		private UltraGridBand band;

		internal BandReference(UltraGridBand band)
		{
			this.band = band;
		}

		public override UltraWebGrid Grid
		{
			get { return this.band.Layout == null ? null : this.band.Layout.Grid; }
		}

		/// <summary>
		/// After regrouping, the footer formulas of the band's columns go back into the calc
		/// network, so their results are computed for the new groups.
		/// </summary>
		internal void VerifyGroupLevelFooterFormulas()
		{
			foreach (UltraGridColumn column in this.band.Columns)
				if (column.HasFooter && column.Footer.HasActiveFormula)
					column.Footer.FormulaHolder.ReAddReferenceToCalcNetwork(null);
		}
	}

	/// <summary>
	/// The formula of a column or column footer. It is active when it is set and the grid has a
	/// calc manager to compute it.
	/// </summary>
	internal class FormulaHolder : FormulaRefBase
	{
		private UltraGridColumn column;
		private string formula;

		internal FormulaHolder(UltraGridColumn column)
		{
			this.column = column;
		}

		public override UltraWebGrid Grid
		{
			get { return this.column.Band == null || this.column.Band.Layout == null ? null : this.column.Band.Layout.Grid; }
		}

		internal string Formula
		{
			get { return this.formula; }
			set { this.formula = value; }
		}

		internal bool HasActiveFormula
		{
			get { return this.formula != null && this.formula.Length > 0 && this.Grid != null && this.Grid.CalcManager != null; }
		}

		/// <summary>
		/// Takes the formula out of the manager it was registered with, and registers it with the
		/// grid's current manager when active.
		/// </summary>
		internal void ReAddReferenceToCalcNetwork(IUltraCalcManager oldCalcManager)
		{
			if (oldCalcManager != null)
				oldCalcManager.RemoveReference(this);
			if (this.HasActiveFormula)
			{
				this.Grid.CalcManager.RemoveReference(this);
				this.Grid.CalcManager.AddReference(this);
			}
		}
	}
}
