/*
 * Something SpawnManager placed on the road (a traffic car, a milestone, a repair pickup or a
 * friend's record marker), registered in its lane. create instantiates a prefab at the lane's x
 * (from GameMode.Instance.allLanes) and the given z under a parent. SetFriendData shows a friend's
 * photo, name and record distance on the marker.
 *
 * Every item prefab carries this component; the friend marker's view sets photo, nameLabel and
 * distanceLabel.
 */
using UnityEngine;

public class PopulationGroup : MonoBehaviour
{
    public UITexture photo;
    public UILabel nameLabel;
    public UILabel distanceLabel;

    [HideInInspector]
    public Lane lane;
    /// <summary>The prefab it was made from.</summary>
    [HideInInspector]
    public GameObject prefab;

    public static PopulationGroup create(GameObject parent, float z, Lane lane, GameObject prefab)
    {
        GameObject spawned;
        return create(parent, z, lane, prefab, out spawned);
    }

    public static PopulationGroup create(GameObject parent, float z, Lane lane, GameObject prefab, out GameObject spawned)
    {
        Vector3 at = GameMode.Instance.allLanes[lane.index].position;
        at.z = z;
        spawned = (GameObject)Instantiate(prefab, at, Quaternion.identity);
        spawned.transform.parent = parent.transform;

        PopulationGroup group = spawned.GetComponent<PopulationGroup>();
        group.lane = lane;
        group.prefab = prefab;
        lane.groups.Add(group);
        return group;
    }

    /// <summary>value is the record's distance in yards.</summary>
    public void SetFriendData(Texture2D photo, string name, float value)
    {
        this.photo.mainTexture = photo;
        nameLabel.text = name;
        distanceLabel.text = Mathf.FloorToInt(value).ToString();
    }
}
