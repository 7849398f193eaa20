/*
 * Keeps a 3x3 block of nine terrain tiles around the player by recycling them. Start places go1 to
 * go9 in row-major order, with the row index lowering z and the column index raising x, and has
 * each tile's TerrainGenerator regenerate at its world position. Update compares the player with
 * the centre tile tiles[1,1]. When the player leaves it, the far row or column moves three tile
 * widths to the other side and regenerates, and the array is rotated so tiles[1,1] is again the
 * tile under the player.
 */
using UnityEngine;
using UnityEngine.UI;
public class GenerateInfinite : MonoBehaviour {
    public GameObject player;
    public GameObject go1,go2,go3,go4,go5,go6,go7,go8,go9;
    /// <summary>
    /// Side length of one tile in world units; every placement and shift distance is a multiple of
    /// it.
    /// </summary>
    public int width = 255;
    /// <summary>
    /// Indexed [row, column]; row 0 has the highest z and column 0 the lowest x.
    /// </summary>
    public GameObject[,] tiles = new GameObject[3,3];
    // Use this for initialization
    void Start () {
        int i = 1;
        for(int x = 0; x < 3; x ++)
        {
            for(int z = 0; z < 3; z++)
            {
                // With width 255, tiles[0,0] goes to (-255, 0, 255), tiles[1,1] to the origin and
                // tiles[2,2] to (255, 0, -255).
                Vector3 position = new Vector3(-width + width * z,0,width-width*x);
                switch(i) {
                    case 1:
                    tiles[x,z] = go1;
                    break;
                    case 2:
                    tiles[x,z] = go2;
                    break;
                    case 3:
                    tiles[x,z] = go3;
                    break;
                    case 4:
                    tiles[x,z] = go4;
                    break;
                    case 5:
                    tiles[x,z] = go5;
                    break;
                    case 6:
                    tiles[x,z] = go6;
                    break;
                    case 7:
                    tiles[x,z] = go7;
                    break;
                    case 8:
                    tiles[x,z] = go8;
                    break;
                    case 9:
                    tiles[x,z] = go9;
                    break;
                }
                Debug.Log("assigned["+x+", "+z+"] to " + tiles[x,z].name);
                tiles[x,z].transform.position = position;
                // The generator offsets track the tile's world x and z, and every move below
                // resets them the same way before calling StartGen.
                tiles[x,z].GetComponent<TerrainGenerator>().offsetX = position.x;
                tiles[x,z].GetComponent<TerrainGenerator>().offsetY = position.z;
                tiles[x,z].GetComponent<TerrainGenerator>().StartGen(tiles[x,z].GetComponent<Terrain>());
                i++;
            }
        }
	}

    // Update is called once per frame
    void Update () {
        // The centre tile spans x from its position to its position plus width, as the right-hand
        // test assumes. At most one shift runs per frame, so a diagonal crossing is handled over
        // two frames. Moving left, column 2 jumps 3*width to the left: with the centre at x 0 and
        // the player at -1, the column at 255 moves to -510.
        if(player.transform.position.x < tiles[1,1].transform.position.x){
            GameObject[] temp = new GameObject[3];
            temp[0] = tiles[0,2]; temp[1] = tiles[1,2]; temp[2] = tiles[2,2];
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x - 3 * width,0,go.transform.position.z);
                go.transform.position = newPos;
                go.GetComponent<TerrainGenerator>().offsetX = newPos.x;
                go.GetComponent<TerrainGenerator>().offsetY = newPos.z;
                go.GetComponent<TerrainGenerator>().StartGen(go.GetComponent<Terrain>());
            }
            // Columns shift right by one and the moved column becomes column 0, which restores the
            // ordering by x.
            tiles[0,2] = tiles[0,1]; tiles[1,2] = tiles[1,1]; tiles[2,2] = tiles[2,1];
            tiles[0,1] = tiles[0,0]; tiles[1,1] = tiles[1,0]; tiles[2,1] = tiles[2,0];
            tiles[0,0] = temp[0]; tiles[1,0] = temp[1]; tiles[2,0] = temp[2];
        }
        else if(player.transform.position.x >= tiles[1,1].transform.position.x+width){
            GameObject[] temp = new GameObject[3];
            temp[0] = tiles[0,0]; temp[1] = tiles[1,0]; temp[2] = tiles[2,0];
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x + 3 * width,0,go.transform.position.z);
                go.transform.position = newPos;
                go.GetComponent<TerrainGenerator>().offsetX = newPos.x;
                go.GetComponent<TerrainGenerator>().offsetY = newPos.z;
                go.GetComponent<TerrainGenerator>().StartGen(go.GetComponent<Terrain>());
            }
            tiles[0,0] = tiles[0,1]; tiles[1,0] = tiles[1,1]; tiles[2,0] = tiles[2,1];
            tiles[0,1] = tiles[0,2]; tiles[1,1] = tiles[1,2]; tiles[2,1] = tiles[2,2];
            tiles[0,2] = temp[0]; tiles[1,2] = temp[1]; tiles[2,2] = temp[2];
        }
        else if(player.transform.position.z < tiles[1,1].transform.position.z){
            GameObject[] temp = new GameObject[3];
            temp[0] = tiles[0,0]; temp[1] = tiles[0,1]; temp[2] = tiles[0,2];
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x,0,go.transform.position.z - 3 * width);
                go.transform.position = newPos;
                go.GetComponent<TerrainGenerator>().offsetX = newPos.x;
                go.GetComponent<TerrainGenerator>().offsetY = newPos.z;
                go.GetComponent<TerrainGenerator>().StartGen(go.GetComponent<Terrain>());
            }
            tiles[0,0] = tiles[1,0]; tiles[0,1] = tiles[1,1]; tiles[0,2] = tiles[1,2];
            tiles[1,0] = tiles[2,0]; tiles[1,1] = tiles[2,1]; tiles[1,2] = tiles[2,2];
            tiles[2,0] = temp[0]; tiles[2,1] = temp[1]; tiles[2,2] = temp[2];
        }
        else if(player.transform.position.z >= tiles[1,1].transform.position.z+width){
            GameObject[] temp = new GameObject[3];
            temp[0] = tiles[2,0]; temp[1] = tiles[2,1]; temp[2] = tiles[2,2];
            foreach(GameObject go in temp)
            {
                Vector3 newPos = new Vector3(go.transform.position.x,0,go.transform.position.z+3*width);
                go.transform.position = newPos;
                go.GetComponent<TerrainGenerator>().offsetX = newPos.x;
                go.GetComponent<TerrainGenerator>().offsetY = newPos.z;
                go.GetComponent<TerrainGenerator>().StartGen(go.GetComponent<Terrain>());
            }
            tiles[2,0] = tiles[1,0]; tiles[2,1] = tiles[1,1]; tiles[2,2] = tiles[1,2];
            tiles[1,0] = tiles[0,0]; tiles[1,1] = tiles[0,1]; tiles[1,2] = tiles[0,2];
            tiles[0,0] = temp[0]; tiles[0,1] = temp[1]; tiles[0,2] = temp[2];
        }

    }
}
