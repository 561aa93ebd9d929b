/*
 * While screenshots are rendered, copies the target camera's BalanceEffect mask onto this object's
 * BalanceEffect, enables it just for renders of targetCamera and disables it after each one.
 */
using UnityEngine;

public class ShareScreenshotController : MonoBehaviour
{
	public Camera targetCamera;
    private BalanceEffect balance;
    private BalanceEffect targetBalance;

	void Start ()
	{
        // Without a target camera no render hooks are installed.
        if (targetCamera == null)
            return;

        balance = gameObject.GetComponent<BalanceEffect>();
        targetBalance = targetCamera.GetComponent<BalanceEffect>();
		ScreenshotMaster master = gameObject.GetComponent<ScreenshotMaster>();

        // Hooks are added only when ScreenshotMaster and both BalanceEffects exist; otherwise the
        // component does nothing.
        if (master != null && balance != null && targetBalance != null)
        {
            master.onPreRender += (cam, index) =>
            {
                if (cam == targetCamera)
                {
                    balance.mask = targetBalance.mask;
                    balance.enabled = true;
                }
            };
            master.onPostRender += (cam, index) =>
            {
                if (cam == targetCamera)
                {
                    balance.enabled = false;
                }
            };
        }
	}

    void Update()
    {

    }
}
