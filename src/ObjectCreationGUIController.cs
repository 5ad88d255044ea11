using UnityEngine;
using System;

/// <summary>
/// Draws the outline of the grid squares under the held object with GL lines. OnPostRender is only
/// called when this sits on a camera.
/// </summary>
public class ObjectCreationGUIController : MonoBehaviour
{

    public GridObjectCreationMethod CreationMethod = GridObjectCreationMethod.Master; //API-specific ObjectCreation method to be used in this demo
    private GridObjectCreation objectCreation;      //GridObjectCreation object that contains the API for the
    //ObjectCreation system
    private Matrix4x4 gridTransformation;           //Matrix4x4 representation of the GridSystem transform
    //(position, rotation, scale)

    public int ObjectCreationRows;                  //The number of rows of objects available for creation
    public int ObjectCreationColumns;               //The number of columns of objects available for creation

    public GridGenerator MainGridGenerator;         //The GridGenerator unit that the demo uses as the creation area

	public Texture2D GridObjectIcons;
    
	public float[] CreationTimerValues;             //List of timer values used by several GridObjects
    public GameObject[] CreationObjects;            //List of objects that can be created

    public LayerMask IgnoreLayer;                   //LayerMask that contains the GridSystem and all of the created objects
    public Material GridObjGridMaterial;            //Core material used for building areas

    /// <summary>
    /// gridTransformation is computed once. For a grid with no parent it is the identity matrix,
    /// and later moves of the grid do not update it.
    /// </summary>
    void Start ()
    {
        //Add the object creation API component to the gameobject this component is attached to
        objectCreation = gameObject.AddComponent<GridObjectCreation>();
        //Initialize the object creation system
        objectCreation.InitializeObjectCreationSystem();

        //Create the transformation matrix for the GridSystem
        gridTransformation = MainGridGenerator.transform.worldToLocalMatrix * Matrix4x4.TRS(MainGridGenerator.transform.position, MainGridGenerator.transform.rotation, MainGridGenerator.transform.localScale);
    }

    void OnPostRender ()
    {
        //Do not show build area grid if keeping current object dragging info is off (ie; if continual checking is off)
        if (objectCreation.getCurrentGridObject() != null)
       {
           GridObject debugGridObject = objectCreation.getCurrentGridObject();
           // Nothing is drawn unless the held object keeps continual checking on and covers at
           // least one square.
           if (!debugGridObject.isContinualCheck() || (debugGridObject.getObjGridSquares().Count <= 0))
               return;

            // Push/Pop keep the matrix change local to this drawing.
            GL.PushMatrix();
            // SetPass has to run before GL.Begin so the lines use this material's shader.
            GridObjGridMaterial.SetPass(0);
            GL.MultMatrix(gridTransformation);
            GL.Begin(GL.LINES);

            //Set colors for valid and invalid placement locations
            if (debugGridObject.GetComponent<GridObject>().isValidBuildLocation())
                GL.Color(GridObjGridMaterial.color);
            else
                GL.Color(Color.red);

            //Draw lines for each gridsquare the currently held "ghost" object is within the area of, lower left, lower right, upper left and upper
            //right, respectively. No real need to explain the mechanics (its just 3D pen/paper drawing)!
            for (int i = 0; i < debugGridObject.getObjGridSquares().Count; i++)
            {
                Vector3 lLeft = debugGridObject.getObjGridSquares()[i].getGridSquareLowerLeft();
                Vector3 lRight = debugGridObject.getObjGridSquares()[i].getGridSquareLowerRight();
                Vector3 uLeft = debugGridObject.getObjGridSquares()[i].getGridSquareUpperLeft();
                Vector3 uRight = debugGridObject.getObjGridSquares()[i].getGridSquareUpperRight();
                // GL.LINES joins vertices in pairs: left edge, bottom edge, right edge, top edge.
                // The vertex count must stay even.
                GL.Vertex3(lLeft.x, lLeft.y, lLeft.z);
                GL.Vertex3(uLeft.x, uLeft.y, uLeft.z);
                GL.Vertex3(lLeft.x, lLeft.y, lLeft.z);
                GL.Vertex3(lRight.x, lRight.y, lRight.z);
                GL.Vertex3(lRight.x, lRight.y, lRight.z);
                GL.Vertex3(uRight.x, uRight.y, uRight.z);
                GL.Vertex3(uLeft.x, uLeft.y, uLeft.z);
                GL.Vertex3(uRight.x, uRight.y, uRight.z);
            }

            GL.End();
            GL.PopMatrix();
       }
    }
}
