/*
 * Startup scene that caps the frame rate, initialises remote config, records the client version in
 * PlayerPrefs and then loads the first scene. A first launch only sets isNewUser, while a version
 * change deletes the cached remote config. The next scene is "Start" once the user guide is
 * finished, and otherwise the level scene named by OneLevelMode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Welcome : MonoBehaviour
{
    bool isNewUser = false;
    bool isTimeout = false;

    void Awake()
    {
        Application.targetFrameRate = 60; //设置帧率为60，默认为30；
        RemoteConfig.init();
    }

    // Use this for initialization
    void Start()
    {
        startAnalytics();
        checkClientUpdate();
        complete();
    }

    private void Update()
    {
    }

    void timeout()
    {
        Debug.LogError("云端数据更新超时");
        isTimeout = true;
        complete();
    }

    void complete()
    {
        if (Data.isUserGuideFinish())
        {
            SceneManager.LoadScene("Start");
            return;
        }
        SceneManager.LoadScene(OneLevelMode.getSceneName());
    }

    void checkClientUpdate()
    {
        // For example, a saved "1.0" with a running "1.1" clears the cache and stores "1.1", while
        // an equal version does nothing.
        string savedVersion = PlayerPrefs.GetString("version", string.Empty);
        if (savedVersion == string.Empty)
        {
            onNewInstall();
            saveClientVersion();
            return;
        }
        if (Application.version != savedVersion)
        {
            onClientUpdate();
            saveClientVersion();
        }
    }

    void saveClientVersion()
    {
        PlayerPrefs.SetString("version", Application.version);
    }

    void onNewInstall()
    {
        isNewUser = true;
    }

    void onClientUpdate()
    {
        FileHelper.DeleteRemoteConfigCacheFile(); // 客户端更新后删除缓存的远程配置
    }

    void startAnalytics()
    {
    }
}
