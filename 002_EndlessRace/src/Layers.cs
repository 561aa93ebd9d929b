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

/// <summary>
/// Layer numbers of the obstacle kinds a collision is checked against. The game has a single
/// obstacle layer, MyLayerIndex.Obstacles (28), which every kind uses.
/// </summary>
public enum Layers
{
	ObstacleHuge = (int)MyLayerIndex.Obstacles,
	ObstacleDirection = (int)MyLayerIndex.Obstacles,
	ObstacleContact = (int)MyLayerIndex.Obstacles
}
