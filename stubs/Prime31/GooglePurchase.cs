// Stand-in for the Prime31 Google IAB plugin's purchase record: the product it is for (this stand-in makes none,
// as its purchases never succeed).
public class GooglePurchase
{
	public string productId { get; }
}
