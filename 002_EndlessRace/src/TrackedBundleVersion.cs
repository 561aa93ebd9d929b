// The record of the game's bundle versions that its editor script generated: one static field per shipped version, and current (this build, 1.0.6).
public class TrackedBundleVersion
{
	public static readonly TrackedBundleVersionInfo Version_1_0_6 = new TrackedBundleVersionInfo("1.0.6");

	public TrackedBundleVersionInfo current = Version_1_0_6;
}
