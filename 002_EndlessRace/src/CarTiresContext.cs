/*
 * Exposes a bindable tire wear value for the garage. OnChange raises by one the wear of each
 * competition front or rear tire of the selected car that is still below its MaxWearUpgrade, and
 * saves each tire it changes.
 */
using EndlessRace.Garage.GUI;
using EZData;

public class CarTiresContext : Context
{
    private readonly RootGarage _root;
    private readonly Property<int> _privateWearProperty = new Property<int>();

    public CarTiresContext(RootGarage root)
    {
        _root = root;
    }

    public Property<int> WearProperty
    {
        get { return _privateWearProperty; }
    }

    public int Wear
    {
        get { return WearProperty.GetValue(); }
        set { WearProperty.SetValue(value); }
    }

    public void OnChange()
    {
        var tires = _root.ModelCarTires.QueryTires(_root.PlayerCarUI.SelectedCar,
            CarDynamics.Tires.competition_front, CarDynamics.Tires.competition_rear);

        foreach (var tire in tires)
        {
            if (tire.Wear < tire.MaxWearUpgrade)
            {
                tire.Wear++;
                _root.ModelCarTires.SaveTires(tire);
                // When several tires change, Wear keeps the value of the last one changed.
                Wear = tire.Wear;
            }
        }
    }
}
