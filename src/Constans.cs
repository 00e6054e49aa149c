using UnityEngine;

// プロジェクトごとに書き換える定数
public static class Constans
{
    // バンドル名
    public const string バンドル名 = "jp.dorlero.nightroom";

    // アプリケーション名
    public const string アプリ名 = "NIGHT ROOM";

    // バンドルバージョン
    public const string バンドルバージョン = "1.0.3";

    // 広告ロジック、通知・同期ロジックのためのバージョン番号
    public const string バージョン = "103";

    // 広告番組表示OS
    public const string OS = "android";

    // アプリ別パス
    public const string AppBundle = "nightroom";

    // 広告番組表示アプリケーション
    public const string aid = "00000";
    //ベースのURL
    public const string baseurl = @"http://primary.example/";
    //サブのURL
    public const string subbaseurl = @"http://secondary.example/";
    //ActPackage広告表示先のURL
    public const string ActPackageURL = @"adview.php";
    //Twitter投稿先のURL
    public const string TwitterURL = @"twitter/str.php";
    //LINE投稿先のURL
    public const string LINEURL = @"line/str.php";
    //Share投稿先のURL
    public const string ShareURL = @"share/str.php";
    //Android用XML読込URL
    public const string LoadXML_a_URL = @"init_and.php";
    //IOS用XML読込URL
    public const string LoadXML_i_URL = @"init_ios.php";
    //日毎に起動ログを出力するためのトリガー
    public const string RegistryURL = @"appli_log.php";
    //アプリ起動時に初回起動とインストールの指摘を行うトリガー
    public const string InstallCheck = @"installcheck.php";
    //エスケープバナーレイヤー側URL
    public const string EscapeBannerURL = @"escape_webview/escape_banner.php";

    //フェードインアウト感覚(秒)
    public const float FadeInterval = 0.25f;
}
