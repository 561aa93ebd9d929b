/// <summary>
/// Exposes three visibility flags and a method to invalidate the parent.
/// </summary>
public interface IVisibilityBinding
{
	bool Visible { get; }

	bool ObjectVisible { get; }

	bool ComponentVisible { get; }

	void InvalidateParent();
}
