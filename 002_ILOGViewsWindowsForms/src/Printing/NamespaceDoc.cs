namespace ILOG.Views.Windows.Forms.Printing
{
	/// <include file="Printing/OverallDescription.xml"
	/// path="OverallDescription/Overview"/>

	internal class NamespaceDoc
	{
		/// <include file="Printing/OverallDescription.xml"
		/// path="OverallDescription/Class[@name='NamespaceDoc']/Constructor[@name='NamespaceDoc']/*"/>
		public NamespaceDoc()
		{}
	}
}
