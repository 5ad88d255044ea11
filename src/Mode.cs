// Idle comes first: units set and test mode == 0.
public enum Mode { Idle, MoveToPosition, MoveToRessource, Attack, Block, WaitDevansMine }
