/*
 * Runs the bound command with no arguments whenever the component is enabled.
 */
using System;
using UnityEngine;
using EZData;

[AddComponentMenu("NGUI/NData/OnClick Binding")]
[Serializable]
public class NguiOnEnableBinding : NguiCommandBinding
{
	private void OnEnable()
	{
		if (this._command == null)
		{
			return;
		}
		this._command.DynamicInvoke(new object[0]);
	}
}
