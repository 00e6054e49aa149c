// Stand-in for NGUI (Tasharen Entertainment): the widgets, tweens and helpers the game calls. Not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback, or a method picked by name on a MonoBehaviour (as a scene stores it).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    MethodInfo Method()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        return mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
    }

    public bool isValid { get { return mCallback != null || Method() != null; } }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        MethodInfo m = Method();
        if (m == null) return false;
        try { m.Invoke(mTarget, null); }
        catch (TargetInvocationException e) { throw e.InnerException; }
        return true;
    }

    /// <summary>Runs each valid delegate in order; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate d = list[i];
            if (d != null && d.isValid) d.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        return list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
    }
}

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public virtual int width { get { return mWidth; } set { mWidth = Math.Max(value, 2); } }
    public virtual int height { get { return mHeight; } set { mHeight = Math.Max(value, 2); } }

    /// <summary>Fits a box collider on this object to the widget's size.</summary>
    public void ResizeCollider()
    {
        // Only each collider's size follows the widget here; NGUI also moves the collider's centre
        // to match the widget's pivot, so a widget not pivoted at its centre gets a collider in a
        // different place there than here.
        BoxCollider2D box2 = GetComponent<BoxCollider2D>();
        if (box2 != null) box2.size = new Vector2(width, height);
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(width, height, box.size.z);
    }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] float mFill = 1f;
    public float fillAmount { get { return mFill; } set { mFill = NGUIMath.Clamp01(value); } }
}

public class UISprite : UIBasicSprite { public string spriteName; }

public class UI2DSprite : UIBasicSprite { public Sprite sprite2D; }

public class UITexture : UIBasicSprite { public Texture mainTexture; }

/// <summary>A text widget. Text is laid out as fontSize-wide characters so the size rules have an effect.</summary>
public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public int fontSize = 20;
    public int spacingY;
    [SerializeField] string mText = "";
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    public string text { get { return mText; } set { mText = value ?? ""; ProcessText(); } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }

    void ProcessText()
    {
        // ShrinkContent and ClampContent change nothing here, neither the widget's size nor the
        // text. NGUI shrinks the printed font to fit under ShrinkContent and clips the overflowing
        // text under ClampContent.
        if (mOverflow != Overflow.ResizeHeight && mOverflow != Overflow.ResizeFreely) return;
        string[] lines = mText.Split('\n');
        int rows = 0, longest = 0;
        foreach (string l in lines)
        {
            longest = Math.Max(longest, l.Length);
            rows += mOverflow == Overflow.ResizeFreely ? 1
                : Math.Max(1, (int)Math.Ceiling(l.Length * fontSize / (double)Math.Max(width, 1)));
        }
        if (mOverflow == Overflow.ResizeFreely) width = longest * fontSize;
        height = rows * (fontSize + spacingY);
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    /// <summary>Clip region: x, y centre, z, w size (set by the scene; the view size comes from it).</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 640f, 960f);

    public override float alpha { get { return mAlpha; } set { mAlpha = NGUIMath.Clamp01(value); } }
    public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mValue;
    public float value { get { return mValue; } set { mValue = NGUIMath.Clamp01(value); } }
}

/// <summary>Scrolls the content under its panel; ResetPosition returns it to where it started.</summary>
public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIScrollBar verticalScrollBar;
    Vector3 mStart;
    bool mHasStart;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { Remember(); }
    void Remember() { if (!mHasStart) { mStart = transform.localPosition; mHasStart = true; } }

    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStart;
        if (verticalScrollBar != null)
            verticalScrollBar.value = contentPivot == UIWidget.Pivot.Center ? 0.5f : 0f;
    }
}

/// <summary>Moves its own transform so that the child nearest the panel's centre sits at that centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void Recenter()
    {
        UIPanel p = null;
        for (Transform t = transform; t != null && p == null; t = t.parent) p = t.GetComponent<UIPanel>();
        Vector3 centre = p != null ? p.transform.position : transform.position;
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            float d = Vector3.Distance(c.position, centre);
            if (d < bestDist) { bestDist = d; best = c; }
        }
        if (best == null) return;
        Vector3 shift = centre - best.position;
        shift.z = 0f;
        // The shift is applied at once to this object's own transform. NGUI's UICenterOnChild
        // instead springs the enclosing scroll view's panel toward the child over several frames,
        // so there centeredObject is set before the content has arrived.
        transform.position = transform.position + shift;
        centeredObject = best.gameObject;
    }
}

/// <summary>Lays the active children out in a grid, in sibling order.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int n = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            int along = maxPerLine > 0 ? n % maxPerLine : n;
            int across = maxPerLine > 0 ? n / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
            n++;
        }
    }
}

/// <summary>Runs its lists when NGUI's touch messages reach the object.</summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragStart = new List<EventDelegate>();
    public List<EventDelegate> onDragEnd = new List<EventDelegate>();

    void OnPress(bool pressed) { if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease); }
    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
    void OnDragStart() { if (enabled) EventDelegate.Execute(onDragStart); }
    void OnDragEnd() { if (enabled) EventDelegate.Execute(onDragEnd); }
}

/// <summary>Marks a Camera as one that sees NGUI widgets.</summary>
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The camera of the first enabled UICamera on an active object; null when none.</summary>
    public static Camera mainCamera
    {
        get
        {
            list.RemoveAll(c => c == null);
            foreach (UICamera c in list)
                if (c.enabled && c.gameObject.activeInHierarchy) return c.cachedCamera;
            return null;
        }
    }

    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnDestroy() { list.Remove(this); }
}

/// <summary>Keeps its object at the position it had at start plus pixelOffset.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 pixelOffset = Vector2.zero;
    Vector3 mBase;
    bool mHasBase;

    void Awake() { Remember(); }
    void Remember() { if (!mHasBase) { mBase = transform.localPosition; mHasBase = true; } }
    void Update() { AnchorUpdate(); }

    /// <summary>
    /// side and container are ignored here. NGUI's UIAnchor places the object at that side of the
    /// container, or of the camera's view when there is no container, and only then adds
    /// pixelOffset. Here the result is always the first remembered local position plus the offset.
    /// </summary>
    public void AnchorUpdate()
    {
        Remember();
        transform.localPosition = new Vector3(mBase.x + pixelOffset.x, mBase.y + pixelOffset.y, mBase.z);
        if (runOnlyOnce) enabled = false;
    }
}

/// <summary>Base of the tweens: advances by Time.deltaTime once played, samples, and on reaching the
/// end disables itself and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mDelayLeft;
    bool mPlaying;

    public float tweenFactor { get { return mFactor; } set { mFactor = NGUIMath.Clamp01(value); Sample(mFactor, false); } }
    public bool isPlaying { get { return mPlaying; } }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mDelayLeft = delay;
        mPlaying = true;
        enabled = true;
        Sample(mFactor, false);
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor, false);
    }

    protected void Update()
    {
        if (!mPlaying) return;
        // This uses the scaled Time.deltaTime, so the tween stops while Time.timeScale is 0.
        // NGUI's tweens ignore the time scale by default and keep running in a paused game.
        float dt = Time.deltaTime;
        if (mDelayLeft > 0f) { mDelayLeft -= dt; if (mDelayLeft > 0f) return; dt = -mDelayLeft; }
        mFactor = duration > 0f ? NGUIMath.Clamp01(mFactor + mDirection * dt / duration) : (mDirection > 0f ? 1f : 0f);
        bool done = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        Sample(mFactor, done);
        if (!done) return;
        mPlaying = false;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(NGUIMath.Clamp01(factor), isFinished); }
    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(
            Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f));
    }
}

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent with a reset local pose and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

internal static class NGUIMath
{
    public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
}
