// Replacement for the iTween animation library, written from the game's calls: each call adds a
// tween to the object, which advances every frame and sends its callbacks by name. Easing is
// linear; a call without "time" takes 1 s; a new tween of the same kind on an object ends the last.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    public enum LoopType { none, loop, pingPong }

    string kind;
    string tweenName;
    Hashtable args;
    float duration, elapsed;
    LoopType loopType;
    Vector3 from;
    Vector3[] path;
    bool done;

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

    public static void StopByName(string name)
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
        {
            if (tween.tweenName == name)
            {
                tween.done = true;
                Destroy(tween);
            }
        }
    }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind && !running.done)
            {
                // The older tween is first set to its end state, where iTween's own conflict
                // handling just drops the earlier tween where it stands.
                running.Apply(1f);
                running.done = true;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.tweenName = args["name"] as string;
        // Only a time is read; iTween's delay and speed keys have no effect here.
        tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.from = kind == "move" ? target.transform.position : kind == "shake" ? target.transform.localPosition : target.transform.localScale;
        if (args.ContainsKey("path"))
        {
            Vector3[] points = (Vector3[])args["path"];
            tween.path = new Vector3[points.Length + 1];
            tween.path[0] = tween.from;
            points.CopyTo(tween.path, 1);
        }
        else if (kind == "move")
        {
            tween.path = new Vector3[] { tween.from, (Vector3)args["position"] };
        }
        if (kind == "fade")
        {
            tween.from.x = target.GetComponent<TextMesh>().color.a;
        }
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += true.Equals(args["ignoretimescale"]) ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        if (loopType == LoopType.pingPong)
        {
            float cycle = elapsed / duration % 2f;
            t = cycle <= 1f ? cycle : 2f - cycle;
        }
        else if (loopType == LoopType.loop)
        {
            t = elapsed / duration % 1f;
        }
        Apply(t);
        if (args.ContainsKey("onupdate"))
        {
            if (kind == "value")
            {
                gameObject.SendMessage((string)args["onupdate"], Mathf.Lerp(System.Convert.ToSingle(args["from"]), System.Convert.ToSingle(args["to"]), t));
            }
            else
            {
                gameObject.SendMessage((string)args["onupdate"]);
            }
        }
        if (loopType == LoopType.none && elapsed >= duration)
        {
            done = true;
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
            {
                GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case "move":
                // The path is followed as straight segments, each given an equal share of the
                // time, not the smooth curve that iTween draws through the points.
                float along = t * (path.Length - 1);
                int segment = System.Math.Min((int)along, path.Length - 2);
                transform.position = Vector3.Lerp(path[segment], path[segment + 1], along - segment);
                break;
            case "scale":
                Vector3 to = from;
                // Only the y key is read; x, z and a whole scale, which iTween's ScaleTo also
                // accepts, are ignored.
                to.y = System.Convert.ToSingle(args["y"]);
                transform.localScale = Vector3.Lerp(from, to, t);
                break;
            case "fade":
                TextMesh text = GetComponent<TextMesh>();
                Color color = text.color;
                color.a = Mathf.Lerp(from.x, System.Convert.ToSingle(args["alpha"]), t);
                text.color = color;
                break;
            case "punch":
                // One sine hump up and back, without the springing, fading wobble of iTween's
                // punch.
                transform.localScale = from + (Vector3)args["amount"] * (float)System.Math.Sin(t * System.Math.PI);
                break;
            case "shake":
                Vector3 amount = (Vector3)args["amount"] * (1f - t);
                transform.localPosition = from + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
                break;
        }
    }
}
