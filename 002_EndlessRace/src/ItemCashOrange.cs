/*
 * Coin pickup that is always the larger red variant worth twice difference, and that animates the
 * _Key shader value of its first child mesh material over time.
 */
using UnityEngine;

public class ItemCashOrange : ItemBase
{
	public int difference = 10;
	int realDiff;
	
	Material mat;
	float randomizer = 0f;


	protected override void Initialize()
	{
		renderer.material.SetVector("_ColorOffset", new Vector4(1f, 0f, 0f, 0f));
		realDiff = difference * 2;
		transform.localScale *= 1.6f;
		
		base.Initialize ();


		mat = transform.GetComponentInChildren<MeshRenderer>().renderer.material;
		// A random offset per coin, so coins created at the same time do not show the same _Key
		// value.
		randomizer = UnityEngine.Random.Range(0f, 1f);
	}

	void Update()
	{
		if(mat != null)
		{
			mat.SetFloat("_Key", randomizer + 0.5f * Time.time);
		}
	}

	protected override void OnPickUp()
	{
		if (Player.cash != null)
			Player.cash.AddBonusCash(realDiff);
	}
}
