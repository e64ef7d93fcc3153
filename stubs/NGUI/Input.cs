// Stands in for NGUI's input path (UICamera events, UIInput, UIDragDropItem): events reach objects by SendMessage, as NGUI's do.
//
// Host entry (for the console player; there is no raycast here, the host names the touched object):
//   UICamera.Click(go)            press, release and click on go          -> OnPress(true), OnSelect, OnPress(false), OnClick
//   UICamera.DoubleClick(go)      a click, then                           -> OnDoubleClick
//   UICamera.Press(go, down)      one half of a press                     -> OnPress(down) (down also selects go)
//   UICamera.Drag(go, delta, dropOn)  press, drag by delta, release       -> OnPress(true), OnDragStart, OnDrag(delta), OnPress(false), OnDragEnd, OnDrop(dragged) on dropOn
//   UICamera.Select(go)           selection moves to go                   -> OnSelect(false) on the old one, OnSelect(true) on go
//   UICamera.Type(go, text, submit)   selects the UIInput on go (or below), sets its value (runs onChange), and on submit runs onSubmit
// Each returns false when nothing was hit. The touched object is go itself when it has a Collider, else the
// first active Collider below it (the game puts its click handlers there), else go; a disabled Collider is
// not hit, and an inactive object gets nothing. During delivery UICamera.currentTouch (pressed/current/dragged/delta),
// hoveredObject, selectedObject, currentTouchID and lastTouchPosition are set as NGUI sets them.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public bool dragStarted;
        public int clickCount;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    public static GameObject hoveredObject;
    public static Vector2 lastTouchPosition = Vector2.zero;

    private static Camera mCurrentCamera;
    private static GameObject mSelected;

    /// <summary>The camera of the first UICamera (else the main camera), unless one was set.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera != null) return mCurrentCamera;
            foreach (UICamera c in list)
            {
                Camera cam = c != null ? c.GetComponent<Camera>() : null;
                if (cam != null) return cam;
            }
            return Camera.main;
        }
        set { mCurrentCamera = value; }
    }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    protected void Awake() { if (!list.Contains(this)) list.Add(this); }

    protected void OnDestroy() { list.Remove(this); }

    /// <summary>Sends funcName (with obj, or with no argument when obj is null) to the components of an active object.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    private static GameObject Hit(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return null;
        Collider col = go.GetComponent<Collider>();
        if (col == null) col = go.GetComponentInChildren<Collider>();
        if (col == null) return go;
        return col.enabled ? col.gameObject : null;
    }

    private static GameObject BeginTouch(GameObject go)
    {
        GameObject target = Hit(go);
        if (target == null) return null;
        currentTouchID = -1;
        currentTouch = new MouseOrTouch();
        currentTouch.current = target;
        currentTouch.pressed = target;
        currentTouch.dragged = target;
        currentTouch.last = hoveredObject;
        hoveredObject = target;
        return target;
    }

    public static bool Press(GameObject go, bool down)
    {
        GameObject target = down ? BeginTouch(go) : Hit(go);
        if (target == null) return false;
        Notify(target, "OnPress", down);
        if (down) selectedObject = target;
        return true;
    }

    public static bool Click(GameObject go)
    {
        GameObject target = BeginTouch(go);
        if (target == null) return false;
        Notify(target, "OnPress", true);
        selectedObject = target;
        Notify(target, "OnPress", false);
        currentTouch.clickCount = 1;
        Notify(target, "OnClick", null);
        return true;
    }

    public static bool DoubleClick(GameObject go)
    {
        if (!Click(go)) return false;
        currentTouch.clickCount = 2;
        Notify(currentTouch.pressed, "OnDoubleClick", null);
        return true;
    }

    public static bool Drag(GameObject go, Vector2 delta, GameObject dropOn = null)
    {
        GameObject target = BeginTouch(go);
        if (target == null) return false;
        Notify(target, "OnPress", true);
        selectedObject = target;
        currentTouch.dragStarted = true;
        Notify(currentTouch.dragged, "OnDragStart", null);
        currentTouch.delta = delta;
        currentTouch.totalDelta = delta;
        currentTouch.pos = lastTouchPosition + delta;
        lastTouchPosition = currentTouch.pos;
        Notify(currentTouch.dragged, "OnDrag", delta);
        GameObject surface = dropOn != null ? (Hit(dropOn) ?? dropOn) : target;
        currentTouch.current = surface;
        hoveredObject = surface;
        Notify(target, "OnPress", false);
        Notify(currentTouch.dragged, "OnDragEnd", null);
        if (dropOn != null) Notify(surface, "OnDrop", currentTouch.dragged);
        return true;
    }

    public static bool Select(GameObject go)
    {
        if (go != null && !go.activeInHierarchy) return false;
        selectedObject = go;
        return true;
    }

    public static bool Type(GameObject go, string text, bool submit = false)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null) input = go.GetComponentInChildren<UIInput>();
        if (input == null) return false;
        selectedObject = input.gameObject;
        input.value = text;
        if (submit) input.Submit();
        return true;
    }
}

/// <summary>
/// A text field: holds value (onChange runs when it changes), shows it (or defaultText when empty) on its
/// label, and runs onSubmit on Submit. Selection comes from UICamera's OnSelect.
/// </summary>
public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    [SerializeField] protected string mDefaultText = "";
    protected int mSelectionStart;
    protected int mSelectionEnd;
    private bool mLabelRead;

    public string defaultText
    {
        get { ReadLabel(); return mDefaultText; }
        set { ReadLabel(); mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            ReadLabel();
            string v = Validate(value ?? "");
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            mSelectionStart = mSelectionEnd = v.Length;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (selection == this) UICamera.selectedObject = null;
        }
    }

    public int selectionStart { get { return mSelectionStart; } set { mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); } }

    public int selectionEnd { get { return mSelectionEnd; } set { mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); } }

    /// <summary>The label's starting text is the default text.</summary>
    private void ReadLabel()
    {
        if (mLabelRead) return;
        mLabelRead = true;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
    }

    protected void Awake() { ReadLabel(); }

    protected void OnSelect(bool selected)
    {
        if (selected) selection = this;
        else if (selection == this) selection = null;
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = isSelected ? "" : mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    private string Validate(string text)
    {
        if (validation == Validation.None) return text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char c in text)
        {
            bool ok;
            switch (validation)
            {
                case Validation.Integer: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0); break;
                case Validation.Float: ok = char.IsDigit(c) || c == '.' || (c == '-' && sb.Length == 0); break;
                case Validation.Alphanumeric: ok = char.IsLetterOrDigit(c); break;
                case Validation.Username: ok = char.IsLetterOrDigit(c) || c == '_' || c == '-'; break;
                default: ok = c != '\n'; break;
            }
            if (ok) sb.Append(c);
        }
        return sb.ToString();
    }

    protected void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }

    public void Submit()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }

    /// <summary>Replaces the selected range (or inserts at the caret) with text.</summary>
    public virtual void Insert(string text)
    {
        int a = Mathf.Min(mSelectionStart, mSelectionEnd), b = Mathf.Max(mSelectionStart, mSelectionEnd);
        a = Mathf.Clamp(a, 0, mValue.Length);
        b = Mathf.Clamp(b, 0, mValue.Length);
        string v = mValue.Substring(0, a) + (text ?? "") + mValue.Substring(b);
        int caret = a + (text ?? "").Length;
        value = v;
        mSelectionStart = mSelectionEnd = Mathf.Min(caret, mValue.Length);
    }

    protected void DoBackspace()
    {
        if (mSelectionStart == mSelectionEnd)
        {
            if (mSelectionStart < 1) return;
            mSelectionStart--;
        }
        Insert("");
    }

    /// <summary>There are no glyph positions here: the caret goes to the end of the text.</summary>
    protected int GetCharUnderMouse() { return mValue.Length; }
}

/// <summary>
/// Drag-and-drop item: OnDragStart/OnDrag/OnDragEnd (from UICamera) become StartDragging,
/// OnDragDropMove and OnDragDropRelease(hovered object). A clone (cloneOnDrag) is destroyed on release.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public bool cloneOnDrag;

    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected UIDragScrollView mDragScrollView;
    protected bool mDragging;

    protected virtual void Start()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    protected void OnDragStart()
    {
        if (!enabled) return;
        if (mTrans == null) Start();
        StartDragging();
    }

    protected virtual void StartDragging()
    {
        if (mDragging) return;
        if (cloneOnDrag)
        {
            GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            UICamera.currentTouch.dragged = clone;
            UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
            item.Start();
            item.mDragging = true;
            item.OnDragDropStart();
        }
        else
        {
            mDragging = true;
            OnDragDropStart();
        }
    }

    protected void OnDrag(Vector2 delta)
    {
        if (mDragging && enabled) OnDragDropMove(delta);
    }

    protected void OnDragEnd()
    {
        if (mDragging && enabled) OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
        if (mTrans == null) Start();
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mCollider != null) mCollider.enabled = false;
        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<UIGrid>(mParent != null ? mParent.gameObject : null);
        mTable = NGUITools.FindInParents<UITable>(mParent != null ? mParent.gameObject : null);
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mDragging = false;
        if (cloneOnDrag)
        {
            NGUITools.Destroy(gameObject);
            return;
        }
        if (mCollider != null) mCollider.enabled = true;
        if (mDragScrollView != null) mDragScrollView.enabled = true;
        if (mGrid != null) mGrid.repositionNow = true;
        if (mTable != null) mTable.repositionNow = true;
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd() { }
}
