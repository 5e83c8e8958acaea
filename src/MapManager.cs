using UnityEngine;

/// <summary>
/// The 3 x 3 tile map, rolled so that it stays centred on the car's tile.
/// </summary>
public class MapManager : SignInstance<MapManager>
{
    public Transform player;
    public GameObject objs;
    private Vector3[] m_StartPositions;

    public void ChangeMap(GameObject prefab)
    {
        if (objs != null)
        {
            Destroy(objs);
        }
        objs = Instantiate(prefab, transform);
        m_StartPositions = new Vector3[objs.transform.childCount];
        for (int i = 0; i < m_StartPositions.Length; i++)
        {
            m_StartPositions[i] = objs.transform.GetChild(i).localPosition;
        }
    }

    public void Init()
    {
        for (int i = 0; i < m_StartPositions.Length; i++)
        {
            objs.transform.GetChild(i).localPosition = m_StartPositions[i];
        }
    }

    /// <summary>
    /// A tile more than 1.5 tiles from the given one on x or y moves 3 tiles toward it on that axis.
    /// </summary>
    public void InfiniteRoll(GameObject tile)
    {
        Vector3 size = Vector3.Scale(tile.GetComponent<BoxCollider2D>().size, tile.transform.lossyScale);
        for (int i = 0; i < objs.transform.childCount; i++)
        {
            Transform t = objs.transform.GetChild(i);
            Vector3 pos = t.position;
            Vector3 dis = pos - tile.transform.position;
            if (Mathf.Abs(dis.x) > size.x * 1.5f)
            {
                pos.x -= Mathf.Sign(dis.x) * size.x * 3;
            }
            if (Mathf.Abs(dis.y) > size.y * 1.5f)
            {
                pos.y -= Mathf.Sign(dis.y) * size.y * 3;
            }
            t.position = pos;
        }
    }
}
