// Stand-in for NData (NguiBooleanBinding, NguiVisibilityBinding, NguiFadeVisibilityBinding): bool at Path shown as the object's activity.
using EZData;
using UnityEngine;

public class NguiBooleanBinding : NguiBinding
{
	Property<bool> _property;

	public override void UpdateBinding()
	{
		Unbind();
		NguiDataContext context = GetContext(Path);
		if (context == null) return;
		_property = context.FindProperty<bool>(Path, this);
		if (_property == null) return;
		_property.OnChange += OnChange;
		OnChange();
	}

	protected override void Unbind()
	{
		if (_property != null) _property.OnChange -= OnChange;
		_property = null;
	}

	protected override void OnChange()
	{
		if (_property != null) ApplyNewValue(_property.GetValue());
	}

	protected virtual void ApplyNewValue(bool newValue)
	{
	}
}

/// <summary>Shows the object (SetActive) while the bool is true.</summary>
public class NguiVisibilityBinding : NguiBooleanBinding
{
	protected override void ApplyNewValue(bool newValue)
	{
		gameObject.SetActive(newValue);
	}
}

/// <summary>
/// Like NguiVisibilityBinding, but each value applied (the first one too) takes FadeTime seconds (unscaled time):
/// showing activates the object at once, hiding deactivates it at the end; OnFadeFinish then reports the value.
/// The fade ends at once when the object is inactive in the hierarchy (nothing to fade).
/// </summary>
public class NguiFadeVisibilityBinding : NguiVisibilityBinding
{
	public delegate void FadeFinish(bool visible);

	public event FadeFinish OnFadeFinish;

	public float FadeTime = 0.3f;

	bool _fading, _target;
	float _end;

	protected override void ApplyNewValue(bool newValue)
	{
		_target = newValue;
		if (newValue) base.ApplyNewValue(true);
		_fading = true;
		_end = Time.realtimeSinceStartup + FadeTime;
		if (!gameObject.activeInHierarchy) Finish();
	}

	void Update()
	{
		if (_fading && Time.realtimeSinceStartup >= _end) Finish();
	}

	void Finish()
	{
		_fading = false;
		if (!_target) base.ApplyNewValue(false);
		if (OnFadeFinish != null) OnFadeFinish(_target);
	}
}
