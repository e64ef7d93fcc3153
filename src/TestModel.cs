/*
 * Animation viewer: each frame adopts the last object tagged Model as the target, destroying the
 * previous target, and plays the chosen clip on it. OnGUI shows one button per clip, arrow keys
 * and mouse drag rotate the target about Y, and the current state's normalized time and speed are
 * logged every frame.
 */
using System;
using UnityEngine;


public class TestModel : MonoBehaviour
{
    const float speed = 100;

    public GameObject ModelTarget;
    Animation ani;
    string[] actionList;
    string curActionName;
    AnimationState animationState;

    void Start()
    {
        actionList = new string[]
        {"show",
"run",
"stand",
"attack",
"hit",
"block",
"victory",
"death",
"dodge",
"skill",};
        // Starts with run; PlayAction does nothing while ModelTarget is null.
        curActionName = actionList[1];
        PlayAction();
    }
    void Update()
    {
        UnityEngine.Object[] objs = GameObject.FindGameObjectsWithTag("Model");
        if (objs != null && objs.Length > 0)
        {
            GameObject go = (GameObject)objs[objs.Length - 1];
            if (go != ModelTarget)
            {
                if (ModelTarget != null)
                    GameObject.DestroyImmediate(ModelTarget);
                ModelTarget = go;
                this.PlayAction();
            }
        }
        if (ModelTarget != null)
        {
            if (Input.GetKey("left"))
            {
                // Arrow keys turn the target at 100 degrees per second.
                ModelTarget.transform.Rotate(Vector3.up * Time.deltaTime * -speed);
            }
            if (Input.GetKey("right"))
            {
                ModelTarget.transform.Rotate(Vector3.up * Time.deltaTime * speed);
            }


            if (animationState != null)
            {
                Debug.Log(animationState.normalizedTime + ":" + animationState.speed);
            }
        }
    }
    void PlayAction()
    {
        if (ModelTarget == null)
            return;
        if (ani == null)
            ani = ModelTarget.GetComponent<Animation>();
        // Fades into the clip over 0.1 seconds at once, stopping other clips on the same layer.
        animationState = ani.CrossFadeQueued(curActionName, 0.1f, QueueMode.PlayNow, PlayMode.StopSameLayer);
    }
    void OnGUI()
    {
        for (int i = 0; i < actionList.Length; i++)
        {
            string item = actionList[i];
            if (GUILayout.Button(item))
            {
                curActionName = item;
                this.PlayAction();
            }
        }
        if (ModelTarget != null)
            if (Event.current.type == EventType.MouseDrag)
            {
                // Drag rotation is Mouse X times 100 per drag event, not scaled by frame time.
                ModelTarget.transform.Rotate(new Vector3(0, -Input.GetAxis("Mouse X"), 0) * speed);
            }
    }
}
