// Stand-in for the Samsung IAP Unity plugin's item record: id, name, description, price.
public class IAPSamsungItem
{
	public string ProductID;
	public string Name;
	public string Description;
	public string Price;
}
