// Stand-in for the app store's billing service, not a store: every purchase is answered unpaid.
// Only a test's own call may set paid (internal, seen by tests/ alone).
using System;

public static class Store {
	internal static bool paid;
	public static void Buy(string product, Action<string, bool> answer) => answer(product, paid);
}
