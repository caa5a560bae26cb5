/*
 * Drives the TV relation scene. It fetches the session from the API, downloads reference audio,
 * then alternates five-second recordings with matching through TVRelationPlugin until the level
 * reaches its maximum or the broadcast window ends. Control runs as a state machine in Update:
 * relationStatus names the next step, and exec marks it to run once on the next frame. Each step
 * function sets the following state, and sets exec again when that state should run at once. The
 * coroutines for the API and the downloads write back into the same relationStatus. A separate,
 * time-driven track moves the visible screen through Loading, Title, TvRelation and Matching by
 * way of ChangeView.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class TVRelationSceneController : MonoBehaviour
{
    // リレーション状態を表します。
    enum RelationState
    {
        /// <summary>
        /// Values after SetScreenNoSleep number upward from 3 in declaration order, so
        /// WaitForRecording is 6 and RelationStop is 14. The &gt;= WaitForRecording checks in
        /// Update and OnDestroy depend on this order.
        /// </summary>
        Loadging = 1,          // Loading画面を表示中   
        SetScreenNoSleep = 2,  // スリープを無効化
        DownloadReferenceFile, // 参照ファイルのダウンロード
        LoadReferenceFiles,    // 参照ファイルの読み込み
        InitRecording,         // 録音の初期化
        WaitForRecording,      // 全ファイルの解析完了&録音のファイルパスをセットし、録音開始通知を待つ
        StartTestRecording,    // テスト録音開始
        DoTestRecording,       // テスト録音中
        StopTestRecording,     // テスト録音停止
        StartRecording,        // 録音開始
        DoRecording,           // 録音中
        StopRecording,         // 録音停止
        MatchingFiles,         // 録音ファイルとの一致ファイルの検索
        RelationStop           // 一致検出完了(タップ待ち)
    }

    // ビュー状態を表します。
    enum ViewMode
    {
        /// <summary>
        /// Cast to int, these values serve both as keys of the view dictionary and as viewMode. A
        /// viewMode of 0 means no known view is active.
        /// </summary>
        Loading = 1,           // 読込中の画面
        Title,                 // タイトル表示
        TvRelation,            // TVとりれーしょん
        Matching,              // 一致中
        Preview                // 体験版のビュー
    }

    private string serverCode;                   // サーバーコード
    private string inquiryUrl;                   // FAQサイトURL
    private int tvRelationId;                    // TVとりれーしょんID
    private long startAtUnixTime;                // とくたが開始日時
    private long endAtUnixTime;                  // とくたが終了日時
    private int relateLevel;                     // とりれーしょんレベル
    private int maxRelateLevel;                  // 最大とりれーしょんレベル
    /// <summary>
    /// Keyed by ViewMode cast to int. ChangeView activates only the entry whose key equals the
    /// requested mode.
    /// </summary>
    private Dictionary<int, GameObject> view = new Dictionary<int, GameObject>(4); // ビューセット
    /// <summary>
    /// Keys 1 to 3 hold the Lv1 to Lv3 images that ChangeRelateLevelView switches between.
    /// </summary>
    private Dictionary<int, GameObject> relateLevelView = new Dictionary<int, GameObject>(3); // とりれーしょんレベルの画像セット
    /// <summary>
    /// Keys 1 to 6 hold the volume bars. ChangeInputGauge lights every key up to the computed
    /// ratio.
    /// </summary>
    private Dictionary<int, GameObject> inputLevelGauge = new Dictionary<int, GameObject>(6); // 入力レベルのゲージセット
    private string userId = "YOUR_USER_ID";      // ユーザーID
    private GameObject animationPrefab;          // アニメーションプレハブ
    private object[] animationAssets;            // アニメーションセット
    private GameObject wordLabel;                // ワードラベル

    /// <summary>
    /// Default length of the Matching view. MatchingFiles overwrites it with the matched entry's
    /// animation_duration, and the new value persists for later matches.
    /// </summary>
    private float animationDuration = 5f;        // マッチング後の動画再生時間
    private float recordingStartAt;              // 録音開始時間
    private float testRecordingStartAt;          // テスト録音開始時間
    /// <summary>
    /// X position of the scrolling word label. Update moves it left each frame and wraps it back to
    /// 568.
    /// </summary>
    private float wordLabelPos = 568f;           // ワードサンプルの表示位置
    private float loadingViewStartAt;            // Loading表示開始時間
    private float titleViewStartAt;              // Title表示開始時間
    private float matchingViewStartAt;           // Matching表示開始時間
    /// <summary>
    /// Replaced by the API's audio_data. Each value is read as a dictionary with
    /// reference_filename, animation_filename and animation_duration keys.
    /// </summary>
    private Dictionary<string, object> audioData = new Dictionary<string, object>(); // リレーションデータセット
    /// <summary>
    /// Holds one local path per audioData entry, in the dictionary's enumeration order.
    /// DownloadFile fills it, and LoadReferenceFiles passes it to the plugin.
    /// </summary>
    private string[] refFilePaths;               // リレーションファイルパスセット

    private string result;            // 検索結果文字列

    private RelationState relationStatus; // リレーション状態
    /// <summary>
    /// Update clears this before dispatching, so a step runs once unless it, or a coroutine, sets
    /// the flag again.
    /// </summary>
    private bool exec;                    // Update()処理フラグ
    private int viewMode;                 // ビュー状態
    /// <summary>
    /// Set on the first WaitForRecording poll in either branch, so at most one test recording
    /// happens per scene.
    /// </summary>
    private bool testRecording;           // テスト録音済！
    private float inputLevel;             // 入力レべる
    /// <summary>
    /// Both extremes start at opposite limits, so the first reading becomes both the minimum and
    /// the maximum.
    /// </summary>
    private float inputMin = float.MaxValue; // 入力レべる最小値
    private float inputMax = float.MinValue; // 入力レべる最大値


    void Awake()
    {
        // Without a GameData object, the scene hands control over to the Title scene.
        GameObject gameData = GameObject.Find("GameData");
        if ( gameData == null )
        {
            Application.LoadLevel( "Title" );
        }
        
        // Applies the saved mute settings, stops the BGM and looping SE, and clears the audio and
        // asset bundle caches before this scene loads its own bundle.
        AudioPlayer.SetMuteSetting( GameData.soundSetting, GameData.seSetting );
        AudioPlayer.StopBGM();
        AudioPlayer.StopLoopSE();
        AudioPlayer.ClearCache();
        AssetLoader.UnloadAll();
    }

    /// <summary>
    /// スタート処理
    /// </summary>
    void Start()
    {
        // テレビとりれーしょんビューのセット
        view[(int) ViewMode.Loading]     = GameObject.Find("UI Root/Loading").gameObject;
        view[(int) ViewMode.Title]       = GameObject.Find("UI Root/Title").gameObject;
        view[(int) ViewMode.TvRelation]  = GameObject.Find("UI Root/TvRelation").gameObject;
        view[(int) ViewMode.Matching]    = GameObject.Find("UI Root/Matching").gameObject;
        view[(int) ViewMode.Preview]     = GameObject.Find("UI Root/Preview").gameObject;
        // The level images, gauge bars and word label are children of the TvRelation view. Each
        // lookup needs the named object to exist, because .gameObject is read straight from the
        // result.
        relateLevelView[1]               = view[(int) ViewMode.TvRelation].transform.Find("Lv1").gameObject;
        relateLevelView[2]               = view[(int) ViewMode.TvRelation].transform.Find("Lv2").gameObject;
        relateLevelView[3]               = view[(int) ViewMode.TvRelation].transform.Find("Lv3").gameObject;
        inputLevelGauge[1]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_01").gameObject;
        inputLevelGauge[2]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_02").gameObject;
        inputLevelGauge[3]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_03").gameObject;
        inputLevelGauge[4]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_04").gameObject;
        inputLevelGauge[5]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_05").gameObject;
        inputLevelGauge[6]               = view[(int) ViewMode.TvRelation].transform.FindChild("volume/volume_06").gameObject;
        wordLabel                        = view[(int) ViewMode.TvRelation].transform.Find("Window/WordLabel").gameObject;

        // Started by name. No step of the state machine runs until this coroutine sets
        // relationStatus and exec.
        StartCoroutine("GetTVRelationData");
    }


    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Wall-clock seconds are compared with the server's start_at and end_at, while Time.time
        // drives the on-screen timers and the recording lengths.
        long nowUnixTime = Util.DateTimeToUnixTime( DateTime.Now );
        float nowGameTime = Time.time;

        // A chain step whose plugin call returns false leaves relationStatus unchanged with exec
        // cleared, so that step does not run again by itself.
        if (exec)
        {
            exec = false;
            switch (relationStatus)
            {
                case RelationState.SetScreenNoSleep:
                    SetScreenNoSleep();
                    break;
                case RelationState.DownloadReferenceFile:
                    DownloadReferenceFile();
                    break;            
                case RelationState.LoadReferenceFiles:
                    LoadReferenceFiles();
                    break;            
                case RelationState.InitRecording:
                    InitRecording();
                    break;
                case RelationState.StartRecording:
                    StartRecording();
                    // The timestamp is taken after the call. StartRecording has already set
                    // DoRecording, so the five-second check below counts from this frame.
                    recordingStartAt = nowGameTime;
                    break;
                case RelationState.StopRecording:
                    StopRecording();
                    break;            
                case RelationState.StartTestRecording:
                    StartTestRecording();
                    testRecordingStartAt = nowGameTime;
                    break;
                case RelationState.StopTestRecording:
                    StopTestRecording();
                    break;            
                case RelationState.MatchingFiles:
                    MatchingFiles();
                    break;            
                case RelationState.RelationStop:
                    RelationStop();
                    break;
                default :
                    break;
            }
        }

        // テレビとりれーしょんの時間
        if (relationStatus == RelationState.WaitForRecording &&
            viewMode == (int) ViewMode.TvRelation)
        {
            // 開始後
            if (nowUnixTime >= startAtUnixTime && nowUnixTime < endAtUnixTime)
            {
                // 本番録音開始
                testRecording = true;
                // Inside the window [start_at, end_at), every WaitForRecording poll starts a real
                // recording. testRecording is forced to true so that no test recording follows.
                relationStatus = RelationState.StartRecording;
                exec = true;
            }
            else if (!testRecording)
            {
                // Outside the window, a single test recording runs so the input gauge gets a
                // reading. After it, the polls do nothing until the window opens.
                testRecording = true;
                relationStatus = RelationState.StartTestRecording;
                exec = true;
            }
        }

        // 録音時間が5秒経過した
        if (relationStatus == RelationState.DoRecording)
        {
            // After five seconds of Time.time, StopRecording reads the input level and, if the
            // stop succeeds, moves the state on to MatchingFiles.
            if (nowGameTime - recordingStartAt >= 5f)
            {
                relationStatus = RelationState.StopRecording;
                exec = true;
            }
        }

        // テスト録音時間が5秒経過した
        if (relationStatus == RelationState.DoTestRecording)
        {
            // The test recording also lasts five seconds, then StopTestRecording returns the state
            // to WaitForRecording.
            if (nowGameTime - testRecordingStartAt >= 5f)
            {
                relationStatus = RelationState.StopTestRecording;
                exec = true;
            }
        }

        // プレビュー画面
        if(relationStatus == RelationState.RelationStop &&
           viewMode == (int) ViewMode.Preview)
        {
            // 何もしない
        }
        // 終了後10秒経過で戻る
        else if (relationStatus >= RelationState.WaitForRecording &&
            nowUnixTime > endAtUnixTime + 10)
        {
            // Evaluated every frame once the state is at or past WaitForRecording and more than 10
            // seconds have passed since end_at. Preview in RelationStop is excluded: on that path
            // endAtUnixTime stays 0, and the test would otherwise hold at once.
            OnClickBack();
        }

        // ロードが終わっていて、一定時間経過している場合
        if (viewMode == (int)ViewMode.Loading)
        {
            // Loading shows for 3 seconds, then Title for 5, then the TvRelation view. viewMode
            // first becomes Loading in the bundle callbacks of GetTVRelationData, so recording
            // polling cannot begin before animationAssets is set.
            if (nowGameTime - loadingViewStartAt >= 3f)
            {
                ChangeView((int)ViewMode.Title);
                titleViewStartAt = nowGameTime;
            }
        }
        else if (viewMode == (int)ViewMode.Title)
        {
            if (nowGameTime - titleViewStartAt >= 5f)
            {
                // The level image is refreshed on each entry to TvRelation, so a level returned by
                // SetHistory appears once the Matching animation ends.
                ChangeRelateLevelView(relateLevel);
                ChangeView((int)ViewMode.TvRelation);
            }
        }
        else if (viewMode == (int) ViewMode.Matching)
        {
            // animationDuration comes from the matched audioData entry, or keeps its previous
            // value when no entry matched.
            if (nowGameTime - matchingViewStartAt >= animationDuration)
            {
                ChangeRelateLevelView(relateLevel);
                ChangeView((int)ViewMode.TvRelation);
            }
        }

        // テレビとりれーしょん画面のワードサンプル
        if (viewMode == (int) ViewMode.TvRelation)
        {
            // The label scrolls left at 80 units per second from 568 to -1568, a span of 2136
            // units, so one pass takes about 26.7 seconds before it wraps.
            wordLabelPos -= Time.deltaTime * 80f;
            if (wordLabelPos <= -1568f)
            {
                wordLabelPos = 568f;
            }

            // Only x changes; y and z stay fixed.
            wordLabel.transform.localPosition = new Vector3(wordLabelPos, -9f, 0f);
        }
    }


    /// <summary>
    /// 戻るボタン押下時に呼ばれる
    /// </summary>
    public void OnClickBack()
    {
        // Update also calls this once the window has ended. OnDestroy then releases the plugin.
        Application.LoadLevel( "Menu" );
    }

    /// <summary>
    /// Loadingボタン押下時に呼ばれる
    /// </summary>
    public void OnClickLoadingScreen()
    {
        // Skips the rest of the 3-second Loading wait and restarts the 5-second Title timer.
        ChangeView((int)ViewMode.Title);
        titleViewStartAt = Time.time;
    }

    /// <summary>
    /// 遊びかたモーダルを開く
    /// </summary>
    public void OnClickHelpButton()
    {
        GameObject panelMenu = GameObject.Find( "PanelMenu" ).gameObject;
        GameObject dialog = DialogController.Open( panelMenu, "TvRelation/TvRelationHelp" );
        // Hides the run button, so the help dialog opened from this scene offers only closing.
        dialog.transform.Find("DialogChild/ButtonRun").gameObject.SetActive( false );
    }

    /// <summary>
    /// よくあるご質問はこちらボタン押下時に呼ばれる
    /// </summary>
    public void OnClickInquiryButton()
    {
        // inquiryUrl is set only on the non-preview API path. Otherwise the URL from Config is
        // opened.
        Application.OpenURL(string.IsNullOrEmpty(inquiryUrl) ? Config.Get("Url", "Inquiry") : inquiryUrl);
    }        

    /// <summary>
    /// 不活性化時に呼ばれる
    /// プラグインの解放処理を行います。
    /// </summary>
	void OnDestroy ()
	{
        // A recording still running is stopped before the plugin is finalized below.
        if (relationStatus == RelationState.DoRecording)
        {
            TVRelationPlugin.TVRelationStopRecording();
        }

        // The plugin is finalised only once InitRecording has set it up (WaitForRecording and
        // later), and not a second time when the state is already RelationStop.
        if (relationStatus >= RelationState.WaitForRecording && relationStatus != RelationState.RelationStop)
        {
            RelationStop();
        }
        // Runs on every destroy, even when SetScreenNoSleep was never reached.
        ReleaseScreenNoSleep();
        
        // 削除確定
        GC.Collect();
        // 破棄待ち
        GC.WaitForPendingFinalizers();
        // 破棄待ち実行
        GC.Collect();    
    }

    /// <summary>
    /// 画面のスリープを無効にする処理
    /// </summary>
    private void SetScreenNoSleep()
    {
        bool result = TVRelationPlugin.TVRelationSetScreenNoSleep();
        if (result)
        {
            // 成功
            relationStatus = RelationState.DownloadReferenceFile;
            exec = true;
        }
    }

    /// <summary>
    /// 参照ファイルのダウンロード処理
    /// </summary>
    private void DownloadReferenceFile()
    {
        // The download spans several frames. DownloadFile itself sets LoadReferenceFiles and exec
        // when it finishes.
        StartCoroutine("DownloadFile");
    }

    /// <summary>
    /// 参照ファイルの読込処理
    /// </summary>
    private void LoadReferenceFiles()
    {        
        // Passes every cached reference path, together with the user id and the server code
        // received from the API.
        bool result = TVRelationPlugin.TVRelationInitAnalyze(userId, serverCode, refFilePaths);
        if (result)
        {
            // 成功
            relationStatus = RelationState.InitRecording;
            exec = true;
        }
    }

    /// <summary>
    /// 録音の初期化処理
    /// </summary>
    private void InitRecording()
    {
        // No exec is set here because WaitForRecording is handled by the polling block in Update
        // on every frame.
        bool result = TVRelationPlugin.TVRelationInitRecording();
        if (result)
        {
            // 成功
            relationStatus = RelationState.WaitForRecording;
        }
    }

    /// <summary>
    /// 録音開始処理
    /// </summary>
    private void StartRecording()
    {
        // The state is set before the plugin call so that a failure can overwrite it with
        // RelationStop. The exec set below then makes Update call RelationStop, which finalizes
        // the plugin.
        relationStatus = RelationState.DoRecording;
        
        // ネイティブプラグインの呼び出し
        bool result = TVRelationPlugin.TVRelationStartRecording();

        // 録音開始に失敗
        if (!result)
        {
            GameObject panelMenu = GameObject.Find( "PanelMenu" ).gameObject;
            DialogController.Open( panelMenu, "TvRelation/TvRelationError" );
            // 停止状態に切り替え
            relationStatus = RelationState.RelationStop;
            exec = true;
        }
    }

    /// <summary>
    /// 録音停止処理
    /// </summary>
    private void StopRecording()
    {
        // 入力レべルをセット
        GetInputLevel();

        // The input level above was read while the recording was still open. A successful stop
        // chains to MatchingFiles on the next frame.
        bool result = TVRelationPlugin.TVRelationStopRecording();
        // 録音停止に成功
        if (result)
        {
            relationStatus = RelationState.MatchingFiles;
            exec = true;
        }
    }

    /// <summary>
    /// テスト録音開始処理
    /// </summary>
    private void StartTestRecording()
    {
        // Works like StartRecording, but the matching stop step returns to WaitForRecording
        // instead of going on to matching.
        relationStatus = RelationState.DoTestRecording;
        
        // ネイティブプラグインの呼び出し
        bool result = TVRelationPlugin.TVRelationStartRecording();

        // 録音開始に失敗
        if (!result)
        {
            GameObject panelMenu = GameObject.Find( "PanelMenu" ).gameObject;
            DialogController.Open( panelMenu, "TvRelation/TvRelationError" );
            // 停止状態に切り替え
            relationStatus = RelationState.RelationStop;
            exec = true;
        }
    }

    /// <summary>
    /// テスト録音停止処理
    /// </summary>
    private void StopTestRecording()
    {
        // 入力レべルをセット
        GetInputLevel();

        bool result = TVRelationPlugin.TVRelationStopRecording();

        // 録音停止に成功
        if (result)
        {
            // No exec is set. Because testRecording is already true, the next polls wait for the
            // broadcast window.
            relationStatus = RelationState.WaitForRecording;
        }
    }

    /// <summary>
    /// ファイルの比較処理
    /// </summary>
    private void MatchingFiles()
    {
        // A null result means no match, and the state returns to WaitForRecording so the next poll
        // records again.
        result = TVRelationPlugin.TVRelationAnalyze();

        // 一致が検出された
        if (result != null)
        {
            StringBuilder sb = new StringBuilder(result);
            // Strips the "{tvRelationId}_" prefix that DownloadFile adds to local file names,
            // searching only the first prefix-length characters. For example, id 12 and "12_a.wav"
            // give "a.wav", which is then compared with reference_filename.
            string file = sb.Replace((tvRelationId + "_"), string.Empty, 0, (tvRelationId + "_").Length).ToString();

            string animationName = string.Empty;
            // The first entry whose reference_filename matches supplies the texture name and the
            // Matching duration. With no match, animationName stays empty.
            foreach (KeyValuePair<string, object> entry in audioData)
            {
                Dictionary<string, object> data = (Dictionary<string, object>) entry.Value;
                if (data["reference_filename"].ToString().Equals(file))
                {
                    animationName = data["animation_filename"].ToString();
                    animationDuration = float.Parse(data["animation_duration"].ToString());
                    break;
                }
            }

            // マッチング中
            GameObject atlasObj = (GameObject)Resources.Load("Atlas/Tv/TVAnimationAtlas", typeof(GameObject)); 
            UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();

            // The Texture2D whose name equals animationName becomes the atlas main texture. When
            // the bundle load failed, animationAssets is empty and nothing is swapped.
            foreach(var asset in animationAssets)
            {            
                if (asset.GetType() == typeof(Texture2D))
                {
                    Texture2D texture = (Texture2D)asset;                
                    if (texture.name.Equals(animationName))
                    {               
                        atlas.spriteMaterial.SetTexture("_MainTex", texture);
                        atlas.spriteMaterial = atlas.spriteMaterial;
                    }
                }
            }

            // relationStatus stays MatchingFiles with exec false while SetHistory runs, so Update
            // starts no recording until SetHistory picks the next state.
            ChangeView((int)ViewMode.Matching);
            matchingViewStartAt = Time.time;

            //バイブレーション:合致した時
            Handheld.Vibrate();

            // Sends the prefix-stripped file name as the recognized file.
            StartCoroutine("SetHistory", file);
        }
        else
        {
            // 検出できなかった
            // 次が来るまで録音待ち
            relationStatus = RelationState.WaitForRecording;
        }
    }

    /// <summary>
    /// リレーションを停止
    /// プラグインを解放
    /// </summary>
    private void RelationStop()
    {
        // Reached from Update when the state is RelationStop with exec set, and from OnDestroy.
        // OnDestroy skips the call when the state is already RelationStop.
        TVRelationPlugin.TVRelationFinalize();
    }

    /// <summary>
    /// 画面のスリープを解除する処理
    /// </summary>
    private void ReleaseScreenNoSleep()
    {
        TVRelationPlugin.TVRelationReleaseScreenNoSleep();
    }

    /// <summary>
    /// 表示を変更
    /// </summary>
    /// <param name="mode">表示モード</param>
    private void ChangeView(int mode)
    {
        // If mode is not a key, every view is hidden and viewMode stays 0.
        viewMode = 0;
        foreach (KeyValuePair<int, GameObject> keyValuePair in view)
        {
            if (keyValuePair.Key == mode)
            {
                keyValuePair.Value.SetActive(true);
                viewMode = mode;
            }
            else
            {
                keyValuePair.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Level画像を変更
    /// </summary>
    /// <param name="level">Levelの値</param>
    private void ChangeRelateLevelView(int level)
    {
        // A level of 0 or less hides all three images, and any level of 3 or more shows Lv3.
        int viewNo = 0;
        if (level == 1)
        {
            viewNo = 1;
        }
        else if (level == 2)
        {
            viewNo = 2;
        }
        else if (level >= 3)
        {
            viewNo = 3;
        }

        for (int i=1; i<=3; i++)
        {
            if (viewNo == i)
            {
                relateLevelView[i].SetActive(true);
            }
            else
            {
                relateLevelView[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 入力レベルをプラグインから取得
    /// </summary>
    private void GetInputLevel()
    {
        // Called only from StopRecording and StopTestRecording, so the gauge updates once per
        // five-second recording.
        inputLevel = TVRelationPlugin.TVRelationGetInputLevel();
        ChangeInputGauge();
    }

    /// <summary>
    /// ゲージを表示する
    /// </summary>
    private void ChangeInputGauge()
    {
        if (inputLevel > inputMax)
        {
            inputMax = inputLevel;
        }

        if (inputLevel < inputMin)
        {
            inputMin = inputLevel;
        }

        // Normalizes the level against the session minimum and maximum, scales it to 6 bars and
        // rounds up. For example, min 0.1, max 0.5 and level 0.3 give 0.5 × 6 = 3 bars. The first
        // reading makes min equal max, so it shows 0 bars, as does any level at the minimum.
        int inputRatio = (int)Mathf.Ceil((inputMax - inputMin > 0 ? (inputLevel - inputMin) / (inputMax - inputMin) : 0.0f) * 6);
        
        Debug.Log("[inputLevel]:" + inputLevel + " [inputMin]:" + inputMin + " [inputMax]:" + inputMax + " [inputRatio]:" + inputRatio);
        
        // Shows every bar whose key is at most the ratio and hides the rest.
        foreach (KeyValuePair<int, GameObject> item in inputLevelGauge)
        {
            if (item.Key <= inputRatio)
            {
                item.Value.SetActive(true);
            }
            else
            {
                item.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// APIからとりれーしょんデータを取得
    /// </summary>
    private IEnumerator GetTVRelationData()
    {        
        // On a request error, the scene returns to Menu and none of the session fields are set.
        RequestController req = RequestController.Create(Api.RequestApi.GetTVRelationData);
        yield return StartCoroutine(req.SendRequest());

        if ( req.error )
        {
            Application.LoadLevel("Menu");
            yield break;
        }

        Dictionary<string, object> apiResult = req.apiResult;
        
        // A match_enable of "0" shows Preview with the state RelationStop. The plugin chain and
        // the bundle load never start.
        if (apiResult["match_enable"].ToString() == "0")
        {
            relationStatus = RelationState.RelationStop;
            ChangeView((int)ViewMode.Preview);
            view[(int)ViewMode.Preview].transform.Find("Window/WordLabel").gameObject.GetComponent<UILabel>().text = apiResult["preview"].ToString();
        }
        else
        {
            // Each value is parsed without a fallback, so a missing key or malformed text throws
            // and ends the coroutine.
            tvRelationId = int.Parse(apiResult["tv_relation_id"].ToString());
            startAtUnixTime = Util.DateTimeToUnixTime(DateTime.Parse(apiResult["start_at"].ToString()));
            endAtUnixTime = Util.DateTimeToUnixTime(DateTime.Parse(apiResult["end_at"].ToString()));
            serverCode = apiResult["server_code"].ToString();
            relateLevel = int.Parse(apiResult["relate_level"].ToString());
            maxRelateLevel = int.Parse(apiResult["max_relate_level"].ToString());
            if (apiResult.ContainsKey("audio_data"))
            {
                audioData = (Dictionary<string, object>) apiResult["audio_data"];
            }

            // Only the first two lines of the title are shown. A one-line title clears Title2.
            string[] title = apiResult["title"].ToString().Split(new Char[] { '\n' });
            view[(int)ViewMode.Title].transform.Find("Title1").gameObject.GetComponent<UILabel>().text = title[0];
            if (title.Length > 1)
            {
                view[(int)ViewMode.Title].transform.Find("Title2").gameObject.GetComponent<UILabel>().text = title[1];
            }
            else
            {
                view[(int)ViewMode.Title].transform.Find("Title2").gameObject.GetComponent<UILabel>().text = string.Empty;
            }

            // とりれーしょん画面の流れる文字
            string scrollNotice = (apiResult.ContainsKey("scroll_notice") && apiResult["scroll_notice"] != null) ?
                                  apiResult["scroll_notice"].ToString() : string.Empty;
            // An empty or missing notice keeps the label's existing text.
            if (scrollNotice.Length > 0)
            {
                view[(int)ViewMode.TvRelation].transform.Find("Window/WordLabel").gameObject.GetComponent<UILabel>().text = scrollNotice;
            }

            inquiryUrl = apiResult["inquiry_url"].ToString();

            // レベルが0の時は状態を送る
            if (relateLevel == 0)
            {
                // Awaited so that the relateLevel returned by StartHistory is the one compared
                // with maxRelateLevel below.
                yield return StartCoroutine("StartHistory");
            }

            if (relateLevel >= maxRelateLevel)
            {
                // When the level is already at the maximum, the state becomes RelationStop without
                // exec, so RelationStop() is not called here and the plugin is never initialized.
                relationStatus = RelationState.RelationStop;
            }
            else
            {
                relationStatus = RelationState.SetScreenNoSleep;
                exec = true;
            }

            string url = Config.Get("Url","AssetBundle");
            string bundleName = apiResult["bundle_name"].ToString();
            int version = int.Parse(apiResult["bundle_version"].ToString());

            // Both callbacks switch to the Loading view and start its 3-second timer. A failed
            // load leaves an empty asset array, so matches show no swapped texture.
            AssetLoader.LoadAsync(url, bundleName, version,
                                  delegate(AssetBundle bundle)
                                  {                    
                                      this.animationAssets = bundle.LoadAll();
                                      ChangeView((int)ViewMode.Loading);
                                      loadingViewStartAt = Time.time;
                                      Debug.Log("LoadAsync Success");
                                  },
                                  delegate(string errorMessage)
                                  {
                                      this.animationAssets = new object[0];
                                      ChangeView((int)ViewMode.Loading);
                                      loadingViewStartAt = Time.time;
                                      Debug.Log("LoadAsync Falied");
                                  });            
        }

        yield return 0;
    }


    /// <summary>
    /// リレーション開始情報をAPIに送信
    /// </summary>
    private IEnumerator StartHistory()
    {
        // If the request fails, relateLevel stays 0.
        RequestController req = RequestController.Create(Api.RequestApi.StartTVRelation);
        yield return StartCoroutine(req.SendRequest());

        if ( req.error )
        {
            yield break;
        }

        Dictionary<string, object> apiResult = req.apiResult;
        // The server's level replaces the local value.
        relateLevel = int.Parse(apiResult["relate_level"].ToString());
        yield return 0;
    }

    /// <summary>
    /// とりれーしょんレベルをAPIに送信
    /// </summary>
    private IEnumerator SetHistory(string recognizedFile)
    {
        Dictionary<string, string> dataSet = new Dictionary<string, string>();
        // recognized_file is the prefix-stripped name passed in by MatchingFiles.
        dataSet["recognized_file"] = recognizedFile;

        RequestController req = RequestController.Create(Api.RequestApi.SetTVRelationLevel, dataSet);
        yield return StartCoroutine(req.SendRequest());

        if ( req.error )
        {
            // A failed request resumes polling without changing the level.
            relationStatus = RelationState.WaitForRecording;
            yield break;
        }

        Dictionary<string, object> apiResult = req.apiResult;
        relateLevel = int.Parse(apiResult["relate_level"].ToString());
        // Reaching the maximum sets RelationStop with exec, so the plugin is finalized on the next
        // frame. Otherwise polling resumes.
        if (relateLevel >= maxRelateLevel)
        {
            relationStatus = RelationState.RelationStop;
            exec = true;
        }
        else
        {
            relationStatus = RelationState.WaitForRecording;
        }

        yield return 0;
    }

    /// <summary>
    /// ファイルダウンロード
    /// </summary>
    private IEnumerator DownloadFile()
    {
        // i indexes refFilePaths in step with the audioData enumeration.
        int i = 0;
        refFilePaths = new string[audioData.Count];
        foreach (KeyValuePair<string, object> entry in audioData)
        {
            Dictionary<string, object> data = (Dictionary<string, object>) entry.Value;
            // The local name is prefixed with tvRelationId, and MatchingFiles strips that prefix
            // again from the analysis result.
            string path = string.Format("{0}/{1}_{2}",
                                        Application.persistentDataPath,
                                        tvRelationId,
                                        data["reference_filename"].ToString());
            string URL  = string.Format("{0}assets/tprz/{1}/{2}",
                                        Config.Get("Url","CDN"),
                                        tvRelationId,
                                        data["reference_filename"].ToString());
            // A file already in persistentDataPath is reused without a request.
            if (!File.Exists(path))
            {
                WWW www  = new WWW(URL);
                yield return www;
                // A failed download is only logged, and its path is still recorded below even
                // though no file was written.
                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    File.WriteAllBytes(path, www.bytes);
                }
            }
            refFilePaths[i] = path;
            i++;
            
            // Waits one second after every entry, cached or downloaded, so N entries take at least
            // N seconds.
            yield return new WaitForSeconds(1);
        }

        // Resumes the state machine, which passes the collected paths to the plugin on the next
        // frame.
        relationStatus = RelationState.LoadReferenceFiles;
        exec = true;
        yield return 0;
    }
}
