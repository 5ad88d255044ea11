/// <summary>
/// Plain data: current and maximum training time, and a unit type number.
/// </summary>
public class Entrainement {
	public int tempsEntraintementMax;
	public int tempsEntraintement;
	public int typePerso;
}
