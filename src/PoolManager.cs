using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of the prefabs that the scene lists, by name, and hands them out.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;
    public TypePool[] ListPool;
    private Dictionary<string, PrefabParticles> m_Prefabs = new Dictionary<string, PrefabParticles>();
    private Dictionary<string, List<GameObject>> m_Objects = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        Instance = this;
        foreach (TypePool type in ListPool)
        {
            foreach (PrefabParticles item in type.ListObject)
            {
                m_Prefabs[item.Name] = item;
                m_Objects[item.Name] = new List<GameObject>();
                for (int i = 0; i < item.Total; i++)
                {
                    CreateObject(item.Name);
                }
            }
        }
    }

    GameObject CreateObject(string name)
    {
        GameObject g = Instantiate(m_Prefabs[name].Prefab);
        g.SetActive(false);
        m_Objects[name].Add(g);
        return g;
    }

    /// <summary>
    /// Hands out an inactive copy of that name, placed at position and made active. When every copy
    /// is in use, isCreateIfNone makes one more for the pool; without it, null is returned.
    /// </summary>
    public GameObject GetFreeObject(string name, Vector3 position, bool isCreateIfNone = false)
    {
        GameObject g = m_Objects[name].Find(item => item != null && !item.activeSelf);
        if (g == null)
        {
            if (!isCreateIfNone)
            {
                return null;
            }
            g = CreateObject(name);
        }

        g.transform.position = position;
        g.SetActive(true);
        return g;
    }

    public List<GameObject> GetListObject(string name)
    {
        return m_Objects[name];
    }
}
