/*
 * Holds one undo snapshot of a level: ice and fire positions, layers, colors and power flags, plus
 * per-box state, breakable states and which stars and power pickups are taken.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_UndoStep 
{
    public Vector2 icePos;
    public int iceLayer;

    public Vector2 firePos;
    public int fireLayer;
    
    public Vector3 iceCol;
    public Vector3 fireCol;

    public bool fireHasPower = false;
    public bool iceHasPower = false;

    public Vector2[] boxPos;
    public int[] boxLayer;
    public Vector3[] boxCol;

    public int[] breakableState;
    
    public bool[] starPicked;
    public bool[] powerPicked;

    /// <summary>
    /// Sizes every per-object array from the given counts; call it before writing any array.
    /// </summary>
    public virtual void DefineStep(int breakables, int boxes, int stars, int powers)
    {
        breakableState = new int[breakables];
        boxPos = new Vector2[boxes];
        boxCol = new Vector3[boxes];
        boxLayer = new int[boxes];
        starPicked = new bool[stars];
        powerPicked = new bool[powers];


    }

}
