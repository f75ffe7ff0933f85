/*
 * Runs the startup requests in sequence as a singleton: config, then titles, then levels, and then
 * loads the welcome scene. Each failed step is retried while the network is reported available.
 * Levels and subjects also fall back to cached JSON files. For a subject request, ProcSubInfo
 * fills GameModel and loads the challenge or choice scene depending on whether option A is
 * present.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class WebBroker
{
    private WebBroker() { }
    /// <summary>
    /// Created eagerly when the class is first used; the private constructor prevents any other
    /// instance.
    /// </summary>
    private static readonly WebBroker _inst = new WebBroker();
    public static WebBroker inst { get { return _inst; } }

    private const string PATH_STAGE_INFO_CACHE = "cfgCache/Stage.json";
    /// <summary>
    /// {0} is the level and {1} is the subject order, so level 2, subject 5 gives sub2_5.json.
    /// </summary>
    private const string PATH_SUB_INFO_CACHE   = "cfgCache/sub{0}_{1}.json";


    public void ReqCfgInfo()
    {
        //这里现在去尝试获取头文件的配置文件

        var url = GameModel.inst.strWebPath + "configs?keys=" + "version,voice.url.base";
        WebTool.Get(url, OnCfgOk, OnCfgError);
    }

    /// <summary>
    /// get cfg 
    /// </summary>
    /// <param name="obj"></param>
    void OnCfgOk(string obj)
    {
        //现在先设置获取到的值。
        ConfigInfos info = JsonUtility.FromJson<ConfigInfos>(obj);

        // Unknown keys are ignored, and a repeated key overwrites the earlier value.
        foreach (var item in info.data)
        {
            if (item.key=="voice.url.base")
            {
                GameModel.inst.strVoicePath = item.value;
                continue;
            }

            if (item.key=="version")
            {
                GameModel.inst.version = item.value;
                continue;
            }
        }
        // Titles are only requested after the config reply has been parsed.
        RequestTitles();
    }
    void OnCfgError(string obj)
    {
        // Retries at once, with no delay or limit, for as long as the network is reported
        // available.
        if (NetUtil.NetAvailable())
        {
            ReqCfgInfo();
        }
        else
        {
            Debug.Log("Get Cfg Info Failed");
        }
    }

    void RequestTitles()
    {
        WebTool.Get(GameModel.inst.strWebProducts, OnTitleOk, OnTitleError);
    }
    void OnTitleOk(string obj)
    {
        TitleInfo title = JsonUtility.FromJson<TitleInfo>(obj);
        GameModel.inst.arrTitles = title.data;
        //Prepare to request for stage info
        ReqStageInfo();
    }
    void OnTitleError(string obj)
    {
        if (NetUtil.NetAvailable())
        {
            RequestTitles();
        }
        else
        {
            Debug.Log("Get titles Info Failed");
        }
    }



    public void ReqStageInfo()
    {
        WebTool.Get(GameModel.inst.strWebPath + "levels", OnLevelsOk, OnLevelsError);
    }


    void OnLevelsOk(string obj)
    {
        ProcLevelOk(obj,true);
    }

    void ProcLevelOk(string obj, bool cache=false)
    {
        if(cache)
        {
            // The raw JSON is saved so OnLevelsError can reuse it later.
            FileIOUtil.SaveTextFile(PATH_STAGE_INFO_CACHE, obj, true);
        }

        LevelInfos info = JsonUtility.FromJson<LevelInfos>(obj);

        GameModel.inst.levelInfos = info;
        GameModel.inst.FormateLevelInfo();
        // The welcome scene is loaded only once levels are formatted, whether they came from the
        // network or the cache.
        SceneManager.LoadScene(GameScene.WELCOME);
    }


    void OnLevelsError(string obj)
    {
        string file = Path.Combine(Application.persistentDataPath, PATH_STAGE_INFO_CACHE);
        // A cached copy is used in preference to retrying; it is passed with cache false so it is
        // not written again.
        if (File.Exists(file))
        {
            ProcLevelOk(File.ReadAllText(file), false);
        }
        else if (NetUtil.NetAvailable())
        {
            ReqStageInfo();
        }
        else
        {
            Debug.Log("Get Levels Info Failed");
        }
    }


    public void ReqSubInfo(int level, int order)
    {
        string strPath = string.Format(PATH_SUB_INFO_CACHE, level, order);
        strPath = Path.Combine(Application.persistentDataPath, strPath);

        // Offline the cache is used; online the server is always asked again and the cache is
        // refreshed, or used when the request fails.
        if (!NetUtil.NetAvailable() && File.Exists(strPath))
        {
            string text = File.ReadAllText(strPath);
            ProcSubInfo(text, false);
            return;
        }

        //首先获取Sub.
        string Url = string.Format(GameModel.inst.SubInfoUrl, level, order);
        // SubInfoUrl is a format string taking the level and then the order.
        WebTool.Get(Url, OnSubInfoOk, OnSubInfoFail);


    }

    private void OnSubInfoOk(string obj)
    {
        ProcSubInfo(obj, true);
    }

    private void ProcSubInfo(string obj, bool cache = false)
    {
        GameModel gModel = GameModel.inst;

        if (cache)
        {
            // The path is built from GameModel's selection, not from ReqSubInfo's arguments; the
            // two match because both callers set SltStageLv and SltSubNum before the request.
            string strPath = string.Format(PATH_SUB_INFO_CACHE, gModel.SltStageLv, gModel.SltSubNum);
            strPath = Path.Combine(Application.persistentDataPath, strPath);
            FileIOUtil.SaveTextFile(strPath, obj, true);
        }
        

        SubInfo info             = JsonUtility.FromJson<SubInfo>(obj);

        // Upper-casing lets the answer match the capital letters that UIChoiseFrame compares
        // against.
        info.answer  = info.answer.ToUpper();

        gModel.strAnswer         = StringUtil.TrimAll(info.answer);
        gModel.strCamouflage     = StringUtil.TrimAll(info.disturb);
        gModel.strVoiceFile      = info.voice;
        gModel.strVoiceFrom      = info.source;
        gModel.curSubInfo = info;

        // A subject without option A goes to the challenge scene; otherwise the choice scene is
        // loaded.
        if (info.choiceA==string.Empty||
            info.choiceA==null)
        {
            SceneManager.LoadScene(GameScene.CHALLENGE);
        }
        else
        {
            SceneManager.LoadScene(GameScene.CHOISE);
        }
    }

    private void OnSubInfoFail(string obj)
    {
        string strPath = string.Format(PATH_SUB_INFO_CACHE, GameModel.inst.SltStageLv, GameModel.inst.SltSubNum);
        strPath = Path.Combine(Application.persistentDataPath, strPath);
        // A cached copy is used when the request fails; without one, the failure is only logged.
        if (File.Exists(strPath))
        {
            ProcSubInfo(File.ReadAllText(strPath), false);
            return;
        }
        Debug.Log("Get Subject Info Failed");
    }

}
