/*
 * Base component for UI views. It looks up descendant objects by name or path, pulls Unity UI
 * components from them, and attaches child views or helper components. Child views are linked back
 * to this view as their parent, and click and drag callbacks go through EventTriggerListener.
 * OnDestroy clears the pointer events on the view's own object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIViewBase : MonoBehaviour
{

	/// <summary>
	/// Set through SetParent, which SwapView calls on each view it attaches.
	/// </summary>
	public UIViewBase parentClass;

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}


    public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void SetParent(UIViewBase parent)
	{
		this.parentClass = parent;
	}

	public virtual void OnShow(){}

	public virtual void OnDestroy()
    {
        // Only the listener on this view's own object is cleared. Listeners added through
        // AddClickListener on child objects keep their handlers.
        EventTriggerListener eventTrigger = gameObject.GetComponent<EventTriggerListener>();
        if (eventTrigger != null)
        {
            eventTrigger.onPointerClick.RemoveAllListeners();
            eventTrigger.onDrag.RemoveAllListeners();
            eventTrigger.onBeginDrag.RemoveAllListeners();
            eventTrigger.onEndDrag.RemoveAllListeners();
        }
    }

    //判读是否有子物体
    public bool HasChild(string name) {
        // Transform.Find searches direct children by name, or descends along a slash-separated
        // path such as "Panel/Button".
        Transform child = transform.Find(name);
        return child != null;
	}


	// 获取子控件
	public RectTransform SwapRectTransform(string name)
	{
		return SwapChild(name).GetComponent<RectTransform>();
	}

    public T SwapView<T>(string name) where T : UIViewBase {
        GameObject go = SwapChild(name);
		// An existing component is reused, so swapping the same child twice returns the same view.
		// OnShow runs before SetParent, so parentClass is not yet set inside OnShow.
		T t = go.GetComponent<T>();
        if (t == null) {
            t= go.AddComponent<T>();
		}
        t.OnShow();
        t.SetParent(this);
        return t;
	}


    public T SwapView<T>(GameObject go) where T : UIViewBase
    {
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        t.OnShow();
        t.SetParent(this);
        return t;
    }

    public T SwapTool<T>(string name) where T : MonoBehaviour
    {
        GameObject go = SwapChild(name);
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        return t;
    }

    public T SwapTool<T>(GameObject go) where T : MonoBehaviour
    {
        // Unlike the name-based overload, this always adds a new component, even when one of type
        // T is already present.
        return go.AddComponent<T>();
    }

    public GameObject SwapChild(string name)
	{
		Transform tf = transform.Find(name);
		if (tf == null)
		{
			// A missing child is logged with its name and gives null.
			Debug.LogError("child is not find, name:" + name);
			return null;
		}

		return tf.gameObject;
	}

	public HorizontalLayoutGroup SwapHLayoutGroup (string name)
	{
		return SwapChild (name).GetComponent<HorizontalLayoutGroup> ();
	}

	public VerticalLayoutGroup SwapVLayoutGroup (string name)
	{
		return SwapChild (name).GetComponent<VerticalLayoutGroup> ();
	}

	public Button SwapButton(string name)
	{
		return SwapChild(name).GetComponent<Button>();
	}

	public RawImage SwapRawImage(string name)
	{
		return SwapChild(name).GetComponent<RawImage>();
	}

	public InputField SwapInputField(string name)
	{
		return SwapChild(name).GetComponent<InputField>();
	}

	public Text SwapText(string name)
	{
		return SwapChild(name).GetComponent<Text>();
	}

	public Slider SwapSlider(string name)
	{
		return SwapChild(name).GetComponent<Slider>();
	}

	public ToggleGroup SwapToggleGroup(string name)
	{
		return  SwapChild(name).GetComponent<ToggleGroup>();
	}

	public Toggle SwapToggle(string name)
	{
		return  SwapChild(name).GetComponent<Toggle>();
	}

	public Image SwapImage(string name)
	{
		return SwapChild(name).GetComponent<Image>();
	}

	/// <summary>
	/// 清理子物体
	/// </summary>
	public void RemoveAllChild(GameObject obj)
	{
		// Destroy is deferred to the end of the frame, so childCount stays the same during the
		// loop and each index still points at a live child.
		if (obj != null && obj.transform.childCount > 0)
		{
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				GameObject tempObj = obj.transform.GetChild(i).gameObject;
				GameObject.Destroy(tempObj);
				tempObj = null;
			}
		}
	}


	public virtual void Destroy()
	{
		GameObject.Destroy(this.gameObject);
	}

    #region 自定义事件监听
    /// <summary>
    /// 事件注册
    /// </summary>
    public virtual void AddEventListener(string e)
    {

    }
    /// <summary>
    /// 事件取消注册
    /// </summary>
    public void RemoveEventListener(string e)
    {
    }
    /// <summary>
    /// 事件派发
    /// </summary>
    public void DispatchEvent(string e, object dt)
    {

    }
    #endregion


    /// <summary>
    /// Records each listener that AddClickListener touched. The set ignores repeats when one object
    /// gets several click handlers.
    /// </summary>
    private HashSet<EventTriggerListener> Listeners = new HashSet<EventTriggerListener> { };

    private Dictionary<EventTriggerListener, List<KeyValuePair<Action, UnityAction<PointerEventData>>>> clickWrappers = new Dictionary<EventTriggerListener, List<KeyValuePair<Action, UnityAction<PointerEventData>>>>();

    public virtual void AddClickListener(GameObject btn,Action action)
    {
        EventTriggerListener e = EventTriggerListener.Get(btn);
        // The Action is wrapped in a new lambda that drops the event data, so each call adds
        // another handler, even for the same action.
        UnityAction<PointerEventData> wrapper = a => { action(); };
        e.onPointerClick.AddListener(wrapper);
        List<KeyValuePair<Action, UnityAction<PointerEventData>>> list;
        if (!clickWrappers.TryGetValue(e, out list))
        {
            list = new List<KeyValuePair<Action, UnityAction<PointerEventData>>>();
            clickWrappers[e] = list;
        }
        list.Add(new KeyValuePair<Action, UnityAction<PointerEventData>>(action, wrapper));
        Listeners.Add(e);
    }

    public void RemoveClickListener(GameObject btn, Action action)
    {
        EventTriggerListener e = EventTriggerListener.Get(btn);
        List<KeyValuePair<Action, UnityAction<PointerEventData>>> list;
        if (!clickWrappers.TryGetValue(e, out list)) return;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].Key == action)
            {
                e.onPointerClick.RemoveListener(list[i].Value);
                list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 监听开始拖拽
    /// </summary>
    public void AddBegDraginListener(GameObject obj,Action<PointerEventData,GameObject> action)
    {
        // The lambda captures obj, so the callback receives the object it was registered on along
        // with the pointer data.
        EventTriggerListener.Get(obj).onBeginDrag.AddListener(a => { action(a, obj); });
    }
    /// <summary>
    /// 监听拖拽中
    /// </summary>
    public void AddOnDragListener(GameObject obj, Action<PointerEventData, GameObject> action)
    {
        EventTriggerListener.Get(obj).onDrag.AddListener(a => { action(a, obj); });
    }
    /// <summary>
    /// 监听结束拖拽
    /// </summary>
    public void AddEndDragListener(GameObject obj, Action<PointerEventData, GameObject> action)
    {
        EventTriggerListener.Get(obj).onEndDrag.AddListener(a => { action(a, obj); });
    }

    public void ClickListenerInit(GameObject btn)
    {
        // Removes every click handler on that object's listener, not only the ones added by this
        // view.
        EventTriggerListener.Get(btn).onPointerClick.RemoveAllListeners();
    }
}
