/*
 * Boot scene: Awake initialises the global game state, and Start, which runs after every Awake,
 * then loads the chapter select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.mainscene
{
    /// <summary>
    /// 启动场景：初始化游戏后进入章节选择
    /// </summary>
    public class Manager : MonoBehaviour
    {
        void Awake()
        {
            GlobalManager.Instance().GameInit();
        }

        void Start()
        {
            SceneManager.LoadScene("Chapter Select");
        }
    }
}
