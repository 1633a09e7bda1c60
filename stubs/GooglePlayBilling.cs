// Stand-in for Google Play billing: the store is not here, so every purchase answers unpaid.
// Only a test's own call (the tests assembly sees Paid) may make it answer paid.
public static class GooglePlayBilling
{
	internal static bool Paid = false;

	/// <summary>Buys the product; true when it is paid for.</summary>
	public static bool Purchase(string productId) => Paid;
}
