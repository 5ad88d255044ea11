/// <summary>
/// Six unit modes; Idle comes first, so it is the default value.
/// </summary>
public enum Mode { Idle, MoveToPosition, MoveToRessource, Attack, Block, WaitDevansMine }
