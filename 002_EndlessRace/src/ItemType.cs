/// <summary>
/// Every value is one bit; bits 1–3 are unused, Unknown is bit 31.
/// </summary>
public enum ItemType
{
	Unknown = int.MinValue,
	Cash = 1 << 0,
	Flash = 1 << 4,
	Invincibility = 1 << 5,
	Oil = 1 << 6,
	Anchor = 1 << 7,
	Turbo = 1 << 8,
	Repair = 1 << 9,
	Magnate = 1 << 10,
	Fuel = 1 << 11,
	Truck = 1 << 12,
	Respawn = 1 << 13
}
