/// <summary>
/// Plain data: an ID and an active flag.
/// </summary>
public class GestionDestination {
	public int ID;
	public bool actif;
}
