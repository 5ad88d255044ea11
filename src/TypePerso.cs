/// <summary>
/// Twelve unit types; Peon comes first, so it is the default value.
/// </summary>
public enum TypePerso { Peon, Warrior, Archer, Brut, Gort, Tank, Spy, Mage, Kaz, uniteVolante, TankVehicule, Helicoptere }
