// Stand-in for the UnityCar vehicle asset (ExternalCarController): input set from code. Each channel whose use* flag
// is set gives its default* value; the others are taken from lastActive (the controller it replaced).
public class ExternalCarController : CarController
{
	public float defaultThrottle, defaultBrake, defaultSteer, defaultHandbrake;
	public bool useThrottle = true, useBrake = true, useSteer = true, useHandbrake = true;
	public CarController lastActive;

	public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		float t = 0f, b = 0f, s = 0f, h = 0f;
		targetGear = drivetrain != null ? drivetrain.gear : Drivetrain.neutral;
		if (lastActive != null && lastActive != this && !(useThrottle && useBrake && useSteer && useHandbrake))
		{
			float c; bool e;
			lastActive.GetInput(out t, out b, out s, out h, out c, out e, out targetGear);
		}
		throttleInput = useThrottle ? defaultThrottle : t;
		brakeInput = useBrake ? defaultBrake : b;
		steerInput = useSteer ? defaultSteer : s;
		handbrakeInput = useHandbrake ? defaultHandbrake : h;
		clutchInput = 0f;
		startEngineInput = false;
	}
}
