/// <summary>
/// Single-bit traffic kinds, powers of two from 1 to 128, OR-combinable.
/// </summary>
public enum TrafficType { Family = 1, Jeep = 2, Light = 4, Truck = 8, Pickup = 16, HatchBack = 32, Cop = 64, Runner = 128 }
