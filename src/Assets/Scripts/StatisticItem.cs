/*
 * Fills one row of a statistics list: either a section title that also stretches a separator down
 * beside the rows under it, or a value row showing a localized label and a count read from
 * PlayerPrefs. The title layout is applied only on the first SetValues call, and later calls just
 * refresh the text.
 */
using UnityEngine;
using System.Xml.Serialization;

public class StatisticItem : MonoBehaviour
{
    public tk2dTextMesh txtTitle;
    public tk2dTextMesh txtMainTitle;
    public tk2dTextMesh txtValue;
    public tk2dSprite sprTitleBg;
    public tk2dSprite sprBg;
    public Transform separator;
    private bool init;

    /// <summary>
    /// Height of one row in world units; the separator's length and offset are derived from it.
    /// </summary>
    private float itemH = 0.42251f;

    void Awake()
    {

    }

    void Start()
    {

    }

    public void SetValues(string _title, int _max, bool _isTitle, int _order)
    {
        if (_isTitle)
        {
            if (!init)
            {
                sprTitleBg.gameObject.SetActive(true);
                txtValue.gameObject.SetActive(false);
                txtTitle.gameObject.SetActive(false);
                txtMainTitle.gameObject.SetActive(true);

                // For a title, _max is used as the number of rows to span. For example, _max = 4
                // gives a y scale of 4 and a downward shift of 0.42251 * 2 ≈ 0.845.
                separator.localScale = Vector3.one + Vector3.up * (_max - 1);
                separator.gameObject.SetActive(true);
                separator.Translate(Vector3.down * (itemH * (_max / 2f)));
            }
            txtMainTitle.text = LocalizationManager.i.GetText(_title);
        }
        else
        {            
            txtTitle.text = LocalizationManager.i.GetText(_title);
            // Only rows with an even _order show the background sprite, so the backgrounds
            // alternate.
            sprBg.gameObject.SetActive(_order % 2 == 0);
            // The PlayerPrefs key is the untranslated title. For example, a stored 3 with _max 10
            // shows "3/10", and with _max 0 it shows just "3".
            txtValue.text = PlayerPrefs.GetInt(_title) + (_max > 0 ? "/" + _max : string.Empty);
        }
        init = true;
    }
}
