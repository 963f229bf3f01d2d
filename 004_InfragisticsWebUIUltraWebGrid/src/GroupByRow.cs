/*
 * Group-by row that keeps its column key, value and optional caption in view state. After view
 * state loads, it rebuilds the column reference from the stored key. When no caption was set, it
 * composes one from the band's group-by format.
 */
namespace Infragistics.WebUI.UltraWebGrid {
    using System;

    /// <summary>
    /// Represents a GroupByRow object.
    /// </summary>
    public class GroupByRow : UltraGridRow , System.Web.UI.IStateManager  
    {
		/// <summary>
		/// Cached column reference. Only its key survives a round trip, and RestoreGroupColumn
		/// refills this field from that key.
		/// </summary>
		internal UltraGridColumn column = null;
        
        /// <summary>
        /// Groupby row contructor
        /// </summary>
        public GroupByRow()
        {

        }
		
		/// <summary>
		/// Constructs a GroupByRow object.
		/// </summary>
		/// <param name="bTrack">true means TrackViewState is called</param>
		public GroupByRow(bool bTrack) : base(bTrack)
		{
		}

        /// <summary>
        /// Returns or sets the group by column.
        /// </summary>
        [
        LocalizedDescription("LD_GroupByRow_P_Column")
        ]
        public UltraGridColumn Column
        {
			get 
			{
				return column;
			}
			set
			{
				// Setting null clears only this field; a key stored by an earlier set stays in
				// view state.
				this.column = value;
				if( this.column != null )
				    ViewState["GroupColumn"] = this.column.Key;
			}
		}

		/// <summary>
		/// Returns or sets the value
		/// </summary>
		[
		LocalizedDescription("LD_GroupByRow_P_Value")
		]
		public object Value
		{
			get
			{
				return ViewState["Value"];
			}
			set
			{
				ViewState["Value"] = value;
			}
		}

		/// <summary>
		/// Returns or sets group by row's text
		/// </summary>
		[
		LocalizedDescription("LD_GroupByRow_P_Text")
		]
		public string Text
		{
			get
			{
                // An explicit Text always wins. Otherwise the caption is built on each read and
                // never stored, so it follows the current value and row count.
                if ( ViewState["Text"] == null && Column != null )
                {
                    string val = string.Empty;
                    
                    // A null value shows the band's null text instead of going through the
                    // column's formatter.
                    if ( this.Value == null )
                    {
                        val = this.Band.NullTextResolved;
                    }
                    else
                    {
                        val = Column.GetFormattedText( this.Value );
                    }

                    return this.Band.GroupByFormat( Column.HeaderText, val, this.Rows.Count, this.Rows );
                }
                else if ( ViewState["Text"] == null )
                {
                    return string.Empty;
                }
                else
                {
                    return (string)ViewState["Text"];
                }
            }
			set
			{
                ViewState["Text"] = value;
			}
		}

        void System.Web.UI.IStateManager.TrackViewState()
        {
            base.TrackViewState();
        }

        void System.Web.UI.IStateManager.LoadViewState(object savedState)
        {
	        base.LoadViewState( savedState );
            // Must follow the base load, since the GroupColumn key is only present once view state
            // has been restored.
            RestoreGroupColumn();
        }
        
        internal void RestoreGroupColumn()
        {
            UltraGridBand band = Band;

            string key = (string)ViewState["GroupColumn"];

            if ( (null != key) && ( null != band) )
            {
                // Assigns the field directly, so the key in view state is not written again.
                column = band.Columns.FromKey( key );
            }
        }

        object System.Web.UI.IStateManager.SaveViewState()
        {
	        object stateBag = null;
	        stateBag = base.SaveViewState();

            //nothing more for groupbyrow
	        return stateBag;
        }

    }
}
