using UnityEngine;

public class CameraSizeControl : MonoBehaviour
{
    private float devHeight = 10.8f;//设定的屏幕高度
    private float devWidth = 19.2f; //设定的屏幕宽度

    public bool portrait = true; //是否是竖屏

    // Use this for initialization
    void Start()
    {
        float ratio = Screen.width * 1.0f / Screen.height;
        if (portrait)
        {
            devWidth = 10.8f;
            devHeight = 19.2f;
            // Portrait 1080x2400: ratio 0.45, and 19.2*0.45 = 8.64 < 10.8, so size = 10.8/0.9 =
            // 12, exactly 10.8 units wide.
            if (devHeight * ratio < devWidth)
            {
                Debug.Log("new orthographicSize = " + (devWidth / (2.0f * ratio)));
                GetComponent<Camera>().orthographicSize = devWidth / (2.0f * ratio);
            }
        }
        else
        {
            devWidth = 19.2f;
            devHeight = 10.8f;
            // Only screens narrower than 16:9 change the size; they then show exactly 19.2 units
            // across.
            if ((devWidth / ratio) > devHeight)
            {
                Debug.Log("new orthographicSize = " + (devWidth / (2.0f * ratio)));
                GetComponent<Camera>().orthographicSize = devWidth / (2.0f * ratio);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
