/*
 * Builds a level from a JSON text asset named Map plus the current map number: each cell of a Rows
 * by Cols grid becomes a wall, edge, box or ground prefab parented to this object. Every cell's
 * world position goes into one flat list, so the player start and enemy spawn indices in the JSON
 * refer to cells. The player is then placed, and each listed enemy is instantiated with its life
 * from the file and registered with GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> listWall;
    [SerializeField]
    public List<GameObject> listBox;
    [SerializeField]
    public List<GameObject> listEdge;
    [SerializeField]
    public List<GameObject> listGround;
    [SerializeField]
    public List<GameObject> listEnemy;
    private List<Vector3> m_ListPos;
    string m_fieldData = "Data";
    string m_fieldCol = "Cols";
    string m_fieldRow = "Rows";
    string m_fieldEnemies = "Enemies";


    public GameObject itemGround;
    public static MapManager Instance;

    public void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// Linear search by exact prefab name; returns the first match, or null when the list is null
    /// or nothing matches.
    /// </summary>
    private GameObject GetEnemy(string name)
    {
        if(listEnemy != null)
        {
            int count = listEnemy.Count;
            for(int i = 0; i < count; ++i)
            {
                if(listEnemy[i].name == name)
                {
                    return listEnemy[i];
                }
            }
        }

        return null;
    }

    void Start()
    {
        Load("Map" + GameManager.Instance.CurrentMap);
    }

    public void Load(string fileName)
    {
        m_ListPos = new List<Vector3>();

        TextAsset json = Resources.Load(fileName) as TextAsset;
        if (json == null)
        {
            Debug.Log("Enter here...");
        }

        JSONObject jObject = new JSONObject(json.text);
        if (jObject)
        {
            JSONObject data = jObject.GetField(m_fieldData);
            int column = (int)jObject.GetField(m_fieldCol).n;
            int row = (int)jObject.GetField(m_fieldRow).n;
            JSONObject listEnemy = jObject.GetField(m_fieldEnemies);

            // Set to one unit per cell before being read, so width and height below are both 1.
            GameConfig.OBJECT_SIZE = Vector3.one;

            float width = GameConfig.OBJECT_SIZE.x;
            float height = GameConfig.OBJECT_SIZE.z;
            // The box prefab is chosen once per load so every box shares it, while wall and edge
            // prefabs are picked per cell.
            int randomIndex = UnityEngine.Random.Range(0, listBox.Count);
            int randomSelectGround = UnityEngine.Random.Range(0, listGround.Count);
            // One ground prefab, instantiated at its own prefab position rather than per cell.
            Instantiate(listGround[randomSelectGround]);
            for (int r = 0; r < row; r++)
            {
                for (int c = 0; c < column; c++)
                {
                    // Columns run toward negative x and rows toward negative z at half a cell's
                    // height, so r 2, c 3 gives (-3, 0.5, -2); the flat index r * column + c, e.g.
                    // 23 with 10 columns, is both the Data entry and the m_ListPos entry.
                    Vector3 pos = new Vector3(-c * width, 0, -r * height) + new Vector3(0, GameConfig.OBJECT_SIZE.y / 2, 0);
                    m_ListPos.Add(pos);
                    CellType type = (CellType)(int)data.list[r * column + c].n;
                    GameObject item = null;
                    bool isAddGround = false;
                    switch (type)
                    {

                        case CellType.WALL:
                            int randomItemWall = UnityEngine.Random.Range(0, listWall.Count);
                            item = listWall[randomItemWall];
                            break;
                        case CellType.EDGE:
                            int randomItemEdge = UnityEngine.Random.Range(0, listEdge.Count);
                            item = listEdge[randomItemEdge];
                            break;
                        case CellType.BOX:
                            // Boxes and plain ground also get an itemGround tile at the same
                            // position.
                            isAddGround = true;
                            item = listBox[randomIndex];
                            break;
                        case CellType.GROUND:
                            isAddGround = true;
                            break;
                        default:
                            break;
                    }
                    if (item != null)
                    {
                        GameObject g = Instantiate(item, pos, Quaternion.identity);
                        g.transform.parent = transform;
                    }

                    if (isAddGround)
                    {
                        GameObject g = Instantiate(itemGround, pos, Quaternion.identity);
                        g.transform.parent = transform;
                    }

                }
            }

            int indexPos = (int)jObject.GetField("IndexPlayerPos").n;
            // An existing player is reused and only moved and activated.
            if (GameManager.Instance.mainPlayer == null)
            {
                GameObject g = PoolManager.Instance.GetFreeObject("PlayerController", m_ListPos[indexPos], true);
                GameManager.Instance.mainPlayer = g.GetComponent<PlayerController>();
            }

            GameManager.Instance.mainPlayer.transform.position = m_ListPos[indexPos];
            GameManager.Instance.mainPlayer.gameObject.SetActive(true);

            // Starts at the number of listed enemies, which Enemy lowers as each one dies.
            GameManager.Instance.NumberEnemy = listEnemy.Count;
            for (int j = 0; j < listEnemy.Count; ++j)
            {
                string enName = listEnemy[j].GetField("Name").str;
                int posIndex = (int)listEnemy[j].GetField("PosIndex").n;
                int life = (int)listEnemy[j].GetField("Life").n;

                Vector3 p = m_ListPos[posIndex];
                // Enemies stand at y 0 rather than at the tiles' half-cell height.
                p.y = 0;
                GameObject g = Instantiate(GetEnemy(enName));
                g.transform.position = p;
                g.transform.parent = transform;
                g.GetComponent<Enemy>().Life = life;



                GameManager.Instance.listEnemies.Add(g);
            }
        }
    }
}
