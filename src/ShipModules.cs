/// <summary>
/// Names seven ship modules, with separate left and right cannons.
/// </summary>
public enum ShipModules
{
    Hull, Cannon_left, Cannon_right, Sail, Recharge, Lookout, Helm
}
