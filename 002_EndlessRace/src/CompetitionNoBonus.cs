
/// <summary>
/// Distance race: finishing the target distance completes the competition, and every backpack item
/// picked up adds extra time.
/// </summary>
public class CompetitionNoBonus : CompetitionBase {
	public float distance;
	public float currentDistance { get { return PlayerCar.current.distance; } }
	public float extraTime = 5;

	public override void Start() {
		base.Start();
		distance = param1;
		competitionType = CompetitionType.NoBonus;
		updateType = UpdateType.Distance;
		Player.backpack.onItem += OnItem;
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		// Checked every physics step; Complete disables this, so it runs once, and not after the
		// time ran out in the same step.
		if (enabled && PlayerCar.current.distance >= distance) {
			Complete(true, null);
		}
	}

	protected override void Update() {
		base.Update();

		if (onCompetitionUpdate != null) {
			onCompetitionUpdate(updateType, currentDistance, distance);
		}
	}

	private void OnItem(ItemBase item) {
		AddExtraTime(extraTime);
	}
}
