/*
 * Groups small components. Data-flag get and set methods with empty bodies, and a behaviour with
 * empty Start and Update. A bar whose horizontal scale counts down from full to zero over a set
 * time. Two scrollers that move a background every frame and snap it back to loop. The world-space
 * scroller resets when its renderer leaves view; the UI scroller resets after moving one full
 * size, with an optional second copy filling the gap.
 */
using UnityEngine;
using CoreSystem;

public class ExtraPlugins : CoreMonoBehaviour
{
    public void GetDataFlag(string nm, bool ff)
	{
    }

    public void SetDataFlag(string nm, bool ff)
    {
	}
}

public class RootManagerThrow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

public class CenterBar : MonoBehaviour
{
    public UnityEngine.UI.Image image;
    float starttime, endtime;
    private bool wait;
    void Start()
    {
        image.fillAmount = 1f;
        image.rectTransform.localScale = Vector3.one;
    }

    void Update()
    {
        if(wait)
        {
            // Remaining fraction is 1 − elapsed/duration; e.g. Start(2) at time 10 gives n = 0.5
            // at time 11. A zero or negative duration gives 0 at once.
            float n = endtime > starttime ? 1f - ((Time.time - starttime) / (endtime - starttime)) : 0f;
            Set(Mathf.Clamp01(n));
            // n is clamped only for display, so it goes negative once time passes endtime, which
            // ends the countdown with the bar left at 0.
            if (n <= 0f)
            {
                wait = false;
            }
        }
    }

    /// <summary>
    /// An overload that takes a duration and is called by other code; Unity calls only the
    /// parameterless Start.
    /// </summary>
    public void Start(float time)
    {
        starttime = Time.time;
        endtime = starttime + time;
        wait = true;
    }

    public void Set(float p)
    {
        Vector3 v = image.rectTransform.localScale;
        // Only the x scale changes, so the bar shrinks toward its pivot while height stays the
        // same.
        v.x = p;
        image.rectTransform.localScale = v;
    }
}

public class InfiniScroll : MonoBehaviour
{
    public UnityEngine.UI.Image main;
    public enum InfiniScroll_ENUM
    {
        UP,DOWN,LEFT,RIGHT
    }
    Vector3 start,size;
    public InfiniScroll_ENUM arrow;

    // Start is called before the first frame update
    void Start()
    {
        start = transform.position;
        size = main.sprite.bounds.size;
    }

    public float speed = 10f;
    // Update is called once per frame
    void Update()
    {
        // Moves in world units per second, scaled by frame time so speed does not depend on frame
        // rate.
        switch(arrow)
        {
            case InfiniScroll_ENUM.UP   : transform.position += Vector3.up    * speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.DOWN : transform.position += Vector3.down  * speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.LEFT : transform.position += Vector3.left  * speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.RIGHT: transform.position += Vector3.right * speed * Time.deltaTime;break;
            default: break;
        }
    }

    /// <summary>
    /// Unity sends this when the object's renderer is no longer seen by any camera; jumping back to
    /// the start point makes the movement loop.
    /// </summary>
    private void OnBecameInvisible()
    {
        transform.position = start;
    }
}

public class InfiniScrollUI : MonoBehaviour
{
    public UnityEngine.UI.Image main;
    public enum InfiniScroll_ENUM
    {
        UP, DOWN, LEFT, RIGHT
    }
    Vector2 start, size;
    public InfiniScroll_ENUM arrow;
    GameObject buff;

    // Start is called before the first frame update
    void Start()
    {
        // Uses the Image on this object, replacing whatever was assigned to main in the inspector.
        main = GetComponent<UnityEngine.UI.Image>();
        start = main.rectTransform.anchoredPosition;
        size = main.rectTransform.sizeDelta;

        // With more than one sprite, a copy is placed one full size behind the direction of
        // travel, e.g. moving UP with height 100 puts the copy at y −100, so it fills the space
        // the main image leaves.
        if(spriteCount > 1)
        {
            buff = new GameObject("buff");
            buff.transform.parent = transform;
            // Layer 5 is Unity's built-in UI layer.
            buff.layer = 5;
            var rt = buff.AddComponent<RectTransform>();
            rt.sizeDelta = size;

            switch (arrow)
            {
                case InfiniScroll_ENUM.UP   : rt.anchoredPosition = new Vector2(0f, -size.y);break;
                case InfiniScroll_ENUM.DOWN : rt.anchoredPosition = new Vector2(0f, size.y);break;
                case InfiniScroll_ENUM.LEFT : rt.anchoredPosition = new Vector2(size.x, 0f);break;
                case InfiniScroll_ENUM.RIGHT: rt.anchoredPosition = new Vector2(-size.x, 0f);break;
            }
            var iv = buff.AddComponent<UnityEngine.UI.Image>();
            iv.sprite = main.sprite;
            iv.color = main.color;
        }
    }

    public float speed = 10f;
    public int spriteCount = 2;
    // Update is called once per frame
    void Update()
    {
        Vector2 p = main.rectTransform.anchoredPosition;
        switch (arrow)
        {
            case InfiniScroll_ENUM.UP: p.y += speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.DOWN: p.y -= speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.LEFT: p.x -= speed * Time.deltaTime;break;
            case InfiniScroll_ENUM.RIGHT: p.x += speed * Time.deltaTime; break;
        }
        switch (arrow)
        {
            case InfiniScroll_ENUM.UP:
            // After moving more than one full size the image snaps back to start, e.g. speed 10
            // and height 100 reset after about 10 seconds; the copy one size behind makes the jump
            // line up.
            case InfiniScroll_ENUM.DOWN: if (Mathf.Abs(p.y - start.y) > size.y) p = start;break;
            case InfiniScroll_ENUM.LEFT:
            case InfiniScroll_ENUM.RIGHT: if (Mathf.Abs(p.x - start.x) > size.x) p = start; break;
        }

        main.rectTransform.anchoredPosition = p;
    }
}
