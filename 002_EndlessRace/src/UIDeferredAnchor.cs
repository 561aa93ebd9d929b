/*
 * Skips the first startFromFrame minus one Updates before anchoring; the default 3 anchors from
 * the third.
 */
using UnityEngine;

public class UIDeferredAnchor : UIAnchor {
	private int frame = 0;
	public int startFromFrame = 3;

	protected override void Update() {
		if (++frame < startFromFrame) return;
		
		base.Update();
		return;
	}
}
