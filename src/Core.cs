/*
 * Keeps one persistent MonoBehaviour as Core.Inst, forces portrait orientation, and hosts the
 * coroutines that WebTool starts.
 */
using FairyGUI;
using UnityEngine;

public class Core : MonoBehaviour
{

    public static Core Inst { get; private set; }
    private static int _mainThreadID;

    public void Awake()
    {
        if (Inst != null)
        {
            Debug.Log("Core重复创建");
            return;
        }

        Inst = this;

        DontDestroyOnLoad(gameObject);

        Screen.orientation = ScreenOrientation.Portrait;
    }

    public void Update()
    {
    }
}
