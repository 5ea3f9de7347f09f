/*
 * Keeps its object alive across scene loads, publishes itself as Instance, and makes its child
 * named Camera render into a new 512x512 RenderTexture given a 24-bit depth buffer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 过场动画帧数补救措施
/// </summary>
public class DontDestory : MonoBehaviour {
    public static DontDestory Instance;
    private GameObject goLoading;
    public RenderTexture rt;
    // Use this for initialization
    void Start () {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        //增加一个rt
        rt = new RenderTexture(512, 512,0);
        rt.depth = 24;

        Camera camera = transform.Find("Camera").GetComponent<Camera>();
        camera.targetTexture = rt;
            
    }
    private void DoLoading() {
    }

    private void UnDoLoadting() {

    }
}
