using System;
using System.Globalization;
using PCDLRN;

namespace SimplePlanXmlFile.Construction {
	public partial class ConstructedFeature {
		/// <summary>
		/// Writes the ids of the features the feature is constructed from.
		/// </summary>
		public void WriteRefIds() {
			int count = Visitable.get_GetDataTypeCount(ENUM_FIELD_TYPES.REF_ID);
			for (int index = 0; index < count; index++) {
				WriteRefId(Convert.ToString(Visitable[ENUM_FIELD_TYPES.REF_ID, index], CultureInfo.InvariantCulture));
			}
		}
	}
}
