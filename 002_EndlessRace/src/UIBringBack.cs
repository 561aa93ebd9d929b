/*
 * On click, respawns the player, deducts WithdrawAmount points and raises OnRespawnBtnClick with
 * the negated amount, -1000 by default.
 */
using UnityEngine;

public class UIBringBack : MonoBehaviour
{
	public int WithdrawAmount = 1000;

	public delegate void OnRespawnBtnClickDelegate(int withdrawAmount);
	public event OnRespawnBtnClickDelegate OnRespawnBtnClick;

	void OnClick()
	{
		Player.bringBack.Respawn();
		Player.cash.AddPoints(-WithdrawAmount);

		if(this.OnRespawnBtnClick != null)
			OnRespawnBtnClick(-WithdrawAmount);
	}
}
