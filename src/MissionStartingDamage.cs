/*
 * Serializable array of ship modules damaged at mission start.
 */
using System;

[Serializable]
public class MissionStartingDamage
{
	public ShipModules[] damage;
	
	public MissionStartingDamage()
	{
		damage = new ShipModules[0];
	}
	
	public int Length { get { return damage.Length; } }
}
