// Stand-in for the Prime31 Google IAB plugin's store item (SKU) record: the product id.
public class GoogleSkuInfo
{
	public string productId { get; private set; }

	public GoogleSkuInfo(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId;
	}
}
