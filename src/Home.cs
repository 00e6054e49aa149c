/*
 * Runs the title screen. Start loads asset bundles if needed, loads sprites, fades in, then shows
 * either the act package or the two ad banners. The buttons call OnButton, which plays a click
 * sound, sets CameraFade.IsFadeLock and fades to the named scene. Start reads and clears that
 * lock, so this scene skips its own fade-in when the lock is already set.
 */
using System.Collections;
using UnityEngine;

public class Home : MonoBehaviour {

    [SerializeField]
    private ActPackage actpackage;

    [SerializeField]
    private AdEscapeBaner escape;

    [SerializeField]
    private GameObject title;

    [SerializeField]
    private GameExtention.SpriteAssetChange spriteloader = null;

    // Use this for initialization
    private IEnumerator Start() {
        // アセットバンドルのロードが必要だったら
        if (!GameExtention.AssetBundleData.IsLoaded) {
            // The title stays hidden during the bundle load; it is re-enabled later only when the
            // act package has nothing to display.
            title.SetActive(false);
            yield return GameExtention.AssetBundleData.AysncLoad();
        } else {
            CameraFade.SetCameraActive(true);
        }

        spriteloader.SpriteAssetLoad();
        yield return null;

        if (!CameraFade.IsFadeLock) {
            CameraFade.IsLoadingTextShow = false;

            // 事前に真っ暗にして徐々に明るくする
            yield return CameraFade.Trans(0.1f,0, () => {
                CameraFade.IsLoadingTextShow = true;

                if (!actpackage.EnableDisplay()) {
                    title.SetActive(true);
                }
            });

        } else {

            // With the lock set, a fade is already underway, so only the title is restored and the
            // lock is cleared.
            if (!actpackage.EnableDisplay()) {
                title.SetActive(true);
            }

            CameraFade.IsFadeLock = false;
        }

        // Waiting for the fade to end keeps the act package and banners from appearing
        // mid-transition.
        yield return new WaitWhile(() => { return CameraFade.IsActive; });

        if (actpackage.EnableDisplay()) {
            actpackage.Display();
        } else {
            if (AdManager.Instance != null) {
                AdManager.Instance.BannerShow("上段バナー");
                AdManager.Instance.BannerShow("下段バナー");
            }
        }
    }

    public void OnActPackageClose() {
        AudioController.Play("UI_Btn");
        actpackage.Close();
        escape.Show();
        title.SetActive(true);
    }

    // ゲームスタート
    public void GameStart() {

        if (CameraFade.IsActive) {
            return;
        }

        StartCoroutine(OnButton("Stage01"));
    }

    // ステージセレクト
    public void StageSelect() {

        if(CameraFade.IsActive) {
            return;
        }

        StartCoroutine(OnButton("Select"));
    }

    private IEnumerator OnButton(string scenename,IEnumerator ienumerator = null) {
        escape.Hide();

        var audio = AudioController.Play("UI_Btn");
        // Waits for the click sound to finish, or 0.2 seconds when Play returns null.
        yield return new WaitForSeconds(audio != null ? audio.clipLength : 0.2f);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(Constans.FadeInterval, scenename);
    }
}
