/*
 * Serialized level data: the count of aiConfig sets the kills needed, and the mission fields set
 * the star targets.
 */
using System.Collections.Generic;
[System.Serializable]
public class LevelConfig
{
    public List<ManConfig> aiConfig;
    public ManConfig playerConfig;

    public int mission_hp;
    public int mission_time;
}
