using UnityEngine;
using TMPro;

public class TextChangeSelector : MonoBehaviour
{
    [SerializeField] private string _Text = "{0:0.0}秒";
    [SerializeField] private TextMeshProUGUI _ButtonText;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Formats f with _Text; with the default pattern, 2.5 gives "2.5秒" and 3 gives "3.0秒".
    /// </summary>
    public void OnChanged(float f)
    {
        _ButtonText.text = string.Format(_Text, f);
    }
}
