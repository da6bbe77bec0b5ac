/*
 * Drives an orthographic camera for a fight scene from game events. Until the countdown-finish
 * event arrives, a coroutine picks a random point every 1.5 real seconds and the camera drifts
 * toward it. After that, each Update zooms to fit every tracked entity and follows the players.
 * Events remove dead entities from manEntity, and pause or resume the per-frame work on game
 * finish and relive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraResize : MonoBehaviour
{

    /// <summary>
    /// Entities the camera frames; a DIE_MAN event removes the dead one's GameObject.
    /// </summary>
    [HideInInspector]
    public List<GameObject> manEntity;
    public Transform rightTop;
    public Transform leftBottom;
    private bool gameFinish;
    const float minSize = 7f;//最小尺寸
    const float maxSize = 11f; //最大尺寸
    const float resizeSpeed = 6f; //尺寸调整速度还有位置调整速度
    List<GameObject> players = new List<GameObject>();
    private bool countDownFinish;
    Vector3 movePos;

    private void Awake()
    {
        EventService.Instance.GetEvent<MessageImp.DIE_MAN>().Subscribe(onManEntityDie);
        EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Subscribe(onGameFinish);
        EventService.Instance.GetEvent<MessageImp.GAME_RELIVE>().Subscribe(onGameRelive);
        EventService.Instance.GetEvent<MessageImp.COUNT_DOWN_FINISH>().Subscribe(onCountdownFinish);
    }

    /// <summary>
    /// Removes the same four handlers Awake subscribed, one Unsubscribe per Subscribe.
    /// </summary>
    private void OnDestroy()
    {
        EventService.Instance.GetEvent<MessageImp.DIE_MAN>().Unsubscribe(onManEntityDie);
        EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Unsubscribe(onGameFinish);
        EventService.Instance.GetEvent<MessageImp.GAME_RELIVE>().Unsubscribe(onGameRelive);
        EventService.Instance.GetEvent<MessageImp.COUNT_DOWN_FINISH>().Unsubscribe(onCountdownFinish);
    }

    void Start()
    {
        StartCoroutine(move());
        resizeAndLocation();
    }

    /// <summary>
    /// Real-time waits here and unscaledDeltaTime in the drift keep it moving even when
    /// Time.timeScale is 0; the loop exits once the countdown has finished.
    /// </summary>
    IEnumerator move()
    {
        while (!countDownFinish)
        {
            // Picks a point within 3 units of the origin, with z forced to the camera's own z so
            // the drift never changes depth.
            movePos = Random.insideUnitSphere * 3;
            movePos.z = transform.position.z;
            yield return new WaitForSecondsRealtime(1.5f);
        }
    }

    void Update()
    {
        if (!gameFinish)
        {
            resizeAndLocation();
        }
    }

    private void resizeAndLocation()
    {
        if (!countDownFinish)
        {
            transform.position = Vector3.Lerp(transform.position, movePos, Time.unscaledDeltaTime);
            return;
        }

        players.Clear();
        int count = manEntity.Count;
        float size;
        Vector3 center = Vector3.zero;
        // With a single entity the size stays at the current orthographic size, and that entity
        // becomes the follow target whatever its tag.
        if (count == 1)
        {
            size = GetComponent<Camera>().orthographicSize;
            center = manEntity[0].transform.position;
            players.Add(manEntity[0]);
        }
        else
        {
            // Sentinels that the first entity overwrites for positions within ±100. With an empty
            // list they survive, giving halfWidth = halfHeight = -100, a negative size and so the
            // clamp to 7.
            float maxX = -100f, minX = 100f, maxY = -100f, minY = 100f;
            for (int i = 0; i < count; i++)
            {
                if(manEntity[i].tag == "Player1" || manEntity[i].tag == "Player2")
                {
                    players.Add(manEntity[i]);
                }
                Vector3 center2D = manEntity[i].transform.position;
                if (center2D.x > maxX)
                {
                    maxX = center2D.x;
                }
                if (center2D.x < minX)
                {
                    minX = center2D.x;
                }
                if (center2D.y > maxY)
                {
                    maxY = center2D.y;
                }
                if (center2D.y < minY)
                {
                    minY = center2D.y;
                }
            }

            center = new Vector3((maxX + minX) / 2, (maxY + minY) / 2, 0);

            float halfWidth = maxX - center.x, halfHeight = maxY - center.y;
            //保持正交摄像机半宽/正交摄像机高度的比率等于屏幕的宽度/高度的比率
            if (halfHeight > halfWidth)
            {
                size = halfHeight * 2.5f;
            }
            else
            {
                // Width is scaled by 5.4/9.6 to compare as a height on a 16:9 screen. For example,
                // halfWidth 8 gives 8 × 0.5625 × 2.5 = 11.25, clamped to 11, while halfHeight 2
                // gives 5, clamped to 7.
                size = halfWidth * 5.4f / 9.6f * 2.5f;
            }
            if (size < minSize)
            {
                size = minSize;
            }
            if (size > maxSize)
            {
                size = maxSize;
            }
        }
        // A lerp factor of deltaTime × 6 closes about a tenth of the gap per frame at 60 fps,
        // easing the zoom and pan instead of snapping.
        GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, size, Time.deltaTime * resizeSpeed);

        Vector3 moveToPosition = transform.position;
        // Only one or two players give a target; with none, or more than two, the camera keeps its
        // current point, which is still clamped to x ±12 and y ±7 below.
        switch (players.Count)
        {
            case 1:
                moveToPosition = players[0].transform.position;
                break;
            case 2:
                moveToPosition = (players[0].transform.position + players[1].transform.position) / 2;
                break;
        }
        moveToPosition.z = transform.position.z;
        if (moveToPosition.x < -12f) moveToPosition.x = -12f;
        if (moveToPosition.x > 12f) moveToPosition.x = 12f;
        if (moveToPosition.y < -7f) moveToPosition.y = -7f;
        if (moveToPosition.y > 7f) moveToPosition.y = 7f;
        transform.position = Vector3.Lerp(transform.position, moveToPosition, Time.deltaTime * resizeSpeed);
    }

    private void onManEntityDie(Man man)
    {
        manEntity.Remove(man.gameObject);
    }

    private void onGameFinish()
    {
        gameFinish = true;
    }

    private void onGameRelive()
    {
        gameFinish = false;
    }

    private void onCountdownFinish()
    {
        countDownFinish = true;
    }
}
