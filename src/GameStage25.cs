/*
 * Runs the last escape stage: set the clock, switch on the planetarium, enter the nine-key code,
 * then play the ending. The two clock needles each step through twelve positions. NeedlesCheck
 * compares their counters with clockanswers and, when they match, hides the planetarium switch
 * lid. With the lid gone, the switch animation can play, and PlanetaliumAnimaEnd sets "スイッチON" and
 * turns eight background rooms dark. A correct keypad code sets "正解". Only then does the door
 * event save the clear, log it and show the ending object, whose FlowerOn calls drive fireworks
 * and the fade to "Result".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EscapeSystem;

public class GameStage25 : BaseGameManager
{
    /// <summary>
    /// Local pose and field of view used when zooming onto the planetarium switch.
    /// </summary>
    [SerializeField]
    Up3DObj.CameraData safe_camera;
    [SerializeField]
    ParticleSystem flower;
    [SerializeField]
    GameObject edobj;

    List<BgObjEvent> bg_nights = new List<BgObjEvent>();
    BgObjEvent bg_clock;
    BgObjEvent bg_lib;
    Up3DObj up_planetalium;
    Up3DObjEvent switchlid;
    Up3DObjEvent planetalium_front;
    /// <summary>
    /// Stored so the sub camera can be parented back after the zoom.
    /// </summary>
    Transform init_obj3d_camera;

    TextureTenkey tenkey;
    List<Up3DObjEvent> clockbuttons = new List<Up3DObjEvent>();
    List<Up3DObjEvent> clocklamps = new List<Up3DObjEvent>();
    List<Up3DObjEvent> clockneedles = new List<Up3DObjEvent>();
    /// <summary>
    /// Step counters for the long needle (index 0) and the short needle (index 1), each from 0 to
    /// 11.
    /// </summary>
    List<int> needlcounts = new List<int>() { 0, 0 };

    List<Up3DObjEvent> hints = new List<Up3DObjEvent>();

    List<int> answers = new List<int>() { 11, 4, 4, 8, 5, 1, 7, 10, 3 };
    /// <summary>
    /// Expected counters: long needle at 0 and short needle at 9.
    /// </summary>
    List<int> clockanswers = new List<int>() { 0, 9 };
    /// <summary>
    /// Counts FlowerOn calls to choose the ending step.
    /// </summary>
    int eventcount;

    protected override IEnumerator IInit()
    {
        yield return StartCoroutine(base.IInit());

        // Taken before any zoom, so it holds the camera's starting parent.
        init_obj3d_camera = GetCameraCon.transform;
        // Fireworks stay off until the first FlowerOn call.
        flower.Stop();
        GetCommonMethod.SetEvent("時計", () =>
        {
            GetUpScreen.Show("時計");
        });
        // The door runs the guarded ending instead of the base door opening.
        GetCommonMethod.SetEvent("脱出ドア", EscapeDoorOpenEvent);

        // Formats 1 to 8 as "01" to "08" to collect the darkened version of each background.
        for (int i = 1; i <= 8; i++)
            bg_nights.Add(GetBgObj.GetBgObjEvent(i.ToString("d2"), "電気OFF"));

        bg_clock = GetBgObj.GetBgObjEvent("07", "時計");
        bg_lib = GetBgObj.GetBgObjEvent("01", "蓋オープン");

        planetalium_front = GetUpScreen.GetUpObjEvent("プラネタリウム", "スイッチ正面");
        switchlid = GetUpScreen.GetUpObjEvent("プラネタリウム", "蓋");
        up_planetalium = GetUpScreen.GetUpObj("プラネタリウム");
        up_planetalium.SetAnimationEvent(PlanetaliumAnimaEnd);

        clockneedles.Add(GetUpScreen.GetUpObjEvent("時計", "長針"));
        clockneedles.Add(GetUpScreen.GetUpObjEvent("時計", "短針"));

        clockbuttons.Add(GetUpScreen.GetUpObjEvent("時計", "長針ボタン"));
        clockbuttons.Add(GetUpScreen.GetUpObjEvent("時計", "短針ボタン"));
        clockbuttons.Add(GetUpScreen.GetUpObjEvent("時計", "OKボタン"));

        clocklamps.Add(GetUpScreen.GetUpObjEvent("時計", "時計テンキーの光(赤)"));
        clocklamps.Add(GetUpScreen.GetUpObjEvent("時計", "時計テンキーの光(緑)"));

        tenkey = GetUpScreen.GetUpObjComponent<TextureTenkey>("テンキー");
        tenkey.SetEvent(TenkeyEvent);
    }

    protected override IEnumerator IFadeEnd()
    {
        yield return StartCoroutine(base.IFadeEnd());
    }

    public void EscapeDoorOpenEvent()
    {
        if (!Session.GetBoolean("正解"))
            return;

        // Saves the clear under "ステージ25_クリア", locks input and posts a "clearstage" log for stage
        // 25. It then hides every toolbar and activates the ending object.
        PlayerPrefs.SetInt("ステージ25_クリア", 1);
        UpLockActive(true);
        ActTransmission.PostData post = new ActTransmission.PostData("clearstage", 25);
        StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, post));
        GetUIManager.ToolBar.IsToolBarActive(UI.ToolBarType.All, false);
        edobj.SetActive(true);
    }

    protected override void UpShowEvent(string upobjtag)
    {
        base.UpShowEvent(upobjtag);

        // Reopening the planetarium after the switch is on plays "スイッチON 1", which shows it
        // already switched on.
        if (upobjtag == "プラネタリウム" && Session.GetBoolean("スイッチON"))
            up_planetalium.AnimationPlay(0, "スイッチON 1");
    }

    protected override bool UpCloseEvent(string upobjtag)
    {
        // Returns true only when closing the zoomed planetarium view, which then goes back to the
        // front view instead of closing.
        return BackPlanetaliumSwitchSet(upobjtag);
    }

    protected override void UpAllCloseEvent(string upobjtag)
    {
        // The result is dropped here, but the front object is still restored when all screens
        // close.
        BackPlanetaliumSwitchSet(upobjtag);
    }

    bool BackPlanetaliumSwitchSet(string upobjtag)
    {
        // A hidden front object means the view is zoomed on the switch. Restoring it and showing
        // the planetarium again undoes the zoom.
        if (upobjtag == "プラネタリウム")
        {
            if (Session.GetBoolean("スイッチON"))
                return false;

            if (!planetalium_front.IsActive)
            {
                planetalium_front.IsActive = true;
                GetUpScreen.Show("プラネタリウム");
                return true;
            }
        }

        return false;
    }

    public void OnPlanetaliumSwitchZoom()
    {
        // Hiding the front object marks the view as zoomed, which BackPlanetaliumSwitchSet checks.
        planetalium_front.IsActive = false;

        // The pose is set while the camera is parented to the planetarium, so the values are
        // relative to it. The camera is then parented back to the stored transform.
        GetCameraCon.GetSubCamera.Parent = up_planetalium.CacheTransform;
        GetCameraCon.GetSubCamera.LocalPosition = safe_camera.GetPosition;
        GetCameraCon.GetSubCamera.LocalRotation = safe_camera.GetQuaternion;
        GetCameraCon.GetSubCamera.FOV = safe_camera.GetFOV;

        GetCameraCon.GetSubCamera.Parent = init_obj3d_camera;
    }

    public void OnPlanetalium()
    {
        GetUpScreen.Show("プラネタリウム");
    }

    public void OnPlanetaliumSwitch()
    {
        // The switch works only after the clock has hidden the lid, and only once.
        if (Session.GetBoolean("スイッチON") || switchlid.IsActive)
            return;

        AudioController.Play("St20_House_Open");
        // Input stays locked until PlanetaliumAnimaEnd unlocks it.
        UpLockActive(true);
        up_planetalium.AnimationPlay(0, "スイッチON");
    }

    void PlanetaliumAnimaEnd()
    {
        Session.SetBoolean("スイッチON", true);
        // Turns the lights off in all eight backgrounds.
        bg_nights.ForEach(bg_night =>
        {
            bg_night.IsActive = true;
        });

        CoroutineCommon.CallWaitForSeconds(0.25f, () =>
        {
            GetUpScreen.AllClose();
            CoroutineCommon.CallWaitForOneFrame(() =>
            {
                UpLockActive(false);
            });
        });
    }

    #region 時計
    public void OnLongNeedle()
    {
        NeedleRotation(0);
    }

    public void OnShortNeedle()
    {
        NeedleRotation(1);
    }

    void NeedleRotation(int index)
    {
        // The needles can turn only while the lid is still shown, so they are frozen once the
        // clock is solved.
        if (!switchlid.IsActive)
            return;

        // The collider stays off until INeedleRotation finishes, so presses during a turn are
        // ignored.
        clockneedles[index].IsColl = false;
        AudioController.Play("Tenkey_Btn");
        clockneedles[index].IsColl = false;
        clockbuttons[index].AnimationPlay(0, "押す");
        // Wraps after 11 and turns 30 degrees per step clockwise. For example, counter 3 gives -90
        // degrees and counter 9 gives -270 degrees.
        needlcounts[index] = needlcounts[index] < 11 ? needlcounts[index] + 1 : 0;
        Quaternion to = Quaternion.Euler(0f, 0f, needlcounts[index] * -30f);
        StartCoroutine(INeedleRotation(index, to));
    }

    public void OnLongNeedleRelease()
    {
        ButtonRelease(0);
    }

    public void OnShortNeedleRelease()
    {
        ButtonRelease(1);
    }

    void ButtonRelease(int index)
    {
        clockbuttons[index].AnimationPlay(0, "離す");
    }

    public void NeedlesCheck()
    {
        // After the clock is solved the lid is hidden and the OK button does nothing.
        if (!switchlid.IsActive)
            return;

        clockbuttons[2].AnimationPlay(0, "押す");

        // A mismatch flashes the red lamp for 0.15 seconds.
        if (!needlcounts.ListEqual(clockanswers))
        {
            StartCoroutine(IClockRedLamp());
        }
        else
        {
            AudioController.Play("Tenkey_Open");
            // Lights the green lamp and shows the open lid in background "01". After 0.3 seconds
            // the planetarium view opens, and after another 0.5 seconds the lid is hidden. Input
            // is unlocked one frame later.
            UpLockActive(true);
            clocklamps[1].IsActive = true;
            bg_lib.IsActive = true;

            CoroutineCommon.CallWaitForSeconds(0.3f, () =>
            {
                AudioController.Stop("Tenkey_Open");
                AudioController.Play("St20_House_Open");
                GetUpScreen.Show("プラネタリウム");
                GetUpScreen.SelectShow("プラネタリウム");

                CoroutineCommon.CallWaitForSeconds(0.5f, () =>
                {
                    switchlid.IsActive = false;
                    CoroutineCommon.CallWaitForOneFrame(() =>
                    {
                        UpLockActive(false);
                    });
                });
            });
        }
    }

    public void NeedlesCheckRelease()
    {
        ButtonRelease(2);
    }

    IEnumerator INeedleRotation(int index, Quaternion to)
    {
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.25f;
        Up3DObjEvent needle = clockneedles[index];

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // Slerps from the current rotation each frame, so the needle eases into place by the
            // end of the interval.
            needle.LocalRotation = Quaternion.Lerp(needle.LocalRotation, to, diff / interval);
            yield return null;
        }

        needle.IsColl = true;
    }

    IEnumerator IClockRedLamp()
    {
        AudioController.Play("Tenkey_Error");
        clocklamps[0].IsActive = true;
        yield return new WaitForSeconds(0.15f);
        clocklamps[0].IsActive = false;
    }
    #endregion

    public void FlowerOn()
    {
        // The first call starts the fireworks and sound, and the second fades the sound over 2
        // seconds. The third stops the particles, locks fades and moves to "Result". Later calls
        // do nothing.
        eventcount++;

        if (eventcount == 1)
            FlowerPlay(true);
        else if (eventcount == 2)
            FlowerPlay(false);
        else if (eventcount == 3)
        {
            flower.Stop();
            CameraFade.IsFadeLock = true;
            CameraFade.Trans(Constans.FadeInterval, "Result");
        }
    }

    void FlowerPlay(bool isplay)
    {
        if (isplay)
        {
            AudioController.Play("St25_Fireworks");
            flower.Play();
        }
        else
            AudioController.Stop("St25_Fireworks", 2f);
    }

    public void OnTenkey()
    {
        GetUpScreen.Show("テンキー");
    }

    void TenkeyEvent(List<int> pushedkeys)
    {
        // A wrong sequence flashes the red lamp. A correct one sets "正解" and keeps the green lamp
        // lit, and closes the screens after 0.5 seconds. Input is unlocked one frame after that.
        if (!pushedkeys.ListEqual(answers))
        {
            StartCoroutine(tenkey.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
        }
        else
        {
            Session.SetBoolean("正解", true);
            UpLockActive(true);
            tenkey.SetLampActive(Tenkey.TenkeyLamp.Green, true);

            CoroutineCommon.CallWaitForSeconds(0.5f, () =>
            {
                GetUpScreen.AllClose();
                CoroutineCommon.CallWaitForOneFrame(() =>
                {
                    UpLockActive(false);
                });
            });
        }
    }
}
