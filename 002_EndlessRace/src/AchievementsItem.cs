/*
 * One row of the achievements table, kept as bindable EZData properties: name, description,
 * achieved flag, sprite name and reward. Each plain property reads and writes through its
 * Property, so setting a value goes through SetValue and reaches any UI bound to that Property.
 * AchievementsContext.FillTable builds these rows from PlayerAchievement records.
 */
using EZData;

public class AchievementsItem : Context {
	private readonly Property<string> _privateNameProperty = new Property<string>();
	public Property< string > NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
	
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property< string > DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }
	
	private readonly Property<bool> _privateIsAchievedProperty = new Property<bool>();
	public Property< bool > IsAchievedProperty { get { return _privateIsAchievedProperty; } }
	public bool IsAchieved { get { return IsAchievedProperty.GetValue(); } set { IsAchievedProperty.SetValue(value); } }
	
	private readonly Property<string> _privateSpriteProperty = new Property<string>();
	public Property< string > SpriteProperty { get { return _privateSpriteProperty; } }
	public string Sprite { get { return SpriteProperty.GetValue(); } set { SpriteProperty.SetValue(value); } }
	
	/// <summary>
	/// Copied from PlayerAchievement.Reward when the row is built, and Name and Sprite both receive
	/// the achievement's Key.
	/// </summary>
	private readonly Property<int> _privateRewardProperty = new Property<int>();
	public Property< int > RewardProperty { get { return _privateRewardProperty; } }
	public int Reward { get { return RewardProperty.GetValue(); } set { RewardProperty.SetValue(value); } }
}
