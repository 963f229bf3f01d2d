/*
 * Provides a modal design-time editor for an activity bar style collection, shown through the
 * Windows Forms editor service. A single dialog is created on first use and reused by later edits
 * through the same editor. When the user confirms with OK, the edited styles are applied either
 * through the designer's change notifications and GanttSheet.SetDesignTimeBarStyles, or, without a
 * context, by copying them into the existing collection.
 */
namespace ILOG.Views.Gantt.Windows.Forms.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Edits an activity bar style collection in a modal dialog.
    /// </summary>
    internal class ActivityBarStyleCollectionEditor : UITypeEditor
    {
        /// <summary>
        /// Created lazily in EditValue and reused for every later edit through this editor
        /// instance.
        /// </summary>
        private ActivityBarStylesDialog editor;

        public ActivityBarStyleCollectionEditor()
            :
            base()
        {
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="UITypeEditor:EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"]/*'/>
        public override System.Object EditValue(ITypeDescriptorContext context,
                                                IServiceProvider provider,
                                                object value)
        {
            // Without a provider or the editor service, null is returned and nothing is shown.
            if (provider != null) {
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null) {
                    if (editor == null)
                        editor = new ActivityBarStylesDialog();
                    ActivityBarStyleCollection styles = (ActivityBarStyleCollection) value;
                    // The dialog receives the current collection. After OK, editor.Styles is read
                    // back as the new content.
                    editor.Styles = styles;

                    if (edSvc.ShowDialog((System.Windows.Forms.Form) editor) == System.Windows.Forms.DialogResult.OK) {
                        if (context != null) {
                            // If the designer vetoes the change, nothing is applied, but the
                            // original collection is still returned.
                            if (context.OnComponentChanging()) {
                                GanttSheet.SetDesignTimeBarStyles(context.Instance,
                                                                  styles,
                                                                  editor.Styles);
                                context.OnComponentChanged();
                            }
                        } else {
                            // Without a context, the edited styles are copied into the existing
                            // collection object.
                            styles.Set(editor.Styles);
                        }
                    }
                    // The same collection instance is returned whether the dialog was confirmed or
                    // cancelled.
                    return styles;                        
                }
            }
            return null;
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="UITypeEditor:GetEditStyle(System.ComponentModel.ITypeDescriptorContext)"]/*'/>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
