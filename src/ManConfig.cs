using UnityEngine;

/// <summary>
/// One fighter of a level: spawn pos, body scale, HP, damage rate, character id (mi) and, for an AI,
/// its attack / weapon attack / weapon defend chances (0..1).
/// </summary>
[System.Serializable]
public class ManConfig
{
    public Vector3 pos;
    public float bs;
    public float hp;
    public float dr;
    public int mi;
    public float ac;
    public float wa;
    public float adc;
}
