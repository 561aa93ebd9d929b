// Stand-in for the Prime31 Google IAB plugin's purchase record: the product it is for.
public class GooglePurchase
{
	public string productId { get; private set; }

	public GooglePurchase(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId;
	}
}
