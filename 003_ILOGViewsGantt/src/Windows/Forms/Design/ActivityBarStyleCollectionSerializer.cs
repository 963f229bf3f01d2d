/*
 * Generates and reads designer code for an activity bar style collection. Deserialization is
 * handed to the serializer registered for the collection's base type. Serialization builds a
 * statement list: one ToPropertyCursor assignment for each style that uses
 * GanttSheet.PercentCursor, then a Clear on the collection reference, then a single AddRange with
 * an ActivityBarStyle array of the serialized styles.
 */
namespace ILOG.Views.Gantt.Windows.Forms.Design
{
    using System.CodeDom;
    using System.ComponentModel.Design.Serialization ;
    using System.Collections;

    internal class ActivityBarStyleCollectionSerializer
        : CodeDomSerializer
    {
        public ActivityBarStyleCollectionSerializer()
        {
        }

        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="Serializer:Deserialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager,System.Object)"]/*'/>
        public override object Deserialize(IDesignerSerializationManager manager,
                                           object codeDomObject)
        {
            // Reading the generated code is delegated entirely to the serializer that handles the
            // collection's base type.
            CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(ActivityBarStyleCollection).BaseType, typeof(CodeDomSerializer));
            
            return serializer.Deserialize(manager, codeDomObject);
        }
        
        /// <include file='ILOG.Views.Gantt.Docs.xml' 
        /// path='//Members[@name="Serializer:Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager,System.Object)"]/*'/>
        public override object Serialize(IDesignerSerializationManager manager,
                                         object value)
        {
            CodeStatementCollection statements
                = new CodeStatementCollection();
            ActivityBarStyleCollection styleCollection
                = (ActivityBarStyleCollection)value;
            ArrayList expressions
                = new ArrayList(styleCollection.Count);
            // Counts the cursor assignments added so far. The count later becomes the insertion
            // index for Clear.
            int cursorCount = 0;
            foreach (ActivityBarStyle style in styleCollection) {
                CodeExpression expression
                    = SerializeToExpression(manager, style);

                if (expression != null) {
                    // Only styles whose ToPropertyCursor equals GanttSheet.PercentCursor get an
                    // explicit assignment of that static field.
                    if (style.ToPropertyCursor == GanttSheet.PercentCursor) {
                        CodeFieldReferenceExpression propertyCursor
                            = new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(GanttSheet)), "PercentCursor");
                        CodePropertyReferenceExpression
                            propertyCursorProperty
                            = new CodePropertyReferenceExpression(
                                       expression,
                                       "ToPropertyCursor");
                        CodeAssignStatement assign
                            = new CodeAssignStatement(
                                       propertyCursorProperty,
                                       propertyCursor);
                        ++cursorCount;
                        statements.Add(assign);
                    }
                    // Styles whose serialization gives null are left out of the array.
                    expressions.Add(expression);
                }
            }

            CodeExpression stmt
                = SerializeToReferenceExpression(manager, value);
            // When the reference is a property of a property with the same name, such as
            // a.Styles.Styles, it is collapsed to the inner a.Styles.
            if (stmt is CodePropertyReferenceExpression) {
                CodePropertyReferenceExpression propertyExpression
                    = stmt as CodePropertyReferenceExpression;
                if ((propertyExpression.TargetObject as CodePropertyReferenceExpression) != null) {
                    CodePropertyReferenceExpression targetExpression
                        = propertyExpression.TargetObject as CodePropertyReferenceExpression;
                    if (propertyExpression.PropertyName == targetExpression.PropertyName)
                        stmt = propertyExpression.TargetObject;
                }
            }
            // For an empty collection no AddRange is emitted, but a Clear still is when the
            // reference is known.
            if (expressions.Count > 0) {
                CodeArrayCreateExpression array
                    = new CodeArrayCreateExpression();
                array.CreateType
                    = new CodeTypeReference(typeof(ActivityBarStyle));
                foreach (CodeExpression expression in expressions) {
                    array.Initializers.Add(expression);
                }

                CodeMethodInvokeExpression invoke
                    = new CodeMethodInvokeExpression();
                invoke.Method
                    = new CodeMethodReferenceExpression(stmt, "AddRange");
                invoke.Parameters.Add(array);
                statements.Add(new CodeExpressionStatement(invoke));
            }
            
            if (stmt != null) {
                CodeMethodInvokeExpression clear
                    = new CodeMethodInvokeExpression(stmt, "Clear");
                CodeExpressionStatement clearstmt
                    = new CodeExpressionStatement(clear);
                // Puts Clear after the cursor assignments and before AddRange. With two such
                // styles the output is assign, assign, Clear, AddRange.
                statements.Insert(cursorCount, clearstmt);
            }

            return statements;
        }
    }
}
