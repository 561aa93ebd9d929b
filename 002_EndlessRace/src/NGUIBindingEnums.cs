/// <summary>
/// Binding flow direction, and which side supplies the initial value.
/// </summary>
public enum NguiBindingDirection
{
    TwoWay,
    ModelToViewOnly,
    ViewToModelOnly
}

public enum NguiBindingInitialValue
{
    TakeFromModel,
    TakeFromView
}
