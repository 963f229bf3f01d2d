using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Rockey4ND
{
    public class Rockey4NDControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Rockey4NDControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Initialises the key driver on every construction, designer instances included,
            // before Load fires; the ushort result is discarded.
            Module.R4ND_Init();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, never from the
            // finalizer.
            if( disposing )
            {
                if ( null != components ) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "Rockey4NDControl";

            this.Load += new System.EventHandler(this.Rockey4NDControl_Load);
        }
        #endregion

        private void Rockey4NDControl_Load(object sender, System.EventArgs e)
        {
        
        }
    }
}
