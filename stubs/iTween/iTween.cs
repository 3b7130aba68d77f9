// Stand-in for the iTween animation library: ValueTo runs as a component on the target object
// and reports the value by SendMessage each frame; linear easing only; only the members src/ calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private float from;
    private float to;
    private float time;
    private float elapsed;
    private string onUpdate;
    private string onComplete;
    private bool done;

    // Builds a table from key, value pairs.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Keys: "from", "to" (float), "time" (seconds, default 1), "onupdate" (method name, gets the
    // current float each frame), "oncomplete" (method name, no argument, called at the end).
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.onUpdate = args["onupdate"] as string;
        tween.onComplete = args["oncomplete"] as string;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            if (onUpdate != null)
            {
                gameObject.SendMessage(onUpdate, Mathf.LerpUnclamped(from, to, elapsed / time));
            }
            return;
        }
        done = true;
        if (onUpdate != null)
        {
            gameObject.SendMessage(onUpdate, to);
        }
        if (onComplete != null)
        {
            gameObject.SendMessage(onComplete);
        }
        Destroy(this);
    }
}
