/*
 * Holds the tips pool, a list Main takes from the saved record.
 */
using System.Collections.Generic;

namespace NM {
	public class ElementManager {
		public List<string> tipsPool;
	}
}
