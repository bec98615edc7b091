/*
 * One lane of the road for SpawnManager: the groups placed in it, the planned car positions that
 * wait beyond the spawn horizon (moving with the lane's traffic), and its rearmost group.
 */
using System.Collections.Generic;

public class Lane
{
    public int index;
    public List<PopulationGroup> groups = new List<PopulationGroup>();
    public List<float> cache = new List<float>();
    /// <summary>The smallest z of the lane's groups; float.MaxValue when it has none.</summary>
    public float superMin;
    public PopulationGroup superMinMember;

    public Lane(int index)
    {
        this.index = index;
    }

    public void advance(float d)
    {
        for (int i = 0; i < cache.Count; i++)
        {
            cache[i] += d;
        }
    }

    public void refreshBounds()
    {
        // Destroyed groups compare equal to null.
        groups.RemoveAll(g => g == null);
        superMin = float.MaxValue;
        superMinMember = null;
        for (int i = 0; i < groups.Count; i++)
        {
            float z = groups[i].transform.position.z;
            if (z < superMin)
            {
                superMin = z;
                superMinMember = groups[i];
            }
        }
    }
}
