/// <summary>
/// Each mask shifts 1 by its MyLayerIndex, e.g. Wall is 1 &lt;&lt; 17 = 131072.
/// </summary>
public enum MyLayer
{
	PlayerCar = 1 << (int)MyLayerIndex.PlayerCar,
	Road = 1 << (int)MyLayerIndex.Road,
	Wall = 1 << (int)MyLayerIndex.Wall,
	Traffic = 1 << (int)MyLayerIndex.Traffic,
	Obstacles = 1 << (int)MyLayerIndex.Obstacles,
	Runner = 1 << (int)MyLayerIndex.Runner,
	AnyCar = PlayerCar | Traffic | Runner
};

public enum MyLayerIndex
{
	PlayerCar = 8,
	Road = 16,
	Wall = 17,
	Traffic = 26,
	Obstacles = 28,
	Runner = 31
}
