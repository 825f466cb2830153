/*
 * Places this object from coordinates on a 480 by 320 grid and restores the depth captured in
 * Start, so Start must run before Position2D.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_WallMenuEditor : MonoBehaviour 
{
     public float px;
     public float py;
    private float myZ;
    public virtual void Start() =>
        myZ = transform.position.z;

    public virtual void Position2D(float vx, float vy)
    {
        this.px = vx;
        this.py = vy;
        
        // For example, (240, 160) maps to viewport (0.5, 0.5), the screen center, one unit in
        // front of the camera.
        this.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(px / 480, py / 320, 1));

        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, myZ);
    }
    
    public virtual void Main(){}
        
}
