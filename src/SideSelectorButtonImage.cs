/*
 * Same cycling selector as the text-only version, but it can also swap a sprite on the button.
 * Left and right input moves the index with wrap-around, and changes raise the serialized event
 * with the object's name and the new index.
 */
using UnityEngine;
using CoreSystem.Expander;
using UnityEngine.Events;
using UnityEngine.UI;

public class SideSelectorButtonImage : MonoBehaviour
{
	/// <summary>
	/// Public, so it can be set directly without wrapping or display update until SetSelect runs.
	/// </summary>
	public int select;
	[SerializeField] private string[] _textSelect;
	[SerializeField] private Sprite[] _spriteSelect;
	[SerializeField] private Color[] _colorSelect;
	[SerializeField] private Text _ButtonText;
	[SerializeField] private Image _ButtonSprite;
	[SerializeField] private Text _HelpText;
	[SerializeField] private string _HelpMess;
	[SerializeField] private ButtonSelectorEvent _OnChanged;
    [SerializeField] private Selectable _Button;
    public Selectable Button => _Button;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnLeft()
    {
        if (enabled)
        {
            select--;
            SetSelect(select);
            SetChanged();
        }
    }

    public void OnLeft(ButtonEventData e)
    {
        OnLeft();
    }

    /// <summary>
    /// Skips both the enabled check and the change event, for moves that must not notify listeners.
    /// </summary>
    public void OnLeftNoEvent(ButtonEventData e)
    {
        select--;
        SetSelect(select);
    }

    public void OnRight()
    {
        if (enabled)
        {
            select++;
            SetSelect(select);
            SetChanged();
        }
    }

    public void OnRight(ButtonEventData e)
    {
        OnRight();
    }

    public void OnRightNoEvent(ButtonEventData e)
    {
        select++;
        SetSelect(select);
    }

    public void OnHelpSelect(ButtonEventData e)
    {
        if (_HelpText)
        {
            _HelpText.text = _HelpMess;
        }
    }
    public void SetChanged()
    {
        // Listeners are notified only while this component is enabled.
        if (enabled) _OnChanged.Invoke(gameObject.name, select);
    }

    public bool GetSelectBool()
    {
        // True for any index of 1 or more, matching SetSelect(bool), which maps true to 1 and
        // false to 0.
        return select > 0;
    }

    public int GetSelect()
    {
        return select;
    }

    public void SetSelect(bool n)
    {
        if (n) SetSelect(1);
        else SetSelect(0);
    }

    public void SetSelect(int n)
	{
        select = n;
        // Sprite and text are each updated only when their target is assigned, so either one can
        // be left empty.
        if (_ButtonSprite != null)
        {
            if (_spriteSelect != null && _spriteSelect.Length > 0)
            {
                // The index is wrapped against the sprite count first, e.g. 4 sprites turn −1 into
                // 3.
                if (select < 0) select = _spriteSelect.Length - 1;
                else if (select > _spriteSelect.Length - 1) select = 0;
                _ButtonSprite.sprite = _spriteSelect[select];
            }
            else
            {
                _ButtonSprite.sprite = null;
            }
        }

        if (_ButtonText != null)
        {
            if (_textSelect != null && _textSelect.Length > 0)
            {
                // Then wrapped again against the label count, so if the lists differ in length,
                // e.g. 4 sprites and 2 labels, index 3 becomes 0 here after 3 was already used for
                // the sprite.
                if (select < 0) select = _textSelect.Length - 1;
                else if (select > _textSelect.Length - 1) select = 0;
                _ButtonText.text = _textSelect[select];

                // Labels without a matching color show white; _colorSelect itself must be non-null
                // here.
                if (select < _colorSelect.Length) _ButtonText.color = _colorSelect[select];
                else _ButtonText.color = Color.white;
            }
            else
            {
                _ButtonText.text = "";
            }
        }
    }

    /// <summary>
    /// Despite its name this replaces the sprite list, not the labels, and does not refresh the
    /// display until SetSelect runs.
    /// </summary>
    public void SetTextSelect(Sprite[] s)
    {
        _spriteSelect = s;
    }
}
