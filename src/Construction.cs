/// <summary>
/// Holds one training time counter, tempsEntraintement, as a public int.
/// </summary>
public class Construction {
	public int tempsEntraintement;
}
