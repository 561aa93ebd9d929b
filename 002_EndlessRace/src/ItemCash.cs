/*
 * Coin pickup whose value is set once in Initialize and added as bonus cash on pickup.
 */
using UnityEngine;

public class ItemCash: ItemBase {

	public int difference 	= 10;
	int realDiff;

	protected override void Initialize()
	{
        // Two separate 0–99 rolls: with redCoef giving 30 at this distance, a roll of 29 passes;
        // if it fails, the yellow roll gets its own chance, and either pass gives the same
        // doubled, larger red coin.
        if( (Player.backpack.redCoef != null && Random.Range(0, 100) < Player.backpack.redCoef.GetValue(PlayerCar.current.distance)) ||
            (Player.backpack.yellowCoef != null && Random.Range(0, 100) < Player.backpack.yellowCoef.GetValue(PlayerCar.current.distance)))
        {
            renderer.material.SetVector("_ColorOffset", new Vector4(1f, 0f, 0f, 0f));
            realDiff = difference * 2;
            transform.localScale *= 1.6f;
        }
        else
        {
            renderer.material.SetVector("_ColorOffset", new Vector4(0f, 0f, 0f, 0f));
            realDiff = difference;
        }

		base.Initialize ();
	}
    
    protected override void OnPickUp()
    {
        if (Player.cash != null)
            Player.cash.AddBonusCash(realDiff);
    }

}
