// Stand-in for the grid building asset's observer data, not the asset itself: a type only.
public class ControlObjObserverData {
}
