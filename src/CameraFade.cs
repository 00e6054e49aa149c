/*
 * Fades the screen by animating the alpha of a UI Image under a body object, started through
 * static wrappers that run coroutines on the shared Instance. Start fades one way, then runs an
 * optional action and scene load; Trans covers the screen, optionally types a loading message,
 * runs an optional action and scene load, holds on IsFadeLock or a supplied coroutine, and
 * uncovers. Each fade raises static IsActive and the body at its start and lowers both at its end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class CameraFade : Singleton<CameraFade>
{
    /// <summary>
    /// In raises alpha from 0 to 1, covering the screen; Out lowers it from 1 to 0.
    /// </summary>
    public enum Mode
    {
        In,
        Out,
    }

    [SerializeField]
    bool isloadtext_show = false;

    [SerializeField]
    GameObject body;

    [SerializeField]
    Text loading_text;

    [SerializeField]
    Image whitetex;

    [SerializeField]
    Color texture_color = Color.white;

    /// <summary>
    /// Hold time after a Trans cover when the caller passes a negative wait, and the scale of the
    /// pause between loading text cycles.
    /// </summary>
    [MyRangeAttribute(0.0f, 10.0f)]
    [SerializeField]
    float trans_interval = 1.0f;

    [SerializeField]
    string loading = "Now Loading";

    #region property
    // プレハブのフェードの状態
    static public bool IsActive
    {
        // True from the start of any fade or a SetCameraActive(true) call until a fade ends or
        // SetCameraActive(false) is called.
        get;
        private set;
    }

    // フェードロック用のフラグ
    static public bool IsFadeLock
    {
        // Set by outside code to hold a fade: Mode.Out waits for it to clear before animating, and
        // the lock variant of Trans waits on it after covering, then clears it itself.
        get;
        set;
    }


    // ロード中のテキストの表示フラグ
    static public bool IsLoadingTextShow
    {
        // Each Trans sets it back to true when it ends, so clearing it hides the message for the
        // next transition only.
        get;
        set;
    }
    #endregion

    #region Protected Functions
    protected bool IsLoadingTextActive
    {
        get { return loading_text != null && loading_text.gameObject.activeSelf; }
        private set { if (loading_text != null) loading_text.gameObject.SetActive(value); }
    }

    protected bool IsBodyActive
    {
        get { return body != null && body.activeSelf; }
        set { if (body != null) body.SetActive(value); }
    }

    protected float Alpha
    {
        get { return whitetex.color.a; }
        set
        {
            // Color is a struct, so it is copied, changed and assigned back; setting
            // whitetex.color.a directly would not compile.
            var col = whitetex.color;
            col.a = value;
            whitetex.color = col;
        }
    }
    #endregion



    void Awake()
    {
        // When CheckInstance returns true the object is renamed and kept across scene loads, which
        // the fades need since they load scenes and keep running afterwards.
        if (CheckInstance())
        {
            name = "CameraFade";
            // 常駐
            DontDestroyOnLoad(gameObject);
        }

        // texを探してくる。
        if (whitetex == null)
        {
            // The true argument includes inactive children; this search needs body to be assigned.
            whitetex = body.GetComponentInChildren<Image>(true);
        }

        // 初期化時に親を非アクティブにしておく
        if (IsBodyActive)
            _SetCameraActive(false);

        // ゲーム起動時白くなってしまうので色設定し直す
        if (whitetex != null)
        {
            whitetex.color = texture_color;
        }
        IsLoadingTextShow = isloadtext_show;
    }

    void Start()
    {

    }

    #region フェード実装
    /// <summary>
    /// A null or empty scene name skips the load, and a null action is skipped.
    /// </summary>
    public static Coroutine Start(Mode mode, float interval)
    {
        return Instance._Fade(mode, interval, null, null);
    }

    public static Coroutine Start(Mode mode, float interval, string scenename)
    {
        return Instance._Fade(mode, interval, scenename, null);
    }

    public static Coroutine Start(Mode mode, float interval, string scenename, System.Action action)
    {
        return Instance._Fade(mode, interval, scenename, action);
    }
    #endregion

    #region 外部からコールされる想定の関数群
    /// <summary>
    /// Overloads without a wait pass -1, which the sequence replaces with trans_interval.
    /// </summary>
    public static Coroutine Trans(float interval)
    {
        return Instance._Trans(interval, null, -1.0f, null);
    }

    public static Coroutine Trans(float interval, string scenename)
    {
        return Instance._Trans(interval, scenename, -1.0f, null);
    }

    public static Coroutine Trans(float interval, string scenename, IEnumerator ienumerator)
    {
        return Instance._Trans(interval, scenename, ienumerator);
    }

    public static Coroutine Trans(float interval, IEnumerator ienumerator)
    {
        return Instance._Trans(interval, string.Empty, ienumerator);
    }

    public static Coroutine Trans(float interval, float wait)
    {
        return Instance._Trans(interval, null, wait, null);
    }

    public static Coroutine Trans(float interval, Action action)
    {
        return Instance._Trans(interval, null, -1.0f, action);
    }

    public static Coroutine Trans(float interval, Action action, float wait)
    {
        return Instance._Trans(interval, null, wait, action);
    }

    public static Coroutine Trans(float interval, float wait, Action action)
    {
        return Instance._Trans(interval, null, wait, action);
    }

    public static Coroutine Trans(float interval, string scenename, float wait)
    {
        return Instance._Trans(interval, scenename, wait, null);
    }

    public static Coroutine Trans(float interval, string scenename, float wait, Action action)
    {
        return Instance._Trans(interval, scenename, wait, action);
    }
    #endregion

    #region 内部からコールされる想定の関数群
    Coroutine _Fade(Mode mode, float interval, string scenename, Action action)
    {
        return StartCoroutine(IFade(mode, interval, scenename, action));
    }

    Coroutine _Trans(float interval, string scenename, float wait, Action action)
    {
        return StartCoroutine(IFade(interval, scenename, wait, action));
    }

    Coroutine _Trans(float interval, string scenename, IEnumerator ienumerator)
    {
        return StartCoroutine(IFade(interval, scenename, ienumerator));
    }
    #endregion

    /// <summary>
    /// Shows or hides the cover at once, with alpha set straight to 1 or 0.
    /// </summary>
    public static void SetCameraActive(bool isactive)
    {
        Instance._SetCameraActive(isactive);
    }

    void _SetCameraActive(bool isactive)
    {
        IsActive = isactive;
        IsBodyActive = isactive;

        loading_text.text = string.Empty;
        Alpha = isactive ? 1.0f : 0.0f;
    }

    IEnumerator IFade(Mode mode, float interval, string scenename, Action action)
    {
        IsActive = true;
        IsBodyActive = true;

        // 経過時間
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        var min = mode == Mode.In ? 0.0f : 1.0f;
        var max = mode == Mode.In ? 1.0f : 0.0f;

        // Set before the lock wait, so Mode.Out keeps the screen covered while IsFadeLock is set.
        Alpha = min;

        // イベントロック解除待ち
        if (mode == Mode.Out)
        {
            yield return new WaitWhile(() => { return CameraFade.IsFadeLock; });
        }

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // Mathf.Lerp clamps t to 0..1, so the pass after diff exceeds interval lands exactly
            // on max; e.g. Mode.In with interval 2 at diff 0.5 gives alpha 0.25.
            Alpha = Mathf.Lerp(min, max, diff / interval);
            yield return null;
        }

        if (action != null)
        {
            action();
        }

        if (!string.IsNullOrEmpty(scenename))
        {
            SceneManager.LoadScene(scenename);
        }

        IsActive = false;
        IsBodyActive = false;
    }

    IEnumerator IFade(float interval, string scenename, float wait, Action action)
    {

        IsActive = true;
        IsBodyActive = true;

        // 経過時間
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        // Out
        Alpha = 0.0f;
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            Alpha = Mathf.Lerp(0.0f, 1.0f, diff / interval);
            yield return null;
        }

        // The message starts only once the screen is fully covered and animates in its own
        // coroutine while this one continues.
        if (IsLoadingTextShow)
        {
            IsLoadingTextActive = true;
            StartCoroutine(ILoadingText());
        }

        if (action != null)
        {
            action();
        }

        if (!string.IsNullOrEmpty(scenename))
        {
            SceneManager.LoadScene(scenename);
        }

        // イベントロック解除待ち
        yield return new WaitWhile(() => { return CameraFade.IsFadeLock; });

        // ロック解除したらリセットする
        IsFadeLock = false;

        // 指定秒待ち
        float waitinterval = wait >= 0.0f ? wait : trans_interval;
        // For example, wait -1 with trans_interval 1 holds one second, while wait 0 skips the
        // fallback.
        yield return new WaitForSeconds(waitinterval);

        if (IsLoadingTextShow)
        {
            IsLoadingTextActive = false;
        }

        // The clock restarts so the uncover gets the full interval however long the hold lasted.
        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;

        // In
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            Alpha = Mathf.Lerp(1.0f, 0.0f, diff / interval);
            yield return null;
        }

        if (!IsLoadingTextShow)
        {
            IsLoadingTextShow = true;
        }

        IsActive = false;
        IsBodyActive = false;
    }

    /// <summary>
    /// Same cover and uncover, but the hold is the supplied coroutine, started on this component
    /// and awaited, with no IsFadeLock wait or extra delay; the scene loads before it starts.
    /// </summary>
    IEnumerator IFade(float interval, string scenename, IEnumerator ienumerator)
    {

        IsActive = true;
        IsBodyActive = true;

        // 経過時間
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        // Out
        Alpha = 0.0f;
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            Alpha = Mathf.Lerp(0.0f, 1.0f, diff / interval);
            yield return null;
        }

        if (IsLoadingTextShow)
        {
            IsLoadingTextActive = true;
            StartCoroutine(ILoadingText());
        }

        if (!string.IsNullOrEmpty(scenename))
        {
            SceneManager.LoadScene(scenename);
        }

        if(ienumerator != null)
        {
            yield return StartCoroutine(ienumerator);
        }

        if (IsLoadingTextShow)
        {
            IsLoadingTextActive = false;
        }

        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;

        // In
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            Alpha = Mathf.Lerp(1.0f, 0.0f, diff / interval);
            yield return null;
        }

        if (!IsLoadingTextShow)
        {
            IsLoadingTextShow = true;
        }

        IsActive = false;
        IsBodyActive = false;
    }

    /// <summary>
    /// Types loading into loading_text one character per 0.01 seconds, passing the current text and
    /// next character to PublicMethod.StringBuild, then pauses trans_interval times a random 0.1 to
    /// 0.5 before retyping. The active flag is checked only between cycles, so a cycle in progress
    /// finishes first.
    /// </summary>
    IEnumerator ILoadingText()
    {
        while (IsLoadingTextActive)
        {
            loading_text.text = string.Empty;
            for (var i = 0; i < loading.Length; i++)
            {
                loading_text.text = PublicMethod.StringBuild(loading_text.text, loading[i].ToString());
                yield return new WaitForSeconds(0.01f);
            }

            yield return new WaitForSeconds(trans_interval * UnityEngine.Random.Range(0.1f, 0.5f));
        }
    }
}
