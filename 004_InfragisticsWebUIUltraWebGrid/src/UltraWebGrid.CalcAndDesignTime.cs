/*
 * Provides a view-state-backed string item and part of the grid control: post-back change
 * handling, export, style resolution, calc-manager hookup, design-time HTML and nav bar editing,
 * plus a collection that yields a fixed number of null items. Assigning CalcManager unregisters
 * from the old manager and, once the grid is initialized, registers with the new one by hooking
 * the manager's dirty-value event to OnCalcReferenceDirtied, which bumps the dirty counters on
 * this grid's formula references. GetDesignTimeHtml adds placeholder rows, cells and columns when
 * data is missing, renders the layout into a memory stream and then removes the placeholders it
 * added. InitializeStyles supplies default design-time styles the first time the layout has no
 * version.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using WebControls = System.Web.UI.WebControls;
using System.IO;
using System.Security.Permissions;

using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;

#pragma warning disable 0162, 0168

namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// ValidatorItem
    /// </summary>
    public class ValidatorItem : IStateManager
    {
		#region Private Fields
		
		/// <summary>
		/// Set once TrackViewState runs; the ViewState getter reads it so that a bag created later
		/// still starts tracking.
		/// </summary>
		private bool		 _isTrackingViewState;
		/// <summary>
		/// Created lazily by the ViewState getter; null until first use, which SaveViewState and
		/// SetDirty treat as nothing to save.
		/// </summary>
		private StateBag	 _viewState;

		#endregion
		
		/// <summary>
		/// Leaves Value unset, so Value returns null and ToString returns "".
		/// </summary>
		public ValidatorItem() {}

		/// <summary>
		/// ValidatorItem
		/// </summary>
		public ValidatorItem( string v )
		{
			// Writing through ViewState creates the bag on first use; if tracking is already on,
			// the entry is recorded as changed and is saved.
			Value = v;
		}


		#region Public (virtual)

		/// <summary>
		/// Value
		/// </summary>
		public string Value
		{
			get
			{
				// A missing key yields null; the cast assumes only strings are stored under
				// "Value".
				string dVal = (string)ViewState[ "Value" ];
				return( null != dVal ? dVal : null );
			}
			set
			{
				ViewState[ "Value" ] =value;
			}
		}
		/// <summary>
		/// ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Maps a missing value to "" where Value returns null, e.g. new
			// ValidatorItem().ToString() gives "" while Value is null.
			return this.ViewState["Value"] == null ? "" : (string)this.ViewState["Value"];
		}

		#endregion Public (virtual)

		#region IStateManager

		#region Protected

		/// <summary>
		/// ViewState
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// The bag may be created after TrackViewState has run, which only set the flag, so
				// tracking must be started here.
				if (_viewState == null)
				{
					_viewState = new StateBag();
					if (_isTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		/// <summary>
		/// LoadViewState
		/// </summary>
		protected virtual void LoadViewState(object savedState)
		{
			// Null means SaveViewState found nothing to save; current values stay as they are.
			if (savedState == null)
			{
				return;
			}
			object[] o = null;
			o = (object []) savedState;
			
			// The format must match SaveViewState: a one-element array holding the bag's state.
			// Other lengths are rejected, and a non-array makes the cast throw.
			if (o.Length != 1)
			{
				throw new ArgumentException("Invalid ViewState");
			}
			if (o[0] != null)
			{
				((IStateManager)this.ViewState).LoadViewState(o[0]);
			}
		}

		/// <summary>
		/// SaveViewState
		/// </summary>
		protected virtual object SaveViewState()
		{
			// Returns null when the bag was never created or has no changes, so nothing is stored
			// for this item.
			object baseState = null;
			if (_viewState != null)
			{
				baseState = ((IStateManager)_viewState).SaveViewState();
			}
			if (baseState != null)
			{
				return new Object[] { baseState };
			}
			return null;
		}

		/// <summary>
		/// TrackViewState
		/// </summary>
		protected virtual void TrackViewState()
		{
			// The flag is set first so a bag created later by the ViewState getter also begins
			// tracking.
			_isTrackingViewState = true;
			if (_viewState != null)
			{
				((IStateManager)_viewState).TrackViewState();
			}
		}

		#endregion Protected


		#region Implements

		/// <summary>
		/// The explicit interface members forward to the protected virtual methods, so derived
		/// classes change behaviour by overriding those.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{ 
			get{return _isTrackingViewState;} 
		}

		void IStateManager.LoadViewState(object savedState)
		{
			LoadViewState(savedState);
		}

		object IStateManager.SaveViewState() 
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState() 
		{
			TrackViewState();
		}

		#endregion Implements
		
		/// <summary>
        /// Sets the dirty.
        /// </summary>
		internal void SetDirty()
        {
            // Marks every stored key dirty so the next SaveViewState includes all values, not only
            // those changed since tracking began; does nothing if the bag was never created.
            if (_viewState != null)
            {
                ICollection keys = _viewState.Keys;
                foreach(string key in keys)
                {
                    _viewState.SetItemDirty(key, true);
                }
            }
        }

		#endregion IStateManager
    }

	public partial class UltraWebGrid : BaseDataList, IPostBackDataHandler, IPostBackEventHandler,
		IUltraLicensedComponent, INamingContainer,
		Infragistics.WebUI.Design.IGetClientSideEvents, IPlugInConsumer, Infragistics.WebUI.Design.IProvideDesignTimeHtml,
		ICanEditNavBar, Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization,
		CalcEngine.IUltraCalcParticipant, IResolveStyles
	{
        /// <summary>
        /// Calls the three-argument overload with false and -1 and turns an
        /// InvalidOperationException into a null result, so callers must check for null; other
        /// exceptions still propagate.
        /// </summary>
        private UltraGridRow ApplyPendingInsertion(UltraGridRow row)
        {
            try
            {
                return this.ApplyPendingInsertion(row, false, -1);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        #region IPostBackDataHandler implementation (Error Checking)

        /// <summary>
        /// A notification for the event of change to a DataItem field
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
        {
            // State changes are applied first; then column, cell and row selection events are
            // raised in that order, and a handler returning true restores the selection saved in
            // the matching old list. UpdateGrid comes last.
            ProcessChanges(lo.StateChanges, true);

            // Invoke state change events if selections have changed
            if (selColsChanged && OnSelectedColumnsChange(lo.SelectedColumns))
            {
                // If they returned true, set back to old selection
                // Clear selection
                lo.SelectedColumns.Clear();
                // Set to old
                foreach (UltraGridColumn col in oldSelCols)
                    col.Selected = true;
            }
            // A true return from the cells handler is treated as a cancel: the current cell
            // selection is cleared and each cell in oldSelCells is reselected.
            if (selCellsChanged && OnSelectedCellsChange(lo.SelectedCells))
            {
                // If they returned true, set back to old selection
                // Clear selection
                lo.SelectedCells.Clear();
                // Set to old
                foreach (UltraGridCell cell in oldSelCells)
                    cell.Selected = true;
            }
            if (selRowsChanged && OnSelectedRowsChange(lo.SelectedRows))
            {
                // If they returned true, set back to old selection
                // Clear selection
                lo.SelectedRows.Clear();
                // Set to old
                foreach (UltraGridRow row in oldSelRows)
                    row.Selected = true;
            }

            // Raised once, after all selection events, whether or not any of them restored an old
            // selection.
            if (gridUpdated == true)
            {
                OnUpdateGrid( this );
            }
        }

        #endregion

		#region Public methods

		/// <summary>
		/// Exports the contents of the grid.
		/// </summary>
		/// <param name="exporter">A IUltraGridExporter object.</param>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void Export(IUltraGridExporter exporter) 
		{
			if (exporter == null)
				throw new ArgumentNullException("exporter");


			// The exporter gets the layout and root rows first; the traversal then hands rows to
			// it, and EndExport learns whether the traversal stopped early.
			exporter.BeginExport(DisplayLayout, Rows);


			// InternalTraverseRowsHelper returning false is taken as a cancellation.
			bool cancel = !Rows.InternalTraverseRowsHelper(exporter);

			// Passes true exactly when the traversal was cancelled.
			exporter.EndExport(cancel != false);
		}

		#endregion Public methods

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GridItemStyle IResolveStyles.Resolve(UltraGridCell cell)
        {
            // Both Resolve overloads delegate to the resolver field.
            return this.resolver.Resolve(cell);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        GridItemStyle IResolveStyles.Resolve(UltraGridColumn column)
        {
            return this.resolver.Resolve(column);
        }

        StyleContext IResolveStyles.Context 
        {
            get
            {
                // Reports StyleContext.Default when there is no resolver; a value set then is
                // dropped, because the setter only forwards to an existing resolver.
                return null == this.resolver ? StyleContext.Default : this.resolver.Context;
            }
            set
            {
                if (null != this.resolver) 
                    this.resolver.Context = value;
            }
        }

        #region Calc Support

        /// <summary>
        /// Hooked to the manager's dirty-value event in RegisterWithCalcManager. An unanchored
        /// reference is unwrapped to the reference it wraps, and only grid references owned by this
        /// grid are handled.
        /// </summary>
        internal void OnCalcReferenceDirtied(object sender, CalcEngine.UltraCalcReferenceEventArgs e)
        {
            CalcEngine.IUltraCalcReference reference = e.Reference;

            if (reference is CalcEngine.RefUnAnchored)
                reference = ((CalcEngine.RefUnAnchored)reference).WrappedReference;

            // References belonging to other grids that share the same calc manager are ignored.
            if (reference is UltraCalc.UltraWebGridRefBase && this == ((UltraCalc.UltraWebGridRefBase)reference).Grid)
            {
                if (reference is UltraCalc.FormulaRefBase)
                {
                    UltraCalc.FormulaRefBase refBase = (UltraCalc.FormulaRefBase) reference;
                    // Notify that the reference has changed. If it is a FormulaRef this will cause
                    // recalc of formula next time the formula's value is requested.
                    refBase.valueDirtyCounter++;
                }
                else if (reference is UltraCalc.FormulaTargetRefBase)
                {
                    UltraCalc.FormulaTargetRefBase refBase = (UltraCalc.FormulaTargetRefBase)reference;
                    // A target with no containing formula is left unchanged; otherwise its
                    // verified counter is set one below the formula's counter, e.g. 7 gives 6, so
                    // the two no longer match.
                    UltraCalc.FormulaRefBase formulaRef = refBase.ContainingFormulaRef;
                    if ( formulaRef != null )
                        refBase.verifiedValueDirtyCounter = formulaRef.valueDirtyCounter - 1;
                }
            }
        }

        internal void RegisterWithCalcManager()
        {
            // Does nothing when already registered with the current manager. Otherwise it
            // unregisters, hooks the dirty-value event, adds the grid as participant along with
            // its root reference, and rehooks the layout.
            if (lastCalcManagerGridRegisteredTo != calcManager)
            {
                this.UnRegisterFromCalcManager();

                try
                {
                    if (this.calcManager != null)
                    {
                        this.calcManager.CalcEngineDirtyValue += new CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcReferenceDirtied);
                        this.calcManager.AddParticipant(this);

                        CalcEngine.IUltraCalcReference reference = ((CalcEngine.IUltraCalcParticipant)this).RootReference;
                        if ( reference != null )
                            this.calcManager.AddReference(reference);
                    }

                    if ( this.DisplayLayout != null ) 
                        this.DisplayLayout.RehookWithCalcManager(this.lastCalcManagerGridRegisteredTo);
                }
                finally
                {
                    // The manager is recorded even if hooking throws, so a later call with the
                    // same manager does not try again.
                    this.lastCalcManagerGridRegisteredTo = calcManager;
                }
            }
        }

        internal void UnRegisterFromCalcManager()
        {
            // Does nothing unless registered. The event is detached from the calcManager field,
            // while the reference and participant are removed from the recorded manager; the
            // record is cleared even if removal throws.
            if (lastCalcManagerGridRegisteredTo != null)
            {
                CalcEngine.IUltraCalcReference reference = ((CalcEngine.IUltraCalcParticipant)this).RootReference;
                
                try
                {
                    this.calcManager.CalcEngineDirtyValue -= new CalcEngine.UltraCalcReferenceEventHandler(this.OnCalcReferenceDirtied);
                    if ( reference != null )
                        lastCalcManagerGridRegisteredTo.RemoveReference(reference);
                    lastCalcManagerGridRegisteredTo.RemoveParticipant(this);
                }
                finally
                {
                    this.lastCalcManagerGridRegisteredTo = null;
                }
            }
        }

        /// <summary>
        /// Scans the container's direct children for a control whose type name ends with
        /// "UltraWebCalcManager" and assigns the first match through the CalcManager setter.
        /// Without a match it repeats on the parent and stops at a null container.
        /// </summary>
        private void FindCalcManagerAndRegisterWithIt(System.Web.UI.Control container)
        {
            if (container != null)
            {
                System.Web.UI.ControlCollection siblings = container.Controls;
                int count = siblings.Count;
                bool found = false;
                // The loop ends at the first match.
                for (int i = 0; i < count && !found; i++)
                { 
                    System.Web.UI.Control control = siblings[i];
                    Type type = control.GetType();
                    if (type.Name.EndsWith("UltraWebCalcManager"))
                    {
                        // The type is matched by name, so a control that does not implement the
                        // manager interface makes the as-cast assign null.
                        this.CalcManager = control as CalcEngine.IUltraCalcManager;
                        found = true;
                    }
                }

                if (!found)
                { 
                    container = container.Parent;
                    this.FindCalcManagerAndRegisterWithIt(container);
                }
            }
        }

        private void FindCalcManagerAndRegisterWithIt()
        {
            // In design mode every component in the site's container is checked with no early
            // exit, so the last match wins; at run time the search walks up from Parent.
            if (this.Site != null && this.Site.DesignMode)
            {
                // Hookup the CalcManager if dropped on the page
                // In DesignMode we cant always use the Parent defaulting to simple iteration
                // through all the child controls at the same parent-child level.
                foreach (IComponent control in this.Site.Container.Components)
                {
                    // Matches on FullName here, while the run-time search uses Name; an EndsWith
                    // test gives the same result for either.
                    if (control.GetType().FullName.EndsWith("UltraWebCalcManager"))
                    {
                        this.CalcManager = control as CalcEngine.IUltraCalcManager;
                    }
                }
            }
            else
            {
                this.FindCalcManagerAndRegisterWithIt(this.Parent);
            }
        }

        [NotifyParentProperty(true)]
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalcEngine.IUltraCalcManager CalcManager
        {
            get
            {
                return calcManager;
            }
            set
            {
                // Assigning the same manager again does nothing. The grid unregisters before the
                // field changes so UnRegisterFromCalcManager detaches from the old manager; during
                // initialization only the field is stored and registration waits.
                if ( this.calcManager != value )
                {
                    this.UnRegisterFromCalcManager();

                    calcManager = value;

                    if ( !this.Initializing )
                        RegisterWithCalcManager();
                }
            }
        }

        private bool Initializing
        {
            get
            {
                // If this is called between ctor which by default sets DisplayLayout 
                // to new instance and partly when Grid is actually initialized
                // PropertyChangeNotificationHandler_DisplayLayout that is missrouted
                // to this method causes infinite recursion.
                // When our properties will implement self-initialization this will go away.
                return !this.bInitialized;
            }
        }

        void CalcEngine.IUltraCalcParticipant.RecreateReference()
        {
            // Skipped when there is no layout or the grid is being disposed.
            if (lo != null && !this.isDisposing )
            {
                lo.RecreateCalcReference();
            }
        }

        CalcEngine.IUltraCalcReference CalcEngine.IUltraCalcParticipant.RootReference
        {
            get 
            {
                // Without a layout there is no root reference, and registration and unregistration
                // then skip adding or removing it.
                if ( this.DisplayLayout == null )
                    return null;
                return this.DisplayLayout.CalcReference;
            }
        }

        bool CalcEngine.IUltraCalcParticipant.SuppressCalcSettings
        {
            get
            {
                // Because UWC creates its descendants and sets SuppressCalcSettings to true
                // by overriding it here and checking for the actual full name.
                string name = this.GetType().FullName;
                // Returns false only for a type whose full name starts with "Infragistics.WebUI"
                // and ends with "WebCombo"; every other type, including UltraWebGrid itself,
                // returns true.
                if ( name.StartsWith("Infragistics.WebUI") && name.EndsWith("WebCombo") )
                    return false;
                return true;
            }
        }

        CalcEngine.ReferenceNode CalcEngine.IUltraCalcParticipant.GetDesignerReferences(CalcEngine.IFormulaProvider formulaProvider)
        {
            // The WebGrid is special. There are not formulas, instead of having
            // a single formula container which holds the formula and can be
            // referenced by formula-targets, WebGrid deals directly with formula targets
            // which makes it NOT possible for designer-based seletion mechanism to be
            // to the specific reference within the WebGrid. Therefore WebGrid provides
            // its own solution for selecting a portion of itself that should participate
            // in the designer.

            CalcEngine.ReferenceNode node = null;

            // The node is chosen by provider: a column or a column footer supplies its own, and
            // anything else falls back to band 0. With no bands it stays null.
            if (formulaProvider is UltraGridColumn)
            {
                // This actually is formula target provider.
                node = ((UltraGridColumn)formulaProvider).GetDesignerReferences();
            }
            else if ( formulaProvider is ColumnFooter )
            {
                // This also formula target provider.
                node = ((ColumnFooter)formulaProvider).GetDesignerReferences();
            }
            else if (this.DisplayLayout != null && this.DisplayLayout.Bands.Count > 0)
            {
                // Create reference to the grid to be checked later.
                node = UltraGridColumn.GetReferenceNode(this.DisplayLayout.Bands[0]);
            }

            // When the layout has a calc reference, the chosen node is wrapped as the only child
            // of a layout node, giving layout → node; otherwise the bare node, possibly null, is
            // returned.
            if ( node != null && this.DisplayLayout != null && this.DisplayLayout.CalcReference != null )
            { 
                // Add reference to the DisplayLayout.
                CalcEngine.ReferenceNode layoutNode = new CalcEngine.ReferenceNode();
                layoutNode.Reference = this.DisplayLayout.CalcReference;
                layoutNode.ChildReferences = new CalcEngine.ReferenceNode[] { node };
                node = layoutNode;
            }

            return node;
        }

        #endregion

        #region GetRowFromListIndex

        internal UltraGridRow GetRowFromListIndex(string index)
        {
            // The string is read as a row path by Rows.GetRowFromPath.
            return Rows.GetRowFromPath(index);
        }

        #endregion

        /// <summary>
        /// Notification method to let the designer know we have changed 
        /// render characteristics.
        /// </summary>
        internal void RaiseComponentChanged()
        {
            // The descriptor is looked up by the name "DisplayLayout" and passed on with null old
            // and new values.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(this)["DisplayLayout"];

            // If we arent really in design mode, we have no need to be here.
            // we handle this internally already.
            RaiseComponentChanged(prop, null, null);
            return;
        }
        /// <summary>
        /// RaiseComponentChanged
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        internal void RaiseComponentChanged(PropertyDescriptor prop, object oldValue, object newValue)
        {
            // In design mode, subscibe to notification
            if (this.Site == null || !this.Site.DesignMode) return;

            // Runs only with a site in design mode, telling the designer's change service that the
            // grid changed.
            IComponentChangeService changeService = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
            changeService.OnComponentChanged(this, prop, oldValue, newValue);		
		}
		#region IProvideDesignTimeHtml Members
        /// <summary>
        /// GetDesignTimeHtml
        /// </summary>
        /// <returns></returns>
		string Infragistics.WebUI.Design.IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			// The flags record which placeholders this method adds, so only those are removed
			// after rendering. By default there are 5 rows and 3 columns.
			RenderDesignHTML renderHTML = null;
			bool			bFakeRows	= false;
			bool			bFakeColumns= false;
			bool			bFakeCells	= false;
			int				iRows = 5;
			int				iColumns = 3;
			UltraGridColumn ugc;
			
            // Don't assume that version has been initialized by
            // deserializer. If not set version to 4.0.
            if (this.lo.Version == null)
            {
                // A layout without a version gets the default design styles and version "4.00",
                // and the designer is notified of the change.
                this.InitializeStyles();
                lo.Version = "4.00";
                this.RaiseComponentChanged();
            }

			UltraGridBand ugb= Bands[0];

			// Make some dummy columns for us to show in designmode

			// Start with rows. Look to see how many rows are in the Datasource, if not present, use dummy value
			if (Rows.Count == 0)
			{
				bFakeRows = true;
				// With paging on, the placeholder row count is the page size, e.g. PageSize 10
				// gives ten rows, each with three "abc" cells.
				if (lo.Pager.AllowPaging)
					iRows = lo.Pager.PageSize;
				for (int i = 0; i < iRows; i++) 
				{
					UltraGridRow ugr = new UltraGridRow(lo.IsTrackingViewState);
					Rows.Add(ugr, true, true);
					ugr.setParentCollection(Rows);
					// Now add the cells for each row
					for (int j = 0; j < iColumns; j++) 
					{
						bFakeCells = true;
						UltraGridCell ugc1 = new UltraGridCell();
						ugr.Cells.Add(ugc1);
						ugc1.Text = "abc";
					}
				}
			} 
			else
			{
				foreach (UltraGridRow ugr in Rows) 
				{
					// Existing rows that have no cells get one "abc" cell per column; if there are
					// no columns, a "Column 0" column is added first.
					ugr.setParentCollection(Rows);
					if (ugr.Cells.Count == 0) 
					{
						if (Columns.Count == 0)
						{
							// No columns in this band. Dummy up a fake column
							ugc = new UltraGridColumn();
							ugc.HeaderText = "Column 0";
							Columns.Add(ugc);
						}
						// Add some cells
						for (int i = 0; i < Columns.Count; i++)
						{
							UltraGridCell ugc1 = new UltraGridCell();
							ugr.Cells.Add(ugc1);
							ugc1.Text = "abc";
						}
					}
				}
			}

			// Columns. Look to see if any present, if not use dummy value and add to collection
			if (Columns.Count == 0)
			{
				// Three placeholder columns at 33% width each, with headers "Column0" through
				// "Column2".
				bFakeColumns = true;
				for (int i = 0; i < iColumns; i++) 
				{
					ugc = new UltraGridColumn();
					ugc.HeaderText = "Column" + i.ToString();
					ugc.Width = new  Unit("33%");
					Columns.Add(ugc);
				}

			}
			else
			// Check to see that each datarow has the correct amount (or more) than columns
			{
				// With real columns, each row is padded with "abc" cells or trimmed from the end
				// to match the column count, e.g. five cells and three columns loses the last two
				// cells.
				foreach (UltraGridColumn col in Columns) 
				{
					col.setPrimaryCollection(Columns);
					foreach (UltraGridRow ugr in Rows) 
					{
						if (ugr.Cells.Count < Columns.Count) 
						{
							for (int i = 0; i < Columns.Count - ugr.Cells.Count; i++) 
							{
								UltraGridCell ugc1 = new UltraGridCell();
								ugr.Cells.Add(ugc1);
								ugc1.Text = "abc";
							}
						} 
						else if (ugr.Cells.Count > Columns.Count) 
						{
							// Resolve the minor differences
							while (Columns.Count < ugr.Cells.Count) 
							{
								ugr.Cells.RemoveAt( ( ugr.Cells.Count - 1 )  );
							}
						}
					}
				}
			}
			
			Stream strm = null;
			StreamWriter sw = null;
			StreamReader sr = null;
			HtmlTextWriter tw = null;

			// Initialize html rendering for design mode
			EnsureChildControls();
			try 
			{
				strm = new MemoryStream();
				sw = new StreamWriter(strm);
				tw = new HtmlTextWriter(sw);

				// The layout frame takes the control's width and height, and Position is set to
				// "absolute" only for the duration of Render.
				renderHTML = new RenderDesignHTML(lo);
				renderHTML.DesignTime = true;
				lo.FrameStyle.Width = this.Width;
				lo.FrameStyle.Height = this.Height;
				lo.Position = "absolute";

				// Build the actual html
				renderHTML.Render(tw);
				// Reached only when Render completes; a NullReferenceException from rendering is
				// caught and swallowed.
				lo.Position = null;

				// The writer chain is flushed so all rendered text is in the stream before it is
				// read back.
				tw.Flush();
				strm.Flush();

			} 
			catch (NullReferenceException ) {} 
			finally 	
			{
				// Do nothing, exception occurs when html is produced with no data
			}


			// Get the actual html
			strm.Seek(0, SeekOrigin.Begin);
			// After rewinding, everything written is read, including partial output when rendering
			// stopped early.
			sr = new StreamReader(strm);
			string sHTML = sr.ReadToEnd();

			// Close
			tw.Close();
			strm.Close();

			// Placeholders are removed according to the flags: placeholder cells, then placeholder
			// rows with their cells, then placeholder columns.
			if (bFakeCells) 
			{
				foreach (UltraGridRow ugr in Rows)
					ugr.Cells.Clear();
			}
			if (bFakeRows) 
			{

				foreach (UltraGridRow ugr in Rows)
					ugr.Cells.Clear();

				Rows.Clear();

			}
			if (bFakeColumns) 
			{
				Columns.Clear();
			}

			return sHTML;
		}
		#endregion
        #region InitializeStyles (for design-time)
        /// <summary>
        /// Called from GetDesignTimeHtml when the layout has no version. Frame height and width are
        /// filled only when empty (200px by 325px); every other style is overwritten.
        /// </summary>
        private void InitializeStyles()
        {
            UltraGridLayout disp = lo;
            disp.FrameStyle.BorderStyle = BorderStyle.Solid;
            disp.FrameStyle.BorderWidth = Unit.Pixel(1);

            if (disp.FrameStyle.Height == System.Web.UI.WebControls.Unit.Empty)
                disp.FrameStyle.Height = new System.Web.UI.WebControls.Unit("200px");
            if (disp.FrameStyle.Width == System.Web.UI.WebControls.Unit.Empty)
                disp.FrameStyle.Width = new System.Web.UI.WebControls.Unit("325px");
            disp.FrameStyle.Font.Name = "Verdana";
            disp.FrameStyle.Font.Size = new  FontUnit("8pt");

            disp.BorderCollapseDefault = BorderCollapse.Separate;
            disp.CellSpacingDefault = 0;
            disp.RowHeightDefault =  new  Unit("20px");
            disp.RowStyleDefault.BorderColor = System.Drawing.Color.Gray;
            disp.RowStyleDefault.BorderStyle = BorderStyle.Solid;
            disp.RowStyleDefault.BorderWidth = new  Unit("1px");
            // Left and top row border widths are zero, leaving only the 1px right and bottom
            // borders.
            disp.RowStyleDefault.BorderDetails.WidthLeft = new  Unit("0px");
            disp.RowStyleDefault.BorderDetails.WidthTop = new  Unit("0px");
            disp.RowStyleDefault.Padding.Left = new  Unit("3px");

            disp.HeaderStyleDefault.BackColor = System.Drawing.Color.LightGray;
            disp.RowSelectorsDefault = RowSelectors.Yes;
            disp.HeaderStyleDefault.BorderStyle = BorderStyle.Solid;
            // Headers, footers, pager and add-new box all get white left and top borders of 1px on
            // a light gray background.
            disp.HeaderStyleDefault.BorderDetails.ColorLeft = System.Drawing.Color.White;
            disp.HeaderStyleDefault.BorderDetails.ColorTop = System.Drawing.Color.White;
            disp.HeaderStyleDefault.BorderDetails.WidthLeft = new  Unit("1px");
            disp.HeaderStyleDefault.BorderDetails.WidthTop = new  Unit("1px");

            disp.FooterStyleDefault.BackColor = System.Drawing.Color.LightGray;
            disp.FooterStyleDefault.BorderWidth = new  Unit("1px");
            disp.FooterStyleDefault.BorderStyle = BorderStyle.Solid;
            disp.FooterStyleDefault.BorderDetails.ColorLeft = System.Drawing.Color.White;
            disp.FooterStyleDefault.BorderDetails.ColorTop = System.Drawing.Color.White;
            disp.FooterStyleDefault.BorderDetails.WidthLeft = new  Unit("1px");
            disp.FooterStyleDefault.BorderDetails.WidthTop = new  Unit("1px");

            disp.Pager.Style.BackColor = System.Drawing.Color.LightGray;
            disp.Pager.Style.BorderWidth = new  Unit("1px");
            disp.Pager.Style.BorderStyle = BorderStyle.Solid;
            disp.Pager.Style.BorderDetails.ColorLeft = System.Drawing.Color.White;
            disp.Pager.Style.BorderDetails.ColorTop = System.Drawing.Color.White;
            disp.Pager.Style.BorderDetails.WidthLeft = new  Unit("1px");
            disp.Pager.Style.BorderDetails.WidthTop = new  Unit("1px");

            disp.AddNewBox.Style.BackColor = System.Drawing.Color.LightGray;
            disp.AddNewBox.Style.BorderWidth = new  Unit("1px");
            disp.AddNewBox.Style.BorderStyle = BorderStyle.Solid;
            disp.AddNewBox.Style.BorderDetails.ColorLeft = System.Drawing.Color.White;
            disp.AddNewBox.Style.BorderDetails.ColorTop = System.Drawing.Color.White;
            disp.AddNewBox.Style.BorderDetails.WidthLeft = new  Unit("1px");
            disp.AddNewBox.Style.BorderDetails.WidthTop = new  Unit("1px");

            // Edit cells have no border.
            disp.EditCellStyleDefault.BorderWidth = new  Unit("0px");
            disp.EditCellStyleDefault.BorderStyle = BorderStyle.None;
        }
        #endregion
        #region Edit NavBar (used by design-time)
        bool ICanEditNavBar.IsNavBarEditable
        {
            get
            {
                // Every read recomputes navBar: it is reset and the plug-in factories are scanned
                // until one, cast to ISite, yields a component. With no consumer, the previous
                // navBar is kept.
                if ( this.mRendererConsumer != null) 
                {
                    this.navBar = null;
                    for (int i = 0, n = mRendererConsumer.Count; i < n && this.navBar==null;i++){
                        IPlugInFactory factory = this.mRendererConsumer.GetFactoryByIndex(i);
                        try {
                            // A factory that is not an ISite throws InvalidCastException and is
                            // skipped; a site with a null Component lets the scan continue.
                            this.navBar = ((ISite)(object)factory).Component;
                        } catch (InvalidCastException ) {
                        //IGNORE
                        }
                    }
                } 
                return ( null != this.navBar );
            }
        }
        void ICanEditNavBar.EditNavBar() 
        {
            // Moves the designer's selection to the nav bar; nothing happens if the site offers no
            // selection service.
            if ( ((ICanEditNavBar) this).IsNavBarEditable) 
            {
                ISelectionService selectionService = (ISelectionService)this.Site.GetService(typeof(ISelectionService));
                if (null != selectionService)
                    selectionService.SetSelectedComponents(new IComponent[] { this.navBar });
            }
        }
        #endregion
    }

    #region DummyDataSource
    // A dummy datasource which implements the ICollection interface
    internal sealed class DummyDataSource : ICollection
    {
        /// <summary>
        /// Number of items reported by Count and produced by the enumerator; every item is null,
        /// e.g. 3 gives three nulls.
        /// </summary>
        int dataItemCount;

		public DummyDataSource(int dataItemCount)
        {
            this.dataItemCount = dataItemCount;
        }

        public int Count
        {
            get
            {
                return this.dataItemCount;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Writes one null per item starting at index; the array needs room for Count elements from
        /// index, or SetValue throws.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            IEnumerator enumerator = GetEnumerator();
            while (enumerator.MoveNext())
            {
                array.SetValue(enumerator.Current, index++);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new DummyDataSourceEnumerator(this.dataItemCount);
        }

        private class DummyDataSourceEnumerator : IEnumerator
        {
            int count;
            int index;

            public DummyDataSourceEnumerator(int count)
            {
                this.count = count;
                // Starts before the first item, so the first MoveNext moves to index 0.
                this.index = -1;
            }

            public object Current
            {
                get
                {
                    // Always null, whatever the position.
                    return null;
                }
            }

            public bool MoveNext()
            {
                // The index keeps growing on repeated calls after the end; a count of zero or less
                // returns false on the first call.
                this.index++;
                return this.index < this.count;
            }
            
            public void Reset()
            {
                this.index = -1;
            }
        }
    }
    #endregion // DummyDataSource
}
