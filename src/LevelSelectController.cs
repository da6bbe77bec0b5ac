/*
 * Builds the paged level-select screen. Awake creates one LevelPage per eight levels and widens
 * the scroll content to fit them. Start adds a PageView, opens the page holding the highest
 * unlocked level, and keeps the left and right arrows in step with the page shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelectController : MonoBehaviour
{

    public const int levelsCountInPage = 8;
    public LevelPage levelPageItemPrefab;
    public GameObject pageView;
    public Transform levelPageParent;
    public GameObject left;
    public GameObject right;

    private List<int> unlockedLevels;
    private PageView page;
    private int pageIndex;
    private int pageCount;
    public GameObject exitPanel;
    void Awake()
    {
        int levelCount = OneLevelMode.getLevelCount();
        // Ceiling division: 13 levels give (13 + 7) / 8 = 2 pages, and 16 levels give 2.
        pageCount = (levelCount + levelsCountInPage - 1) / levelsCountInPage;
        float totalWidth = 0;
        for (int i = 0; i < pageCount; i++)
        {
            LevelPage levelPage = Instantiate(levelPageItemPrefab);
            // Set straight after Instantiate, in the same frame, so it is in place before
            // LevelPage.Start reads it.
            levelPage.pageIndex = i;
            levelPage.transform.SetParent(levelPageParent);
            // SetParent keeps the world transform by default, so scale and z are reset to sit
            // flush in the parent.
            levelPage.transform.localScale = Vector3.one;
            Vector3 localPos = levelPage.transform.localPosition;
            localPos.z = 0f;
            levelPage.transform.localPosition = localPos;
            totalWidth += (levelPage.transform as RectTransform).sizeDelta.x;
        }
        Vector2 size = (levelPageParent as RectTransform).sizeDelta;
        size.x = totalWidth;
        (levelPageParent as RectTransform).sizeDelta = size;
        // Opens on the page holding the highest unlocked level, e.g. unlocked level 9 is on page
        // 1.
        pageIndex = OneLevelMode.getUnlockedLevel() / levelsCountInPage;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitPanel.SetActive(true);
        }
    }
    void Start()
    {
        page = pageView.AddComponent<PageView>();

        page.OnPageChanged += onPageChanged;

        page.pageTo(pageIndex);
        // Called directly so the arrows are set for the first page shown.
        onPageChanged(pageIndex);
    }

    public void nextPage()
    {
        page.smoothPageTo(page.currentPageIndex + 1);
    }

    public void prePage()
    {
        page.smoothPageTo(page.currentPageIndex - 1);
    }

    void onPageChanged(int index)
    {
        // The left arrow is hidden on the first page and the right arrow on the last; with a
        // single page, both are hidden.
        left.SetActive(index != 0);
        right.SetActive(index != (pageCount - 1));
    }

    public void back()
    {
        SoundManager.instance.playClick();
        SceneManager.LoadScene("Start");
    }

}
