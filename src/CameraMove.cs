/*
 * Moves the camera in world space with the arrow keys. Left and Right shift it diagonally in X and
 * Z in opposite directions, and Up and Down raise or lower it, each at camera_velocity units per
 * second.
 */
using UnityEngine;


public class CameraMove : MonoBehaviour {

    /// <summary>
    /// Cached copy of the position, taken once in Start. Any other change to the transform is
    /// overwritten on the next arrow key press.
    /// </summary>
    float posX;
    float posZ;
    float posY;


    int camera_velocity = 10;
    // Use this for initialization
    void Start () {
        posX = transform.position.x;
        posY = transform.position.y;
        posZ = transform.position.z;
    }
	
	// Update is called once per frame
	void Update () {

        if(Input.GetKey(KeyCode.LeftArrow))
        {
            // Frame-rate independent: at 10 units/s and a 0.02 s frame, X drops by 0.2 and Z rises
            // by 0.2.
            posX -= camera_velocity * Time.deltaTime;
            posZ += camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            posX += camera_velocity * Time.deltaTime;
            posZ -= camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            posY += camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            posY -= camera_velocity * Time.deltaTime;
            transform.position = new Vector3(posX, posY, posZ);
        }
    }
}
