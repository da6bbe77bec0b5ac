using UnityEngine;

/// <summary>
/// Star row: its children are the star Images; setValue(n) shows the first n and hides the rest.
/// </summary>
public class PropertyValue : MonoBehaviour
{
    public void setValue(int n)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < n);
        }
    }
}
