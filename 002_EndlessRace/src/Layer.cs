// Layer number of the player's car, as the game compares GameObject.layer with it (the same number as MyLayerIndex.PlayerCar).
public enum Layer
{
	Player = (int)MyLayerIndex.PlayerCar
}
