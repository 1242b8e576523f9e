/*
 * Holds the settings of one CQLinq constraint read from an annotation, together with the code
 * element the query targets. CQLConstraintVisitor creates it and adds it to Repository.cqlQueries.
 */
using NDepend.CodeModel;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;
namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class CQLConstraintHolder
	{
		//champs
		public System.Boolean active;
		public System.Boolean displayListInReport;
		public System.Boolean displayStatInReport;
		public System.Boolean displaySelectionViewInReport;
		public System.Boolean isCriticalRule;
		public System.String name;
		public System.String query;
		public NDepend.Core.CodeModelImpl.NodeBase element;

		/// <summary>
		/// These defaults stay when the annotation omits a value: active, shown in all three report
		/// views, not critical, and a null query.
		/// </summary>
		public CQLConstraintHolder()
		{
			this.active = true;
			this.displayListInReport = true;
			this.displayStatInReport = true;
			this.displaySelectionViewInReport = true;
			this.isCriticalRule = false;
			name = "Custom Query";
		}
	}
}
