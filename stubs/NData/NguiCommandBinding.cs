// Stand-in for NData (NguiCommandBinding): a click (NGUI OnClick message) on the object runs the command at Path.
using EZData;

public class NguiCommandBinding : NguiBinding
{
	protected Command _command;

	public override void UpdateBinding()
	{
		NguiDataContext context = GetContext(Path);
		_command = context == null ? null : context.FindCommand(Path, this);
	}

	protected override void Unbind()
	{
		_command = null;
	}

	void OnClick()
	{
		if (_command != null) _command();
	}
}
