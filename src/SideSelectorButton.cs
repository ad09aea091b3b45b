/*
 * Cycles a button's label, and optionally its color, through a list with left and right input,
 * wrapping at both ends. Changes are reported through a serialized event with the object's name
 * and new index.
 */
using UnityEngine;
using CoreSystem.Expander;
using UnityEngine.Events;
using UnityEngine.UI;

public class SideSelectorButton : MonoBehaviour
{
	/// <summary>
	/// Public, so it can be set directly without wrapping or label update until SetSelect runs.
	/// </summary>
	public int select;
	[SerializeField] private string[] _textSelect;
	[SerializeField] private Color[] _colorSelect;
	[SerializeField] private Text _ButtonText;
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
        if (_textSelect != null && _textSelect.Length > 0)
        {
            // Wraps by one step: with 3 labels, −1 becomes 2 and 3 becomes 0; a larger value such
            // as 5 also becomes 0.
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
            // With no labels the text is cleared and select keeps its unwrapped value.
            _ButtonText.text = "";
        }
    }

    public void SetTextSelect(string[] s)
    {
        // Does not refresh the shown label; call SetSelect afterwards to show the new list.
        _textSelect = s;
    }
}
