/*
 * Sets the text sprite of a height mark, and shows or hides the mark and its text together.
 */
using UnityEngine;

public class RuleMarkController : MonoBehaviour
{

    public GameObject textIcon;
    public void SetIcon(Sprite icon)
    {
        textIcon.GetComponent<SpriteRenderer>().sprite = icon;
    }

    public void SetActive(bool isShow)
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = isShow;
        textIcon.GetComponent<SpriteRenderer>().enabled = isShow;
    }
}
