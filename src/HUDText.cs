/*
 * Spawns floating text labels under targetPoint. Each label is a new GameObject holding a Text
 * stretched over the parent and an Animator, and it is destroyed after lifeCycle seconds. The
 * overloads save a font index, animator index or color in fields and then all call the last Add.
 * Those fields therefore persist across calls, and any value an overload does not take keeps its
 * previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZendaRa.StrategyGameKit;


//使用时注意相关的值必须在Add方法之前设置，Add方法的最后两个参数必须设置

public class HUDText : MonoBehaviour
{
    public int fontSize = 14;
    public List<RuntimeAnimatorController> controllers;
    public Transform targetPoint;
    public List<Font> fonts;

	
	int fontIndex;
	int controllerIndex;

	GameObject hudText;
    Text txt;

    //用于标记提示是否由单一，防止出现一个二以上的提示，如复制怪物，再次复制时主动将之前的提示消失
    bool singleton;

    //Add一个匀速的生命周期
    float lifeCycle;
    Color color;

	public void Add(string text, int fontIndex, int controllerIndex, float lifeCycle = 3f, bool singleton = false)
	{
		this.controllerIndex = controllerIndex;
		this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
		this.singleton = singleton;

		Add(text, lifeCycle, singleton);
	}

    public void Add(string text, Color color,float lifeCycle = 3f, bool singleton = false)
    {
        this.color = color;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;

        Add(text, lifeCycle, singleton);
    }

    public  void Add(string text, int fontIndex,float lifeCycle = 3f, bool singleton = false)
    {
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;

        Add(text, lifeCycle, singleton);

    }
    public void Add(string text, float lifeCycle = 3f, bool singleton  = false)
	{
        // With singleton set, older texts under targetPoint are cleared first so only one shows.
        if (singleton)
        {
            DestroyAll();
        }

		hudText = new GameObject();
        hudText.name = "HUDText_" + text;
		hudText.transform.SetParent(targetPoint);
		hudText.transform.localPosition = Vector3.zero;
		hudText.transform.localRotation = Quaternion.identity;

		txt = hudText.AddComponent<Text>();
        // make uiText matched with its parent ,and its parent must have rectaranform compent.
        RectTransform rt = txt.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        txt.alignment = TextAnchor.MiddleCenter;
        // fontIndex and controllerIndex must be valid positions in fonts and controllers, or the
        // list indexers throw ArgumentOutOfRangeException.
        txt.font = fonts[fontIndex];
        txt.fontSize = fontSize;
        txt.color = color;
		txt.text = text;

		Animator ani = hudText.AddComponent<Animator>();
		ani.runtimeAnimatorController = controllers[controllerIndex];

		// A delayed Destroy removes the label on its own, after 3 seconds by default.
		Destroy(hudText, lifeCycle);
	}


	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the children keep their indices during
	/// the loop and every one of them is reached.
	/// </summary>
	public void DestroyAll(){
		for (int i = 0; i < targetPoint.childCount; i++) {
			Destroy (targetPoint.GetChild (i).gameObject);
		}
	}
}
