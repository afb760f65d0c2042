/*
 * Tags a constructed feature with XML type "reverseEllipse"; the inherited ToPlanXml writes its
 * feature element unchanged.
 */
using System.Xml;

namespace SimplePlanXmlFile.Construction {
	public class ReverseEllipse : ConstructedFeature {
		public ReverseEllipse(PCDLRN.Command i_Visitable, XmlWriter i_XmlWriter) : base(i_Visitable, i_XmlWriter) {
			Visitable = i_Visitable;
		}

		public override string GetXmlType() {
			return "reverseEllipse";
		}
	}
}
