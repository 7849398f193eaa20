/*
 * Builds a size-by-size grid of plane tiles and keeps it around the player's car by moving the far
 * row or column to the other side as the car crosses the centre tile. Awake reloads the local save
 * through the GameManager and spawns the selected car. Start sets gravity, resets the coin label,
 * sizes the tiles and instantiates them, and Update recycles them. Every tile's mesh is rebuilt
 * with the same offsetX and offsetY after it is placed or moved.
 */
using UnityEngine;
using UnityEngine.UI;
public class GenerateInfinte2 : MonoBehaviour {
    Text countText;
    public int level = 1;
    GameObject player;
    GameManager manager;
    public float gravityScale = 1.0f;
    float width = 10;
    public int size = 5;
    public GameObject plane;
    public float shiftX;
    public float shiftY;
    public float offsetX;
    public float offsetY;
    float localScale;
    public GameObject[,] tiles;

    void Awake()
    {
        // The GameManager is found on the object tagged AudioManager; loadLocal refreshes
        // StaticVariables from PlayerPrefs before the car set by loadCar is spawned.
        manager  = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
        manager.loadLocal();
        player = Instantiate(manager.car);
        player.transform.parent = null;
    }
    // Use this for initialization
    void Start () {

        // Gravity points down at 9.8 scaled by gravityScale; a scale of 2 gives 19.6.
        Physics.gravity =  Vector3.up * -9.8f;
        Physics.gravity *= gravityScale;
        countText = GameObject.FindGameObjectWithTag("CoinScore").GetComponent<Text>();
        countText.text = "0";
        localScale = plane.GetComponent<Transform>().localScale.x;
        // Tile width is the base 10 scaled by the plane's x scale; a scale of 5 gives 50.
        width *= localScale;
        tiles = new GameObject[size,size];
        for(int x = 0; x < size; x++)
        {
            for(int z = 0; z < size; z++)
            {
                // The row index lowers z and the column index raises x. With width 50, size 5 and
                // zero shifts, tiles[2,2] sits at (50, 0, -50).
                Vector3 position = new Vector3(shiftX + -width + width * z,0,shiftY + width-width*x);
                tiles[x,z] = Instantiate(plane, position, Quaternion.identity);
                tiles[x,z].name = string.Format("Tile:{0}-{1}",x+1,z+1);
                    tiles[x,z].GetComponent<PlaneScript>().UpdateMesh(offsetX, offsetY);
            }
        }
    }
    public int requestCoinsPerLevel()
    {
        // Each call pays 500 times the current level and then advances it, giving 500, 1000 and
        // 1500 on the first three calls when level starts at 1.
        int c = 500;
        c *= level;
        level++;
        return c;
    }
    // Update is called once per frame
    void Update () {
        // Until the car is found, either from Awake or by the MainCar tag, recycling is skipped.
        if(player == null)
        {
            player = GameObject.FindGameObjectWithTag("MainCar");
            if(player == null) return;
        }
        // The centre tile is tiles[size/2, size/2], and the tests treat its position as its
        // middle, triggering half a width away. Moving left, the last column jumps size*width to
        // the left and becomes column 0.
        if(player.transform.position.x <= tiles[size/2,size/2].transform.position.x-width/2){
            GameObject[] temp = new GameObject[size];
            for(int i = 0; i < size; i++)
            {
                temp[i] = tiles[i,size-1];
            }
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x - size * width,0,go.transform.position.z);
                go.transform.position = newPos;
                go.GetComponent<PlaneScript>().UpdateMesh(offsetX, offsetY);
            }
            // Copies run from the far end, so no column is overwritten before it has been moved.
            for(int i = size-1; i > 0; i--)
            {
                for(int j = 0; j < size; j++)
                {
                    tiles[j,i] = tiles[j,i-1];
                }
            }
            for(int i = 0; i < size; i++)
            {
                tiles[i,0] = temp[i];
            }
        }
        else if(player.transform.position.x >= tiles[size/2,size/2].transform.position.x+width/2){
            // Moving right, column 0 jumps size*width to the right and becomes the last column.
            GameObject[] temp = new GameObject[size];
            for(int i = 0; i < size; i++)
            {
                temp[i] = tiles[i,0];
            }
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x + size * width,0,go.transform.position.z);
                go.transform.position = newPos;
                go.GetComponent<PlaneScript>().UpdateMesh(offsetX, offsetY);
            }
            for(int i = 0; i < size-1; i++)
            {
                for(int j = 0; j < size; j++)
                {
                    tiles[j,i] = tiles[j,i+1];
                }
            }
            for(int i = 0; i < size; i++)
            {
                tiles[i,size-1] = temp[i];
            }
        }
        else if(player.transform.position.z <= tiles[size/2,size/2].transform.position.z-width/2){
            // Moving to lower z, row 0 (the highest) jumps down and becomes the last row.
            GameObject[] temp = new GameObject[size];
            for(int i = 0; i < size; i++)
            {
                temp[i] = tiles[0,i];
            }
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x,0,go.transform.position.z - size * width);
                go.transform.position = newPos;
                go.GetComponent<PlaneScript>().UpdateMesh(offsetX, offsetY);
            }
            for(int i = 0; i < size-1; i++)
            {
                for(int j = 0; j < size; j++)
                {
                    tiles[i,j] = tiles[i+1,j];
                }
            }
            for(int i = 0; i < size; i++)
            {
                tiles[size-1,i] = temp[i];
            }
        }
        else if(player.transform.position.z >= tiles[size/2,size/2].transform.position.z+width/2){
            // Moving to higher z, the last row jumps up and becomes row 0.
            GameObject[] temp = new GameObject[size];
            for(int i = 0; i < size; i++)
            {
                temp[i] = tiles[size-1,i];
            }
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x,0,go.transform.position.z+size*width);
                go.transform.position = newPos;
                go.GetComponent<PlaneScript>().UpdateMesh(offsetX, offsetY);
            }
            for(int i = size-1; i > 0; i--)
            {
                for(int j = 0; j < size; j++)
                {
                    tiles[i,j] = tiles[i-1,j];
                }
            }
            for(int i = 0; i < size; i++)
            {
                tiles[0,i] = temp[i];
            }
        }

    }
}
